/*
 * Carries one employee's computed attendance, hours, revenue and payroll figures for display, with
 * display formats but no database annotations. Ratios such as Attendance, ScheduleAdherence,
 * ProjectEff and the three performance fields use P2, while hours and money use N2, so ratios must
 * be stored as fractions rather than as percentages.
 */
using System.ComponentModel.DataAnnotations;

namespace AMPClassLibrary.Models
{
    public class EmployeePerformance
    {
        public Guid ID { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Team { get; set; } = string.Empty;
        /// <summary>
        /// P2 multiplies by 100 before printing, so 0.9567 shows as 95.67 % (spacing depends on
        /// culture), and a value already scaled to 95.67 would show as 9,567.00 %.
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
        public double ProjectPerformance { get; set; }
        [DisplayFormat(DataFormatString = "{0:P2}")]
        public double ContractPerformance { get; set; }
        [DisplayFormat(DataFormatString = "{0:P2}")]
        public double OverallPerformance { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double TotalPayroll { get; set; }
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double TotalRevenueTarget { get; set; }
        /// <summary>
        /// IsCoveringPayroll is a plain flag set by whatever fills the model; no property here
        /// compares TotalPayroll with revenue.
        /// </summary>
        public bool IsCoveringPayroll { get; set; }

    }
}
