/*
 * Represents one clock-in/clock-out shift of a user within an organization, with its hours, pay
 * rate and wage, plus sign-off, pay-date and lock details. ReportService sums TotalTimeHours and
 * TotalWage from these rows and treats a row whose IsComplete is false as the user being clocked
 * in.
 */
using AMPClassLibrary.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.SystemModels
{
    public class TimeClock
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }

        public DateTime ClockIn { get; set; }

        /// <summary>
        /// ClockOut cannot be null, so a shift still open is marked by IsComplete rather than by a
        /// missing ClockOut.
        /// </summary>
        public DateTime ClockOut { get; set; }

        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double TotalTime { get; set; }

        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double TotalTimeHours { get; set; }

        public double PayRate { get; set; }
        public double TotalWage { get; set; }
        public string? Notes { get; set; }
        public bool IsComplete { get; set; }
        public bool IsEmployeeSignOff { get; set; }
        public DateTime? EmployeeSignOffDate { get; set; }
        public DateTime? PayDate { get; set; }
        public double PTOAccrued { get; set; }
        public bool IsLocked { get; set; }
        public DateTime? LockedDate { get; set; }

        public Guid UserInformationID { get; set; }
        public virtual UserInformation UserInformation { get; set; }

        public Guid OrganizationID { get; set; }
        public virtual Organization Organization { get; set; }

    }
}
