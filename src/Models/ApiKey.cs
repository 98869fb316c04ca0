/*
 * Stored API key pair: a generated Guid key, Key and Secret strings that default to empty, and the
 * creation time.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Models
{
    public class ApiKey
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
        public string Key { get; set; } = string.Empty;
        public string Secret { get; set; } = string.Empty;
        public DateTime CreatedAt { get; set; }
    }
}
