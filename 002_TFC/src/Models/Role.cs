/*
 * Role entity with a Guid key and a required name, linked both ways with User through Users here
 * and User.Roles there. Its members are virtual so a derived type can override them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TFC.Models
{
    public class Role
    {
        private Guid _roleId;
        private string _roleName;
        private string _description;
        private ICollection<User> _users;

        [Key]
        public virtual Guid RoleId
        {
            get => _roleId;
            set => _roleId = value;
        }

        [Required]
        public virtual string RoleName
        {
            get => _roleName;
            set => _roleName = value;
        }

        public virtual string Description
        {
            get => _description;
            set => _description = value;
        }


        /// <summary>
        /// The users holding this role; User.Roles is the other side of the link.
        /// </summary>
        public virtual ICollection<User> Users
        {
            get => _users;
            set => _users = value;
        }
    }
}
