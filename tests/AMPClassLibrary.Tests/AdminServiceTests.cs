/*
 * Exercises AdminService against a fresh test database. Each test seeds an organization and its
 * admin through Service, calls merge, promote or search as that admin, and then checks both the
 * returned (success, message, third item) tuple and the rows left behind. Failing calls must
 * report their message and change nothing, and rows owned by another organization count as absent.
 */
using System.Text.RegularExpressions;
using AMPClassLibrary.Data;
using AMPClassLibrary.Models;
using AMPClassLibrary.Projects;
using AMPClassLibrary.Services;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace AMPClassLibrary.Tests;

public class AdminServiceTests
{
    /// <summary>
    /// Static, so every test and both client companies share the one organization id that the admin
    /// belongs to.
    /// </summary>
    private static readonly Guid Org = Guid.NewGuid();
    /// <summary>
    /// xUnit builds a new class instance for each test, so these companies are fresh objects every
    /// time. The first survives merges and the second is merged into it.
    /// </summary>
    private readonly ClientCompany _keep = new() { ID = Guid.NewGuid(), Name = "Acme Corporation", OrganizationID = Org },
        _merge = new() { ID = Guid.NewGuid(), Name = "Acme", OrganizationID = Org };

    /// <summary>
    /// Seeds the organization and an admin whose CompanyID is Org ahead of the test's rows, so
    /// lookups by the admin's login resolve to Org.
    /// </summary>
    private static AdminService Service(ApplicationDbContext db, params object[] rows)
    {
        db.Seed(new object[] { new Organization { ID = Org }, new UserInformation { UserID = "admin@a", CompanyID = Org } }.Concat(rows).ToArray());
        return new AdminService(db);
    }

    [Fact]
    public async Task MergeClientCompaniesMovesProjectsAndClients()
    {
        using var db = TestDb.Create();
        var project = new Project { ID = Guid.NewGuid(), OrganizationID = Org, ClientCompanyID = _merge.ID };
        var client = new Client { ID = Guid.NewGuid(), OrganizationID = Org, ClientCompanyID = _merge.ID };
        var service = Service(db, _keep, _merge, project, client);

        Assert.Equal((true, "Merge completed successfully.", (string?)null), await service.MergeClientsAsync("admin@a", _keep.ID, _merge.ID));
        // The project and the client both move from the merged company to the kept one, and the
        // merged company is then deleted.
        Assert.Equal(_keep.ID, db.Projects.Single().ClientCompanyID);
        Assert.Equal(_keep.ID, db.Clients.Single().ClientCompanyID);
        Assert.Equal(new[] { _keep.ID }, db.ClientCompany.Select(c => c.ID));
    }

    [Fact]
    public async Task MergeClientsMovesTeamRowsAndCombinesProperties()
    {
        using var db = TestDb.Create();
        var keep = new Client { ID = Guid.NewGuid(), LastName = "Lee", Notes = "a", Platform = "Web", UserName = "ann", OrganizationID = Org };
        var merge = new Client { ID = Guid.NewGuid(), Name = "Ann", LastName = "Li", Notes = "b", Platform = "Mobile", UserName = "ann", Title = "CTO", SendExternalUpdate = true, OrganizationID = Org };
        var project = new Project { ID = Guid.NewGuid(), OrganizationID = Org };
        var service = Service(db, keep, merge, project, new ProjectTeam { ProjectID = project.ID, ClientID = merge.ID });

        Assert.True((await service.MergePeopleAsync("admin@a", keep.ID, merge.ID)).success);
        var kept = db.Clients.Single();
        // The team row that pointed at the merged client now points at the kept one.
        Assert.Equal(keep.ID, db.ProjectTeams.Single().ClientID);
        // Kept values win where they are set, as with LastName Lee over Li. Empty ones are filled
        // from the merged client, as with Name and Title. Notes concatenate to ab, differing
        // Platforms join as Web/Mobile, equal UserNames stay single, and SendExternalUpdate ends
        // true because one side is true.
        Assert.Equal(("Ann", "Lee", "ab", "Web/Mobile", "ann", "CTO", true),
            (kept.Name, kept.LastName, kept.Notes, kept.Platform, kept.UserName, kept.Title, kept.SendExternalUpdate));
    }

    [Fact]
    public async Task PromoteClientCompanyToOrganizationOnce()
    {
        using var db = TestDb.Create();
        var service = Service(db, _keep);

        Assert.Equal("Organization created successfully.", (await service.PromoteToOrganizationAsync("admin@a", _keep.ID)).message);
        // The new organization reuses the client company's id.
        var org = db.Organization.Single(o => o.ID == _keep.ID);
        Assert.Equal("Acme Corporation", org.Name);
        // AppCode is the company name's first six characters, a dash and six digits.
        Assert.Matches(new Regex(@"^Acme C-\d{6}$"), org.AppCode);
        // A second promotion succeeds without creating anything and reports that the organization
        // already exists.
        Assert.Equal((true, "Organization already exists.", (string?)null), await service.PromoteToOrganizationAsync("admin@a", _keep.ID));
    }

