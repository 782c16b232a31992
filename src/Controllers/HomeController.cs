/*
 * Handles sign-in and registration for both customers and admins through the injected
 * IShoesRepository. Customer logins are tracked by a session entry, admin logins by a
 * forms-authentication cookie that unlocks AdminController. A failed login of either kind
 * redirects to Register.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using ShoesShop.Models;

namespace ShoesShop.Controllers
{
    public class HomeController : Controller
    {
        private IShoesRepository shoesRep;
        public HomeController(IShoesRepository rep)
        {
            this.shoesRep = rep;
        }
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Login()
        {
            return View();
        }

        [HttpPost]
        public ActionResult customerLogin(CustomerDetail customerDetail)
        {
            String distinguish = Request["LogId"];
            String name = customerDetail.UserName;
            String pas = customerDetail.Password;
            // The LogId form field picks the account type: exactly "Customer" checks customer
            // credentials, and any other value checks admin credentials.
            if (distinguish.Equals("Customer"))
            {
                CustomerDetail cus = shoesRep.customerLogin(name, pas);
                if(cus != null)
                {
                    Session["customer"] = customerDetail;
                    return RedirectToAction("../Customer/Index");
                }
                else
                {
                    return RedirectToAction("Register");
                }
            }
            else
            {
                Admin admin = shoesRep.AdminLogin(name, pas);
                if (admin != null)
                {
                    // The false argument makes the auth cookie non-persistent, so it lasts only
                    // for the browser session.
                    FormsAuthentication.SetAuthCookie(name, false);
                    return RedirectToAction("../Admin/Index");
                }
                else
                {
                    return RedirectToAction("Register");
                }
            }
        }

        [HttpPost]
        public ActionResult AddCustomer(CustomerDetail customerDetail)
        {
            // The repository hashes the password and inserts the row. It returns false on any
            // database failure, which sends the user to index instead of Login.
            bool success = shoesRep.customerRegister(customerDetail);
            if (success)
            {
                Session["customer"] = customerDetail;
                return RedirectToAction("Login");
            }
            else
            {
                return RedirectToAction("index");

            }
        }
        public ActionResult Register()
        {
            return View();
        }


        public JsonResult CheckUserName()
        {
            using ShoesShopEntities4 db = new ShoesShopEntities4();
            String userName = Request["UserName"];
            // Returns JSON true when the user name is already taken and false when it is free.
            CustomerDetail cust = db.CustomerDetails.Where(c => c.UserName == userName).FirstOrDefault();
            if (cust == null)
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json(true, JsonRequestBehavior.AllowGet);
            }
        }


    }
}
