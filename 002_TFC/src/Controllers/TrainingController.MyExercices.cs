/*
 * Adds two TrainingController actions for signed-in users. One lists the exercises used in the
 * caller's own training; the other shows a single exercise by id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using TFC.Models;
using TFC.Repositories;
using TFC.Filters;

namespace TFC.Controllers
{
    [Authorize]
    [InitializeSimpleMembership]
    [HandleError(View = "errorHandler")]
    public partial class TrainingController : Controller
    {
        public ActionResult MyExercices()
        {
            // The exercises of the signed-in user's own training, each once.
            Training training = new TrainingDao().GetTrainingById(FindTrainingIdByUserName(User.Identity.Name));
            List<Exercice> list = new List<Exercice>();

            // A null training leaves the list empty, so the view gets an empty model rather than
            // an exception.
            if (training != null)
                list.AddRange(training.workouts.Select(w => w.Exercice).Distinct());

            return View(list);
        }

        public ActionResult ExerciceDetail(int id)
        {
            return View(new ExerciceDao().GetById(id));
        }
    }
}