    [Fact]
    public async Task SearchClientsWithinACompanyAndWithoutOne()
    {
        using var db = TestDb.Create();
        var service = Service(db, _keep,
            new Client { Name = "Ann Lee", OrganizationID = Org, ClientCompanyID = _keep.ID },
            new Client { Name = "Anna Li", OrganizationID = Org },
            new Client { Name = "Bob", OrganizationID = Org },
            new Client { Name = "Annie", OrganizationID = Guid.NewGuid() });

        // With a company id, only that company's clients match, so Anna Li, who has no company, is
        // left out.
        Assert.Equal(new[] { "Ann Lee" }, (await service.SearchClientsAsync("admin@a", _keep.ID, "Ann")).Select(c => c.Name));
        // Guid.Empty searches clients that have no company. Annie belongs to another organization,
        // so only Anna Li matches.
        Assert.Equal(new[] { "Anna Li" }, (await service.SearchClientsAsync("admin@a", Guid.Empty, "Ann")).Select(c => c.Name));
        // A blank term and an unknown login both yield an empty list.
        Assert.Empty(await service.SearchClientsAsync("admin@a", Guid.Empty, " "));
        Assert.Empty(await service.SearchClientsAsync("nobody", Guid.Empty, "Ann"));
    }

    [Fact]
    public async Task InvalidInputGivesItsMessage()
    {
        using var db = TestDb.Create();
        var service = Service(db, _keep);
        var id = _keep.ID;

        // Identical ids are rejected even for a valid admin.
        Assert.Equal("Invalid client selection.", (await service.MergeClientsAsync("admin@a", id, id)).message);
        Assert.Equal("User not found.", (await service.MergeClientsAsync("nobody", id, Guid.NewGuid())).message);
        Assert.Equal("One of the client companies was not found.", (await service.MergeClientsAsync("admin@a", id, Guid.NewGuid())).message);
        // An empty keep id counts as an invalid selection.
        Assert.Equal("Invalid people selection.", (await service.MergePeopleAsync("admin@a", Guid.Empty, id)).message);
        Assert.Equal("User not found.", (await service.MergePeopleAsync("nobody", id, Guid.NewGuid())).message);
        Assert.Equal("One of the clients was not found.", (await service.MergePeopleAsync("admin@a", id, Guid.NewGuid())).message);
        Assert.Equal("ClientCompanyID cannot be empty.", (await service.PromoteToOrganizationAsync("admin@a", Guid.Empty)).message);
        Assert.Equal("User information not found.", (await service.PromoteToOrganizationAsync("nobody", id)).message);
        Assert.Equal((false, "Client company not found.", (string?)null), await service.PromoteToOrganizationAsync("admin@a", Guid.NewGuid()));
        // None of the failing calls added or removed a company.
        Assert.Equal(1, await db.ClientCompany.CountAsync());
    }

    [Fact]
    public async Task AnotherOrganizationsCompaniesAndClientsAreNotFound()
    {
        using var db = TestDb.Create();
        var other = new Organization { ID = Guid.NewGuid() };
        var foreign = new ClientCompany { ID = Guid.NewGuid(), Name = "Other", OrganizationID = other.ID };
        var mine = new Client { ID = Guid.NewGuid(), OrganizationID = Org, ClientCompanyID = _keep.ID };
        var theirs = new Client { ID = Guid.NewGuid(), OrganizationID = other.ID, ClientCompanyID = foreign.ID };
        var service = Service(db, other, _keep, foreign, mine, theirs);

        // A company from another organization is not found in either argument position.
        Assert.Equal("One of the client companies was not found.", (await service.MergeClientsAsync("admin@a", _keep.ID, foreign.ID)).message);
        Assert.Equal("One of the client companies was not found.", (await service.MergeClientsAsync("admin@a", foreign.ID, _keep.ID)).message);
        // Clients from another organization are likewise not found in either position.
        Assert.Equal("One of the clients was not found.", (await service.MergePeopleAsync("admin@a", mine.ID, theirs.ID)).message);
        Assert.Equal("One of the clients was not found.", (await service.MergePeopleAsync("admin@a", theirs.ID, mine.ID)).message);
        Assert.Equal("Client company not found.", (await service.PromoteToOrganizationAsync("admin@a", foreign.ID)).message);
        // Nothing was merged, deleted or created, so two of each remain.
        Assert.Equal((2, 2, 2), (db.ClientCompany.Count(), db.Clients.Count(), db.Organization.Count()));
        // Each client still points at its original company.
        Assert.Equal(new[] { _keep.ID, foreign.ID }.Order(), db.Clients.Select(c => c.ClientCompanyID!.Value).AsEnumerable().Order());
    }
}
