/*
 * Carries a request identifier to an error page; ShowRequestId stays false while it is empty.
 */
namespace AMPClassLibrary.Models
{
    public class ErrorViewModel
    {
        public string RequestId { get; set; } = string.Empty;

        public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);
    }
}
