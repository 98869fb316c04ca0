/*
 * Links a project to a team member, which can be a user or a client, and labels the link with a
 * free-text Type.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectTeam
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public DateTime CreatedOn { get; set; }
    public string Type { get; set; } = string.Empty;

    public Guid ProjectID { get; set; }
    public virtual Project Project { get; set; }

    /// <summary>
    /// Both UserInformationID and ClientID are nullable, and nothing here requires exactly one of
    /// them to be set.
    /// </summary>
    public Guid? UserInformationID { get; set; }
    public virtual UserInformation? UserInformation { get; set; }

    public Guid? ClientID { get; set; }
    public virtual Client? Client { get; set; }
}
