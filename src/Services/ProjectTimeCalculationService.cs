/*
 * Reprices project time entries and sums a user's hours from the database context.
 * CalculateProjectTimeAsync uses one time entry only to choose a project and calendar month, then
 * recomputes wage and revenue for every complete entry of that project in that month and saves
 * them together. The other three methods only read, summing a user's hours from time clocks,
 * project entries or schedule strings.
 */
namespace AMPClassLibrary.Services;

using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using AMPClassLibrary.Data;
using AMPClassLibrary.Projects;

public class ProjectTimeCalculationService : IProjectTimeCalculationService
{
    private readonly ApplicationDbContext _db;

    public ProjectTimeCalculationService(ApplicationDbContext db)
    {
        _db = db;
    }

    public async Task CalculateProjectTimeAsync(Guid projectTimeId)
    {
        var projectTime = await _db.ProjectTimes
            .FirstOrDefaultAsync(pt => pt.Id == projectTimeId);

        if (projectTime == null) return;

        // The window runs from the first of the entry's month up to but excluding the first of the
        // next, so a 15 March clock-in gives 1 March to 1 April.
        var startDate = new DateTime(projectTime.ClockInDate.Year, projectTime.ClockInDate.Month, 1);
        var endDate = startDate.AddMonths(1);

        var monthProjectTimes = await _db.ProjectTimes
            .Where(pt => pt.ProjectID == projectTime.ProjectID
                      && pt.ClockInDate >= startDate
                      && pt.ClockInDate < endDate
                      && pt.IsComplete)
            .ToListAsync();

        var invoices = await _db.ProjectInvoices
            .Where(i => i.ProjectID == projectTime.ProjectID
                     && i.DateCreated >= startDate
                     && i.DateCreated < endDate)
            .ToListAsync();

        // Invoices are pooled per month, and only billable hours of complete entries set the
        // hourly rate.
        double totalInvoices = invoices.Sum(i => i.Amount);
        double totalBillableHours = monthProjectTimes
            .Where(pt => pt.IsBillable)
            .Sum(pt => pt.TotalTimeHours);

        foreach (var pt in monthProjectTimes)
        {
            // Entries with no clock-out keep their earlier wage and revenue.
            if (pt.ClockOut.HasValue)
            {
                pt.TotalWage = pt.Wage * pt.TotalTimeHours;

                if (pt.IsBillable && totalInvoices > 0 && totalBillableHours > 0)
                {
                    // Each billable entry gets an hourly share of the month's invoices: 1000 over
                    // 40 billable hours makes an 8-hour entry worth 200.
                    pt.RevenueTotal = (totalInvoices / totalBillableHours) * pt.TotalTimeHours;
                }
                else
                {
                    pt.RevenueTotal = 0;
                }

                _db.Entry(pt).State = EntityState.Modified;
            }
        }

        await _db.SaveChangesAsync();
    }

    public async Task<double> GetTotalClockedInHoursAsync(Guid userId)
    {
        double clockedInHours = await _db.TimeClocks
            .Where(tc => tc.UserInformationID == userId && tc.ClockIn != null && tc.ClockOut != null)
            .SumAsync(tc => tc.TotalTimeHours);

        return clockedInHours;
    }

    public async Task<double> GetProjectHoursAsync(Guid userId)
    {
        double projectHours = await _db.ProjectTimes
            .Where(pt => pt.UserInformationID == userId && pt.ClockOut != null)
            .SumAsync(pt => pt.TotalTimeHours);

        return projectHours;
    }
    
    public async Task<double> GetScheduledHoursAsync(Guid userId)
    {
        var user = await _db.UserInformation
            .Include(u => u.UserSchedules)
            .FirstOrDefaultAsync(u => u.Id == userId);

        if (user == null) return 0;

        double totalHours = 0;

        foreach (var sched in user.UserSchedules)
        {
            // Schedules whose start or end fails to parse are skipped.
            if (TimeOnly.TryParse(sched.StartTime, out var start) && 
                TimeOnly.TryParse(sched.EndTime, out var end))
            {
                var duration = end.ToTimeSpan() - start.ToTimeSpan();
                // A schedule ending at or before its start, such as 22:00 to 06:00, adds nothing.
                if (duration.TotalHours > 0)
                    totalHours += duration.TotalHours;
            }
        }

        return totalHours;
    }
}
