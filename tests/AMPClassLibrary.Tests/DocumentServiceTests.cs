/*
 * Checks that DocumentService counts unsigned assignment rows but lists distinct documents, for
 * both documents and contact logs. An unknown login must give zero or an empty list rather than
 * fail.
 */
using AMPClassLibrary.Models;
using Xunit;

namespace AMPClassLibrary.Tests;

/// <summary>
/// Company A has the caller, a teammate and an inactive member; company B one user. Only the
/// caller's company's active, attendance-tracking users count.
/// </summary>
public class DocumentServiceTests
{
    private static readonly Guid CompanyA = Guid.NewGuid(), CompanyB = Guid.NewGuid();
    private readonly UserInformation _caller = User("me@a", CompanyA, true), _mate = User("mate@a", CompanyA, true),
        _inactive = User("old@a", CompanyA, false), _outsider = User("other@b", CompanyB, true);

    /// <summary>
    /// Every user tracks attendance, so only company and IsActive decide who counts.
    /// </summary>
    private static UserInformation User(string login, Guid company, bool active) =>
        new() { Id = Guid.NewGuid(), UserID = login, CompanyID = company, IsActive = active, TrackAttendance = true };

    /// <summary>
    /// A null signed date marks the contact log as unsigned.
    /// </summary>
    private static ContactLog Log(UserInformation user, DateTime? signed) => new() { UserInformationID = user.Id, UserSignedDate = signed };

    [Fact]
    public void CountsAndListsUnsignedDocuments()
    {
        using var db = TestDb.Create();
        Document shared = new() { ID = Guid.NewGuid() }, inactiveOnly = new() { ID = Guid.NewGuid() }, signed = new() { ID = Guid.NewGuid() };
        db.Seed(_caller, _mate, _inactive, _outsider, shared, inactiveOnly, signed,
            new MyDocument { DocumentsID = shared.ID, UserInformationID = _caller.Id },
            new MyDocument { DocumentsID = shared.ID, UserInformationID = _mate.Id },
            new MyDocument { DocumentsID = inactiveOnly.ID, UserInformationID = _inactive.Id },
            new MyDocument { DocumentsID = inactiveOnly.ID, UserInformationID = _outsider.Id },
            new MyDocument { DocumentsID = signed.ID, UserInformationID = _caller.Id, SignDate = DateTime.Today });
        var service = new DocumentService(db);

        // Two, not one, because the team count counts rows: shared has unsigned rows for both the
        // caller and the teammate. inactiveOnly's rows belong to an inactive user and an outsider,
        // so they drop out.
        Assert.Equal(2, service.GetUnsignDocumentsTeamCount("me@a"));
        // Only the caller's row on shared counts, since the caller's row on the signed document
        // has a SignDate.
        Assert.Equal(1, service.GetUnsignDocumentsUserCount("me@a"));
        // The list holds shared once, although two team rows point at it.
        Assert.Equal(new[] { shared.ID }, service.GetUnsignDocuments("me@a").Select(d => d.ID));
        // An unknown login gives zero and an empty list rather than an exception.
        Assert.Equal(0, service.GetUnsignDocumentsTeamCount("nobody"));
        Assert.Equal(0, service.GetUnsignDocumentsUserCount("nobody"));
        Assert.Empty(service.GetUnsignDocuments("nobody"));
    }

    [Fact]
    public void CountsAndListsUnsignedContactLogs()
    {
        using var db = TestDb.Create();
        db.Seed(_caller, _mate, _inactive, _outsider, Log(_caller, null), Log(_mate, null), Log(_mate, DateTime.Today),
            Log(_inactive, null), Log(_outsider, null));
        var service = new DocumentService(db);

        // The caller and the teammate each have one unsigned log. The teammate's signed log and
        // the logs of the inactive and outside users are excluded.
        Assert.Equal(2, service.GetUnsignContactLogsTeamCount("me@a"));
        Assert.Equal(1, service.GetUnsignContactLogsUserCount("me@a"));
        // Both sides are ordered, so the check ignores the order in which the service returns the
        // logs.
        Assert.Equal(new[] { _caller.Id, _mate.Id }.Order(), service.GetUnsignContactLogs("me@a").Select(l => l.UserInformationID).Order());
        Assert.Equal(0, service.GetUnsignContactLogsTeamCount("nobody"));
        Assert.Equal(0, service.GetUnsignContactLogsUserCount("nobody"));
        Assert.Empty(service.GetUnsignContactLogs("nobody"));
    }
}
