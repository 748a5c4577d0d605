/*
 * Shows one training's details to administrators only, passing whatever
 * TrainingDao.GetTrainingById returns for the route id straight to the view.
 */
using System.Web.Mvc;
using TFC.Models;
using TFC.Repositories;
using TFC.Filters;

namespace TFC.Controllers
{
    [Authorize(Roles = "Administrator")]
    [InitializeSimpleMembership]
    [HandleError(View = "errorHandler")]
    public class AdminTrainingController : Controller
    {
        public ActionResult Details(int id)
        {
            var tr = new TrainingDao();
            return View(tr.GetTrainingById(id));
        }
    }
}
