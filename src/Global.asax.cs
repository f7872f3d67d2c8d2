using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Applications.Web.AlarmViewer
{
    /// <summary>
    /// The web application of the alarm viewer's services.
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        /// <summary>
        /// Maps the controllers' attribute routes when the application starts.
        /// </summary>
        protected void Application_Start()
        {
            RouteTable.Routes.MapMvcAttributeRoutes();
        }
    }
}
