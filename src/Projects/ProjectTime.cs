/*
 * Records one clock-in/clock-out span of time on a project for the linked user, with stored totals
 * and the wage, bill-rate and revenue figures for that span.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectTime
{

    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public DateTime ClockInDate { get; set; }
    public DateTime? ClockIn { get; set; }
    public DateTime? ClockOut { get; set; }

    /// <summary>
    /// TotalSeconds and TotalTimeHours are separate stored values; nothing here keeps them
    /// consistent with each other or with ClockIn and ClockOut.
    /// </summary>
    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double TotalSeconds { get; set; }
    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double TotalTimeHours { get; set; }

    public bool IsComplete { get; set; }
    public bool IsBillable { get; set; }
	public double Wage { get; set; }
	public double RevenueTotal { get; set; }
	public double BillRate { get; set; }
	public double TotalWage { get; set; }

    public Guid UserInformationID { get; set; }
    public virtual UserInformation UserInformation { get; set; }
    public Guid ProjectID { get; set; }
    public virtual Project Project { get; set; }
}
