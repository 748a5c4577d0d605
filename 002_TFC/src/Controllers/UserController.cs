/*
 * Looks up a user's Guid by exact user name and returns Guid.Empty when no user has that name, so
 * callers check for Empty rather than null.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using TFC.Context;
using TFC.Models;

namespace TFC.Controllers
{
    public class UserController : Controller
    {
        public static Guid FindUserIdByUsername(string username)
        {
            User result;
            using (DataContext context = new DataContext())
                result = context.Users.FirstOrDefault(u => u.Username == username);
            return result == null ? Guid.Empty : result.UserId;
        }
    }
}
