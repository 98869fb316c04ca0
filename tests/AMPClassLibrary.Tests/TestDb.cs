using System.Reflection;
using AMPClassLibrary.Data;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace AMPClassLibrary.Tests;

/// <summary>
/// The schema on an open in-memory SQLite connection, which stands in for SQL Server.
/// </summary>
public static class TestDb
{
    public static ApplicationDbContext Create()
    {
        var connection = new SqliteConnection("DataSource=:memory:");
        connection.Open();
        var db = new ApplicationDbContext(new DbContextOptionsBuilder<ApplicationDbContext>().UseSqlite(connection).Options);
        db.Database.EnsureCreated();
        return db;
    }

    /// <summary>
    /// Saves the rows, giving each required text column that the test left unset an empty value,
    /// then forgets them so the services read them back from the database.
    /// </summary>
    public static void Seed(this ApplicationDbContext db, params object[] rows)
    {
        var nullability = new NullabilityInfoContext();
        foreach (var row in rows)
        {
            foreach (var p in row.GetType().GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite && p.GetValue(row) == null))
            {
                if (nullability.Create(p).WriteState == NullabilityState.NotNull) p.SetValue(row, "");
            }
            db.Add(row);
        }
        db.SaveChanges();
        db.ChangeTracker.Clear();
    }
}
