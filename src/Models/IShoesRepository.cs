/*
 * Contract for the credential checks and registration that HomeController calls; ShoesRepositry
 * implements it.
 */
using System;
using System.Web;

namespace ShoesShop.Models
{
    public interface IShoesRepository
    {
        CustomerDetail customerLogin(String name, String pas);
        Admin AdminLogin(String name, String pas);
        bool customerRegister(CustomerDetail customerDetail);
    }
}
