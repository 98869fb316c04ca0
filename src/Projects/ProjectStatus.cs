/*
 * Records one status entry for a project, with its date, an optional due date and the linked user.
 * A project keeps a list of these alongside its own Status field.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectStatus
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public DateTime DateCreated { get; set; }
    public string Status { get; set; }
    public DateTime? DueDate { get; set; }

    public Guid ProjectID { get; set; }
    public virtual Project Project { get; set; }

    public Guid UserInformationID { get; set; }
    public virtual UserInformation UserInformation { get; set; }
}
