/*
 * Defines three result shapes for performance views. Performance holds per-project attendance,
 * hours and revenue figures with display formats, EmployeeActivity holds one person's clock
 * totals, efficiencies and current work, and PerformanceV3 holds per-person wage, bill-rate,
 * revenue and change-log figures as decimals. None of them is annotated for persistence, so every
 * value is filled in by the code that builds them.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.WebSockets;

namespace AMPClassLibrary.Models
{
    public class Performance
    {
        public string ProjectName { get; set; } = string.Empty;
        /// <summary>
        /// ProjectID is kept as a string, unlike the Guid keys on the persisted models.
        /// </summary>
        public string ProjectID { get; set; } = string.Empty;
        /// <summary>
        /// Fractions use P2 and amounts use N2, so a ScheduleAdherence of 0.875 prints as 87.50 %
        /// and LostHours of 12.5 prints as 12.50.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:P2}")]
        public double Attendance { get; set; }
        [DisplayFormat(DataFormatString = "{0:P2}")]
        public double ScheduleAdherence { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double LostHours { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double LostRevenueFromMissedHours { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double RevenueTarget { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double HoursWorked { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double HoursScheduled { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double ProjectHours { get; set; }
        [DisplayFormat(DataFormatString = "{0:P2}")]
        public double ProjectEff { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double RevenueActual { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double ProjectRevenueTarget { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double ProjectRevenueActual { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double ContractRevenueTarget { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double ContractRevenueActual { get; set; }

        [DisplayFormat(DataFormatString = "{0:P2}")]
        public double RevenuePerformance { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double TotalPayroll { get; set; }
        public bool IsCoveringPayroll { get; set; }
        /// <summary>
        /// HasBillRate and IsCoveringPayroll are plain flags; no property here derives them from
        /// the revenue or payroll amounts.
        /// </summary>
        public bool HasBillRate { get; set; }
    }
    public class EmployeeActivity
    {
        /// <summary>
        /// Clock totals are doubles, while the efficiencies, time per project, invoiced amount and
        /// RPEPercent are decimals, so any arithmetic that mixes them needs an explicit conversion.
        /// </summary>
        public double TotalTimeClock { get; set; }  
        public double TotalProjectClock { get; set; }  
        public double TotalChangeLogClock { get; set; } 
        public decimal ProjectEff { get; set; } 
        public decimal ChangeLogEff { get; set; }  
        public decimal TimePerProject { get; set; } 
        public bool IsClockedIn { get; set; } 
        public int ProjectsTouched { get; set; } 
        public string Name { get; set; } = string.Empty;
        public decimal Invoiced { get; set; } 

        /// <summary>
        /// BasePath is kept apart from the two picture names; this class does not combine them.
        /// </summary>
        public string BasePath { get; set; } = string.Empty;
        public string ProfilePicture1 { get; set; } = string.Empty;
        public string ProfilePicture2 { get; set; } = string.Empty;

        /// <summary>
        /// CurrentProject and CurrentChangeLog are nullable, so null means there is no current
        /// item; IsClockedIn is a separate flag, and nothing here ties the two together.
        /// </summary>
        public AMPClassLibrary.Projects.Project? CurrentProject { get; set; } 
        public AMPClassLibrary.Projects.ProjectChangeLog? CurrentChangeLog { get; set; }

        public string EmployeeType { get; set; } = string.Empty;
        public decimal RPEPercent { get; set; }
    }

    public class PerformanceV3
    {
        /// <summary>
        /// Amounts here are decimal with no display format, and RevenuePerformance gets no percent
        /// scaling from an attribute.
        /// </summary>
        public Guid Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Project { get; set; } = string.Empty; // Project Name
        public decimal Wage { get; set; }
        public decimal TotalTimeClock { get; set; } // Total hours from time clock
        public decimal BillRate { get; set; }      // Target rate
        public decimal ActualBillRate { get; set; } // Actual revenue rate
        public decimal TotalHours { get; set; }      // Total worked hours
        public decimal TotalRevenue { get; set; }    // Actual revenue
        public decimal TotalRevenueTarget { get; set; } // Target revenue
        public decimal RevenuePerformance { get; set; } // Percentage based on revenue target
        public int ChangeLogsCount { get; set; } // Number of change logs
        public decimal AccuracyPerformance { get; set; }
        public int BugsCount { get; set; }       // Number of bugs

    }
}
