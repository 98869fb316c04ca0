/*
 * Runs the OAuth 2.0 authorization-code flow against QuickBooks and then reads customer records
 * with the resulting token. A caller first sends the user to the address from GetAuthorizationUrl
 * and takes the code that comes back on the redirect URI. It trades that code for a token with
 * GetAccessToken, then passes the token and a realm ID to GetCustomers. Client ID, secret and
 * redirect URI are read once from configuration at construction and reused by every call. The
 * injected HttpClient serves both network requests.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using QuickBooks.Net.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;


namespace AMPClassLibrary.Services
{
    public class QuickBooksAuthService : IQuickBooksAuthService
    {
        private readonly IConfiguration _configuration;
        private readonly HttpClient _httpClient;
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly string _redirectUri;
        /// <summary>
        /// These are the authorization page users are sent to, the endpoint that exchanges a code
        /// for a token, and the base of the accounting API. GetCustomers appends the realm ID and
        /// query path to the last one.
        /// </summary>
        private const string BaseUrl = "https://appcenter.intuit.com/connect/oauth2";
        private const string TokenUrl = "https://oauth.platform.intuit.com/oauth2/v1/tokens/bearer";
        private const string ApiBaseUrl = "https://quickbooks.api.intuit.com/v3/company";

        public QuickBooksAuthService(IConfiguration configuration, HttpClient httpClient)
        {
            _configuration = configuration;
            _httpClient = httpClient;
            // A missing configuration key yields null here, and nothing fails at construction
            // because the values are only used by later calls.
            _clientId = configuration["QuickBooks:ClientId"];
            _clientSecret = configuration["QuickBooks:ClientSecret"];
            _redirectUri = configuration["QuickBooks:RedirectUri"];
        }

        public string GetAuthorizationUrl()
        {
            // The state value is a fresh GUID in format N (32 hex digits, no hyphens) on every
            // call, and this class does not keep it.
            var authorizationParams = new Dictionary<string, string>
                {
                    { "client_id", _clientId },
                    { "response_type", "code" },
                    { "redirect_uri", _redirectUri },
                    { "scope", "com.intuit.quickbooks.accounting" },
                    { "state", Guid.NewGuid().ToString("N") }
                };

            // Each value is percent-escaped and the pairs are joined with '&'; for example, a
            // value of "a b/c" becomes "a%20b%2Fc". UriBuilder adds the leading '?' to the query.
            var uriBuilder = new UriBuilder(BaseUrl)
            {
                Query = string.Join("&", authorizationParams.Select(kvp => $"{kvp.Key}={Uri.EscapeDataString(kvp.Value)}"))
            };

            return uriBuilder.ToString();

        }

        public async Task<string> GetAccessToken(string authorizationCode)
        {
            // Prepare the request content
            var requestBody = new Dictionary<string, string>
            {
                { "grant_type", "authorization_code" },
                { "code", authorizationCode },
                { "redirect_uri", _redirectUri },
                { "client_id", _clientId },
                { "client_secret", _clientSecret }
            };

            // The fields go as an application/x-www-form-urlencoded body, so the client ID and
            // secret travel in the body rather than in an Authorization header.
            var requestContent = new FormUrlEncodedContent(requestBody);

            // Send a POST request to the token URL
            var response = await _httpClient.PostAsync(TokenUrl, requestContent);
            // A non-success status throws HttpRequestException, so no token is ever read from an
            // error response.
            response.EnsureSuccessStatusCode();

            // Read the response content and extract the access token
            var responseContent = await response.Content.ReadAsStringAsync();
            var jsonResponse = JObject.Parse(responseContent);
            // Only the access token is returned. A body without access_token gives null, and any
            // other field in the response is discarded.
            var token = jsonResponse["access_token"]?.ToString();
            return token;
        }

        public async Task<List<Customer>> GetCustomers(string accessToken, string realmId)
        {
            // The bearer token is set on the client's default headers, so it stays on every later
            // request made through this HttpClient instance.
            _httpClient.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", accessToken);

            // This selects every customer of the company identified by realmId in one query, and
            // no paging parameters are added.
            var requestUrl = $"{ApiBaseUrl}/{realmId}/query?query=SELECT * FROM Customer";

            var response = await _httpClient.GetAsync(requestUrl);
            response.EnsureSuccessStatusCode();

            var responseContent = await response.Content.ReadAsStringAsync();
            var jsonResponse = JObject.Parse(responseContent);

            // Parse the JSON response into Customer objects
            var customers = new List<Customer>();
            // Customers sit under QueryResponse.Customer. When either key is missing, the loop is
            // skipped and an empty list is returned.
            var customerArray = jsonResponse["QueryResponse"]?["Customer"];

            if (customerArray != null)
            {
                foreach (var customerToken in customerArray)
                {
                    // Json.NET maps each JSON element onto the library's Customer model by
                    // property name.
                    var customer = customerToken.ToObject<Customer>();
                    customers.Add(customer);
                }
            }

            return customers;
        }
    }
}
