/*
 * Checks the data layer itself: the schema seeds its roles, the design-time factory targets SQL
 * Server from app settings, and an API key validates only with its own secret.
 */
using ColorAdmin.Data;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace AMPClassLibrary.Tests;

public class DataTests
{
    [Fact]
    public void SchemaIsCreatedWithTheFourSeededRoles()
    {
        using var db = TestDb.Create();
        // Sorted, so the check does not depend on the order in which the roles were seeded.
        Assert.Equal(new[] { "ADMIN", "CLIENT", "ELNONEX", "TEAMMEMBER" }, db.Roles.Select(r => r.NormalizedName).OrderBy(n => n).ToArray());
    }

    [Fact]
    public void FactoryBuildsASqlServerContextFromAppSettings()
    {
        // Called with no arguments, so the connection string has to come from the factory's own
        // configuration.
        using var db = new ApplicationDbContextFactory().CreateDbContext(Array.Empty<string>());
        Assert.True(db.Database.IsSqlServer());
        Assert.StartsWith("Data Source=localhost;Initial Catalog=AMP;Integrated Security=True;Trust Server Certificate=True;", db.Database.GetConnectionString());
    }

    [Fact]
    public async Task GeneratedApiKeyValidatesOnlyWithItsOwnSecret()
    {
        using var db = TestDb.Create();
        var service = new ApiKeyService(db);
        var apiKey = await service.GenerateApiKeyAsync();
        Assert.True(await service.ValidateApiKeyAsync(apiKey.Key, apiKey.Secret));
        // The secret of a second generated key is rejected for the first key.
        Assert.False(await service.ValidateApiKeyAsync(apiKey.Key, (await service.GenerateApiKeyAsync()).Secret));
    }
}
