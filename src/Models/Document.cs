/*
 * A document keyed by a Guid. MyDocuments holds its per-user assignment rows and starts empty,
 * never null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Models
{
    public class Document
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid ID { get; set; }
        public ICollection<MyDocument> MyDocuments { get; set; } = new List<MyDocument>();
    }
}
