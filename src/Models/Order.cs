/*
 * Order entity with an optional link to its cart through CartId; validation limits Views to forty
 * characters.
 */
namespace ShoesShop.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    public class Order
    {
        public int OId { get; set; }
        public string Date { get; set; }
          [StringLength(40)]
        public string Views { get; set; }
        public Nullable<double> Amount { get; set; }
        public Nullable<int> CartId { get; set; }
    
        public virtual Cart Cart { get; set; }
    }
}
