/*
 * Stores one link on a project with a display name, a category, its creation time and the linked
 * user.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectLink
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public DateTime CreatedOn { get; set; }

    public string Link { get; set; }

    public string DisplayName { get; set; }
    /// <summary>
    /// Category is free text; no set of allowed values is enforced here.
    /// </summary>
    public string Category { get; set; }

    public Guid ProjectID { get; set; }
    public virtual Project Project { get; set; }

    public Guid UserInformationID { get; set; }
    public virtual UserInformation UserInformation { get; set; }
}
