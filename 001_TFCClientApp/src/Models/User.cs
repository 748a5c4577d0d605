/*
 * Holds one user's profile as returned by the GetUser service. The JSON reply is deserialized
 * straight into these properties, so its keys must match their names, spelling included. Nullable
 * Birth, Weight and Height let the reply leave those values absent. Only UserId is read elsewhere,
 * where it becomes part of the service paths that fetch the user's trainings.
 */
using System;

namespace TFC_ClientApp.Models
{
    public class User
    {
        private Guid userId;
        private string username;
        private string email;
        private string firstName;
        private string lastName;
        private string nif;
        private DateTime? birth;
        private string adress;
        private int? weight;
        private int? height;
        private string comment;

        /// <summary>
        /// Inserted into request URIs through its default string form, the hyphenated 32-hex-digit
        /// layout.
        /// </summary>
        public virtual Guid UserId
        {
            get { return this.userId; }
            set { this.userId = value; }
        }

        public virtual string Username
        {
            get { return this.username; }
            set { this.username = value; }
        }

        public virtual string Email
        {
            get { return this.email; }
            set { this.email = value; }
        }

        public virtual string FirstName
        {
            get { return this.firstName; }
            set { this.firstName = value; }
        }

        public virtual string LastName
        {
            get { return this.lastName; }
            set { this.lastName = value; }
        }

        public virtual string NIF
        {
            get { return this.nif; }
            set { this.nif = value; }
        }

        public virtual DateTime? Birth
        {
            get { return this.birth; }
            set { this.birth = value; }
        }

        public string Adress
        {
            get { return this.adress; }
            set { this.adress = value; }
        }

        public int? Weight
        {
            get { return this.weight; }
            set { this.weight = value; }
        }

        public int? Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public virtual string Comment
        {
            get { return this.comment; }
            set { this.comment = value; }
        }
    }
}
