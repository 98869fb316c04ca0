/*
 * A paid-time-off hours row with a generated Guid key, tied to one user through UserInformationID.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.SystemModels
{
    public class PTOHour
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
        public Guid UserInformationID { get; set; }
    }
}
