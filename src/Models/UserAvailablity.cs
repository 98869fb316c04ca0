/*
 * Weekly availability for one user, with the weekday name and the start and end times kept as
 * plain strings that readers must parse. The tests expect an overnight or unparsable pair to add
 * no hours.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Models
{
    public class UserAvailablity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
        public string Weekday { get; set; } = string.Empty;
        public string StartTime { get; set; } = string.Empty;
        public string EndTime { get; set; } = string.Empty;
        public Guid UserInformationID { get; set; }
    }
}
