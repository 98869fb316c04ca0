/*
 * Checks ProjectTimeCalculationService on a fixed month. Recalculating one entry rewrites wage and
 * revenue for every completed entry of the same project and month, spreading that month's invoices
 * over billable hours. The other tests read clocked, project and scheduled hour totals per user.
 */
using AMPClassLibrary.Models;
using AMPClassLibrary.Projects;
using AMPClassLibrary.Services;
using AMPClassLibrary.SystemModels;
using Xunit;

namespace AMPClassLibrary.Tests;

public class ProjectTimeCalculationServiceTests
{
    /// <summary>
    /// The first day of a 30-day month, so AddDays(29) stays inside it and AddMonths(1) falls
    /// outside.
    /// </summary>
    private static readonly DateTime Month = new(2026, 11, 1);
    private readonly Organization _org = new() { ID = Guid.NewGuid() };
    private readonly UserInformation _user = new() { Id = Guid.NewGuid() };

    /// <summary>
    /// Every entry is complete and pays 20 an hour. RevenueTotal starts at -1, so a skipped entry
    /// still shows -1, and closed false leaves ClockOut null.
    /// </summary>
    private ProjectTime Time(Guid project, DateTime day, double hours, bool billable = true, bool closed = true) => new()
    {
        Id = Guid.NewGuid(), ProjectID = project, UserInformationID = _user.Id, ClockInDate = day, ClockIn = day,
        ClockOut = closed ? day.AddHours(hours) : null, TotalTimeHours = hours, IsBillable = billable, IsComplete = true, Wage = 20, RevenueTotal = -1,
    };

    [Fact]
    public async Task RecalculatingOneEntryRecalculatesTheMonthsCompletedEntries()
    {
        using var db = TestDb.Create();
        var project = new Project { ID = Guid.NewGuid(), OrganizationID = _org.ID };
        var other = new Project { ID = Guid.NewGuid(), OrganizationID = _org.ID };
        ProjectTime first = Time(project.ID, Month, 4), second = Time(project.ID, Month.AddDays(29), 6), unbilled = Time(project.ID, Month.AddDays(3), 2, billable: false),
            open = Time(project.ID, Month.AddDays(4), 5, closed: false), nextMonth = Time(project.ID, Month.AddMonths(1), 1), otherProject = Time(other.ID, Month, 1);
        // Only the 600 and 400 invoices fall in this project and month. The next month's invoice
        // and the other project's invoice are excluded.
        db.Seed(_org, _user, project, other, first, second, unbilled, open, nextMonth, otherProject,
            new ProjectInvoice { ProjectID = project.ID, UserInformationID = _user.Id, DateCreated = Month.AddDays(10), Amount = 600 },
            new ProjectInvoice { ProjectID = project.ID, UserInformationID = _user.Id, DateCreated = Month.AddDays(20), Amount = 400 },
            new ProjectInvoice { ProjectID = project.ID, UserInformationID = _user.Id, DateCreated = Month.AddMonths(1), Amount = 5000 },
            new ProjectInvoice { ProjectID = other.ID, UserInformationID = _user.Id, DateCreated = Month, Amount = 5000 });

        await new ProjectTimeCalculationService(db).CalculateProjectTimeAsync(second.Id);

        // 1000 invoiced over 4 + 6 + 5 billable hours of completed entries (the open one included): 66.67 an hour.
        var times = db.ProjectTimes.ToDictionary(t => t.Id);
        // TotalWage is hours times wage, 4 x 20 = 80, and revenue is the entry's hour share of
        // 1000, here 4/15.
        Assert.Equal((80, 1000 * 4 / 15.0), (times[first.Id].TotalWage, times[first.Id].RevenueTotal));
        Assert.Equal((120, 1000 * 6 / 15.0), (times[second.Id].TotalWage, times[second.Id].RevenueTotal));
        // A non-billable entry still earns its wage, 2 x 20 = 40, but no revenue.
        Assert.Equal((40, 0), (times[unbilled.Id].TotalWage, times[unbilled.Id].RevenueTotal));
        // The open entry counts toward the 15-hour divisor yet keeps its seeded values, as do the
        // next month's entry and the other project's entry.
        Assert.All(new[] { open, nextMonth, otherProject }, t => Assert.Equal((0, -1), (times[t.Id].TotalWage, times[t.Id].RevenueTotal)));
    }

    [Fact]
    public async Task ClockedInProjectAndScheduledHourTotals()
    {
        using var db = TestDb.Create();
        var project = new Project { ID = Guid.NewGuid(), OrganizationID = _org.ID };
        db.Seed(_org, _user, project, Time(project.ID, Month, 3), Time(project.ID, Month, 2, closed: false),
            new TimeClock { UserInformationID = _user.Id, OrganizationID = _org.ID, ClockIn = Month, ClockOut = Month.AddHours(8), TotalTimeHours = 8 },
            new TimeClock { UserInformationID = _user.Id, OrganizationID = _org.ID, ClockIn = Month.AddDays(1), ClockOut = Month.AddDays(1).AddHours(4), TotalTimeHours = 4.5 },
            new UserAvailablity { UserInformationID = _user.Id, Weekday = "Monday", StartTime = "09:00", EndTime = "17:30" },
            new UserAvailablity { UserInformationID = _user.Id, Weekday = "Tuesday", StartTime = "22:00", EndTime = "02:00" },
            new UserAvailablity { UserInformationID = _user.Id, Weekday = "Friday", StartTime = "soon", EndTime = "17:00" });
        var service = new ProjectTimeCalculationService(db);

        // Sums TotalTimeHours, 8 + 4.5, rather than the clock span, which is only 4 hours on the
        // second day.
        Assert.Equal(12.5, await service.GetTotalClockedInHoursAsync(_user.Id));
        // Only the closed 3-hour entry counts; the open 2-hour one does not.
        Assert.Equal(3, await service.GetProjectHoursAsync(_user.Id));
        // Monday 09:00 to 17:30 gives 8.5, and the overnight Tuesday pair and the unparsable
        // Friday start add nothing.
        Assert.Equal(8.5, await service.GetScheduledHoursAsync(_user.Id));
        // A user with no availability rows gets 0.
        Assert.Equal(0, await service.GetScheduledHoursAsync(Guid.NewGuid()));
    }
}
