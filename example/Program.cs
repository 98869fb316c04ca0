// Builds ApplicationDbContext on SQLite in memory (standing in for SQL Server), adds an
// organization's user, a holiday and an unsigned document, then asks the services about them.
using AMPClassLibrary.Data;
using AMPClassLibrary.Models;
using AMPClassLibrary.SystemModels;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

// Seeds a throwaway in-memory schema and reads it back through three services. Every service call
// runs after SaveChanges, so each query sees the seeded rows.
using var connection = new SqliteConnection("DataSource=:memory:");
// An in-memory SQLite database exists only while a connection to it stays open, so this one
// connection is opened first and handed to the context.
connection.Open();
using var db = new ApplicationDbContext(new DbContextOptionsBuilder<ApplicationDbContext>().UseSqlite(connection).Options);
// Builds the tables straight from the model, with no migrations.
db.Database.EnsureCreated();

var organization = new Organization { ID = Guid.NewGuid(), Name = "Elnonex", AppCode = "Elnone-123456" };
var user = new UserInformation { UserID = "ann@example.com", FullName = "Ann Lee", CompanyID = organization.ID, IsActive = true, TrackAttendance = true };
var document = new Document { ID = Guid.NewGuid() };
// The MyDocument row gets its user through the navigation rather than a key, so EF fills that
// foreign key when saving.
db.AddRange(organization, user, document,
    new Holiday { Name = "New Year's Day", Date = new DateTime(2027, 1, 1), OrganizationID = organization.ID },
    new MyDocument { DocumentsID = document.ID, UserInformation = user });
db.SaveChanges();

foreach (var holiday in new EventService(db).GetHolidays(user.UserID))
{
    Console.WriteLine($"Holiday: {holiday.title} from {holiday.start} to {holiday.end}");
}

var documents = new DocumentService(db);
// The user is active and tracks attendance, so the user's unsigned document also counts toward the
// team figure.
Console.WriteLine($"Unsigned documents: {documents.GetUnsignDocumentsUserCount(user.UserID)} for {user.FullName}, {documents.GetUnsignDocumentsTeamCount(user.UserID)} for the team");

var apiKeys = new ApiKeyService(db);
var apiKey = await apiKeys.GenerateApiKeyAsync();
// Validating with the secret that the generator just returned is expected to print true.
Console.WriteLine($"API key {apiKey.Key} validates: {await apiKeys.ValidateApiKeyAsync(apiKey.Key, apiKey.Secret)}");
