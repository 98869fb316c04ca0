/*
 * Checks EventService's calendar feeds: holidays and employee dates for a login, attendance for a
 * user id over a date range, and project time and updates over a range. Each event carries title,
 * start and end as ISO-style text without an offset, and attendance events add a colour.
 */
using AMPClassLibrary.Models;
using AMPClassLibrary.Projects;
using AMPClassLibrary.SystemModels;
using Xunit;

namespace AMPClassLibrary.Tests;

public class EventServiceTests
{
    /// <summary>
    /// Read once, so every expected string in a test uses the same day.
    /// </summary>
    private static readonly DateTime Today = DateTime.Today;
    /// <summary>
    /// An instance field, so each test gets its own user and the dates set in the first test never
    /// leak into the others.
    /// </summary>
    private readonly UserInformation _user = new() { Id = Guid.NewGuid(), UserID = "me@a", CompanyID = Guid.NewGuid(), FullName = "Ann Lee", IsActive = true };

    [Fact]
    public void HolidaysAndDatesOfTheUsersOrganization()
    {
        using var db = TestDb.Create();
        // A leap-day hire date. In a non-leap year the anniversary falls on 28 February, hence
        // DaysInMonth in the expected start.
        _user.HireDate = new DateTime(2020, 2, 29);
        _user.BirthDate = new DateTime(1990, 7, 4);
        // The inactive colleague, the other company's user and the other organization's holiday
        // must all be left out.
        db.Seed(_user,
            new UserInformation { CompanyID = _user.CompanyID, FullName = "Gone", IsActive = false, BirthDate = new DateTime(1990, 1, 1) },
            new UserInformation { CompanyID = Guid.NewGuid(), FullName = "Other", IsActive = true, BirthDate = new DateTime(1990, 1, 1) },
            new Holiday { Name = "New Year", Date = new DateTime(Today.Year, 1, 1), OrganizationID = _user.CompanyID },
            new Holiday { Name = "Elsewhere", Date = new DateTime(Today.Year, 1, 2), OrganizationID = Guid.NewGuid() });
        var service = new EventService(db);

        var holiday = Assert.Single(service.GetHolidays("me@a"));
        // A holiday spans its whole day, from 00:00 to 23:59.
        Assert.Equal(("New Year", $"{Today.Year}-01-01T00:00:00", $"{Today.Year}-01-01T23:59:00"), (holiday.title, holiday.start, holiday.end));
        Assert.Empty(service.GetHolidays("nobody"));

        var dates = service.GetEmployeeDates("me@a", new List<Events>());
        // Years of service are this year minus the hire year, and the anniversary comes before the
        // birthday.
        Assert.Equal(new[]
        {
            ($"{Today.Year - 2020} Year Anniversary Ann Lee", $"{Today.Year}-02-{DateTime.DaysInMonth(Today.Year, 2)}T00:00:00"),
            ("Happy Birthday - Ann Lee", $"{Today.Year}-07-04T00:00:00"),
        }, dates.Select(e => (e.title, e.start)));
    }

    [Fact]
    public void AttendanceColoursSchedulesAndTimeOffOverARange()
    {
        using var db = TestDb.Create();
        // The availability row uses today's weekday name, so the seven-day range yields exactly
        // one block, today from 09:00 to 17:00.
        db.Seed(_user, new Organization { ID = _user.CompanyID },
            new UserAvailablity { UserInformationID = _user.Id, Weekday = Today.ToString("dddd"), StartTime = "09:00", EndTime = "17:00" },
            new AttendanceRecord { UserInformationID = _user.Id, Date = Today, AttendanceCode = "Present" },
            new AttendanceRecord { UserInformationID = _user.Id, Date = Today.AddDays(1), AttendanceCode = "No Call No Show" },
            new AttendanceRecord { UserInformationID = _user.Id, Date = Today.AddDays(9), AttendanceCode = "Present" },
            new TimeClock { UserInformationID = _user.Id, OrganizationID = _user.CompanyID, ClockIn = Today.AddHours(9), TotalTimeHours = 7.5 },
            new TimeOffRequest { UserInformationID = _user.Id, Date = Today.AddDays(2), Status = "Approved", Type = "PTO" },
            new TimeOffRequest { UserInformationID = _user.Id, Date = Today.AddDays(3), Status = "Lost", Type = "Unpaid" });

        // The range runs from today through six days ahead, so the Present record on day nine
        // falls outside it.
        var events = new EventService(db).GetAttendance(_user.Id, new List<Events>(), Today, Today.AddDays(6), true);

        var day = $"{Today:yyyy-MM-dd}";
        // Clocked time shows as a one-hour 00:00 marker whose title gives the hours to two
        // decimals. No Call No Show is red, the approved PTO green and the lost unpaid request
        // black, and today's Present record adds no event of its own.
        Assert.Equal(new[]
        {
            ("Ann Lee: 7.50 Hours", $"{day}T00:00:00", $"{day}T01:00:00", "green"),
            ("Ann Lee", $"{day}T09:00:00", $"{day}T17:00:00", "green"),
            ("Ann Lee", $"{Today.AddDays(1):yyyy-MM-dd}T00:00:00", $"{Today.AddDays(1):yyyy-MM-dd}T01:00:00", "red"),
            ("PTO - Ann Lee", $"{Today.AddDays(2):yyyy-MM-dd}T00:00:00", $"{Today.AddDays(2):yyyy-MM-dd}T01:00:00", "green"),
            ("Unpaid - Ann Lee", $"{Today.AddDays(3):yyyy-MM-dd}T00:00:00", $"{Today.AddDays(3):yyyy-MM-dd}T01:00:00", "black"),
        }, events.OrderBy(e => e.start).Select(e => (e.title, e.start, e.end, e.color)));
    }

    [Fact]
    public void ClosedProjectTimeAndUpdatesOverARange()
    {
        using var db = TestDb.Create();
        var project = new Project { ID = Guid.NewGuid(), Name = "Portal", OrganizationID = _user.CompanyID };
        db.Seed(_user, new Organization { ID = _user.CompanyID }, project,
            new ProjectTime { UserInformationID = _user.Id, ProjectID = project.ID, ClockInDate = Today, ClockIn = Today.AddHours(8), ClockOut = Today.AddHours(10), TotalTimeHours = 2 },
            new ProjectTime { UserInformationID = _user.Id, ProjectID = project.ID, ClockInDate = Today, ClockIn = Today.AddHours(11) },
            new ProjectTime { UserInformationID = _user.Id, ProjectID = project.ID, ClockInDate = Today.AddDays(5), ClockIn = Today.AddDays(5), ClockOut = Today.AddDays(5).AddHours(1) },
            new ProjectUpdate { UserInformationID = _user.Id, ProjectID = project.ID, CreatedOn = Today.AddDays(1).AddHours(15) });

        // Over today to two days ahead, the closed 8:00 to 10:00 entry appears with its hours,
        // while the entry without a ClockOut and the one on day five do not. The update shows as a
        // zero-length event at its creation time.
        var events = new EventService(db).GetProjects(_user.Id, new List<Events>(), Today, Today.AddDays(2));

        Assert.Equal(new[]
        {
            ("2.00 Hours on Portal", $"{Today:yyyy-MM-dd}T08:00:00", $"{Today:yyyy-MM-dd}T10:00:00"),
            ("Update on Portal", $"{Today.AddDays(1):yyyy-MM-dd}T15:00:00", $"{Today.AddDays(1):yyyy-MM-dd}T15:00:00"),
        }, events.Select(e => (e.title, e.start, e.end)));
    }
}
