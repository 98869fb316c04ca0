/*
 * Stores one person's profile, contact numbers, pay and website settings as a persisted row. It
 * also owns collections of time clocks, attendance, PTO, schedules and credentials that relate
 * back to it. Most text fields are nullable, while the flags and rates default to false and zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using AMPClassLibrary.SystemModels;

namespace AMPClassLibrary.Models
{
    public class UserInformation
    {
        #region AWS-RDS
        /// <summary>
        /// Key plus Identity makes Id the primary key, generated on insert; UserID is a separate
        /// nullable string and is not this key.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? Company { get; set; }
        public Guid CompanyID { get; set; }
        public string? ProfilePicture1 { get; set; }
        public string? ProfilePicture2 { get; set; }
        public string? UserID { get; set; }
        public string? Title { get; set; }
        public string? TimeZone { get; set; }
        public string? FullName { get; set; }
        public string? MoibleNumber { get; set; }
        public string? WorkNumber { get; set; }
        public string? HomeNumber { get; set; }
        public bool IsActive { get; set; }
        public bool TrackAttendance { get; set; }
        public bool EarnPTO { get; set; }
        public bool SendDailySummary { get; set; }
        public bool SendPriorities { get; set; }
        /// <summary>
        /// Payrate and TargetBillRate are doubles, while ProductionEff, Salary and BenefitCost are
        /// decimals; Salary and BenefitCost are nullable, so a missing value is null rather than
        /// zero.
        /// </summary>
        public double Payrate { get; set; }
        public double TargetBillRate { get; set; }
        public decimal ProductionEff { get; set; }
        public string? BookingLink { get; set; }
        /// <summary>
        /// DataType.Date with ApplyFormatInEditMode applies the four-digit year, month, day pattern
        /// in edit fields as well, which is the form an HTML date input expects.
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime? HireDate { get; set; }
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime? BirthDate { get; set; }
        public string? Profile { get; set; }
        public string? Team { get; set; }
        public decimal? Salary { get; set; }
        public decimal? BenefitCost { get; set; }
        public bool IsShownOnWebsite { get; set; }
        public bool IsApprovedForWebsite { get; set; }
        /// <summary>
        /// Collections start empty, so related rows can be added to a new user before saving; they
        /// hold stored rows only when fetched with the user.
        /// </summary>
        public ICollection<TimeClock> TimeClocks { get; set; } = new List<TimeClock>();
        public ICollection<AttendanceRecord> AttendanceRecords { get; set; } = new List<AttendanceRecord>();
        public ICollection<PTOHour> PTOHours { get; set; } = new List<PTOHour>();
        public ICollection<UserAvailablity> UserSchedules { get; set; } = new List<UserAvailablity>();
        public ICollection<UserActualSchedule> UserActualSchedules { get; set; } = new List<UserActualSchedule>();
        public ICollection<UserInformationCredential> UserInformationCredentials { get; set; } = new List<UserInformationCredential>();
        #endregion

    }
   
}
