/*
 * Gathers the figures and lists that one home page needs into a single object. It holds counts and
 * hour or rate totals, each paired with a My-prefixed counterpart, plus lists of team members,
 * galleries, documents, contact logs, projects and schedules.
 */
using AMPClassLibrary.Projects;
using AMPClassLibrary.SystemModels;
using System.Collections.Generic;

namespace AMPClassLibrary.Models
{
    public class HomeViewModel
    {
        /// <summary>
        /// Time-off request figures are long counts, while the other measures are doubles.
        /// </summary>
        public long TimeOffRequest { get; set; }
        public double Attendance { get; set; }
        public double PTOHours { get; set; }
        public double ScheduleAdherence { get; set; }
        public double HoursWorked { get; set; }
        public double HoursScheduled { get; set; }
        public long MyTimeOffRequest { get; set; }
        public double MyAttendance { get; set; }
        public double MyPTOHours { get; set; }
        public double MyScheduleAdherence { get; set; }
        public double MyHoursWorked { get; set; }
        public double MyOccurrences { get; set; }
        /// <summary>
        /// Every list starts empty, so a view can enumerate any of them without a null check even
        /// when nothing was loaded.
        /// </summary>
        public List<MyTeamMember> MyTeamList { get; set; } = new();
        public List<HomeGallary> MyGallaries { get; set; } = new();
        public List<string> Gallaries { get; set; } = new();
        public List<MyDocument> Documents { get; set; } = new();
        public List<ContactLog> ContactLogs { get; set; } = new();
        public string PhotoBasePath { get; set; } = string.Empty;
        public string GallaryBasePath { get; set; } = string.Empty;
        public List<Project> RecentProjects { get; set; } = new();
        public List<Project> ProjectsNeedUpdates { get; set; } = new();

        public List<UserAvailablity> TodaySchedules { get; set; } = new();

        public List<UserActualSchedule> UserActualSchedules { get; set; } = new();
    }
}
