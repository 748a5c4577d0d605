using System.Web.Mvc;
using TFC.Context;

namespace TFC.Filters
{
    /// <summary>
    /// Makes sure the database exists before the action runs; Entity Framework does it once per
    /// start.
    /// </summary>
    public class InitializeSimpleMembershipAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            using (var db = new DataContext())
                db.Database.Initialize(false);
        }
    }
}
