using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Models
{
    /// <summary>
    /// Represents team membership relationships in the organization
    /// Defines who each user reports to and their organizational structure
    /// </summary>
    public class TeamMember
    {
        #region AWS-RDS

        /// <summary>
        /// One row per reporting edge: UserID reports to ReportsToID within OrganizationID.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }

     
        // References
        public Guid OrganizationID { get; set; }
        public virtual Organization? Organization { get; set; }

        /// <summary>
        /// Both ids point at UserInformation, so EF Core needs the two navigations configured
        /// explicitly to tell the relationships apart.
        /// </summary>
        public Guid UserID { get; set; }
        public virtual UserInformation? UserInformation { get; set; }
        /// <summary>
        /// Not nullable, so every membership row must name a manager. Nothing here stops a user
        /// from reporting to themselves.
        /// </summary>
        public Guid ReportsToID { get; set; }
        public virtual UserInformation? ReportsTo { get; set; }

        #endregion
    }
}
