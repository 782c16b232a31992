/*
 * Manages customer records and creates products from uploaded files, for admins. Every action
 * needs an authenticated user because of [Authorize]; HomeController issues the forms cookie when
 * an admin logs in. The actions share one database context field, which Dispose releases with the
 * controller. The exception is save, which opens its own context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ShoesShop.Models;
using System.Web.Security;
using EntityState = Microsoft.EntityFrameworkCore.EntityState;


namespace ShoesShop.Controllers
{
    [Authorize]
    public class AdminController : Controller
    {
        private ShoesShopEntities4 db = new ShoesShopEntities4();

        //
        // GET: /Admin/

        public ActionResult Index()
        {
            return View(db.CustomerDetails.ToList());
        }

        //
        // GET: /Admin/Details/5

        public ActionResult Details(int id = 0)
        {
            // A request without an id binds 0; when Find finds no row for the key, the action
            // returns 404 instead of an empty view.
            CustomerDetail customerdetail = db.CustomerDetails.Find(id);
            if (customerdetail == null)
            {
                return HttpNotFound();
            }
            return View(customerdetail);
        }

        //
        // GET: /Admin/Create

        public ActionResult Create()
        {
            return View();
        }

        //
        // POST: /Admin/Create

        [HttpPost]
        public ActionResult Create(CustomerDetail customerdetail)
        {
            if (ModelState.IsValid)
            {
                // The plain-text password from the form is replaced by its BCrypt hash before the
                // row is stored; ShoesRepositry verifies logins against this hash.
                customerdetail.Password = BCrypt.Net.BCrypt.HashPassword(customerdetail.Password);
                db.CustomerDetails.Add(customerdetail);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(customerdetail);
        }

        //
        // GET: /Admin/Edit/5

        public ActionResult Edit(int id = 0)
        {
            CustomerDetail customerdetail = db.CustomerDetails.Find(id);
            if (customerdetail == null)
            {
                return HttpNotFound();
            }
            return View(customerdetail);
        }

        //
        // POST: /Admin/Edit/5

        [HttpPost]
        public ActionResult Edit(CustomerDetail customerdetail)
        {
            if (ModelState.IsValid)
            {
                customerdetail.Password = BCrypt.Net.BCrypt.HashPassword(customerdetail.Password);
                // Marking the detached posted entity Modified makes SaveChanges write all its
                // columns to the row with the same key.
                db.Entry(customerdetail).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(customerdetail);
        }

        public ActionResult AddProduct()
         {
            return View();
         }  
        //
        // GET: /Admin/Delete/5

        public ActionResult Delete(int id = 0)
        {
            CustomerDetail customerdetail = db.CustomerDetails.Find(id);
            if (customerdetail == null)
            {
                return HttpNotFound();
            }
            return View(customerdetail);
        }

        //
        // POST: /Admin/Delete/5

        [HttpPost, ActionName("Delete")]
        public ActionResult DeleteConfirmed(int id)
        {
            // Bound through ActionName("Delete"), this handles POST /Admin/Delete/5, while the GET
            // Delete only shows the confirmation view. The row is looked up again, so an id with
            // no row yields 404.
            CustomerDetail customerdetail = db.CustomerDetails.Find(id);
            if (customerdetail == null)
            {
                return HttpNotFound();
            }
            db.CustomerDetails.Remove(customerdetail);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        public ActionResult save()
        {
            HttpPostedFileBase file = null;

            // Every non-empty upload is saved under ~/Files by its bare file name, with client
            // directories stripped, and file ends as the last non-empty one. With a.jpg and b.jpg
            // posted, both are written and Detail becomes "../Files/b.jpg".
            for (int i = 0; i < Request.Files.Count; i++)
            {
                if (Request.Files[i].ContentLength == 0) continue;
                file = Request.Files[i];
                file.SaveAs(Server.MapPath("~/Files/" + Path.GetFileName(file.FileName)));
            }

            Product product = new Product();
           
           using ShoesShopEntities4 db = new ShoesShopEntities4();
           // TryUpdateModel copies request values onto the product and validates it; on failure
           // nothing is stored, but the redirect to Index still happens.
           if (TryUpdateModel(product))
             {
            
                if (file != null) product.Detail = "../Files/" + Path.GetFileName(file.FileName);
                db.Products.Add(product);
                db.SaveChanges();
              }
           return RedirectToAction("Index");
        }

        protected override void Dispose(bool disposing)
        {
            db.Dispose();
            base.Dispose(disposing);
        }
    }
}
