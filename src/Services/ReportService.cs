/*
 * Builds performance and activity reports from attendance records, time clocks, project times and
 * change-log times, and sends summary e-mails. The two performance reports share
 * GetAttendanceFigures for hours, attendance and adherence. Each adds revenue and payroll sums
 * from its own queries, and the ratios are derived only after every sum they divide is set. The
 * e-mail methods return false when there is nothing to send. Otherwise they build a list of
 * HTML-encoded lines and pass it to Send, which blocks until the e-mail service finishes.
 */
using AMPClassLibrary.Data;
using AMPClassLibrary.Models;
using AMPClassLibrary.Projects;
using AMPClassLibrary.SystemModels;
using Microsoft.EntityFrameworkCore;
using System.Net;

namespace AMPClassLibrary.Services
{
    /// <summary>
    /// Reports and e-mails built from the rows already in the database. A row is in range when its
    /// date is on or after startDate's day and before the day after endDate. Fractions are stored
    /// as fractions (0.9, not 90), and a ratio whose divisor is 0 is 0. Decimal sums run in memory.
    /// </summary>
    public class ReportService : IReportService
    {
        /// <summary>
        /// These codes count as absent. Any other code, null included, counts as present in the
        /// attendance share. Matching is exact and case-sensitive.
        /// </summary>
        private static readonly string[] AbsenceCodes = { "Absent", "Planned Absence", "No Call No Show" };

        private readonly ApplicationDbContext _context;
        private readonly IEmailService _emailService;

        public ReportService(ApplicationDbContext context, IEmailService emailService)
        {
            _context = context;
            _emailService = emailService;
        }

        /// <summary>
        /// Builds team or single-employee performance over the range. Bill rates come from each
        /// user's TargetBillRate, and an ID with no UserInformation row gets rate 0 through
        /// GetValueOrDefault, so its hours add nothing to any target. With exactly one user found,
        /// the result carries that user's ID and name; otherwise ID is Guid.Empty and Name is the
        /// team.
        /// </summary>
        public EmployeePerformance GetEmployeePerformance(List<Guid> userIds, DateTime startDate, DateTime endDate, string team)
        {
            // Example: startDate at 10:00 on day 3 and endDate at 08:00 on day 5 give from = day 3
            // 00:00 and to = day 6 00:00, so every hour of day 5 is included.
            DateTime from = startDate.Date, to = endDate.Date.AddDays(1);
            var users = _context.UserInformation.Where(u => userIds.Contains(u.Id)).ToList();
            // This maps each user ID to its rate and is reused by every target sum below.
            var rates = users.ToDictionary(u => u.Id, u => u.TargetBillRate);
            var figures = GetAttendanceFigures(userIds, from, to);

            // Only closed entries (ClockOut set) are loaded, so a timer still running adds no
            // hours or revenue.
            var times = _context.ProjectTimes
                .Where(pt => userIds.Contains(pt.UserInformationID) && pt.ClockOut != null && pt.ClockInDate >= from && pt.ClockInDate < to)
                .ToList();
            var changeLogTimes = _context.ProjectChangeLogTimes
                .Where(t => userIds.Contains(t.UserInformationID) && t.ClockOut != null && t.ClockInDate >= from && t.ClockInDate < to)
                .ToList();

            // Lost revenue is taken per record from scheduled hours minus capped clocked hours.
            // Example: 8 scheduled with 6 clocked at rate 50 adds 100, while 8 scheduled with 10
            // clocked adds 0. Payroll here is the wage on time clocks.
            var result = new EmployeePerformance
            {
                ID = users.Count == 1 ? users[0].Id : Guid.Empty,
                Name = users.Count == 1 ? users[0].FullName ?? string.Empty : team,
                Team = team,
                HoursScheduled = figures.Scheduled,
                HoursWorked = figures.Worked,
                Attendance = figures.Attendance,
                ScheduleAdherence = figures.Adherence,
                LostHours = figures.Lost,
                RevenueTarget = figures.Records.Sum(r => r.ScheduledHours * rates.GetValueOrDefault(r.UserInformationID)),
                LostRevenueFromMissedHours = figures.Records.Sum(r => (r.ScheduledHours - r.TimeClockHoursLimit) * rates.GetValueOrDefault(r.UserInformationID)),
                ProjectHours = times.Sum(pt => pt.TotalTimeHours),
                ProjectRevenueActual = times.Sum(pt => pt.RevenueTotal),
                ProjectRevenueTarget = times.Sum(pt => pt.TotalTimeHours * rates.GetValueOrDefault(pt.UserInformationID)),
                ContractRevenueActual = changeLogTimes.Sum(t => t.RevenueTotal),
                ContractRevenueTarget = changeLogTimes.Sum(t => t.TotalTimeHours * rates.GetValueOrDefault(t.UserInformationID)),
                TotalPayroll = figures.Clocks.Sum(tc => tc.TotalWage),
            };
            // ProjectEff compares closed project hours with all clocked hours; for example, 6
            // project hours out of 8 worked gives 0.75.
            result.ProjectEff = result.HoursWorked == 0 ? 0 : result.ProjectHours / result.HoursWorked;
            result.RevenueActual = result.ProjectRevenueActual + result.ContractRevenueActual;
            result.TotalRevenueTarget = result.ProjectRevenueTarget + result.ContractRevenueTarget;
            result.ProjectPerformance = result.ProjectRevenueTarget == 0 ? 0 : result.ProjectRevenueActual / result.ProjectRevenueTarget;
            result.ContractPerformance = result.ContractRevenueTarget == 0 ? 0 : result.ContractRevenueActual / result.ContractRevenueTarget;
            result.OverallPerformance = result.TotalRevenueTarget == 0 ? 0 : result.RevenueActual / result.TotalRevenueTarget;
            // Revenue equal to payroll counts as covering it. With no revenue and no payroll this
            // is true, because 0 >= 0.
            result.IsCoveringPayroll = result.RevenueActual >= result.TotalPayroll;
            return result;
        }

