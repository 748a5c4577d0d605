/*
 * Drives the running site over HTTP to check sign-in, sign-up, password change and role checks,
 * and queries the database directly to confirm what was stored. Each test makes its own unique
 * user names, so no test depends on another's data. The tests treat the browser returned by the
 * registration helper as already signed in, and they log on with the password that helper
 * registers.
 */
using System;
using System.Net;
using Xunit;

namespace TFC.Tests
{
    public class AccountTests
    {
        [Fact]
        public void SignedOutUserIsSentToLogOn_AndTheDatabaseHasItsRoles()
        {
            var browser = new Browser();
            browser.Get("/Exercice");
            Assert.Equal(HttpStatusCode.Found, browser.Status);
            // The Location header may be relative or absolute, so it is resolved against the site
            // URL before its path is compared.
            Assert.StartsWith("/Account/LogOn?ReturnUrl=", new Uri(new Uri(Browser.Url), browser.Location).PathAndQuery);
            foreach (string role in new[] { "Administrator", "Trainer", "Client" })
                Assert.Equal(1L, Site.Sql("SELECT COUNT(*) FROM Roles WHERE RoleName = @p0", role));
        }

        [Fact]
        public void RegisteredUserIsAClientWithAHashedPassword_AndReachesAnAuthorizedPage()
        {
            // Found here is the redirect to the root that follows a successful sign-up.
            var browser = Site.Register(out string name, out Guid userId);
            Assert.Equal(HttpStatusCode.Found, browser.Status);
            browser.Get("/Training/MyExercices");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Contains("Mis ejercicios", browser.Body);
            // Queries the join table itself to confirm that sign-up linked the Client role to this
            // user.
            Assert.Equal("Client", Site.Sql("SELECT r.RoleName FROM UserRoles ur JOIN Roles r ON r.RoleId = ur.Role_RoleId WHERE ur.User_UserId = @p0", userId.ToString()));
            // The stored value must not contain the plain password the helper registers with.
            Assert.DoesNotContain("secreto1", (string)Site.Sql("SELECT Password FROM Users WHERE Username = @p0", name));
        }

        [Fact]
        public void RegisterRefusesDifferentPasswordsAndATakenName()
        {
            string name = Site.NewName();
            var browser = new Browser();
            // A mismatched confirmation fails model validation, so the form comes back with OK.
            // The final count confirms that nothing was saved.
            browser.Post("/Account/Register", "UserName", name, "Email", "a@example.com", "Password", "secreto1", "ConfirmPassword", "secreto2");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Contains("no coinciden", browser.Body);

            Site.Register(out string taken, out _);
            browser.Post("/Account/Register", "UserName", taken, "Email", "a@example.com", "Password", "secreto1", "ConfirmPassword", "secreto1");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Contains("ya existe", browser.Body);
            // The count checks the name from the first, rejected post.
            Assert.Equal(0L, Site.Sql("SELECT COUNT(*) FROM Users WHERE Username = @p0", name));
        }

        [Fact]
        public void LogOnWithTheRightPasswordGoesBack_AndWithAWrongOneShowsTheForm()
        {
            Site.Register(out string name, out _);
            var browser = new Browser();
            // A wrong password returns the form with OK, not a redirect, whatever ReturnUrl says.
            browser.Post("/Account/LogOn?ReturnUrl=%2fExercice%2fDetails%2f1", "UserName", name, "Password", "malamala");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Contains("no son correctos", browser.Body);

            browser.Post("/Account/LogOn?ReturnUrl=%2fTraining%2fMyExercices", "UserName", name, "Password", "secreto1", "RememberMe", "true");
            Assert.Equal(HttpStatusCode.Found, browser.Status);
            // The local ReturnUrl is followed exactly as given.
            Assert.Equal("/Training/MyExercices", browser.Location);
            browser.Get("/Training/MyExercices");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
        }

        [Fact]
        public void ChangePasswordChecksTheOldOne_AndTheNewOneSignsIn()
        {
            var browser = Site.Register(out string name, out _);
            browser.Post("/Account/ChangePassword", "OldPassword", "otraotra", "NewPassword", "nueva123", "ConfirmPassword", "nueva123");
            Assert.Contains("no es correcta", browser.Body);
            browser.Post("/Account/ChangePassword", "OldPassword", "secreto1", "NewPassword", "nueva123", "ConfirmPassword", "nueva123");
            Assert.Contains("se ha cambiado", browser.Body);

            var other = new Browser();
            // A fresh browser with no cookie shows that the old password no longer works and the
            // new one does: OK means the form came back, Found means the redirect after sign-in.
            other.Post("/Account/LogOn", "UserName", name, "Password", "secreto1");
            Assert.Equal(HttpStatusCode.OK, other.Status);
            other.Post("/Account/LogOn", "UserName", name, "Password", "nueva123");
            Assert.Equal(HttpStatusCode.Found, other.Status);
        }

        [Fact]
        public void RoleChecksFollowTheRolesInTheDatabase()
        {
            var client = Site.Register(out _, out _);
            client.Get("/Exercice");
            // The test expects a client to be redirected away from both the exercise list and the
            // training list.
            Assert.Equal(HttpStatusCode.Found, client.Status);
            client.Get("/Training");
            Assert.Equal(HttpStatusCode.Found, client.Status);

            // The third argument names a role the new account is expected to hold.
            var admin = Site.Register(out _, out _, "Administrator");
            admin.Get("/Exercice");
            Assert.Equal(HttpStatusCode.OK, admin.Status);
        }
    }
}
