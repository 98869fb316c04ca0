/*
 * Builds lists of calendar entries from holidays, staff anniversaries and birthdays, attendance,
 * schedules, time-off requests and project activity. Each method looks up a UserInformation row,
 * by UserID or by Id, and returns its input unchanged, or an empty list, when none is found. Apart
 * from GetHolidays, the methods add to the list the caller passes in and return that same list, so
 * a caller can chain them to fill one calendar. Dates are written as text in yyyy-MM-ddTHH:mm:ss
 * form, and whole-day entries run from T00:00:00 to T23:59:00.
 */
using AMPClassLibrary.Data;
using AMPClassLibrary.Models;
using Microsoft.EntityFrameworkCore;
using System;

public class EventService : IEventService
{
    private readonly ApplicationDbContext _db;

    public EventService(ApplicationDbContext db)
    {
        _db = db;
    }

    public List<Events> GetHolidays(string username)
    {
        var events = new List<Events>();
        var user = _db.UserInformation.FirstOrDefault(u => u.UserID == username);
        if (user == null)
        {
            return events;
        }
        // Holidays are matched by comparing the user's CompanyID with OrganizationID. Each holiday
        // becomes a read-only, all-day entry on its date.
        var holidays = _db.Holidays.Where(h => h.OrganizationID == user.CompanyID).ToList();
        foreach (var holiday in holidays)
        {
            events.Add(new Events
            {
                title = holiday.Name,
                start = holiday.Date.ToString("yyyy-MM-dd") + "T00:00:00",
                end = holiday.Date.ToString("yyyy-MM-dd") + "T23:59:00",
                editable = false,
                color = "#87CEEB",
                overlap = false,
                allDaySlot = true,
            });
        }
        return events;
    }

    public List<Events> GetEmployeeDates(string username, List<Events> events)
    {
        var currentUser = _db.UserInformation.FirstOrDefault(u => u.UserID == username);
        if (currentUser == null)
        {
            return events;
        }
        // Get all active users in the same company
        var users = _db.UserInformation
            .Where(u => u.CompanyID == currentUser.CompanyID && u.IsActive == true)
            .ToList();

        // Every active user of the company gets entries, the caller included. Anniversaries and
        // birthdays are placed in the current year, whether or not that day has already passed.
        foreach (var user in users)
        {
            if (user.HireDate != null)
            {
                // Years is a plain difference of calendar years regardless of month. Someone hired
                // three calendar years before the current one shows "3 Year Anniversary", and a
                // hire in the current year shows 0.
                var years = DateTime.Today.Year - user.HireDate.Value.Year;
                // The day is clamped to the month's length in the current year. A 29 February date
                // therefore shows on 28 February in a non-leap year, instead of the DateTime
                // constructor throwing.
                var hireDay = Math.Min(user.HireDate.Value.Day, DateTime.DaysInMonth(DateTime.Today.Year, user.HireDate.Value.Month));
                var hireDate = new DateTime(DateTime.Today.Year, user.HireDate.Value.Month, hireDay);
                events.Add(new Events
                {
                    title = $"{years} Year Anniversary {user.FullName}",
                    start = hireDate.ToString("yyyy-MM-dd") + "T00:00:00",
                    end = hireDate.ToString("yyyy-MM-dd") + "T23:59:00",
                    editable = false,
                    color = "#87CEEB",
                    overlap = false,
                    allDaySlot = true,
                });
            }
            if (user.BirthDate != null)
            {
                // Uses the same month-length clamping as the hire date above.
                var birthDay = Math.Min(user.BirthDate.Value.Day, DateTime.DaysInMonth(DateTime.Today.Year, user.BirthDate.Value.Month));
                var birthday = new DateTime(DateTime.Today.Year, user.BirthDate.Value.Month, birthDay);
                events.Add(new Events
                {
                    title = "Happy Birthday - " + user.FullName,
                    start = birthday.ToString("yyyy-MM-dd") + "T00:00:00",
                    end = birthday.ToString("yyyy-MM-dd") + "T23:59:00",
                    editable = false,
                    color = "#87CEEB",
                    overlap = false,
                    allDaySlot = true,
                });
            }
        }
        return events;
    }