        /// <summary>
        /// Builds performance for one project. The single rate is the project's BillingRate,
        /// applied to every user, so a rate of 0 gives targets of 0 and a RevenuePerformance of 0.
        /// The attendance figures cover the users' whole schedule, not just time on this project.
        /// </summary>
        public Performance GetPerformance(List<Guid> userIds, DateTime startDate, DateTime endDate, Project project)
        {
            DateTime from = startDate.Date, to = endDate.Date.AddDays(1);
            // The rate is converted to double to match the hour sums it multiplies.
            var rate = (double)project.BillingRate;
            var figures = GetAttendanceFigures(userIds, from, to);

            var times = _context.ProjectTimes
                .Where(pt => pt.ProjectID == project.ID && userIds.Contains(pt.UserInformationID) && pt.ClockOut != null && pt.ClockInDate >= from && pt.ClockInDate < to)
                .ToList();
            // Change-log times are tied to the project through their change log's ProjectID, and
            // EF turns that navigation into a join.
            var changeLogTimes = _context.ProjectChangeLogTimes
                .Where(t => t.ProjectChangeLog.ProjectID == project.ID && userIds.Contains(t.UserInformationID) && t.ClockOut != null && t.ClockInDate >= from && t.ClockInDate < to)
                .ToList();

            // Lost revenue is the attendance-wide lost hours times this project's rate; for
            // example, 3 lost hours at 40 gives 120. Payroll here is the wage on project and
            // change-log entries, not on time clocks as in GetEmployeePerformance.
            var result = new Performance
            {
                ProjectName = project.Name,
                ProjectID = project.ID.ToString(),
                HasBillRate = project.BillingRate > 0,
                HoursScheduled = figures.Scheduled,
                HoursWorked = figures.Worked,
                Attendance = figures.Attendance,
                ScheduleAdherence = figures.Adherence,
                LostHours = figures.Lost,
                LostRevenueFromMissedHours = figures.Lost * rate,
                ProjectHours = times.Sum(pt => pt.TotalTimeHours),
                ProjectRevenueActual = times.Sum(pt => pt.RevenueTotal),
                ContractRevenueActual = changeLogTimes.Sum(t => t.RevenueTotal),
                ContractRevenueTarget = changeLogTimes.Sum(t => t.TotalTimeHours) * rate,
                TotalPayroll = times.Sum(pt => pt.TotalWage) + changeLogTimes.Sum(t => t.TotalWage),
            };
            result.ProjectEff = result.HoursWorked == 0 ? 0 : result.ProjectHours / result.HoursWorked;
            // This is set after the initializer because it needs ProjectHours; for example, 12
            // hours at rate 50 gives 600. RevenueTarget and RevenuePerformance below depend on it,
            // so this order must hold.
            result.ProjectRevenueTarget = result.ProjectHours * rate;
            result.RevenueActual = result.ProjectRevenueActual + result.ContractRevenueActual;
            result.RevenueTarget = result.ProjectRevenueTarget + result.ContractRevenueTarget;
            result.RevenuePerformance = result.RevenueTarget == 0 ? 0 : result.RevenueActual / result.RevenueTarget;
            result.IsCoveringPayroll = result.RevenueActual >= result.TotalPayroll;
            return result;
        }

