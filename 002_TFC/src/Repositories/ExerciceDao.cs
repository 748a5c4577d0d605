/*
 * Wraps each Exercice read or write in its own short-lived DataContext, so returned entities are
 * detached and every change is saved at once.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using TFC.Context;
using TFC.Models;

namespace TFC.Repositories
{
    public class ExerciceDao
    {
        public List<Exercice> GetExercices()
        {
            using (var db = new DataContext())
                return db.Exercices.ToList();
        }

        public Exercice GetById(int id)
        {
            using (var db = new DataContext())
                return db.Exercices.Find(id);
        }

        public void CreateExercice(Exercice exercice)
        {
            using (var db = new DataContext())
            {
                db.Exercices.Add(exercice);
                db.SaveChanges();
            }
        }

        public void EditExercice(Exercice exercice)
        {
            using (var db = new DataContext())
            {
                // The passed object is attached and all its columns are marked modified, so every
                // property is written from it to the row with its ExerciceID.
                db.Entry(exercice).State = EntityState.Modified;
                db.SaveChanges();
            }
        }

        public void DeleteExercice(int id)
        {
            using (var db = new DataContext())
            {
                // An id with no row makes Find return null, and Remove then throws.
                db.Exercices.Remove(db.Exercices.Find(id));
                db.SaveChanges();
            }
        }
    }
}
