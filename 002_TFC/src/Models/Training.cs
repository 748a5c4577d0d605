using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TFC.Models
{
    public class Training
    {
        public int TrainingID { get; set; }

        [Display(Name = "Cliente")]
        public Guid UserId { get; set; }

        /// <summary>
        /// The client this training is for; pairs with User.Trainings.
        /// </summary>
        [ForeignKey("UserId")]
        public virtual User Cliente { get; set; }

        public virtual ICollection<Workout> workouts { get; set; }
    }
}