        /// <summary>
        /// Returns one row per project the user logged closed time on in range, ordered by project
        /// name, or a single "All Projects" row when isSummary is true. An unknown user yields an
        /// empty list, and a user with no closed times yields an empty list unless isSummary is
        /// true.
        /// </summary>
        public List<PerformanceV3> GetPerformanceReviewV3(Guid userId, DateTime startDate, DateTime endDate, bool isSummary)
        {
            var user = _context.UserInformation.FirstOrDefault(u => u.Id == userId);
            if (user == null) return new List<PerformanceV3>();

            DateTime from = startDate.Date, to = endDate.Date.AddDays(1);
            var times = _context.ProjectTimes
                .Include(pt => pt.Project)
                .Where(pt => pt.UserInformationID == userId && pt.ClockOut != null && pt.ClockInDate >= from && pt.ClockInDate < to)
                .ToList();
            var changeLogs = _context.ProjectChangeLogs
                .Where(cl => cl.UserInformationID == userId && cl.CreatedOn >= from && cl.CreatedOn < to)
                .ToList();
            // The time-clock total is summed in the database over the whole range and copied into
            // every row, so it is never split by project.
            var timeClock = (decimal)_context.TimeClocks
                .Where(tc => tc.UserInformationID == userId && tc.ClockIn >= from && tc.ClockIn < to)
                .Sum(tc => tc.TotalTimeHours);

            // With isSummary set, every time feeds one row. Otherwise times are grouped by
            // ProjectID, and each group takes its name from its first entry's included Project.
            var rows = isSummary
                ? new[] { ("All Projects", times) }
                : times.GroupBy(pt => pt.ProjectID)
                    .Select(g => (g.First().Project.Name, g.ToList()))
                    .OrderBy(g => g.Item1)
                    .ToArray();

            var results = new List<PerformanceV3>();
            foreach (var (projectName, projectTimes) in rows)
            {
                var projectIds = projectTimes.Select(pt => pt.ProjectID).ToHashSet();
                // A change log counts for a row when it was created in range on one of that row's
                // projects, whether or not time was logged against it.
                var logs = changeLogs.Where(cl => projectIds.Contains(cl.ProjectID)).ToList();
                var row = new PerformanceV3
                {
                    Id = user.Id,
                    Name = user.FullName ?? string.Empty,
                    Project = projectName,
                    Wage = (decimal)user.Payrate,
                    BillRate = (decimal)user.TargetBillRate,
                    TotalTimeClock = timeClock,
                    TotalHours = projectTimes.Sum(pt => (decimal)pt.TotalTimeHours),
                    TotalRevenue = projectTimes.Sum(pt => (decimal)pt.RevenueTotal),
                    ChangeLogsCount = logs.Count,
                    BugsCount = logs.Count(cl => cl.HasBug),
                };
                // This is revenue per hour; for example, 1,000 over 20 hours gives 50.
                row.ActualBillRate = row.TotalHours == 0 ? 0 : row.TotalRevenue / row.TotalHours;
                row.TotalRevenueTarget = row.TotalHours * row.BillRate;
                row.RevenuePerformance = row.TotalRevenueTarget == 0 ? 0 : row.TotalRevenue / row.TotalRevenueTarget;
                // This is the share of change logs without a bug; for example, 10 logs with 2 bugs
                // give 8/10 = 0.8, divided as decimal.
                row.AccuracyPerformance = row.ChangeLogsCount == 0 ? 0 : (decimal)(row.ChangeLogsCount - row.BugsCount) / row.ChangeLogsCount;
                results.Add(row);
            }
            return results;
        }

