/*
 * Starts the web application: registers Web API routes, global MVC filters and MVC routes, then
 * opens one short-lived database context to create the schema before any request arrives.
 */
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using ShoesShop.Models;

namespace ShoesShop
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            WebApiConfig.Register(GlobalConfiguration.Configuration);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
            using (ShoesShopEntities4 db = new ShoesShopEntities4())
            {
                // EnsureCreated builds tables from the model only when the database has none; it
                // never alters an existing schema.
                db.Database.EnsureCreated();
            }
        }
    }
}
