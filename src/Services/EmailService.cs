/*
 * Sends HTML mail over SMTP. The constructor reads host, port and sender once, and every public
 * method, whether for one recipient or many, funnels into SendAsync, so all messages share the
 * same settings and format. Nothing is caught or retried, so SMTP failures surface through the
 * returned task.
 */
using Microsoft.Extensions.Configuration;
using System.Net.Mail;

namespace AMPClassLibrary.Services
{
    /// <summary>
    /// Sends each message as one HTML e-mail through the SMTP server named by Email:Host and
    /// Email:Port, from Email:From, with every address in To.
    /// </summary>
    public class EmailService : IEmailService
    {
        private readonly string? _host;
        private readonly int _port;
        private readonly string _from;

        public EmailService(IConfiguration configuration)
        {
            _host = configuration["Email:Host"];
            // Gives 0 when Email:Port is absent.
            _port = configuration.GetValue<int>("Email:Port");
            // The null-forgiving operator only silences the compiler. A missing sender still
            // reaches MailAddress each time a message is built.
            _from = configuration["Email:From"]!;
        }

        public Task SendEmailAsync(string email, string subject, string message) => SendAsync(new[] { email }, subject, message);

        public Task SendEmailToMultipleAsync(string[] emails, string subject, string message) => SendAsync(emails, subject, message);

        public Task SendDailyProjectSummaryAsync(string email, string subject, string message) => SendAsync(new[] { email }, subject, message);

        public Task SendDailyProjectSummaryAsync(string[] emails, string subject, string message) => SendAsync(emails, subject, message);

        public Task SendGeneralAmpUpdateAsync(string email, string subject, string message) => SendAsync(new[] { email }, subject, message);

        /// <summary>
        /// All recipients go on a single To list, so each one sees the others. An empty list leaves
        /// no recipient, and SmtpClient refuses to send a message with none.
        /// </summary>
        private async Task SendAsync(IEnumerable<string> emails, string subject, string message)
        {
            using var mail = new MailMessage { From = new MailAddress(_from), Subject = subject, Body = message, IsBodyHtml = true };
            foreach (var email in emails)
            {
                mail.To.Add(email);
            }
            using var client = new SmtpClient(_host, _port);
            // Awaited inside the method so that the message and the client, both disposed when it
            // returns, stay alive until the send completes.
            await client.SendMailAsync(mail);
        }
    }
}
