/*
 * A date row tied to one project change log through ProjectChangeLogID, with a generated Guid key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectChangeLogDate
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public Guid ProjectChangeLogID { get; set; }
}
