/*
 * Tests SupportService, SecurityService and UserContextService, each built directly on a TestDb
 * database and an HttpContextAccessor whose user carries only a name claim. Each SecurityService
 * gets a fresh random key and IV through configuration. Tickets go through a full cycle of create,
 * read, update, comment and delete. The change tracker is cleared between steps so reads come from
 * the store rather than from tracked objects.
 */
using System.Security.Claims;
using System.Security.Cryptography;
using AMPClassLibrary.Models;
using AMPClassLibrary.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace AMPClassLibrary.Tests;

/// <summary>
/// Support tickets, encryption and the signed-in user's time, with Ann signed in.
/// </summary>
public class SupportTests
{
    /// <summary>
    /// A null name gives an identity with no authentication type, so the user is unauthenticated
    /// and has no name claim. Any other name gets the "test" type.
    /// </summary>
    private static HttpContextAccessor SignedIn(string? name) => new()
    {
        HttpContext = new DefaultHttpContext
        {
            User = new ClaimsPrincipal(name == null ? new ClaimsIdentity() : new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, name) }, "test")),
        },
    };

    /// <summary>
    /// Key and IV are hex strings of 32 and 16 random bytes, new for each service, so no two
    /// services share a key.
    /// </summary>
    private static SecurityService Security() => new(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
    {
        ["Security:Key"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)),
        ["Security:IV"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)),
    }).Build());

    [Fact]
    public void EncryptionAndUrlSafeEncodingGiveTheTextBack()
    {
        var security = Security();
        Assert.Equal("Grüße, world", security.Decrypt(security.Encrypt("Grüße, world")));
        Assert.NotEqual("Grüße, world", security.Encrypt("Grüße, world"));
        // A second service with its own random key must not produce the same ciphertext.
        Assert.NotEqual(Security().Encrypt("Grüße, world"), security.Encrypt("Grüße, world"));
        // A Guid string is 36 characters, and adding 0 to 39 more covers every length remainder.
        // So none of the '+', '/' or '=' padding that Base64 can produce may survive encoding.
        for (var i = 0; i < 40; i++)
        {
            var id = Guid.NewGuid().ToString() + new string('x', i);
            var encoded = security.EncodeString(id);
            Assert.DoesNotContain(encoded, c => c is '+' or '/' or '=');
            Assert.Equal(id, security.DecodeString(encoded));
        }
    }

    [Fact]
    public async Task TicketsAreCreatedReadUpdatedCommentedAndDeleted()
    {
        using var db = TestDb.Create();
        var security = Security();
        var service = new SupportService(db, SignedIn("ann@example.com"), security);

        // The service sets Pending even when Closed is passed in.
        var ticket = await service.CreateSupportAsync(new SupportTicket { Category = "Login", SupportRequest = "Locked out", Status = "Closed" });
        var other = await service.CreateSupportAsync(new SupportTicket { Category = "Other" });
        Assert.Equal("Pending", ticket.Status);

        await service.CreateSupportCommnetAsync(ticket.Id, "Looking into it");
        // Clearing the tracker makes the next read load the ticket and its comments from the
        // store.
        db.ChangeTracker.Clear();
        var read = await service.GetSupportByIdAsync(ticket.Id);
        // Code is the ticket's id passed through EncodeString, so decoding it gives the id back.
        Assert.Equal(("Login", "Locked out", ticket.Id.ToString()), (read!.Category, read.SupportRequest, security.DecodeString(read.Code!)));
        var comment = Assert.Single(read.Comments);
        // CreatedBy and UpdatedBy come from the signed-in user's name.
        Assert.Equal(("Looking into it", "ann@example.com", "ann@example.com"), (comment.Comment, comment.CreatedBy, comment.UpdatedBy));
        Assert.Null(await service.GetSupportByIdAsync(Guid.NewGuid()));

        var all = await service.GetAllSupportsAsync();
        // Both tickets are compared through their decoded codes in sorted order, so the listing
        // order does not matter.
        Assert.Equal(new[] { ticket.Id, other.Id }.Order(), all.Select(t => Guid.Parse(security.DecodeString(t.Code!))).Order());

        // UpdatedAt is local time, so it is bounded by DateTime.Now taken before and after the
        // update.
        var before = DateTime.Now;
        await service.UpdateSupportAsync(ticket.Id, new SupportTicket { Category = "Access", SupportRequest = "Still locked", Status = "Open", Notes = "Reset", Priority = "High" });
        db.ChangeTracker.Clear();
        var updated = await db.SupportTickets.FindAsync(ticket.Id);
        Assert.Equal(("Access", "Still locked", "Open", "Reset", "High", "ann@example.com"),
            (updated!.Category, updated.SupportRequest, updated.Status, updated.Notes, updated.Priority, updated.UpdatedBy));
        Assert.InRange(updated.UpdatedAt!.Value, before, DateTime.Now);
        // Updating an unknown id throws KeyNotFoundException. Deleting returns true once and false
        // once the ticket is gone.
        await Assert.ThrowsAsync<KeyNotFoundException>(() => service.UpdateSupportAsync(Guid.NewGuid(), new SupportTicket()));

        Assert.True(await service.DeleteSupportAsync(other.Id));
        Assert.False(await service.DeleteSupportAsync(other.Id));
        Assert.Equal(new[] { ticket.Id }, db.SupportTickets.Select(t => t.Id));
    }

    [Fact]
    public void UserNameTimeZoneAndConversions()
    {
        using var db = TestDb.Create();
        db.Seed(new UserInformation { UserID = "ann@example.com", TimeZone = "Tokyo Standard Time" }, new UserInformation { UserID = "bob@example.com" });
        var utc = new DateTime(2026, 7, 1, 12, 0, 0, DateTimeKind.Utc);

        // HttpContextAccessor keeps one context per flow, so each user is signed in in turn.
        Assert.Null(new UserContextService(SignedIn(null), db).GetCurrentUserName());
        // Ann's stored zone is used: 12:00 UTC on 1 July is 21:00 in Tokyo at UTC+9, and
        // converting back gives the UTC instant.
        var ann = new UserContextService(SignedIn("ann@example.com"), db);
        Assert.Equal(("ann@example.com", "Tokyo Standard Time"), (ann.GetCurrentUserName(), ann.GetMyTimeZone()));
        Assert.Equal(new DateTime(2026, 7, 1, 21, 0, 0), ann.ConvertToUserTime(utc));
        Assert.Equal(utc, ann.ConvertFromUserTime(ann.ConvertToUserTime(utc)));

        var bob = new UserContextService(SignedIn("bob@example.com"), db);
        // Bob has no zone stored and falls back to Central Standard Time. In July that is UTC−5,
        // so 12:00 UTC becomes 07:00.
        Assert.Equal("Central Standard Time", bob.GetMyTimeZone());
        Assert.Equal(new DateTime(2026, 7, 1, 7, 0, 0), bob.ConvertToUserTime(utc));
        Assert.Equal(utc, bob.ConvertFromUserTime(bob.ConvertToUserTime(utc)));
        // With null, converting from user time gives the current UTC. Converting to user time
        // gives a local now 4 to 7 hours behind UTC, a window wide enough for Central time with or
        // without daylight saving.
        Assert.InRange(bob.ConvertFromUserTime(null), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
        Assert.InRange(bob.ConvertToUserTime(null), DateTime.UtcNow.AddHours(-7), DateTime.UtcNow.AddHours(-4));
    }
}
