/*
 * Stores one rating and text review for a project with its creation date. Rating is a double, so
 * fractional ratings can be stored.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectReview
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public DateTime DateCreated { get; set; }

    public double Rating { get; set; }
    public string Review { get; set; }

    public Guid ProjectID { get; set; }
    public virtual Project Project { get; set; }
}
