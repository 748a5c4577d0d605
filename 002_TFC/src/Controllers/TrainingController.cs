/*
 * MVC controller for Training records, each tied to one client user, with trainer-only actions to
 * list, show, create, edit and delete them. All actions share one DataContext held by the
 * controller instance. Details, Edit and Delete gather each training's distinct workout dates in
 * ascending order into ViewBag, and Details and Edit also add the percentage of realized workouts.
 * The static helpers map a user, by name or id, to a training id, returning 0 when the user has
 * none, and Create uses this to offer only clients without a training.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using TFC.Context;
using TFC.Models;

namespace TFC.Controllers
{
    public partial class TrainingController : Controller
    {
        /// <summary>
        /// One context per controller instance, used by every action and released in Dispose; the
        /// static helpers open their own contexts instead.
        /// </summary>
        private DataContext db = new DataContext();

        public static int FindTrainingIdByUserName(string username)
        {
            // Chains the user lookup into the id-based search, so the same 0 result means no
            // training was found for that user.
            return FindTrainingIdByUserId(UserController.FindUserIdByUsername(username));
        }

        public static int FindTrainingIdByUserId(Guid userId)
        {
            // Loads every training into memory, then takes the first whose UserId matches; returns
            // 0 when none does, which callers treat as no training.
            Training result;

            using (DataContext context = new DataContext())
                result = context.Training.ToList().Find(delegate(Training t) { return t.UserId.Equals(userId); });
            return result == null ? 0 : result.TrainingID;

        }

        //
        // GET: /Training/

        [Authorize(Roles = "Trainer")]
        public ViewResult Index()
        {
            var training = db.Training.Include(t => t.Cliente);
            return View(training.ToList());
        }

        //
        // GET: /Training/Details/5

        [Authorize(Roles = "Trainer")]
        public ActionResult Details(int id)
        {
            // Returns 404 before any workout list is touched, so the later Find(id) calls in this
            // action are non-null.
            if (db.Training.Find(id) == null)
                return HttpNotFound();

            List<User> users = new List<User>();

            foreach (var user in db.Users)
            {
                if (new CodeFirstRoleProvider().IsUserInRole(user.Username, "Client"))
                    users.Add(user);
            }

            List<DateTime> dates = new List<DateTime>();

            // Collects each workout date once; the linear Exists check makes this quadratic in the
            // number of workouts.
            foreach (Workout w in db.Training.Find(id).workouts)
            {
                if (!dates.Exists(delegate (DateTime d) { return w.Date.Equals(d); }))
                    dates.Add(w.Date);
            }

            int totalE = 0;
            int totalCompleted = 0;

            // The zero-count guard prevents division by zero, leaving the percentage at 0 for a
            // training without workouts.
            if (!db.Training.Find(id).workouts.Count.Equals(0))
            {
                // Integer percentage that truncates: 2 realized out of 3 gives 200 / 3 = 66.
                int realized = (db.Training.Find(id).workouts.Count(w => w.IsRealized.Equals(true)) * 100);
                totalCompleted = realized / db.Training.Find(id).workouts.Count;
            }

            // Sorted ascending so the view receives the dates in chronological order.
            dates.Sort();

            ViewBag.TrainingCompleted = totalCompleted;
            ViewBag.Dates = dates;
            ViewBag.It = totalE;

            Training training = db.Training.Find(id);

            return View(training);
        }

        //
        // GET: /Training/Create

        [Authorize(Roles = "Trainer")]
        public ActionResult Create()
        {
            List<User> users = new List<User>();

            foreach (var user in db.Users)
            {
                // A client is offered only when FindTrainingIdByUserId returns 0; each call opens
                // a new context and reloads all trainings.
                if (new CodeFirstRoleProvider().IsUserInRole(user.Username, "Client") && FindTrainingIdByUserId(user.UserId) == 0)
                    users.Add(user);
            }

            ViewBag.UserId = new SelectList(users, "UserId", "Username");
            return View();
        }

        //
        // POST: /Training/Create

        [HttpPost]
        [Authorize(Roles = "Trainer")]
        public ActionResult Create(Training training)
        {
            if (ModelState.IsValid)
            {
                // Sets the Cliente navigation from the posted UserId before adding, so the saved
                // entity references the selected user.
                training.Cliente = db.Users.Find(training.UserId);
                db.Training.Add(training);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // On invalid input the dropdown is rebuilt from all users, with the posted UserId
            // preselected.
            ViewBag.UserId = new SelectList(db.Users, "UserId", "Username", training.UserId);
            return View(training);
        }

        //
        // GET: /Training/Edit/5
        [Authorize]
        public ActionResult Edit(int id)
        {
            List<User> users = new List<User>();
            List<DateTime> dates = new List<DateTime>();
            Training training = db.Training.Find(id);

            int totalE = 0;
            int totalCompleted = 0;

            foreach (var user in db.Users)
            {
                if (new CodeFirstRoleProvider().IsUserInRole(user.Username, "Client"))
                    users.Add(user);
            }

            // For an unknown id the training stays null: dates remain empty, the percentage stays
            // 0, no UserId list is set, and the view receives null.
            if (training != null)
            {
                foreach (Workout w in db.Training.Find(id).workouts)
                {
                    if (!dates.Exists(delegate (DateTime d) { return w.Date.Equals(d); }))
                        dates.Add(w.Date);
                }

                if (!db.Training.Find(id).workouts.Count.Equals(0))
                {
                    int realized = (db.Training.Find(id).workouts.Count(w => w.IsRealized.Equals(true)) * 100);
                    totalCompleted = realized / db.Training.Find(id).workouts.Count;
                }


                
            }
            

            dates.Sort();

            ViewBag.TrainingCompleted = totalCompleted;
            ViewBag.Dates = dates;
            ViewBag.It = totalE;

            if(training !=null)
                 ViewBag.UserId = new SelectList(users, "UserId", "Username", training.UserId);

            return View(training);
        }

        //
        // POST: /Training/Edit/5

        [HttpPost]
        [Authorize(Roles = "Trainer")]
        public ActionResult Edit(Training training)
        {
            if (ModelState.IsValid)
            {

                // Attaches the posted entity as Modified, so SaveChanges writes all its columns
                // from the form values without loading the stored row first.
                db.Entry(training).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            ViewBag.UserId = new SelectList(db.Users, "UserId", "Username", training.UserId);
            return View(training);
        }

        //
        // GET: /Training/Delete/5
        [Authorize(Roles = "Trainer")]
        public ActionResult Delete(int id)
        {
            List<User> users = new List<User>();
            List<DateTime> dates = new List<DateTime>();

            int totalE = 0;

            // Returns 404 for an unknown id, so training is non-null when UserId is read below.
            if (db.Training.Find(id) == null)
                return HttpNotFound();

            foreach (var user in db.Users)
            {
                if (new CodeFirstRoleProvider().IsUserInRole(user.Username, "Client"))
                    users.Add(user);
            }

             foreach (Workout w in db.Training.Find(id).workouts)
             {
                 if (!dates.Exists(delegate (DateTime d) { return w.Date.Equals(d); }))
                     dates.Add(w.Date);
             }

             dates.Sort();

             ViewBag.Dates = dates;
             ViewBag.It = totalE;

            Training training = db.Training.Find(id);
            ViewBag.UserId = new SelectList(users, "UserId", "Username", training.UserId);
            return View(training);
        }

        //
        // POST: /Training/Delete/5

        [HttpPost, ActionName("Delete")]
        [Authorize(Roles = "Trainer")]
        public ActionResult DeleteConfirmed(int id)
        {
            Training training = db.Training.Find(id);
            if (training == null)
                return HttpNotFound();
            db.Training.Remove(training);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the shared context before the base controller cleanup.
            db.Dispose();
            base.Dispose(disposing);
        }
    }
}
