/*
 * Data holder for an exercise's name, muscle group and tips, filled when a Workout is deserialized
 * with its nested Exercice.
 */
namespace TFC_ClientApp.Models
{
    public class Exercice
    {
        private string name;
        private string muscleGroup;
        private string tips;

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string MuscleGroup
        {
            get { return this.muscleGroup; }
            set { this.muscleGroup = value; }
        }

        public string Tips
        {
            get { return this.tips; }
            set { this.tips = value; }
        }
    }
}
