/*
 * An entity whose only mapped column is a Guid primary key, marked as generated on add.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Models
{
    public class AccountVideo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
    }
}
