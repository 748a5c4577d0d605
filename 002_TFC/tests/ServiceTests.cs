/*
 * Calls Service.svc over HTTP the way the phone client does and reads the JSON with the client's
 * own model types, so a change to the service's URLs or data contracts breaks these tests. Each
 * test creates its own user and training through the site helper. The tests cover sign-in by form
 * POST, a user's full workout list, one day's workouts, and an edit sent as URL path segments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using TFC_ClientApp.Models;
using Xunit;

namespace TFC.Tests
{
    /// <summary>
    /// Service.svc as the phone app calls it: its URLs, read with its own Models.
    /// </summary>
    public class ServiceTests
    {
        // URI_SERVER in App.xaml, pointed at this machine.
        private static readonly string UriServer = Browser.Url + "/Service.svc/";

        /// <summary>
        /// Deserializes the whole response body into T. An error status from the service surfaces
        /// as a WebException from OpenRead.
        /// </summary>
        private static T Read<T>(string uri)
        {
            using (Stream stream = new WebClient().OpenRead(uri))
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
        }

        [Fact]
        public void GetUserGivesTheUserForTheRightPassword_AndAnErrorForAWrongOne()
        {
            Site.Register(out string name, out Guid userId);
            // As MainPage does: the credentials in the body of a POST.
            using (var client = new WebClient())
            {
                client.Headers["Content-Type"] = "application/x-www-form-urlencoded";
                // Both values are escaped because they go into a form-encoded body.
                string json = client.UploadString(UriServer + "GetUser", "POST", "username=" + Uri.EscapeDataString(name) + "&password=" + Uri.EscapeDataString("secreto1"));
                User user = (User)new DataContractJsonSerializer(typeof(User)).ReadObject(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(json)));
                Assert.Equal(userId, user.UserId);
                Assert.Equal(name + "@example.com", user.Email);
                // The JSON must not carry a password field at all.
                Assert.DoesNotContain("Password", json);

                client.Headers["Content-Type"] = "application/x-www-form-urlencoded";
                // A wrong password makes the service answer with an error status, which WebClient
                // raises as a WebException with ProtocolError.
                var error = Assert.Throws<WebException>(() => client.UploadString(UriServer + "GetUser", "POST", "username=" + name + "&password=malamala"));
                Assert.Equal(WebExceptionStatus.ProtocolError, error.Status);
            }
            // Without a Content-Type (which ended the site under Mono): refused like a wrong password.
            using (var http = new HttpClient())
                Assert.Equal(HttpStatusCode.Forbidden, http.PostAsync(UriServer + "GetUser", null).Result.StatusCode);
        }

        [Fact]
        public void GetTrainingByUserIdGivesTheWorkoutsForTheDatesAndPercentDone()
        {
            Site.Register(out _, out Guid userId);
            Site.Training(userId, out string exerciseA, out _);
            List<Workout> workouts = Read<List<Workout>>(UriServer + "GetTrainingByUserId/" + userId);

            // As PivotPage1 does.
            Assert.Equal(new[] { new DateTime(2026, 3, 1), new DateTime(2026, 3, 2) }, workouts.Select(w => w.Date).Distinct());
            // Percent done is computed with integer division; for example, one realized workout
            // out of three gives 1 * 100 / 3 = 33.
            Assert.Equal(33, workouts.Where(w => w.IsRealized.Equals(true)).Count() * 100 / workouts.Count);
            // The last workout belongs to the later day, whose workouts use the first exercise.
            Assert.Equal(exerciseA, workouts.Last().Exercice.Name);

            Site.Register(out _, out Guid withoutTraining);
            // A user with no training gets an empty list, not an error.
            Assert.Empty(Read<List<Workout>>(UriServer + "GetTrainingByUserId/" + withoutTraining));
        }

        [Fact]
        public void ADaysWorkoutsAreReadAndAnEditIsStored()
        {
            Site.Register(out _, out Guid userId);
            Site.Training(userId, out string exerciseA, out _);

            // As WorkoutPage does with the date of PivotPage1's list on a Spanish phone.
            string date = new DateTime(2026, 3, 2).ToString(new CultureInfo("es-ES")).Replace('/', '-').Remove(10);
            // UriServer already ends in a slash, so this path has two slashes in a row, and the
            // service must still route it.
            string dayUri = UriServer + "/GetWorkoutsByDateAndUserId/" + userId + "/" + date;
            List<Workout> workouts = Read<List<Workout>>(dayUri);
            Assert.Equal(2, workouts.Count);
            Assert.All(workouts, w => Assert.Equal(exerciseA, w.Exercice.Name));

            // As WorkoutEditPage does.
            Workout workout = workouts[1];
            workout.Series = "3 x 12-10/8";
            workout.Load = 50;
            workout.Repetitions = 12;
            workout.Pause = 90;
            workout.IsRealized = true;
            // The edit is a GET whose last segment joins five values with dashes. For example,
            // workout 7 gives getworkout/7/3%20x%2012-10%2F8-50-12-90-True. Series is escaped for
            // its spaces and slash, but its own dash stays raw, and the check below still expects
            // the whole Series back.
            new WebClient().OpenRead(UriServer + string.Format("getworkout/{0}/{1}-{2}-{3}-{4}-{5}",
                workout.WorkoutID, Uri.EscapeDataString(workout.Series), workout.Load, workout.Repetitions, workout.Pause, workout.IsRealized)).Close();

            // Reads the day again to confirm that all five edited values were stored.
            Workout stored = Read<List<Workout>>(dayUri).Single(w => w.WorkoutID == workout.WorkoutID);
            Assert.Equal(new object[] { "3 x 12-10/8", 50, 12, 90, true },
                new object[] { stored.Series, stored.Load, stored.Repetitions, stored.Pause, stored.IsRealized });
        }
    }
}
