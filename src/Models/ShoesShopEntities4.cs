/*
 * Entity Framework Core context over PostgreSQL for customers, admins and products. Each new
 * context reads its connection from the config entry named after this class.
 */
using System.Configuration;
using Microsoft.EntityFrameworkCore;

namespace ShoesShop.Models
{
    public class ShoesShopEntities4 : DbContext
    {
        public DbSet<CustomerDetail> CustomerDetails { get; set; }
        public DbSet<Admin> Admins { get; set; }
        public DbSet<Product> Products { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // If that entry is absent, the indexer returns null and configuring the context
            // throws.
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["ShoesShopEntities4"].ConnectionString);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // PId fits neither Id nor ProductId, so the key must be declared here.
            modelBuilder.Entity<Product>().HasKey(p => p.PId);
        }
    }
}
