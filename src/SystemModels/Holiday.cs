/*
 * A named, dated holiday for one organization. The event tests show it only to users whose company
 * matches OrganizationID, spanning 00:00 to 23:59.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.SystemModels
{
    public class Holiday
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public DateTime Date { get; set; }
        public Guid OrganizationID { get; set; }
    }
}
