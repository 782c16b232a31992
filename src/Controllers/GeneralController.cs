/*
 * Serves informational pages: each action only returns its view with no model, so the page content
 * comes entirely from the view templates.
 */
using System.Web;
using System.Web.Mvc;

namespace ShoesShop.Controllers
{
    public class GeneralController : Controller
    {
        //
        // GET: /General/

        public ActionResult about()
        {
            return View();
        }

        public ActionResult contact()
        {
            return View();
        }

        public ActionResult faqs()
        {
            return View();
        }

        public ActionResult check()
        {
            return View();
        }
    }
}
