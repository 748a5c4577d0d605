/*
 * Describes one planned or logged exercise session, filled from the JSON lists returned by the
 * training services. Date groups workouts into days on PivotPage1, and IsRealized drives the
 * completion percentage there. WorkoutPage copies most fields, plus the exercise name, into the
 * query string for WorkoutEditPage.
 */
using System;

namespace TFC_ClientApp.Models
{
    public class Workout
    {
        private int workoutID;
        private string series;
        private int load;
        private int repetitions;
        /// <summary>
        /// Nullable so a workout can lack a pause. A null value is passed on as an empty slot in
        /// the edit page's query.
        /// </summary>
        private int? pause;
        private string sensations;
        private Boolean isRealized;
        private DateTime date;
        private Exercice exercice;

        public int WorkoutID
        {
            get { return this.workoutID; }
            set { this.workoutID = value; }
        }

        public string Series
        {
            get { return this.series; }
            set { this.series = value; }
        }

        public int Load
        {
            get { return this.load; }
            set { this.load = value; }
        }

        public int Repetitions
        {
            get { return this.repetitions; }
            set { this.repetitions = value; }
        }

        public int? Pause
        {
            get { return this.pause; }
            set { this.pause = value; }
        }

        public string Sensations
        {
            get { return this.sensations; }
            set { this.sensations = value; }
        }

        // Almacena si el entrenamiento está relizado
        public Boolean IsRealized
        {
            get { return this.isRealized; }
            set { this.isRealized = value; }
        }

        public DateTime Date
        {
            get { return this.date; }
            set { this.date = value; }
        }

        /// <summary>
        /// WorkoutPage reads Name from this nested object when it opens the edit page.
        /// </summary>
        public virtual Exercice Exercice
        {
            get { return this.exercice; }
            set { this.exercice = value; }
        }

    }
}
