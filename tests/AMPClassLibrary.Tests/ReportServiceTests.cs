/*
 * Checks ReportService's figures and e-mails against one database seeded from TestDb and an
 * SmtpListener that records what EmailService sends. The constructor seeds every row, and xUnit
 * builds a fresh instance for each test. The report tests query the fixed 2–3 November range,
 * while the e-mail tests read rows built from DateTime.Today. Each e-mail test expects exactly one
 * message. For opt-outs, unknown ids or nothing to send, it expects a false result and no message.
 */
using AMPClassLibrary.Models;
using AMPClassLibrary.Projects;
using AMPClassLibrary.Services;
using AMPClassLibrary.SystemModels;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace AMPClassLibrary.Tests;

/// <summary>
/// One organization's rows, most of them on 2 and 3 November 2026 (the reports' range) and a few
/// outside it; the e-mails read today's rows. Ann bills 100 an hour, Bob 50; Portal bills 80 and
/// Atlas has no bill rate.
/// </summary>
public sealed class ReportServiceTests : IDisposable
{
    /// <summary>
    /// Nov2 is fixed so the report totals stay stable. Today moves with the clock, so rows the
    /// e-mails must see as today's, and all due dates, are built from it.
    /// </summary>
    private static readonly DateTime Nov2 = new(2026, 11, 2), Nov3 = Nov2.AddDays(1), Today = DateTime.Today;
    /// <summary>
    /// Field initializers run before the constructor body, so the listener already has a free port
    /// when the configuration reads Port.
    /// </summary>
    private readonly SmtpListener _smtp = new();
    private readonly Data.ApplicationDbContext _db = TestDb.Create();
    private readonly ReportService _service;
    private readonly Organization _org = new() { ID = Guid.NewGuid() };
    private readonly UserInformation _ann, _bob, _quiet;
    private readonly Project _portal, _atlas, _silent;
    private readonly ProjectChangeLog _bug, _tidy, _atlasLog, _later;

