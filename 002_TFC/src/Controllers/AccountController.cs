/*
 * Handles sign-in, sign-up and password change with forms authentication, and stores passwords as
 * salted PBKDF2 hashes. ValidateUser takes the salt from the stored "salt:hash" string, hashes the
 * attempt with it and compares the two whole strings; LogOn and ChangePassword both rely on it.
 * Register and ChangePassword make a fresh salt through the one-argument HashPassword. A
 * successful sign-in or sign-up only sets the auth cookie; roles are looked up later by the role
 * provider.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Web.Mvc;
using System.Web.Security;
using TFC.Context;
using TFC.Models;
using TFC.Filters;

namespace TFC.Controllers
{
    /// <summary>
    /// Unhandled exceptions from these actions render the errorHandler view.
    /// </summary>
    [InitializeSimpleMembership]
    [HandleError(View = "errorHandler")]
    public class AccountController : Controller
    {
        /// <summary>
        /// The one check of a user name and password, for the site and for Service.svc. Returns the
        /// user, or null when either is wrong.
        /// </summary>
        public static User ValidateUser(string username, string password)
        {
            using (var db = new DataContext())
            {
                // With proxies off, the returned User is a plain entity with no lazy loading, so
                // reading its properties after the context is disposed starts no query.
                db.Configuration.ProxyCreationEnabled = false;
                User user = db.Users.FirstOrDefault(u => u.Username == username);
                // The salt is the text before the first ':', so hashing the attempt with it
                // reproduces the stored string only when the password is right. For example,
                // stored "S:H" and attempt p give "S:" + hash(p, S), which equals "S:H" only if
                // the hashes match. An unknown user short-circuits to null before Split runs.
                return user != null && user.Password == HashPassword(password, user.Password.Split(':')[0]) ? user : null;
            }
        }

        /// <summary>
        /// Stored as "salt:hash", both Base64; the hash is PBKDF2 of the password with the salt.
        /// </summary>
        private static string HashPassword(string password, string salt)
        {
            // The iteration count (10000), the 32-byte output and the salt together fix the stored
            // format; the hash part is 44 Base64 characters. Changing any of these makes every
            // existing password fail ValidateUser.
            using (var kdf = new Rfc2898DeriveBytes(password, Convert.FromBase64String(salt), 10000))
                return salt + ":" + Convert.ToBase64String(kdf.GetBytes(32));
        }

        private static string HashPassword(string password)
        {
            // The 16 random bytes become 24 Base64 characters, so a stored value is 24 + 1 + 44 =
            // 69 characters long.
            byte[] salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            return HashPassword(password, Convert.ToBase64String(salt));
        }

        //
        // GET: /Account/LogOn

        public ActionResult LogOn()
        {
            return View();
        }

        //
        // POST: /Account/LogOn

        [HttpPost]
        public ActionResult LogOn(LogOn model, string returnUrl)
        {
            if (ModelState.IsValid)
            {
                if (ValidateUser(model.UserName, model.Password) != null)
                {
                    FormsAuthentication.SetAuthCookie(model.UserName, model.RememberMe);
                    // Only local return URLs are followed. Anything else, including a missing one,
                    // sends the user to the site root.
                    return Redirect(Url.IsLocalUrl(returnUrl) ? returnUrl : "~/");
                }
                // The empty key makes this a form-wide error rather than a field error. The same
                // message covers both an unknown name and a wrong password.
                ModelState.AddModelError("", "El nombre de usuario o la contraseña no son correctos.");
            }
            return View(model);
        }

        //
        // GET: /Account/Register

        public ActionResult Register()
        {
            return View();
        }

        //
        // POST: /Account/Register

        [HttpPost]
        public ActionResult Register(Register model)
        {
            if (ModelState.IsValid)
            {
                using (var db = new DataContext())
                {
                    // A taken name redisplays the form with an error and adds no row.
                    if (db.Users.Any(u => u.Username == model.UserName))
                    {
                        ModelState.AddModelError("", "Ese nombre de usuario ya existe.");
                        return View(model);
                    }
                    db.Users.Add(new User
                    {
                        UserId = Guid.NewGuid(),
                        Username = model.UserName,
                        Email = model.Email,
                        Password = HashPassword(model.Password),
                        CreateDate = DateTime.Now,
                        Roles = db.Roles.Where(r => r.RoleName == "Client").ToList()
                    });
                    db.SaveChanges();
                }
                // The new user is signed in at once with a cookie that lasts only for the browser
                // session.
                FormsAuthentication.SetAuthCookie(model.UserName, false);
                return Redirect("~/");
            }
            return View(model);
        }

        //
        // GET: /Account/ChangePassword

        [Authorize]
        public ActionResult ChangePassword()
        {
            return View();
        }

        //
        // POST: /Account/ChangePassword

        [Authorize]
        [HttpPost]
        public ActionResult ChangePassword(ChangePassword model)
        {
            if (ModelState.IsValid)
            {
                string username = User.Identity.Name;
                // The current password goes through the same check as sign-in before anything is
                // changed.
                if (ValidateUser(username, model.OldPassword) == null)
                {
                    ModelState.AddModelError("", "La contraseña actual no es correcta.");
                    return View(model);
                }
                using (var db = new DataContext())
                {
                    // The new hash gets a fresh salt, so the stored string changes even when the
                    // new password equals the old one.
                    db.Users.First(u => u.Username == username).Password = HashPassword(model.NewPassword);
                    db.SaveChanges();
                }
                // On success the same view is shown with a message; there is no redirect.
                ViewBag.Message = "La contraseña se ha cambiado.";
            }
            return View(model);
        }
    }
}
