// Stand-in for Intuit's OAuth token endpoint and the QuickBooks accounting API's query endpoint,
// which can't be reached here. Handed to QuickBooksAuthService inside its HttpClient, it answers
// the service's two calls from its own state: the codes it issued (as a user's consent would), the
// tokens it exchanged them for, and the customers stored for each realm. Compiled into the tests only.
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Web;

namespace QuickBooksOnline
{
    public sealed class QuickBooksStandIn : HttpMessageHandler
    {
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly string _redirectUri;
        private readonly HashSet<string> _codes = new();
        private readonly HashSet<string> _tokens = new();
        private readonly Dictionary<string, List<(string Id, string DisplayName)>> _customers = new();

        public QuickBooksStandIn(string clientId, string clientSecret, string redirectUri)
        {
            _clientId = clientId;
            _clientSecret = clientSecret;
            _redirectUri = redirectUri;
        }

        /// <summary>
        /// What a user's consent gives the app: a new authorization code, good for one exchange.
        /// </summary>
        public string IssueCode()
        {
            var code = Guid.NewGuid().ToString("N");
            _codes.Add(code);
            return code;
        }

        public void AddCustomer(string realmId, string id, string displayName)
        {
            if (!_customers.TryGetValue(realmId, out var list)) _customers[realmId] = list = new();
            list.Add((id, displayName));
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var path = request.RequestUri!.AbsolutePath;
            if (request.Method == HttpMethod.Post && path == "/oauth2/v1/tokens/bearer")
            {
                var form = HttpUtility.ParseQueryString(await request.Content!.ReadAsStringAsync(cancellationToken));
                if (form["grant_type"] != "authorization_code" || form["client_id"] != _clientId || form["client_secret"] != _clientSecret
                    || form["redirect_uri"] != _redirectUri || !_codes.Remove(form["code"] ?? string.Empty))
                {
                    return new HttpResponseMessage(HttpStatusCode.BadRequest);
                }
                var token = Guid.NewGuid().ToString("N");
                _tokens.Add(token);
                return Json(new { access_token = token, token_type = "bearer" });
            }

            var query = Regex.Match(path, "^/v3/company/([^/]+)/query$");
            if (request.Method == HttpMethod.Get && query.Success)
            {
                var authorization = request.Headers.Authorization;
                if (authorization?.Scheme != "Bearer" || !_tokens.Contains(authorization.Parameter ?? string.Empty))
                {
                    return new HttpResponseMessage(HttpStatusCode.Unauthorized);
                }
                var customers = _customers.GetValueOrDefault(query.Groups[1].Value) ?? new();
                return Json(new { QueryResponse = new { Customer = customers.Select(c => new { c.Id, c.DisplayName }) } });
            }

            return new HttpResponseMessage(HttpStatusCode.NotFound);
        }

        private static HttpResponseMessage Json(object body) =>
            new(HttpStatusCode.OK) { Content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json") };
    }
}