    public ReportServiceTests()
    {
        var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Email:Host"] = "127.0.0.1", ["Email:Port"] = _smtp.Port.ToString(), ["Email:From"] = "amp@example.com",
        }).Build();
        _service = new ReportService(_db, new EmailService(config));

        // SendDailySummary and SendPriorities follow IsActive, so an inactive user is opted out
        // too. Payrate is 20 for everyone, and the review rows report it as Wage.
        UserInformation User(string name, double rate, bool active = true) => new()
        {
            Id = Guid.NewGuid(), FullName = name, UserID = name.ToLower() + "@example.com", CompanyID = _org.ID, IsActive = active,
            TargetBillRate = rate, Payrate = 20, SendDailySummary = active, SendPriorities = active,
        };
        _ann = User("Ann", 100);
        _ann.ProfilePicture1 = "ann.png";
        _bob = User("Bob", 50);
        // The activity test expects Bob, who has a Salary, to read as Salaried and Ann as Hourly.
        _bob.Salary = 5000;
        // Bob opts out of both e-mails, which the no-send test relies on.
        _bob.SendDailySummary = _bob.SendPriorities = false;
        _quiet = User("Quiet", 0);
        // Gone is inactive and Stranger belongs to another company, so neither may appear in the
        // activity rows.
        var gone = User("Gone", 0, active: false);
        var stranger = new UserInformation { FullName = "Stranger", IsActive = true, CompanyID = Guid.NewGuid() };

        // SendClientUpdates is on only for projects with a bill rate. So Atlas takes no client
        // updates, and Silent still takes them but has only a muted client.
        Project NewProject(string name, decimal rate) => new() { ID = Guid.NewGuid(), Name = name, BillingRate = rate, OrganizationID = _org.ID, SendClientUpdates = rate > 0 };
        _portal = NewProject("Portal", 80);
        _atlas = NewProject("Atlas", 0);
        _silent = NewProject("Silent", 80);

        // Every change log belongs to Ann. Order and due date decide how the priority list is
        // sorted.
        ProjectChangeLog Log(Project project, DateTime created, string change, bool bug = false, int order = 0, DateTime? due = null, bool done = false) => new()
        {
            Id = Guid.NewGuid(), ProjectID = project.ID, UserInformationID = _ann.Id, CreatedOn = created, Change = change, HasBug = bug,
            Order = order, DueOn = due, IsComplete = done,
        };
        _bug = Log(_portal, Nov2, "Fix <login>", bug: true, order: 2, due: Today.AddDays(5));
        // Tidy is created at 23:00 on 3 November yet counts in reports whose range ends on Nov3,
        // so the end date covers its whole day.
        _tidy = Log(_portal, Nov3.AddHours(23), "Tidy");
        _atlasLog = Log(_atlas, Nov2, "Map", due: Today.AddDays(3));
        // Later is created outside the report range, so the reports skip it. It is open and due,
        // though, so the priority list includes it.
        _later = Log(_portal, Nov2.AddDays(8), "Later", bug: true, order: 1, due: Today.AddDays(5));

        AttendanceRecord Attendance(UserInformation u, DateTime day, string code, double scheduled, double clocked) =>
            new() { UserInformationID = u.Id, Date = day, AttendanceCode = code, ScheduledHours = scheduled, TimeClockHours = clocked };
        TimeClock Clock(UserInformation u, DateTime clockIn, double hours, double wage, bool complete = true) =>
            new() { UserInformationID = u.Id, OrganizationID = _org.ID, ClockIn = clockIn, TotalTimeHours = hours, TotalWage = wage, IsComplete = complete };
        ProjectTime Time(UserInformation u, Project p, DateTime clockIn, double hours, double revenue, double wage, bool closed = true) => new()
        {
            UserInformationID = u.Id, ProjectID = p.ID, ClockInDate = clockIn, ClockIn = clockIn, ClockOut = closed ? clockIn.AddHours(hours) : null,
            TotalTimeHours = hours, RevenueTotal = revenue, TotalWage = wage,
        };
        ProjectChangeLogTime LogTime(ProjectChangeLog log, DateTime clockIn, double hours, double revenue, double wage, bool closed = true) => new()
        {
            UserInformationID = _ann.Id, ProjectChangeLogID = log.Id, ClockInDate = clockIn, ClockIn = clockIn,
            ClockOut = closed ? clockIn.AddHours(hours) : null, TotalTimeHours = hours, RevenueTotal = revenue, TotalWage = wage,
        };
        Client Client(string email, bool send) => new() { ID = Guid.NewGuid(), Email = email, SendExternalUpdate = send, OrganizationID = _org.ID };
        Client reader = Client("reader@client.com", true), muted = Client("muted@client.com", false), noAddress = Client("", true);

        // Besides the fields, this adds a completed log and attendance and clock rows on both
        // sides of the range. It also adds an open clock and open project and change-log rows that
        // mark who is clocked in. The rest are invoices inside and outside the range, team links
        // for users and clients, today's and yesterday's updates, and Ann's availability on two
        // weekdays.
        _db.Seed(_org, _ann, _bob, _quiet, gone, stranger, _portal, _atlas, _silent, _bug, _tidy, _atlasLog, _later, reader, muted, noAddress,
            Log(_portal, Nov2, "Done", done: true),
            Attendance(_ann, Nov2, "Present", 8, 6), Attendance(_ann, Nov3, "No Call No Show", 8, 0), Attendance(_ann, Nov3.AddDays(1), "Present", 8, 8),
            Attendance(_bob, Nov2, "Late", 4, 5),
            Clock(_ann, Nov2.AddHours(8), 6, 60), Clock(_ann, Nov3.AddDays(2), 2, 20, complete: false), Clock(_bob, Nov2.AddHours(8), 5, 500),
            Time(_ann, _portal, Nov2.AddHours(9), 3, 240, 30), Time(_ann, _atlas, Nov3.AddHours(20), 1, 60, 10),
            Time(_ann, _portal, Nov3.AddHours(10), 2, 0, 0, closed: false), Time(_bob, _portal, Nov2.AddHours(9), 2, 0, 100),
            Time(_ann, _portal, Nov2.AddDays(-1), 9, 900, 90), Time(_ann, _portal, Today.AddHours(8), 0, 0, 0, closed: false),
            Time(_bob, _portal, Today.AddHours(8), 1.5, 0, 0),
            LogTime(_bug, Nov2.AddHours(13), 2, 150, 20), LogTime(_atlasLog, Nov3.AddHours(11), 1, 0, 0, closed: false),
            new ProjectInvoice { ProjectID = _portal.ID, UserInformationID = _ann.Id, DateCreated = Nov3, Amount = 1000 },
            new ProjectInvoice { ProjectID = _portal.ID, UserInformationID = _ann.Id, DateCreated = Nov2.AddDays(7), Amount = 500 },
            new ProjectTeam { ProjectID = _portal.ID, UserInformationID = _ann.Id }, new ProjectTeam { ProjectID = _atlas.ID, UserInformationID = _ann.Id },
            new ProjectTeam { ProjectID = _portal.ID, ClientID = reader.ID }, new ProjectTeam { ProjectID = _portal.ID, ClientID = muted.ID },
            new ProjectTeam { ProjectID = _portal.ID, ClientID = noAddress.ID }, new ProjectTeam { ProjectID = _silent.ID, ClientID = muted.ID },
            new ProjectUpdate { ProjectID = _portal.ID, UserInformationID = _ann.Id, CreatedOn = Today.AddHours(-20), UpdateType = "Note", Update = "Old" },
            new ProjectUpdate { ProjectID = _portal.ID, UserInformationID = _ann.Id, CreatedOn = Today.AddMinutes(1), UpdateType = "Status", Update = "<b>Live</b> & well" },
            new ProjectUpdate { ProjectID = _silent.ID, UserInformationID = _ann.Id, CreatedOn = Today, UpdateType = "Status", Update = "Quiet" },
            new UserAvailablity { UserInformationID = _ann.Id, Weekday = Nov2.ToString("dddd"), StartTime = "09:00", EndTime = "17:00" },
            new UserAvailablity { UserInformationID = _ann.Id, Weekday = Nov2.AddDays(2).ToString("dddd"), StartTime = "10:00", EndTime = "12:00" });
    }

    /// <summary>
    /// Runs after every test, since each test gets its own instance.
    /// </summary>
    public void Dispose()
    {
        _db.Dispose();
        _smtp.Dispose();
    }

    [Fact]
    public void EmployeePerformanceForOneUserAndForATeam()
    {
        // Scheduled hours are 8 + 8 = 16 from Ann's two attendance rows, and her one clock gives 6
        // worked. Adherence is therefore 6/16 = 0.375, with 10 lost hours. At her rate of 100 the
        // target is 1600 and the lost revenue 1000. Attendance is 0.5 because one of the two days
        // is a No Call No Show. Bounds with hours still take whole dates.
        var one = _service.GetEmployeePerformance(new List<Guid> { _ann.Id }, Nov2.AddHours(13), Nov3.AddHours(9), "Blue");
        Assert.Equal((_ann.Id, "Ann", "Blue"), (one.ID, one.Name, one.Team));
        Assert.Equal((16, 6, 0.5, 0.375, 10, 1600, 1000), (one.HoursScheduled, one.HoursWorked, one.Attendance, one.ScheduleAdherence, one.LostHours, one.RevenueTarget, one.LostRevenueFromMissedHours));
        // Project hours are Portal's closed 3 plus Atlas's 1, which is 4. Revenue is 240 + 60 =
        // 300 against 4 × 100 = 400. The bug's change-log time gives contract revenue of 150
        // against 2 × 100.
        Assert.Equal((4, 4 / 6.0, 300, 400, 150, 200), (one.ProjectHours, one.ProjectEff, one.ProjectRevenueActual, one.ProjectRevenueTarget, one.ContractRevenueActual, one.ContractRevenueTarget));
        // Overall, 450 of 600 is 0.75. The 60 payroll is the clock's wage, and 450 covers it.
        Assert.Equal((450, 600, 0.75, 0.75, 0.75, 60, true), (one.RevenueActual, one.TotalRevenueTarget, one.ProjectPerformance, one.ContractPerformance, one.OverallPerformance, one.TotalPayroll, one.IsCoveringPayroll));

        // For a team, ID is empty and Name is the team name. Bob adds 4 scheduled hours for 20,
        // and 5 worked for 11, with two of three days attended. Adherence 0.5 equals (6 + 0 + 4) /
        // 20, because Bob's 5 clocked hours count only up to his 4 scheduled. His 4 × 50 lifts the
        // target to 1800.
        var team = _service.GetEmployeePerformance(new List<Guid> { _ann.Id, _bob.Id }, Nov2, Nov3, "Blue");
        Assert.Equal((Guid.Empty, "Blue"), (team.ID, team.Name));
        Assert.Equal((20, 11, 2 / 3.0, 0.5, 10, 1800, 1000), (team.HoursScheduled, team.HoursWorked, team.Attendance, team.ScheduleAdherence, team.LostHours, team.RevenueTarget, team.LostRevenueFromMissedHours));
        // Bob's 2 Portal hours earn no revenue but raise the project target to 400 + 2 × 50 = 500,
        // so 300/500 = 0.6. His 500 wage lifts payroll to 560, which is more than the 450 revenue.
        Assert.Equal((6, 300, 500, 450, 700, 0.6, 450 / 700.0, 560, false), (team.ProjectHours, team.ProjectRevenueActual, team.ProjectRevenueTarget, team.RevenueActual, team.TotalRevenueTarget, team.ProjectPerformance, team.OverallPerformance, team.TotalPayroll, team.IsCoveringPayroll));
    }

    [Fact]
    public void PerformanceCountsOnlyTheProjectsRows()
    {
        // Restricted to Portal, targets use the project's rate of 80 instead of Ann's 100. Lost
        // revenue is 10 × 80 = 800, the project target 3 × 80 = 240 and the contract target 2 × 80
        // = 160. The attendance figures match the unfiltered report.
        var portal = _service.GetPerformance(new List<Guid> { _ann.Id }, Nov2, Nov3, _portal);
        Assert.Equal(("Portal", _portal.ID.ToString(), true), (portal.ProjectName, portal.ProjectID, portal.HasBillRate));
        Assert.Equal((16, 6, 0.5, 0.375, 10, 800), (portal.HoursScheduled, portal.HoursWorked, portal.Attendance, portal.ScheduleAdherence, portal.LostHours, portal.LostRevenueFromMissedHours));
        Assert.Equal((3, 0.5, 240, 240, 150, 160), (portal.ProjectHours, portal.ProjectEff, portal.ProjectRevenueActual, portal.ProjectRevenueTarget, portal.ContractRevenueActual, portal.ContractRevenueTarget));
        // 390 of 400 gives 0.975. Payroll is 30 + 20 = 50, the wages on the Portal project row and
        // the bug's change-log row.
        Assert.Equal((390, 400, 0.975, 50, true), (portal.RevenueActual, portal.RevenueTarget, portal.RevenuePerformance, portal.TotalPayroll, portal.IsCoveringPayroll));

        // Atlas has no bill rate, so its target and performance are 0, while its 60 revenue and 10
        // wage still count.
        var atlas = _service.GetPerformance(new List<Guid> { _ann.Id }, Nov2, Nov3, _atlas);
        Assert.Equal((false, 1, 60, 0, 0, 10), (atlas.HasBillRate, atlas.ProjectHours, atlas.RevenueActual, atlas.RevenueTarget, atlas.RevenuePerformance, atlas.TotalPayroll));
    }

    [Fact]
    public void PerformanceReviewPerProjectAndAsASummary()
    {
        // Atlas comes first: 60 / 1 hour is a rate of 60, the target is 1 × 100, so 0.6. Portal:
        // 240 / 3 is 80, the target 300, so 0.8. Its three logs in range are Fix, Tidy and the
        // completed one. One has a bug, giving accuracy of (3 − 1) / 3.
        var rows = _service.GetPerformanceReviewV3(_ann.Id, Nov2, Nov3, false);
        Assert.Equal(new[]
        {
            ("Atlas", 1m, 60m, 60m, 100m, 0.6m, 1, 0, 1m),
            ("Portal", 3m, 240m, 80m, 300m, 0.8m, 3, 1, 2m / 3),
        }, rows.Select(r => (r.Project, r.TotalHours, r.TotalRevenue, r.ActualBillRate, r.TotalRevenueTarget, r.RevenuePerformance, r.ChangeLogsCount, r.BugsCount, r.AccuracyPerformance)));
        // Every row repeats Ann's Payrate as Wage, her target rate and her 6 clocked hours.
        Assert.All(rows, r => Assert.Equal((_ann.Id, "Ann", 20m, 100m, 6m), (r.Id, r.Name, r.Wage, r.BillRate, r.TotalTimeClock)));

        // With true, the projects merge into one "All Projects" row. That gives 300 / 4 = 75 and
        // 300 / 400 = 0.75, and one bug in four logs gives 0.75 accuracy.
        var summary = Assert.Single(_service.GetPerformanceReviewV3(_ann.Id, Nov2, Nov3, true));
        Assert.Equal(("All Projects", 4m, 300m, 75m, 400m, 0.75m, 4, 1, 0.75m), (summary.Project, summary.TotalHours, summary.TotalRevenue, summary.ActualBillRate, summary.TotalRevenueTarget, summary.RevenuePerformance, summary.ChangeLogsCount, summary.BugsCount, summary.AccuracyPerformance));
        // An unknown user yields no rows at all rather than a zero row.
        Assert.Empty(_service.GetPerformanceReviewV3(Guid.NewGuid(), Nov2, Nov3, true));
    }

    [Fact]
    public void EmployeeActivityOfTheOrganizationsActiveUsers()
    {
        // Only the organization's active users appear, ordered by name, and Quiet is listed even
        // with no hours.
        var rows = _service.GetEmployeeActivity(Nov2, Nov3, _org.ID);
        Assert.Equal(new[] { "Ann", "Bob", "Quiet" }, rows.Select(r => r.Name));
        var (ann, bob) = (rows[0], rows[1]);
        // Ann has 6 clocked, 4 project and 2 change-log hours over 2 projects, so 2 per project.
        // Only the 3 November invoice is in range. RPEPercent 7.5 matches 450 revenue over 60
        // payroll, and her missing second picture reads as an empty string.
        Assert.Equal(("ann.png", "", 6, 4, 2, 2, 2m, 1000m, "Hourly", 7.5m), (ann.ProfilePicture1, ann.ProfilePicture2, ann.TotalTimeClock, ann.TotalProjectClock, ann.TotalChangeLogClock, ann.ProjectsTouched, ann.TimePerProject, ann.Invoiced, ann.EmployeeType, ann.RPEPercent));
        Assert.Equal(((decimal)(4 / 6.0), (decimal)(2 / 6.0)), (ann.ProjectEff, ann.ChangeLogEff));
        // Her open rows make Ann clocked in on Portal and on the Atlas change log.
        Assert.Equal((true, _portal.ID, _atlasLog.Id), (ann.IsClockedIn, ann.CurrentProject?.ID, ann.CurrentChangeLog?.Id));
        // Bob's row today is closed, so he is not clocked in. With no revenue, his RPE is 0.
        Assert.Equal((5, 2, 1, false, null, null, 0m, "Salaried", 0m), (bob.TotalTimeClock, bob.TotalProjectClock, bob.ProjectsTouched, bob.IsClockedIn, bob.CurrentProject, bob.CurrentChangeLog, bob.Invoiced, bob.EmployeeType, bob.RPEPercent));
        // Quiet has no hours, and every ratio comes back 0 instead of failing on a zero divisor.
        Assert.Equal((0m, 0m, 0m), (rows[2].ProjectEff, rows[2].TimePerProject, rows[2].RPEPercent));
    }

    [Fact]
    public void ProjectSummaryGoesToTheUserWithTodaysHoursAndUpdates()
    {
        // Portal's 1.50 is Bob's closed 1.5-hour row from today, since Ann's open row today has 0
        // hours. Atlas has none, and Silent, where Ann is not on the team, is absent. Yesterday's
        // "Old" update is dropped, and today's update text is HTML-encoded.
        Assert.True(_service.SendProjectSummary("ann@example.com"));
        var (to, data) = Assert.Single(_smtp.Messages);
        Assert.Equal(new[] { "ann@example.com" }, to);
        Assert.Contains("Subject: Daily project summary", data);
        Assert.Contains("<h3>Portal</h3>Hours today: 1.50", data);
        Assert.Contains("<h3>Atlas</h3>Hours today: 0.00", data);
        Assert.Contains("Status: &lt;b&gt;Live&lt;/b&gt; &amp; well", data);
        Assert.DoesNotContain("Old", data);
    }

    [Fact]
    public void ClientUpdateGoesToTheClientsThatTakeIt()
    {
        // Of Portal's clients, muted has opted out and noAddress has no e-mail, leaving reader as
        // the only recipient.
        Assert.True(_service.SendClientProjectUpdate(_portal.ID));
        var (to, data) = Assert.Single(_smtp.Messages);
        Assert.Equal(new[] { "reader@client.com" }, to);
        Assert.Contains("Subject: Update on Portal", data);
        Assert.Contains("&lt;b&gt;Live&lt;/b&gt; &amp; well", data);
        Assert.DoesNotContain("Old", data);
    }

    [Fact]
    public void ScheduleListsEachDaysHours()
    {
        // The range runs from noon on 2 November to the 9th. The 2nd and 9th share a weekday at
        // 9–17 and the 4th is 10–12, and the noon start does not drop the 2nd. Only the text
        // between the first <p> and </p> is compared.
        Assert.True(_service.SendUserSchedule("ann@example.com", Nov2.AddHours(12), Nov2.AddDays(7)));
        var (to, data) = Assert.Single(_smtp.Messages);
        Assert.Equal(new[] { "ann@example.com" }, to);
        Assert.Contains("Subject: Your schedule", data);
        var lines = new[] { Nov2, Nov2.AddDays(2), Nov2.AddDays(7) }.Select(d => $"{d:dddd} {d:yyyy-MM-dd}: {(d == Nov2.AddDays(2) ? "10:00 - 12:00" : "09:00 - 17:00")}");
        Assert.Equal(string.Join("<br />", lines), data.Split("<p>")[1].Split("</p>")[0]);
    }

    [Fact]
    public void PrioritiesListTheOpenChangeLogsByDueDateThenOrder()
    {
        // Only open logs are listed, so the completed one is left out. Earliest due comes first,
        // equal due dates go by Order (Later at 1 before Fix at 2), and no due date comes last as
        // "none". The '<' in Fix's text is encoded.
        Assert.True(_service.GetMyPriorityEmail(_ann.Id));
        var (to, data) = Assert.Single(_smtp.Messages);
        Assert.Equal(new[] { "ann@example.com" }, to);
        Assert.Contains("Subject: My priorities", data);
        var due = $"{Today.AddDays(5):yyyy-MM-dd}";
        Assert.Equal($"Atlas: Map (due {Today.AddDays(3):yyyy-MM-dd})<br />Portal: Later (due {due})<br />Portal: Fix &lt;login&gt; (due {due})<br />Portal: Tidy (due none)",
            data.Split("<p>")[1].Split("</p>")[0]);
    }

    [Fact]
    public void NothingIsSentForAnUnknownIdAnOptOutOrNothingToSend()
    {
        // Each call must return false and send nothing. The summary cases are an unknown address,
        // Bob's opt-out and Quiet with no projects. The client-update cases are an unknown
        // project, Atlas without client updates and Silent with only a muted client. Then come an
        // unknown user and a one-day range with no availability. For priorities, they are an
        // unknown id, Bob's opt-out and Quiet with no open logs.
        Assert.False(_service.SendProjectSummary("nobody@example.com"));
        Assert.False(_service.SendProjectSummary("bob@example.com"));
        Assert.False(_service.SendProjectSummary("quiet@example.com"));
        Assert.False(_service.SendClientProjectUpdate(Guid.NewGuid()));
        Assert.False(_service.SendClientProjectUpdate(_atlas.ID));
        Assert.False(_service.SendClientProjectUpdate(_silent.ID));
        Assert.False(_service.SendUserSchedule("nobody@example.com", Nov2, Nov3));
        Assert.False(_service.SendUserSchedule("ann@example.com", Nov3, Nov3));
        Assert.False(_service.GetMyPriorityEmail(Guid.NewGuid()));
        Assert.False(_service.GetMyPriorityEmail(_bob.Id));
        Assert.False(_service.GetMyPriorityEmail(_quiet.Id));
        Assert.Empty(_smtp.Messages);
    }
}
