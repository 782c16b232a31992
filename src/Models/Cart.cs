/*
 * Cart row linked to an optional customer through CId, with its orders as a navigation collection.
 */
namespace ShoesShop.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Cart
    {
        public Cart()
        {
            // Orders starts as an empty set, so a newly constructed cart can take orders without a
            // null check.
            this.Orders = new HashSet<Order>();
        }
    
        public int CartId { get; set; }
        public Nullable<int> CId { get; set; }
        public string Date { get; set; }
        public string ProductList { get; set; }
    
        public virtual ICollection<Order> Orders { get; set; }
        public virtual CustomerDetail CustomerDetail { get; set; }
    }
}
