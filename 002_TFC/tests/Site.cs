using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using MySql.Data.MySqlClient;
using Xunit;

// One request at a time: Mono 6.8 has been seen to abort the site on concurrent first requests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TFC.Tests
{
    /// <summary>
    /// A browser on the running site: keeps its cookies and does not follow redirects.
    /// </summary>
    public class Browser
    {
        public static readonly string Url = Environment.GetEnvironmentVariable("TFC_URL") ?? "http://127.0.0.1:8080";

        private readonly HttpClient http = new HttpClient(
            new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(Url) };

        public HttpStatusCode Status { get; private set; }
        public string Location { get; private set; }
        public string Body { get; private set; }

        public string Get(string path) => Read(http.GetAsync(path).Result);

        /// <summary>Posts a form given as name, value, name, value…</summary>
        public string Post(string path, params string[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < fields.Length; i += 2)
                form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            return Read(http.PostAsync(path, new FormUrlEncodedContent(form)).Result);
        }

        private string Read(HttpResponseMessage response)
        {
            Status = response.StatusCode;
            Location = response.Headers.Location?.OriginalString;
            return Body = response.Content.ReadAsStringAsync().Result;
        }
    }

    public static class Site
    {
        private const string ConnectionString = "server=127.0.0.1;database=tfc;user id=tfc;password=tfc";

        public static string NewName() => "u" + Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>Runs SQL whose values are @p0, @p1…; returns the first column of the first row.</summary>
        public static object Sql(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>Registers a new user through the site (signed in) and grants the roles in the database.</summary>
        public static Browser Register(out string name, out Guid userId, params string[] roles)
        {
            name = NewName();
            var browser = new Browser();
            browser.Post("/Account/Register", "UserName", name, "Email", name + "@example.com",
                "Password", "secreto1", "ConfirmPassword", "secreto1");
            userId = (Guid)Sql("SELECT UserId FROM Users WHERE Username = @p0", name);
            foreach (string role in roles)
                Sql("INSERT INTO UserRoles SELECT @p0, RoleId FROM Roles WHERE RoleName = @p1", userId.ToString(), role);
            return browser;
        }

        /// <summary>A training for the user, with the workouts below.</summary>
        public static int Training(Guid userId, out string exerciseA, out string exerciseB)
        {
            Sql("INSERT INTO Trainings (UserId) VALUES (@p0)", userId.ToString());
            int training = Convert.ToInt32(Sql("SELECT TrainingID FROM Trainings WHERE UserId = @p0", userId.ToString()));
            Workouts(training, out exerciseA, out exerciseB);
            return training;
        }

        /// <summary>
        /// Three workouts: exerciseA on 2026-03-02 twice (one done), exerciseB on 2026-03-01 (not done).
        /// </summary>
        public static void Workouts(int training, out string exerciseA, out string exerciseB)
        {
            exerciseA = NewName();
            exerciseB = NewName();
            int a = Exercise(exerciseA), b = Exercise(exerciseB);
            const string workout = "INSERT INTO Workouts (ExerciceID, TrainingID, Series, `Load`, Repetitions, Pause, IsRealized, Date) VALUES (@p0, @p1, @p2, @p3, 10, 60, @p4, @p5)";
            Sql(workout, a, training, "3", 40, true, new DateTime(2026, 3, 2));
            Sql(workout, a, training, "4", 45, false, new DateTime(2026, 3, 2));
            Sql(workout, b, training, "5", 80, false, new DateTime(2026, 3, 1));
        }

        public static int Exercise(string name)
        {
            Sql("INSERT INTO Exercices (Name, MuscleGroup) VALUES (@p0, 'Pecho')", name);
            return Convert.ToInt32(Sql("SELECT MAX(ExerciceID) FROM Exercices WHERE Name = @p0", name));
        }
    }
}
