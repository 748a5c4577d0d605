using System.Data.Entity;
using System.Linq;
using TFC.Context;
using TFC.Models;

namespace TFC.Repositories
{
    public class TrainingDao
    {
        /// <summary>
        /// The training with its client and its workouts' exercises, or null when there is none.
        /// </summary>
        public Training GetTrainingById(int id)
        {
            using (var db = new DataContext())
            {
                return db.Training.Include(t => t.Cliente).Include(t => t.workouts.Select(w => w.Exercice))
                    .FirstOrDefault(t => t.TrainingID == id);
            }
        }
    }
}
