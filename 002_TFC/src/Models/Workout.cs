/*
 * Holds one exercise entry in a training session, with load, repetitions, optional rest, notes, a
 * done flag and a required date, plus Spanish display labels for forms.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace TFC.Models
{
    public class Workout
    {
        // Propiedades

        public int WorkoutID { get; set; }

        [Display(Name = "Ejercicio")]
        public int ExerciceID { get; set; }

        [Display(Name = "Entrenamiento")]
        public int TrainingID { get; set; }

        public string Series { get; set; }

        [Display(Name = "Peso")]
        public int Load { get; set; }

        [Display(Name = "Repeticiones")]
        public int Repetitions { get; set; }

        /// <summary>
        /// Nullable, so an unrecorded rest stays null instead of becoming 0.
        /// </summary>
        [Display(Name = "Descanso")]
        public int? Pause { get; set; }

        [Display(Name = "Sensaciones")]
        public string Sensations { get; set; }

        [Display(Name = "Realizado")]
        public bool IsRealized { get; set; }

        [Display(Name ="Fecha")]
        [Required]
        public DateTime Date { get; set; }

        public virtual Exercice Exercice { get; set; }

        /// <summary>
        /// These three attributes keep Training out of JSON, XML and data-contract output, so a
        /// serialized Workout refers to its session only through TrainingID.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        [XmlIgnore]
        public virtual Training Training { get; set; }

    }
}
