/*
 * Holds one employee survey response as a persisted row: a generated key, the date it was taken,
 * eleven numeric ratings and four free-text answers. Each property's DisplayName carries the
 * question wording, so display helpers that render labels show the question rather than the
 * property name.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Models
{
    public class EmployeeFeedback
    {
        #region AWS-RDS
        /// <summary>
        /// Key marks the primary key, and Identity tells the data layer that the value is produced
        /// on insert, so callers need not assign it.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
        /// <summary>
        /// Date carries no display format, so it renders in the current culture's default date and
        /// time pattern.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// N2 renders a rating with two decimals and group separators when shown through display
        /// templates; for example, 4 becomes 4.00 and an average of 3.666 becomes 3.67, while the
        /// stored double is unchanged.
        /// </summary>
        [DisplayName("How satified are you with you're job?")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double JobSatisfaction { get; set; }

        [DisplayName("I look forward to coming to work most of the time?")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double LookFoward { get; set; }

        [DisplayName("I feel like I fit in at Elnonex?")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double FitIn { get; set; }

        [DisplayName("I feel safe and comfortable at Elnonex?")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double FeelSafe { get; set; }

        [DisplayName("I feel safe to communication good or bad news with leadership?")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double FeelSafeCommunication { get; set; }

        [DisplayName("I feel like thw work I do makes a difference?")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double FeelContrubution { get; set; }

        [DisplayName("I feel like I have the tools and resources to do my job successfully?")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double FeelNeeds { get; set; }

        [DisplayName("I am proud to work for Elnonex?")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double ProudWork { get; set; }

        [DisplayName("I can see myself still working at Elnonex in a year?")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double FeelLongTerm { get; set; }

        [DisplayName("I feel like I can trust leadership?")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double FeelTrust { get; set; }

        [DisplayName("I feel like leadership values my contributions?")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        public double FeelValues { get; set; }

        /// <summary>
        /// Free-text answers start as empty strings, so a new response reads as blank rather than
        /// null until a value is assigned.
        /// </summary>
        [DisplayName("What is your biggest complaint about this company?")]
        public string BiggestComplaint { get; set; } = string.Empty;

        [DisplayName("What is your biggest barrier that is keeping you from being more successful?")]
        public string BiggestBarrier { get; set; } = string.Empty;

        [DisplayName("What do you enjoy most about working at Elnonex?")]
        public string EnjoyMost { get; set; } = string.Empty;

        [DisplayName("Is there any other feedback or ideas for us to improve that you would like to share?")]
        public string OtherFeedback { get; set; } = string.Empty;
        #endregion
    }
}
