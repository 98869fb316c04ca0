/*
 * Links one user to one document through their foreign keys, with an optional sign date.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Models
{
    public class MyDocument
    {
        #region AWS-RDS
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid ID { get; set; }
        public Guid DocumentsID { get; set; }
        public Guid UserInformationID { get; set; }
        public DateTime? SignDate { get; set; }

        /// <summary>
        /// By naming convention, UserInformationID and DocumentsID pair with these navigations,
        /// which stay null unless they are loaded.
        /// </summary>
        public virtual UserInformation? UserInformation { get; set; }
        public virtual Document? Documents { get; set; }
        #endregion
    }
}