    public List<Events> GetAttendance(Guid userinfoId, List<Events> events, DateTime startDate, DateTime endDate, bool includeSchedule)
    {
        var userinfo = _db.UserInformation
            .Include(u => u.AttendanceRecords)
            .Include(u => u.UserSchedules)
            .Include(u => u.TimeClocks)
            .FirstOrDefault(u => u.Id == userinfoId);
        if (userinfo == null)
        {
            return events;
        }

        // Walks each day from startDate to endDate inclusive. The a.Date == date test compares
        // full DateTime values, so an attendance record is found only when its stored Date equals
        // the loop value exactly.
        for (DateTime date = startDate; date <= endDate; date = date.AddDays(1))
        {
            var attendance = userinfo.AttendanceRecords.FirstOrDefault(a => a.Date == date);
            string color = "grey";
            if (attendance != null)
            {
                // A day with no record stays grey, and so does any attendance code not listed
                // here.
                color = attendance.AttendanceCode switch
                {
                    "Present" => "green",
                    "Absent" => "red",
                    "Planned Absence" => "red",
                    "No Call No Show" => "red",
                    "Half Day" => "orange",
                    "Late" => "yellow",
                    "Leave Early" => "yellow",
                    "Paid Time Off" => "blue",
                    "Unpaid Time Off" => "blue",
                    "Holiday" => "purple",
                    _ => color
                };
            }

            // Schedule entries appear only for today and later days, one for each UserSchedule
            // whose Weekday equals the day name. The name comes from the current culture's "dddd"
            // format, so Weekday must be stored in that language.
            if (includeSchedule && date >= System.DateTime.Today)
            {
                var weekday = date.ToString("dddd");
                var schedules = userinfo.UserSchedules.Where(s => s.Weekday == weekday);
                foreach (var schedule in schedules)
                {
                    // Only the time of day is taken from StartTime and EndTime. Formatting the
                    // parsed value with THH:mm:ss joins it to the loop date, so a parsed 09:30
                    // gives that day followed by T09:30:00. Text that cannot be parsed throws a
                    // FormatException.
                    var startTime = date.ToString("yyyy-MM-dd") + DateTimeOffset.Parse(schedule.StartTime).ToString("THH:mm:ss");
                    var endTime = date.ToString("yyyy-MM-dd") + DateTimeOffset.Parse(schedule.EndTime).ToString("THH:mm:ss");
                    events.Add(new Events
                    {
                        title = userinfo.FullName,
                        start = startTime,
                        end = endTime,
                        editable = false,
                        color = color,
                        overlap = false,
                    });
                }
            }

            if (attendance != null)
            {
                var title = userinfo.FullName;
                // Hours are the sum of TotalTimeHours for time clocks clocked in on this date.
                // With 7.5 the title reads "FullName: 7.50 Hours"; with 0 it shows the name alone.
                var totalHours = userinfo.TimeClocks.Where(tc => tc.ClockIn.Date == date).Sum(tc => tc.TotalTimeHours);
                if (totalHours > 0)
                {
                    title += $": {totalHours:0.00} Hours";
                }
                // The attendance entry is a one-hour block starting at midnight, coloured by the
                // attendance code.
                events.Add(new Events
                {
                    title = title,
                    start = date.ToString("yyyy-MM-dd") + "T00:00:00",
                    end = date.ToString("yyyy-MM-dd") + "T01:00:00",
                    editable = false,
                    color = color,
                    overlap = false,
                });
            }
        }

        // Time-off requests in the range are queried once, after the loop. Like attendance, each
        // shows as a one-hour block at midnight, coloured by Status, with black for any status not
        // listed.
        var timeOffRequests = _db.TimeOffRequests.Where(r => r.UserInformationID == userinfoId && r.Date >= startDate && r.Date <= endDate).ToList();
        foreach (var request in timeOffRequests)
        {
            var color = request.Status switch
            {
                "Approved" => "green",
                "Declined" => "red",
                "Pending" => "orange",
                _ => "black"
            };
            events.Add(new Events
            {
                title = request.Type + " - " + userinfo.FullName,
                start = request.Date.ToString("yyyy-MM-dd") + "T00:00:00",
                end = request.Date.ToString("yyyy-MM-dd") + "T01:00:00",
                editable = false,
                color = color,
                overlap = false,
            });
        }

        return events;
    }

    public List<Events> GetProjects(Guid userinfoId, List<Events> events, DateTime startDate, DateTime endDate)
    {
        var userinfo = _db.UserInformation
            .Include(u => u.UserSchedules)
            .FirstOrDefault(u => u.Id == userinfoId);
        if (userinfo == null)
        {
            return events;
        }

        // ProjectTimes and ProjectUpdates are each queried once per day, so a 30-day range makes
        // 60 queries.
        for (DateTime date = startDate; date <= endDate; date = date.AddDays(1))
        {
            var clockins = _db.ProjectTimes
                .Include(pt => pt.Project)
                .Where(pt => pt.UserInformationID == userinfoId && pt.ClockInDate == date)
                .ToList();
            foreach (var clockin in clockins)
            {
                // Only sessions that have a ClockOut become entries, running from the ClockIn time
                // to the ClockOut time; open sessions are left out.
                if (clockin.ClockOut.HasValue)
                {
                    events.Add(new Events
                    {
                        title = $"{clockin.TotalTimeHours:0.00} Hours on {clockin.Project.Name}",
                        start = clockin.ClockIn.Value.ToString("yyyy-MM-ddTHH:mm:ss"),
                        end = clockin.ClockOut.Value.ToString("yyyy-MM-ddTHH:mm:ss"),
                        editable = false,
                        color = "midnightblue",
                        overlap = false,
                    });
                }
            }

            // Updates are matched on the calendar date of CreatedOn and shown as zero-length
            // entries at that moment.
            var updates = _db.ProjectUpdates
                .Include(pt => pt.Project)
                .Where(pu => pu.UserInformationID == userinfoId && pu.CreatedOn.Date == date)
                .ToList();
            foreach (var update in updates)
            {
                events.Add(new Events
                {
                    title = "Update on " + update.Project.Name,
                    start = update.CreatedOn.ToString("yyyy-MM-ddTHH:mm:ss"),
                    end = update.CreatedOn.ToString("yyyy-MM-ddTHH:mm:ss"),
                    editable = false,
                    color = "green",
                    overlap = false,
                });
            }
        }

        return events;
    }
}

/// <summary>
/// A single calendar entry whose start and end are preformatted date-time text. allDaySlot is set
/// only on holiday, anniversary and birthday entries and stays false on all others.
/// </summary>
public class Events
{
    public string title { get; set; }
    public string start { get; set; }
    public string end { get; set; }
    public bool editable { get; set; }
    public string color { get; set; }
    public bool overlap { get; set; }
    public bool allDaySlot { get; set; }
}
