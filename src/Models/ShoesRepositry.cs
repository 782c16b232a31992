/*
 * Implements the credential checks and registration with BCrypt, opening a fresh database context
 * per call. Each method converts any exception into a null or false result, so callers only see
 * success or failure.
 */
using System;
using System.Linq;
using System.Web;

namespace ShoesShop.Models
{
    public class ShoesRepositry : IShoesRepository
    {                
        public CustomerDetail customerLogin(string name, string pas)
        {
            using (ShoesShopEntities4 db = new ShoesShopEntities4())
            {
                try
                {
                    // The user-name filter runs in the database, and AsEnumerable moves the
                    // password check into memory, where BCrypt.Verify compares it with each
                    // candidate's stored hash. First throws when none match, which the catch turns
                    // into null.
                    return db.CustomerDetails.Where(c => c.UserName.Equals(name)).AsEnumerable().First(c => BCrypt.Net.BCrypt.Verify(pas, c.Password));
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
                    return db.Admins.Where(c => c.UserName.Equals(name)).AsEnumerable().First(c => BCrypt.Net.BCrypt.Verify(pas, c.Password));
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
                    // The password is hashed in place on the caller's object before insertion, so
                    // after this call customerDetail.Password holds the hash.
                    customerDetail.Password = BCrypt.Net.BCrypt.HashPassword(customerDetail.Password);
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
