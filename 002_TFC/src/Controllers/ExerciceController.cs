/*
 * Lists, shows, creates, edits and deletes exercises, each action building a fresh ExerciceDao and
 * handing its result to a view. Any signed-in user may open Details, while every other action also
 * requires the Administrator role. The POST actions redirect after a successful save. When the DAO
 * throws, they catch the exception and render the view again instead of letting it reach the
 * errorHandler view.
 */
using System;
using System.Web.Mvc;
using TFC.Models;
using TFC.Repositories;
using TFC.Filters;

namespace TFC.Controllers
{
    [Authorize]
    [InitializeSimpleMembership]
    [HandleError(View = "errorHandler")]
    public class ExerciceController : Controller
    {
        //
        // GET: /Exercice/
        [Authorize(Roles = "Administrator")]
        public ActionResult Index()
        {
            return View(new ExerciceDao().GetExercices());
        }

        //
        // GET: /Exercice/Details/5

        public ActionResult Details(int id)
        {
            return View(new ExerciceDao().GetById(id));
        }

        //
        // GET: /Exercice/Create
        [Authorize(Roles = "Administrator")]
        public ActionResult Create()
        {
            return View();
        }
        //
        // POST: /Exercice/Create
        [Authorize(Roles = "Administrator")]
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Create(Exercice exercice)
        {
            try
            {
                // If CreateExercice throws, the catch below shows the form again with the posted
                // values, and no model error is added.
                new ExerciceDao().CreateExercice(exercice);
                return RedirectToAction("Index");
            }
            catch
            {
                return View(exercice);
            }
        }

        //
        // GET: /Exercice/Edit/5
        [Authorize(Roles = "Administrator")]
        public ActionResult Edit(int id)
        {
            return View(new ExerciceDao().GetById(id));
        }

        //
        // POST: /Exercice/Edit/5
        [Authorize(Roles = "Administrator")]
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Edit(int id, Exercice exercice)
        {
            try
            {
                // The id from the route overwrites any ExerciceID bound from the form, so the
                // record edited is the one named in the URL.
                exercice.ExerciceID = id;
                new ExerciceDao().EditExercice(exercice);
                // The anonymous object becomes the route value id, so saving exercise 5 redirects
                // to /Exercice/Details/5.
                return RedirectToAction("Details", new { id });
            }
            catch
            {
                return View(exercice);
            }
        }

        //
        // GET: /Exercice/Delete/5
        [Authorize(Roles = "Administrator")]
        public ActionResult Delete(int id)
        {
            return View(new ExerciceDao().GetById(id));
        }

        //
        // POST: /Exercice/Delete/5
        [Authorize(Roles = "Administrator")]
        [HttpPost]
        public ActionResult Delete(int id, FormCollection collection)
        {
            // The FormCollection parameter gives this POST overload a signature distinct from
            // Delete(int id), since C# cannot have two methods with the same parameter list.
            try
            {
                new ExerciceDao().DeleteExercice(id);
                return RedirectToAction("Index");
            }
            catch
            {
                // This failure path renders the Delete view with no model, unlike the Create and
                // Edit failure paths, which pass the posted object back.
                return View();
            }
        }
    }
}
