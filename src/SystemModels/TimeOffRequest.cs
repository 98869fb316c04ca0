/*
 * A time-off request for one user on one date, with Status and Type as free strings. The calendar
 * tests show an Approved request in green and a Lost one in black, titled with its Type.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.SystemModels
{
    public class TimeOffRequest
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
        public DateTime Date { get; set; }
        public string Status { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public Guid UserInformationID { get; set; }
    }
}
