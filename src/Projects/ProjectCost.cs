/*
 * Stores one named cost against a project with its creation date. Cost is a decimal, so it avoids
 * the binary rounding that a double would bring.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectCost
{


    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public DateTime DateCreated { get; set; }
    public string Name { get; set; }

	public decimal Cost { get; set; }
		
	public Guid ProjectID { get; set; }
    public virtual Project Project { get; set; }
}
