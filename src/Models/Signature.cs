/*
 * Records one signing of a document by a user, with a free-text sign level and a date.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Models
{
    public class Signature
    {
        #region AWS-RDS
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid ID { get; set; }
        public string SignLevel { get; set; } = string.Empty;
        public DateTime SignDate { get; set; }
        /// <summary>
        /// Each ID property pairs by naming convention with the navigation that follows it, and
        /// that navigation is null unless it is loaded.
        /// </summary>
        public Guid DocumentsID { get; set; }
        public virtual Document? Documents { get; set; }
        public Guid UserInformationID { get; set; }
        public virtual UserInformation? UserInformation { get; set; }
        #endregion

    }
}
