/*
 * Supplies the ASP.NET role checks from the database. A user's role names are read through the
 * User–Role link on every call, with nothing cached. IsUserInRole builds on GetRolesForUser. Every
 * role-management operation throws NotSupportedException, so roles change only through the data
 * itself.
 */
using System;
using System.Linq;
using System.Web.Security;
using TFC.Context;

namespace TFC
{
    /// <summary>
    /// The site's role manager (Web.config): roles are the Role rows linked to each User.
    /// </summary>
    public class CodeFirstRoleProvider : RoleProvider
    {
        /// <summary>
        /// RoleProvider requires this property; nothing in this class reads it.
        /// </summary>
        public override string ApplicationName { get; set; }

        public override string[] GetRolesForUser(string username)
        {
            using (var db = new DataContext())
            {
                // An unknown user name gives an empty array, not null, because the Where matches
                // no rows. ToArray runs the query while the context is still open, so it must stay
                // inside the using.
                return db.Users.Where(u => u.Username == username)
                    .SelectMany(u => u.Roles).Select(r => r.RoleName).ToArray();
            }
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            // The match is exact and case-sensitive, done in memory on the fetched names, so
            // "client" would not match a stored "Client".
            return GetRolesForUser(username).Contains(roleName);
        }

        public override bool RoleExists(string roleName) => throw new NotSupportedException();
        public override void CreateRole(string roleName) => throw new NotSupportedException();
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) => throw new NotSupportedException();
        public override string[] GetAllRoles() => throw new NotSupportedException();
        public override string[] GetUsersInRole(string roleName) => throw new NotSupportedException();
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) => throw new NotSupportedException();
        public override void AddUsersToRoles(string[] usernames, string[] roleNames) => throw new NotSupportedException();
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) => throw new NotSupportedException();
    }
}
