/*
 * User entity combining the account record, profile data, account-state fields for approval,
 * password failures, lockout and verification tokens, a parent user, role links and trainings. The
 * password and most account-state fields carry XmlIgnore and IgnoreDataMember, keeping them out of
 * XML and data-contract serialization. Profile fields such as names, NIF, birth, address, comment,
 * last activity and creation date stay serialized. Most properties are virtual so a derived type
 * can override them; Adress, Weight, Height, RememberMe and ParentUser are not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TFC.Models
{
    public class User
    {
        private Guid _userId;
        private string _username;
        private string _email;
        private string _password;
        private string _firstName;
        private string _lastName;
        private string _nif;
        /// <summary>
        /// Nullable, like the other dates, so an unset birth date is null rather than
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _birth;
        private string _adress;
        /// <summary>
        /// Weight and height are nullable ints, so null means no value was entered and 0 is a real
        /// stored value.
        /// </summary>
        private int? _weight;
        private int? _height;
        private string _comment;
        private bool _isApproved;
        /// <summary>
        /// Non-nullable count of failed password attempts since the last success; it is 0 on a new
        /// object.
        /// </summary>
        private int _passwordFailuresSinceLastSuccess;
        private DateTime? _lastPasswordFailureDate;
        private DateTime? _lastActivityDate;
        private DateTime? _lastLockoutDate;
        private DateTime? _lastLoginDate;
        private string _confirmationToken;
        private DateTime? _createDate;
        private bool _isLockedOut;
        private DateTime? _lastPasswordChangedDate;
        private string _passwordVerificationToken;
        private DateTime? _passwordVerificationTokenExpirationDate;
        private bool _rememberMe;
        /// <summary>
        /// A reference to another User, so users can form parent chains.
        /// </summary>
        private User _parentUser;
        private ICollection<Role> _roles;
        private ICollection<Training> _trainings;

        [Key]
        public virtual Guid UserId
        {
            get => _userId;
            set => _userId = value;
        }

        [Required]
        public virtual string Username
        {
            get => _username;
            set => _username = value;
        }

        public virtual string Email
        {
            get => _email;
            set => _email = value;
        }

        /// <summary>
        /// Labelled for forms, but kept out of XML and data-contract output by the two ignore
        /// attributes.
        /// </summary>
        [Display(Name = "Contraseña")]
        [XmlIgnore]
        [IgnoreDataMember]
        public virtual string Password
        {
            get => _password;
            set => _password = value;
        }

        public virtual string FirstName
        {
            get => _firstName;
            set => _firstName = value;
        }

        public virtual string LastName
        {
            get => _lastName;
            set => _lastName = value;
        }

        public virtual string NIF
        {
            get => _nif;
            set => _nif = value;
        }

        public virtual DateTime? Birth
        {
            get => _birth;
            set => _birth = value;
        }

        public string Adress
        {
            get => _adress;
            set => _adress = value;
        }

        public int? Weight
        {
            get => _weight;
            set => _weight = value;
        }

        /// <summary>
        /// Height has a Display label while Weight has none, so Weight's label falls back to the
        /// property name.
        /// </summary>
        [Display(Name = "Altura")]
        public int? Height
        {
            get => _height;
            set => _height = value;
        }

        /// <summary>
        /// MultilineText makes MVC editor templates render this value as a textarea instead of a
        /// single-line input.
        /// </summary>
        [Display(Name = "Obsevaciones")]
        [DataType(DataType.MultilineText)]
        public virtual string Comment
        {
            get => _comment;
            set => _comment = value;
        }

        /// <summary>
        /// A bool, so a newly constructed user is not approved until this is set to true.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public virtual bool IsApproved
        {
            get => _isApproved;
            set => _isApproved = value;
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public virtual int PasswordFailuresSinceLastSuccess
        {
            get => _passwordFailuresSinceLastSuccess;
            set => _passwordFailuresSinceLastSuccess = value;
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public virtual DateTime? LastPasswordFailureDate
        {
            get => _lastPasswordFailureDate;
            set => _lastPasswordFailureDate = value;
        }

        /// <summary>
        /// Unlike the login, lockout and failure dates, this one is labelled and left serializable,
        /// so it can be shown and exported.
        /// </summary>
        [Display(Name = "Última conexión")]
        public virtual DateTime? LastActivityDate
        {
            get => _lastActivityDate;
            set => _lastActivityDate = value;
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public virtual DateTime? LastLockoutDate
        {
            get => _lastLockoutDate;
            set => _lastLockoutDate = value;
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public virtual DateTime? LastLoginDate
        {
            get => _lastLoginDate;
            set => _lastLoginDate = value;
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public virtual string ConfirmationToken
        {
            get => _confirmationToken;
            set => _confirmationToken = value;
        }


        /// <summary>
        /// Has no ignore attributes, so the creation date is serialized with the profile data.
        /// </summary>
        public virtual DateTime? CreateDate
        {
            get => _createDate;
            set => _createDate = value;
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public virtual bool IsLockedOut
        {
            get => _isLockedOut;
            set => _isLockedOut = value;
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public virtual DateTime? LastPasswordChangedDate
        {
            get => _lastPasswordChangedDate;
            set => _lastPasswordChangedDate = value;
        }

        [IgnoreDataMember]
        [XmlIgnore]
        public virtual string PasswordVerificationToken
        {
            get => _passwordVerificationToken;
            set => _passwordVerificationToken = value;
        }

        [IgnoreDataMember]
        [XmlIgnore]
        public virtual DateTime? PasswordVerificationTokenExpirationDate
        {
            get => _passwordVerificationTokenExpirationDate;
            set => _passwordVerificationTokenExpirationDate = value;
        }

        /// <summary>
        /// Not virtual and excluded from XML and data-contract output; it carries the sign-in
        /// checkbox value on the entity.
        /// </summary>
        [Display(Name = "¿Recordar cuenta?")]
        [IgnoreDataMember]
        [XmlIgnore]
        public bool RememberMe
        {
            get => _rememberMe;
            set => _rememberMe = value;
        }
        /// <summary>
        /// Excluded from XML and data-contract output, so serializing a user does not also write
        /// out its parent user.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public User ParentUser
        {
            get => _parentUser;
            set => _parentUser = value;
        }

        /// <summary>
        /// Hidden from all three serializers. Role.Users points back to users, so serializing this
        /// collection would go User to Role to User without end.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        [IgnoreDataMember]
        public virtual ICollection<Role> Roles
        {
            get => _roles;
            set => _roles = value;
        }

        /// <summary>
        /// Hidden from JSON, XML and data-contract output, so a serialized user carries no training
        /// data.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        [IgnoreDataMember]
        public virtual ICollection<Training> Trainings
        {
            get => _trainings;
            set => _trainings = value;
        }
    }
}