        /// <summary>
        /// Builds per-user activity for the active users of one organization, ordered by full name.
        /// The queries inside the loop run once per user.
        /// </summary>
        public List<EmployeeActivity> GetEmployeeActivity(DateTime startDate, DateTime endDate, Guid organizationId)
        {
            DateTime from = startDate.Date, to = endDate.Date.AddDays(1);
            var users = _context.UserInformation
                .Where(u => u.CompanyID == organizationId && u.IsActive)
                .OrderBy(u => u.FullName)
                .ToList();

            var results = new List<EmployeeActivity>();
            foreach (var user in users)
            {
                var clocks = _context.TimeClocks.Where(tc => tc.UserInformationID == user.Id && tc.ClockIn >= from && tc.ClockIn < to).ToList();
                // Open and closed project times are both loaded. Hours and projects touched use
                // only the closed ones, while the revenue below sums every loaded entry.
                var times = _context.ProjectTimes.Where(pt => pt.UserInformationID == user.Id && pt.ClockInDate >= from && pt.ClockInDate < to).ToList();
                var changeLogTimes = _context.ProjectChangeLogTimes.Where(t => t.UserInformationID == user.Id && t.ClockInDate >= from && t.ClockInDate < to).ToList();
                var closedTimes = times.Where(pt => pt.ClockOut != null).ToList();

                // IsClockedIn, CurrentProject and CurrentChangeLog ignore the date range and look
                // only at open entries. The open entry started most recently gives the current
                // project or change log, or null when none is open. Invoices in range are loaded
                // and then summed in memory as decimals.
                var activity = new EmployeeActivity
                {
                    Name = user.FullName ?? string.Empty,
                    ProfilePicture1 = user.ProfilePicture1 ?? string.Empty,
                    ProfilePicture2 = user.ProfilePicture2 ?? string.Empty,
                    TotalTimeClock = clocks.Sum(tc => tc.TotalTimeHours),
                    TotalProjectClock = closedTimes.Sum(pt => pt.TotalTimeHours),
                    TotalChangeLogClock = changeLogTimes.Where(t => t.ClockOut != null).Sum(t => t.TotalTimeHours),
                    ProjectsTouched = closedTimes.Select(pt => pt.ProjectID).Distinct().Count(),
                    IsClockedIn = _context.TimeClocks.Any(tc => tc.UserInformationID == user.Id && !tc.IsComplete),
                    CurrentProject = _context.ProjectTimes
                        .Where(pt => pt.UserInformationID == user.Id && pt.ClockOut == null)
                        .OrderByDescending(pt => pt.ClockIn)
                        .Select(pt => pt.Project)
                        .FirstOrDefault(),
                    CurrentChangeLog = _context.ProjectChangeLogTimes
                        .Where(t => t.UserInformationID == user.Id && t.ClockOut == null)
                        .OrderByDescending(t => t.ClockIn)
                        .Select(t => t.ProjectChangeLog)
                        .FirstOrDefault(),
                    Invoiced = _context.ProjectInvoices
                        .Where(i => i.UserInformationID == user.Id && i.DateCreated >= from && i.DateCreated < to)
                        .ToList()
                        .Sum(i => (decimal)i.Amount),
                    EmployeeType = user.Salary.HasValue ? "Salaried" : "Hourly",
                };
                var wages = clocks.Sum(tc => tc.TotalWage);
                var revenue = times.Sum(pt => pt.RevenueTotal) + changeLogTimes.Sum(t => t.RevenueTotal);
                // Efficiencies are shares of clocked hours; for example, 6 project hours out of 8
                // clocked gives 0.75, and no clocked hours give 0.
                activity.ProjectEff = activity.TotalTimeClock == 0 ? 0 : (decimal)(activity.TotalProjectClock / activity.TotalTimeClock);
                activity.ChangeLogEff = activity.TotalTimeClock == 0 ? 0 : (decimal)(activity.TotalChangeLogClock / activity.TotalTimeClock);
                activity.TimePerProject = activity.ProjectsTouched == 0 ? 0 : (decimal)activity.TotalProjectClock / activity.ProjectsTouched;
                // This is revenue over wages as a ratio; for example, 3,000 revenue on 1,500 wages
                // gives 2.
                activity.RPEPercent = wages == 0 ? 0 : (decimal)(revenue / wages);
                results.Add(activity);
            }
            return results;
        }

