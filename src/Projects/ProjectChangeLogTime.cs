/*
 * Records one clock-in/clock-out span of work on a change-log item, with stored second and hour
 * totals and wage, bill-rate and revenue figures. ProjectChangeLog sums TotalTimeHours across
 * these entries.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectChangeLogTime
{

    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public DateTime ClockInDate { get; set; }
    /// <summary>
    /// ClockIn and ClockOut are nullable while ClockInDate is required, so an entry can exist with
    /// either time empty.
    /// </summary>
    public DateTime? ClockIn { get; set; }
    public DateTime? ClockOut { get; set; }

    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double TotalSeconds { get; set; }
    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double TotalTimeHours { get; set; }

    public bool IsComplete { get; set; }
    public bool IsBillable { get; set; }
    public double Wage { get; set; }
    public double RevenueTotal { get; set; }
    public double BillRate { get; set;} 
    public double TotalWage { get; set; }

    /// <summary>
    /// UserInformationID has no navigation property here, unlike ProjectChangeLogID.
    /// </summary>
    public Guid UserInformationID { get; set; }
    public Guid ProjectChangeLogID { get; set; }
    public virtual ProjectChangeLog ProjectChangeLog { get; set; }
}
