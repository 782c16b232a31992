namespace ShoesShop.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    /// <summary>
    /// Products are created from form values in AdminController.save.
    /// CustomerController.CheckProduct looks them up by PName.
    /// </summary>
    public class Product
    {
        public int PId { get; set; }
        [Required]
        public string PName { get; set; }
        public Nullable<double> PPrice { get; set; }
        [StringLength(264)] // "../Files/" and a file name of up to 255 characters
        public string Detail { get; set; }
        public Nullable<int> CountInStock { get; set; }
    }
}
