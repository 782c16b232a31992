/*
 * Serves the customer-facing shop pages. Index requires a customer object in session and otherwise
 * sends the visitor to the home page, while the other pages just render their views. CheckProduct
 * looks up a product by name for client-side calls.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ShoesShop.Models;

namespace ShoesShop.Controllers
{
    public class CustomerController : Controller
    {
        //
        // GET: /Customer/

        public ActionResult Index()
        {
            CustomerDetail c = Session["Customer"] as CustomerDetail;
            if (c == null)
                return this.Redirect("../Home/Index");
            else
                return View();
        }

        public ActionResult checkout()
        {
            return View();
        }

        public ActionResult productdetail()
        {
            return View();
        }

        public ActionResult products()
        {
            return View();
        }

        public ActionResult shoppingcart()
        {
            return View();
        }

        public JsonResult CheckProduct()
        {
            String name = Request["ProductName"];
            using ShoesShopEntities4 db = new ShoesShopEntities4();
            try
            {
                // First throws when no product has that name; the catch turns that, or any other
                // failure, into a JSON null.
                Product product = db.Products.First(x => x.PName.Equals(name));
                return Json(product, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(null, JsonRequestBehavior.AllowGet);
            }
        }
    }
}
