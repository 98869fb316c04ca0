/*
 * Defines the Entity Framework Core context for the application. It extends the ASP.NET Core
 * Identity context for IdentityUser, seeds four fixed roles, links UserInformation to its
 * TimeClocks, and exposes a DbSet for each domain entity. Options normally arrive through the
 * constructor. When none were supplied, OnConfiguring falls back to a hard-coded SQL Server
 * connection. Migrations read OnModelCreating, so the seeded role values there become part of the
 * schema history.
 */
using AMPClassLibrary.Models;
using AMPClassLibrary.Projects;
using AMPClassLibrary.SystemModels;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace AMPClassLibrary.Data
{
    using AMPClassLibrary.Models;

    /// <summary>
    /// Inheriting IdentityDbContext&lt;IdentityUser&gt; adds the Identity tables (users, roles,
    /// claims, logins, tokens) alongside the sets declared below.
    /// </summary>
    public class ApplicationDbContext : IdentityDbContext<IdentityUser>
    {
        /// <summary>
        /// Used when the context is created without options, for example with new; OnConfiguring
        /// then supplies the connection.
        /// </summary>
        public ApplicationDbContext()
        {
        }

        /// <summary>
        /// Takes options from the caller, such as a dependency injection registration; options
        /// configured here make OnConfiguring skip its fallback.
        /// </summary>
        public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options)
            : base(options)
        {

        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // The guard keeps supplied options in charge. The literal connection below applies
            // only to a context built with the parameterless constructor or with unconfigured
            // options.
            if (!optionsBuilder.IsConfigured)
            {
                optionsBuilder.UseSqlServer("Data Source=sqlserver.example; Initial Catalog = AppDatabase; User Id = <db-user>; Password=<db-password>;TrustServerCertificate=True");
            }
        }

        /// <summary>
        /// Besides role seeding, the only relationship configured here is UserInformation to many
        /// TimeClocks. Its inverse side and foreign key are left to EF Core conventions.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder builder)
        {
            // The base call must run first because it builds the Identity model, including
            // IdentityRole, which the HasData calls below depend on.
            base.OnModelCreating(builder);

            // Seed roles
            builder.Entity<IdentityRole>().HasData(
                new IdentityRole { Name = "Elnonex", NormalizedName = "ELNONEX", Id = "F46F0FBE-86B0-44A7-8541-BE0C0C0DDD2D", ConcurrencyStamp = "F46F0FBE-86B0-44A7-8541-BE0C0C0DDD2D" }
            );

            // Id and ConcurrencyStamp are fixed literals because HasData matches seed rows by key
            // and compares every column. A value that changed on each build would make every new
            // migration rewrite these rows. NormalizedName is the upper-case Name, since Identity
            // looks roles up by it.
            builder.Entity<IdentityRole>().HasData(
                new IdentityRole { Name = "Admin", NormalizedName = "ADMIN", Id = "A005FCF1-37B6-49C0-970C-291A0B13685C", ConcurrencyStamp = "A005FCF1-37B6-49C0-970C-291A0B13685C" }
            );

            builder.Entity<IdentityRole>().HasData(
               new IdentityRole { Name = "TeamMember", NormalizedName = "TEAMMEMBER", Id = "5646EC6D-A25B-48E0-8EB9-C76AF66A34F1", ConcurrencyStamp = "5646EC6D-A25B-48E0-8EB9-C76AF66A34F1" }
            );

            builder.Entity<IdentityRole>().HasData(
               new IdentityRole { Name = "Client", NormalizedName = "CLIENT", Id = "B8C37247-BD25-4668-A044-BC5F7D671888", ConcurrencyStamp = "B8C37247-BD25-4668-A044-BC5F7D671888" }
            );

            // Configure relationship between UserInformation and TimeClock
            builder.Entity<UserInformation>()
                   .HasMany(c => c.TimeClocks);
        }

        public DbSet<AccountVideo> AccountVideo { get; set; }
        public DbSet<Organization> Organization { get; set; }
        public DbSet<UsersInOrganizations> UsersInOrganization { get; set; }
        public DbSet<UserInformation> UserInformation { get; set; }
        public DbSet<UserInformationCredential> UserInformationCredentials { get; set; }
        /// <summary>
        /// By convention the table name follows this property name, so UserAvailablity rows are
        /// stored under UserSchedules.
        /// </summary>
        public DbSet<UserAvailablity> UserSchedules { get; set; }
        public DbSet<UserActualSchedule> UserActualSchedule { get; set; }
        public DbSet<Option> Option { get; set; }
        public DbSet<ContactLog> ContactLog { get; set; }
        public DbSet<TeamMember> TeamMembers { get; set; }
        public DbSet<HomeGallary> HomeGallaries { get; set; }
        public DbSet<TimeClock> TimeClocks { get; set; }
        public DbSet<UserReport> UserReports { get; set; }
        public DbSet<Signature> Signatures { get; set; }
        public DbSet<Document> Documents { get; set; }
        public DbSet<MyDocument> MyDocuments { get; set; }
        public DbSet<AttendanceCode> AttendanceCodes { get; set; }
        public DbSet<AttendanceRecord> AttendanceRecords{ get; set; }
        public DbSet<TimeOffRequest> TimeOffRequests{ get; set; }
        public DbSet<PTOHour> PTOHours{ get; set; }
        public DbSet<Holiday> Holidays{ get; set; }
        public DbSet<ClickTracker> ClickTrackers{ get; set; }
        public DbSet<ClickTrackerOption> ClickTrackerOptions{ get; set; }
        public DbSet<SystemFeedback> SystemFeedbacks{ get; set; }
        public DbSet<ClientCompany> ClientCompany { get; set; }
        public DbSet<Client> Clients { get; set; }
        public DbSet<ProjectTeam> ProjectTeams { get; set; }
        public DbSet<Project> Projects { get; set; }
        public DbSet<ProjectStatus> ProjectStatuses { get; set; }
        public DbSet<ProjectLink> ProjectLinks { get; set; }
        public DbSet<ProjectTime> ProjectTimes { get; set; }
        public DbSet<ProjectInvoice> ProjectInvoices { get; set; }
        public DbSet<ProjectUpdate> ProjectUpdates { get; set; }
        public DbSet<ProjectKanban> ProjectKanbans { get; set; }
        public DbSet<ProjectChangeLog> ProjectChangeLogs { get; set; }
        public DbSet<ProjectChangeLogDate> ProjectChangeLogDates { get; set; }
        public DbSet<ProjectReview> ProjectReviews { get; set; }
        public DbSet<ProjectOffer> ProjectOffers { get; set; }
        public DbSet<ProjectCost> ProjectCosts { get; set; }
        public DbSet<ProjectWiki> ProjectWikis { get; set; }
        public DbSet<ProjectChangeLogTime> ProjectChangeLogTimes { get; set; }
        public DbSet<Support> SupportPages { get; set; }
        public DbSet<EmployeeFeedback> EmployeeFeedbacks { get; set; }
        public DbSet<ApiKey> ApiKeys { get; set; }
        public DbSet<LLMContext> LLMContexts { get; set; }
        /// <summary>
        /// Uses the same UserInformationCredential type as UserInformationCredentials, so both
        /// properties reach the same entity set.
        /// </summary>
        public DbSet<UserInformationCredential> LLUserInformationCredentialsMContexts { get; set; }
        public DbSet<TVAppMeeting> TVAppMeetings { get; set; }
        public DbSet<TVAppDevice> TVAppDevices { get; set; }            
        public DbSet<SupportTicket> SupportTickets { get; set; }
        public DbSet<SupportComment> SupportComments { get; set; }
    }
}
