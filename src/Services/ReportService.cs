using AMPClassLibrary.Data;
using AMPClassLibrary.Models;
using AMPClassLibrary.Projects;
using Microsoft.EntityFrameworkCore;

namespace AMPClassLibrary.Services
{
    public class ReportService : IReportService
    {
        private readonly ApplicationDbContext _context;

        public ReportService(ApplicationDbContext context)
        {
            _context = context;
        }
    }
}
