/*
 * Records one day's attendance for one user: the code, the hours scheduled and the hours clocked.
 * A computed cap on those hours drives adherence and lost hours in ReportService.
 */
using AMPClassLibrary.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.SystemModels
{
    public class AttendanceRecord
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]

        public Guid Id { get; set; }

        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime Date { get; set; }

        /// <summary>
        /// This is plain text, and ReportService counts a record as absent only when this string
        /// exactly matches one of its absence codes.
        /// </summary>
        public string AttendanceCode { get; set; }

        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double? Value { get; set; }


        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double ScheduledHours { get; set; }   // shift length

        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double TimeClockHours { get; set; }   // clocked duration or chosen

        /// <summary>
        /// These are clocked hours capped at the schedule; for example, 9 clocked on an 8-hour
        /// shift gives 8, and 6 clocked gives 6. The property has no setter, so it is always
        /// computed.
        /// </summary>
        public double TimeClockHoursLimit { get => (TimeClockHours > ScheduledHours ? ScheduledHours : TimeClockHours); }

        public Guid UserInformationID { get; set; }
        public virtual UserInformation UserInformation { get; set; }
    }
}
