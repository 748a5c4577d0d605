/*
 * Checks the trainer's training pages and the client's home page against the stored rows. The
 * first test sets up a user who already has a training, a user with none, and a trainer, then
 * walks one training through creation, details, edit and deletion. It also confirms that a plain
 * client cannot reassign or delete the training.
 */
using System;
using System.Net;
using Xunit;

namespace TFC.Tests
{
    public class TrainingTests
    {
        [Fact]
        public void TrainerCreatesShowsEditsAndDeletesATraining()
        {
            Site.Register(out string withTraining, out Guid withTrainingId);
            Site.Training(withTrainingId, out _, out _);
            Site.Register(out string client, out Guid clientId);
            var trainer = Site.Register(out _, out _, "Trainer");

            trainer.Get("/Training/Create");
            // The create form is expected to offer only users without a training; their names
            // appear as element text between '>' and '<'.
            Assert.Contains(">" + client + "<", trainer.Body);
            Assert.DoesNotContain(">" + withTraining + "<", trainer.Body);
            trainer.Post("/Training/Create", "UserId", clientId.ToString());
            Assert.Equal("/Training", trainer.Location);
            // This fresh client has exactly one training, so the scalar query finds it.
            int id = Convert.ToInt32(Site.Sql("SELECT TrainingID FROM Trainings WHERE UserId = @p0", clientId.ToString()));
            trainer.Get("/Training");
            Assert.Contains(client, trainer.Body);
            Assert.Contains("/Training/Details/" + id, trainer.Body);

            // Adds the helper's workouts to the new training, giving the same two days and the
            // same 33 percent done that the other tests see.
            Site.Workouts(id, out _, out _);
            trainer.Get("/Training/Details/" + id);
            Assert.Contains("Entrenamiento de " + client, trainer.Body);
            Assert.True(trainer.Body.IndexOf("<h3>01/03/2026") < trainer.Body.IndexOf("<h3>02/03/2026"));
            Assert.Contains("Realizado: 33 %", trainer.Body);

            // A client can neither give it to someone else nor delete it.
            Browser other = Site.Register(out _, out Guid otherId);
            other.Post("/Training/Edit/" + id, "TrainingID", id.ToString(), "UserId", otherId.ToString());
            other.Post("/Training/Delete/" + id);
            // Neither client post may change the training's owner.
            Assert.Equal(clientId, Site.Sql("SELECT UserId FROM Trainings WHERE TrainingID = @p0", id));

            trainer.Get("/Training/Edit/" + id);
            Assert.Contains("Realizado: 33 %", trainer.Body);
            // The training is reassigned to the user who already has a training, and the change is
            // accepted.
            trainer.Post("/Training/Edit/" + id, "TrainingID", id.ToString(), "UserId", withTrainingId.ToString());
            Assert.Equal("/Training", trainer.Location);
            Assert.Equal(withTrainingId, Site.Sql("SELECT UserId FROM Trainings WHERE TrainingID = @p0", id));

            trainer.Get("/Training/Delete/" + id);
            Assert.Contains(withTraining, trainer.Body);
            trainer.Post("/Training/Delete/" + id);
            Assert.Equal("/Training", trainer.Location);
            // Deleting the training also removes its workouts.
            Assert.Equal(0L, Site.Sql("SELECT COUNT(*) FROM Workouts WHERE TrainingID = @p0", id));
        }

        [Fact]
        public void ClientSeesTheExercisesOfTheirOwnTraining()
        {
            var client = Site.Register(out _, out Guid userId);
            Site.Training(userId, out string exerciseA, out string exerciseB);
            client.Get("/");
            Assert.Equal(HttpStatusCode.OK, client.Status);
            // Splitting on the name counts how often it appears: the first exercise, used by two
            // workouts, must appear only once on the home page.
            Assert.Equal(1, client.Body.Split(new[] { exerciseA }, StringSplitOptions.None).Length - 1);
            Assert.Contains(exerciseB, client.Body);

            int id = Convert.ToInt32(Site.Sql("SELECT ExerciceID FROM Exercices WHERE Name = @p0", exerciseB));
            // The link uses the exercise's own id.
            Assert.Contains("/Training/ExerciceDetail/" + id, client.Body);
            client.Get("/Training/ExerciceDetail/" + id);
            Assert.Contains("<h2>" + exerciseB + "</h2>", client.Body);
        }
    }
}