        /// <summary>
        /// Sends today's hours and updates for every project the user is on through team
        /// membership, with the user's UserID passed as the recipient. It returns false when the
        /// user is unknown, has daily summaries off, or is on no project. Otherwise it returns true
        /// once the e-mail call completes.
        /// </summary>
        public bool SendProjectSummary(string userName)
        {
            var user = _context.UserInformation.FirstOrDefault(u => u.UserID == userName);
            if (user == null || !user.SendDailySummary) return false;

            var projects = _context.ProjectTeams
                .Where(t => t.UserInformationID == user.Id)
                .Select(t => t.Project)
                .Distinct()
                .ToList();
            if (projects.Count == 0) return false;

            // "Today" is the server's local date, taken without regard to any user time zone.
            DateTime today = DateTime.Today, tomorrow = today.AddDays(1);
            var lines = new List<string>();
            foreach (var project in projects)
            {
                var hours = _context.ProjectTimes
                    .Where(pt => pt.ProjectID == project.ID && pt.ClockOut != null && pt.ClockInDate >= today && pt.ClockInDate < tomorrow)
                    .Sum(pt => pt.TotalTimeHours);
                // Names and update texts are HTML-encoded because Send inserts the lines into the
                // HTML body as they are.
                lines.Add($"<h3>{WebUtility.HtmlEncode(project.Name)}</h3>Hours today: {hours:0.00}");
                var updates = _context.ProjectUpdates
                    .Where(u => u.ProjectID == project.ID && u.CreatedOn >= today && u.CreatedOn < tomorrow)
                    .OrderBy(u => u.CreatedOn)
                    .ToList();
                lines.AddRange(updates.Select(u => $"{WebUtility.HtmlEncode(u.UpdateType)}: {WebUtility.HtmlEncode(u.Update)}"));
            }
            return Send(lines, html => _emailService.SendDailyProjectSummaryAsync(user.UserID!, "Daily project summary", html));
        }

        /// <summary>
        /// Mails the newest project update to every distinct client e-mail on the project team
        /// whose client accepts external updates. It returns false for an unknown project, a
        /// project with client updates off or no updates, or when no address remains.
        /// </summary>
        public bool SendClientProjectUpdate(Guid projectId)
        {
            var project = _context.Projects
                .Include(p => p.ProjectTeam).ThenInclude(t => t.Client)
                .Include(p => p.ProjectUpdates)
                .FirstOrDefault(p => p.ID == projectId);
            if (project == null || !project.SendClientUpdates || project.ProjectUpdates.Count == 0) return false;

            var addresses = project.ProjectTeam
                .Where(t => t.Client != null && t.Client.SendExternalUpdate && !string.IsNullOrWhiteSpace(t.Client.Email))
                .Select(t => t.Client!.Email!)
                .Distinct()
                .ToArray();
            if (addresses.Length == 0) return false;

            // First cannot throw here, because the check above already returned for a project with
            // no updates.
            var update = project.ProjectUpdates.OrderByDescending(u => u.CreatedOn).First();
            var lines = new List<string>
            {
                $"<h3>{WebUtility.HtmlEncode(project.Name)}</h3>{update.CreatedOn:yyyy-MM-dd} {WebUtility.HtmlEncode(update.UpdateType)}",
                WebUtility.HtmlEncode(update.Update) ?? string.Empty,
            };
            return Send(lines, html => _emailService.SendEmailToMultipleAsync(addresses, "Update on " + project.Name, html));
        }

