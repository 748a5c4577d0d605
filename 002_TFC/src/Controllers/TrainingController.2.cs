using System.Collections.Generic;
using System.Web.Mvc;
using TFC.Models;
using TFC.Repositories;
using TFC.Filters;

namespace TFC.Controllers
{
    /// <summary>
    /// Open to every signed-in user, whatever their role.
    /// </summary>
    [Authorize]
    [InitializeSimpleMembership]
    [HandleError(View = "errorHandler")]
    public class TrainingController : Controller
    {
        public ActionResult MyExercices()
        {
            List<Exercice> list = new List<Exercice>();
            Exercice ex = new Exercice();
            ex.ExerciceID = 1;
            ex.Name = "Casto";
            ex.MuscleGroup = "Partes pudientes";
            ex.Tips = "Ten más cuidado por favor";

            // The same instance is added four times, so all four rows share one object.
            list.Add(ex);
            list.Add(ex);
            list.Add(ex);
            list.Add(ex);

            return View(list);
        }

        public ActionResult ExerciceDetail(int id)
        {
            return View();
        }
    }
}
