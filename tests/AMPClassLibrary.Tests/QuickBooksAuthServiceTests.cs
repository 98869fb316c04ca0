/*
 * Exercises QuickBooksAuthService against the _intuit handler, which answers every request sent
 * through the service's HttpClient. It covers the authorization URL the service builds, the
 * exchange of an issued code for an access token, and the customer query for one realm. The
 * configuration and the handler are given the same client id, secret and redirect URI, so both
 * sides agree.
 */
using System.Web;
using AMPClassLibrary.Services;
using Microsoft.Extensions.Configuration;
using QuickBooksOnline;
using Xunit;

namespace AMPClassLibrary.Tests;

public class QuickBooksAuthServiceTests
{
    /// <summary>
    /// The redirect carries its own query string, so the tests can tell whether it is escaped as
    /// one parameter value.
    /// </summary>
    private const string RedirectUri = "https://app.example.com/quickbooks/callback?from=amp";
    private readonly QuickBooksStandIn _intuit = new("client-1", "secret-1", RedirectUri);
    private readonly QuickBooksAuthService _service;

    public QuickBooksAuthServiceTests()
    {
        var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["QuickBooks:ClientId"] = "client-1", ["QuickBooks:ClientSecret"] = "secret-1", ["QuickBooks:RedirectUri"] = RedirectUri,
        }).Build();
        _service = new QuickBooksAuthService(config, new HttpClient(_intuit));
    }

    [Fact]
    public void AuthorizationUrlCarriesTheClientAndTheEscapedRedirect()
    {
        var url = new Uri(_service.GetAuthorizationUrl());
        Assert.Equal("https://appcenter.intuit.com/connect/oauth2", url.GetLeftPart(UriPartial.Path));
        // ParseQueryString would read the same redirect_uri back even if it were unescaped,
        // because its '?' and '=' do not split pairs. So the exact escaped text is checked here,
        // followed by another parameter.
        Assert.Contains("redirect_uri=" + Uri.EscapeDataString(RedirectUri) + "&", url.Query);
        var query = HttpUtility.ParseQueryString(url.Query);
        Assert.Equal(("client-1", "code", RedirectUri, "com.intuit.quickbooks.accounting"), (query["client_id"], query["response_type"], query["redirect_uri"], query["scope"]));
        // Only the shape of state is checked, 32 lowercase hex digits, not its value.
        Assert.Matches("^[0-9a-f]{32}$", query["state"]);
    }

    [Fact]
    public async Task AnIssuedCodeGivesATokenAndAnUnknownCodeThrows()
    {
        var token = await _service.GetAccessToken(_intuit.IssueCode());
        Assert.False(string.IsNullOrEmpty(token));
        // The token is accepted by GetCustomers. A realm with no customers returns without
        // throwing.
        await _service.GetCustomers(token, "realm-1");
        await Assert.ThrowsAsync<HttpRequestException>(() => _service.GetAccessToken("made-up"));
    }

    [Fact]
    public async Task CustomersOfTheRealmComeBackAndABadTokenThrows()
    {
        _intuit.AddCustomer("realm-1", "1", "Acme Ltd");
        _intuit.AddCustomer("realm-1", "2", "Bolt & Co");
        _intuit.AddCustomer("realm-2", "3", "Elsewhere");
        var token = await _service.GetAccessToken(_intuit.IssueCode());

        var customers = await _service.GetCustomers(token, "realm-1");
        // Only realm-1's rows come back, in the order they were added, and the '&' in a display
        // name survives the round trip.
        Assert.Equal(new (string?, string?)[] { ("1", "Acme Ltd"), ("2", "Bolt & Co") }, customers.Select(c => (c.Id, c.DisplayName)));
        Assert.Empty(await _service.GetCustomers(token, "realm-3"));
        // A token the handler never issued makes the request fail with HttpRequestException rather
        // than return an empty list.
        await Assert.ThrowsAsync<HttpRequestException>(() => _service.GetCustomers("forged", "realm-1"));
    }
}
