/*
 * Builds the ApplicationDbContext that Entity Framework design-time tooling, such as migrations,
 * requests through IDesignTimeDbContextFactory, reading appsettings.json from the application's
 * base directory and connecting the context to SQL Server.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;
using AMPClassLibrary.Models;
using AMPClassLibrary.Projects;

namespace ColorAdmin.Data
{
    public class ApplicationDbContextFactory : IDesignTimeDbContextFactory<AMPClassLibrary.Data.ApplicationDbContext>
    {
        public AMPClassLibrary.Data.ApplicationDbContext CreateDbContext(string[] args)
        {
            // The JSON file is not marked optional, so Build throws if appsettings.json is
            // missing, and a DefaultConnection entry must exist in it.
            var configuration = new Microsoft.Extensions.Configuration.ConfigurationBuilder()
                .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                .AddJsonFile("appsettings.json")
                .Build();

            var optionsBuilder = new DbContextOptionsBuilder<AMPClassLibrary.Data.ApplicationDbContext>();
            optionsBuilder.UseSqlServer(configuration.GetConnectionString("DefaultConnection"));

            return new AMPClassLibrary.Data.ApplicationDbContext(optionsBuilder.Options);
        }
    }
}
