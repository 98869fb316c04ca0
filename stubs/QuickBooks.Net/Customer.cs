// Stand-in for the QuickBooks.Net package's Customer model, which no registry here serves.
// Only the members that this library reads; the names are the QuickBooks API's own JSON field
// names, so JToken.ToObject<Customer>() fills them.
namespace QuickBooks.Net.Data.Models
{
    public class Customer
    {
        public string? Id { get; set; }
        public string? DisplayName { get; set; }
    }
}
