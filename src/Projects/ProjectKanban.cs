/*
 * Holds one project card on a kanban board, scoped to an organization: its step, position, due
 * date and last update. A completion time is derived for it only in one step.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectKanban
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public DateTime LastUpdate { get; set; }

	public long Position { get; set; }
    public string Step { get; set; }
	public string ProjectName { get; set; }
	public DateTime DueBy { get; set; }
	public string UserInformationID { get; set; }
	public Guid OrganizationID { get; set; }

	/// <summary>
	/// Returns DueBy minus LastUpdate in days when Step equals "Stop Tracking" exactly
	/// (case-sensitive), and null otherwise. For example, DueBy on the 10th and LastUpdate at noon
	/// on the 7th give 2.5; a LastUpdate after DueBy gives a negative value.
	/// </summary>
	public double? CompletionTime
	{
		get
		{
			if (Step == "Stop Tracking")
			{
				return (this.DueBy - this.LastUpdate).TotalDays;
			}
			return null;
		}
	}

    public virtual Organization Organization { get; set; }


}
