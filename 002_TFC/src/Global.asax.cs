/*
 * Sets up routing at startup: Service.svc requests bypass MVC, the bare site root opens
 * Training/MyExercices, and other URLs map to controller/action/id.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace TFC
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // This must come first, because routes match in order and the default pattern would
            // otherwise take "Service.svc" as a controller name.
            RouteTable.Routes.IgnoreRoute("{resource}.svc/{*pathInfo}");
            RouteTable.Routes.MapRoute("Home", "", new { controller = "Training", action = "MyExercices" });
            RouteTable.Routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional });
        }
    }
}
