/*
 * Checks the exercise pages and the error page through an administrator and a signed-in client,
 * and confirms stored rows with direct SQL. The first test walks one record from creation through
 * edit, list, details and deletion, so its steps depend on one another and on their order.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace TFC.Tests
{
    public class ExerciceTests
    {
        [Fact]
        public void AdministratorCreatesEditsListsAndDeletesAnExercise()
        {
            var admin = Site.Register(out _, out _, "Administrator");
            string name = Site.NewName();
            // The form posts an HTML fragment as VideoPath, and a successful create redirects to
            // the list.
            admin.Post("/Exercice/Create", "Name", name, "MuscleGroup", "Pecho", "VideoPath", "<iframe src=\"v.html\"></iframe>", "Tips", "Despacio");
            Assert.Equal("/Exercice", admin.Location);
            int id = Convert.ToInt32(Site.Sql("SELECT ExerciceID FROM Exercices WHERE Name = @p0", name));
            // The lowest id belongs to some other exercise; the edit form posts it as a wrong
            // ExerciceID.
            int other = Convert.ToInt32(Site.Sql("SELECT MIN(ExerciceID) FROM Exercices"));

            // The route id is the record edited, whatever ExerciceID the form posts.
            admin.Post("/Exercice/Edit/" + id, "ExerciceID", other.ToString(), "Name", name + "b", "MuscleGroup", "Espalda", "VideoPath", "<b>video</b>", "Tips", "x");
            Assert.Equal("/Exercice/Details/" + id, admin.Location);
            Assert.Equal("Espalda", Site.Sql("SELECT MuscleGroup FROM Exercices WHERE ExerciceID = @p0", id));
            // The row with the lowest id keeps its old name.
            Assert.NotEqual(name + "b", Site.Sql("SELECT Name FROM Exercices WHERE ExerciceID = @p0", other));

            admin.Get("/Exercice");
            Assert.Contains(name + "b", admin.Body);
            Assert.Contains("/Exercice/Delete/" + id, admin.Body);
            admin.Get("/Exercice/Details/" + id);
            // The VideoPath markup is expected to appear raw, not encoded, on the details page.
            Assert.Contains("<b>video</b>", admin.Body);

            // The GET only shows a confirmation naming the exercise; the POST below deletes it and
            // redirects to the list.
            admin.Get("/Exercice/Delete/" + id);
            Assert.Contains(name + "b", admin.Body);
            admin.Post("/Exercice/Delete/" + id);
            Assert.Equal("/Exercice", admin.Location);
            Assert.Equal(0L, Site.Sql("SELECT COUNT(*) FROM Exercices WHERE ExerciceID = @p0", id));
        }

        [Fact]
        public void SignedInUserOpensDetailsButNotCreate()
        {
            var user = Site.Register(out _, out _);
            string exercise = Site.NewName();
            int id = Site.Exercise(exercise);
            user.Get("/Exercice/Details/" + id);
            Assert.Equal(HttpStatusCode.OK, user.Status);
            Assert.Contains(exercise, user.Body);
            // Create needs a role the client lacks, so even a post is redirected to log on and
            // nothing is saved.
            user.Post("/Exercice/Create", "Name", "x");
            Assert.Equal(HttpStatusCode.Found, user.Status);
            Assert.StartsWith("/Account/LogOn", user.Location);
        }

        [Fact]
        public void AnActionThatThrowsShowsTheErrorPage()
        {
            var admin = Site.Register(out _, out _, "Administrator");
            // An id with no row makes both details pages fail, and the test expects status 500
            // with the site's error page.
            foreach (string path in new[] { "/Exercice/Details/999999", "/AdminTraining/Details/999999" })
            {
                admin.Get(path);
                Assert.Equal(HttpStatusCode.InternalServerError, admin.Status);
                Assert.Contains("Se ha producido un error", admin.Body);
            }
        }

        [Fact]
        public void AdministratorSeesATrainingsClientAndWorkouts()
        {
            Site.Register(out string client, out Guid userId);
            int training = Site.Training(userId, out string exerciseA, out string exerciseB);
            var admin = Site.Register(out _, out _, "Administrator");
            admin.Get("/AdminTraining/Details/" + training);
            Assert.Contains("Entrenamiento de " + client, admin.Body);
            // Each workout shows its exercise. The helper's training uses the first exercise for
            // two workouts, so its name appears twice.
            Assert.Equal(2, Regex.Matches(admin.Body, exerciseA).Count);
            // The two workout days must be listed with the earlier one first.
            Assert.True(admin.Body.IndexOf("01/03/2026") < admin.Body.IndexOf("02/03/2026"));
            Assert.Contains(exerciseB, admin.Body);
        }
    }
}
