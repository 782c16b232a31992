/*
 * Entity for one customer account: an integer key, a user name, and a password that model
 * validation requires.
 */
namespace ShoesShop.Models
{
    using System.ComponentModel.DataAnnotations;

    public class CustomerDetail
    {
        [Key]
        public int CId { get; set; }
        public string UserName { get; set; }
        [Required]
        public string Password { get; set; }
    }
}
