/*
 * Admin account entity that AdminLogin looks up by user name; validation requires the user name
 * and limits it to five characters.
 */
namespace ShoesShop.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    public class Admin
    {
        public int Id { get; set; }
        [Required]
        [StringLength(5)]
        public string UserName { get; set; }
        public string Name { get; set; }
        [Range(6,8)]
        public string Password { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
    }
}
