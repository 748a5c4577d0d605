/*
 * Exercise entity shown by the exercise views and read and written through ExerciceDao. Each
 * property is a plain field-backed value with a Spanish display label.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using Newtonsoft.Json;

namespace TFC.Models
{
    public class Exercice
    {
        private int _exerciceId;
        private string _name;
        private string _muscleGroup;
        private string _videoPath;
        private string _tips;

        /// <summary>
        /// ExerciceController.Edit overwrites this value with the route id before saving.
        /// </summary>
        [Display(Name = "Id.")]
        public int ExerciceID
        {
            get => _exerciceId;
            set => _exerciceId = value;
        }
        [Display(Name = "Nombre del ejercicio")]
        public string Name
        {
            get => _name;
            set => _name = value;
        }
        [Display(Name = "Grupo muscular")]
        public string MuscleGroup
        {
            get => _muscleGroup;
            set => _muscleGroup = value;
        }

        /// <summary>
        /// AllowHtml lets the posted value contain markup without request validation rejecting it.
        /// JsonIgnore leaves it out of Newtonsoft.Json output.
        /// </summary>
        [Display(Name = "Video")]
        [JsonIgnore]
        [AllowHtml]
        public string VideoPath
        {
            get => _videoPath;
            set => _videoPath = value;
        }
        [Display(Name = "Consejos")]
        public string Tips
        {
            get => _tips;
            set => _tips = value;
        }
    }


}