        /// <summary>
        /// Lists every day from startDate to endDate inclusive, with the user's schedule entries
        /// for that weekday. A day without entries adds no line, and an empty result (including
        /// endDate before startDate) returns false.
        /// </summary>
        public bool SendUserSchedule(string userId, DateTime startDate, DateTime endDate)
        {
            var user = _context.UserInformation
                .Include(u => u.UserSchedules)
                .FirstOrDefault(u => u.UserID == userId);
            if (user == null) return false;

            var lines = new List<string>();
            for (var day = startDate.Date; day <= endDate.Date; day = day.AddDays(1))
            {
                // The weekday name comes from the current culture, so it must be written the same
                // way as the stored Weekday values to match.
                var weekday = day.ToString("dddd");
                lines.AddRange(user.UserSchedules
                    .Where(s => s.Weekday == weekday)
                    .Select(s => WebUtility.HtmlEncode($"{weekday} {day:yyyy-MM-dd}: {s.StartTime} - {s.EndTime}")));
            }
            if (lines.Count == 0) return false;
            return Send(lines, html => _emailService.SendEmailAsync(user.UserID!, "Your schedule", html));
        }

        /// <summary>
        /// Mails the user's incomplete change logs with their project and due date. It returns
        /// false for an unknown user, a user with priorities off, or when nothing is open.
        /// </summary>
        public bool GetMyPriorityEmail(Guid userId)
        {
            var user = _context.UserInformation.FirstOrDefault(u => u.Id == userId);
            if (user == null || !user.SendPriorities) return false;

            // Sorting runs in memory after ToList. Logs with a due date come first (false sorts
            // before true), earliest due first, and ties and undated logs follow Order.
            var logs = _context.ProjectChangeLogs
                .Include(cl => cl.Project)
                .Where(cl => cl.UserInformationID == userId && !cl.IsComplete)
                .ToList()
                .OrderBy(cl => cl.DueOn == null)
                .ThenBy(cl => cl.DueOn)
                .ThenBy(cl => cl.Order)
                .ToList();
            if (logs.Count == 0) return false;

            var lines = logs
                .Select(cl => WebUtility.HtmlEncode($"{cl.Project.Name}: {cl.Change} (due {cl.DueOn?.ToString("yyyy-MM-dd") ?? "none"})"))
                .ToList();
            return Send(lines, html => _emailService.SendEmailAsync(user.UserID!, "My priorities", html));
        }

        /// <summary>
        /// Attendance figures shared by both performance reports: records and time clocks of the
        /// users in range, hours scheduled and worked, the share of records that are not absences,
        /// the share of scheduled hours clocked (capped per record) and the hours lost.
        /// </summary>
        private (List<AttendanceRecord> Records, List<TimeClock> Clocks, double Scheduled, double Worked, double Attendance, double Adherence, double Lost)
            GetAttendanceFigures(List<Guid> userIds, DateTime from, DateTime to)
        {
            // Records are matched on Date and clocks on ClockIn, both within [from, to).
            var records = _context.AttendanceRecords
                .Where(r => userIds.Contains(r.UserInformationID) && r.Date >= from && r.Date < to)
                .ToList();
            var clocks = _context.TimeClocks
                .Where(tc => userIds.Contains(tc.UserInformationID) && tc.ClockIn >= from && tc.ClockIn < to)
                .ToList();
            var scheduled = records.Sum(r => r.ScheduledHours);
            // Each record counts at most its schedule, through TimeClockHoursLimit. Example:
            // records of 8 scheduled/9 clocked and 8/6 give kept 14 of 16, adherence 0.875 and 2
            // lost hours.
            var kept = records.Sum(r => r.TimeClockHoursLimit);
            // For example, 4 records with one "Planned Absence" give attendance 3/4 = 0.75.
            var present = records.Count(r => !AbsenceCodes.Contains(r.AttendanceCode));
            return (records, clocks, scheduled, clocks.Sum(tc => tc.TotalTimeHours),
                records.Count == 0 ? 0 : (double)present / records.Count,
                scheduled == 0 ? 0 : kept / scheduled,
                scheduled - kept);
        }

        /// <summary>
        /// Hands the message, its lines joined into one HTML body, to the e-mail service and waits
        /// for it.
        /// </summary>
        private static bool Send(List<string> lines, Func<string, Task> send)
        {
            // GetAwaiter().GetResult() blocks until sending finishes and rethrows a failure
            // unwrapped. True is returned only when no exception was thrown.
            send("<html><body><p>" + string.Join("<br />", lines) + "</p></body></html>").GetAwaiter().GetResult();
            return true;
        }
    }
}
