using System;
using System.Linq;
using System.Web;

namespace ShoesShop.Models
{
    public class ShoesRepositry : Interface
    {                
        public CustomerDetail customerLogin(string name, string pas)
        {
            using (ShoesShopEntities4 db = new ShoesShopEntities4())
            {
                try
                {
                    CustomerDetail customer = db.CustomerDetails.First(c => c.UserName.Equals(name) && c.Password.Equals(pas));
                    return customer;
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }

        public Admin AdminLogin(string name, string pas)
        {
            using (ShoesShopEntities4 db = new ShoesShopEntities4())
            {
                try
                {
                    Admin admin = db.Admins.First(c => c.UserName.Equals(name) && c.Password.Equals(pas));
                    return admin;
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }


        public bool customerRegister(CustomerDetail customerDetail)
        {
            using (ShoesShopEntities4 db = new ShoesShopEntities4())
            {
                try
                {
                    db.CustomerDetails.Add(customerDetail);
                    db.SaveChanges();
                    return true;
                }
                catch (Exception e)
                {
                    return false;
                }
            }
        }
    }
}
