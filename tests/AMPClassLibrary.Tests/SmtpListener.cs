/*
 * Records mail sent to it so tests can assert on recipients and body text. The constructor binds a
 * free loopback port and starts one background loop, which serves connections one after another.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace AMPClassLibrary.Tests;

/// <summary>
/// A small SMTP listener on 127.0.0.1 that answers every command with success and keeps each
/// message's recipients and the text that arrived after DATA, with quoted-printable's soft line
/// breaks joined again.
/// </summary>
public sealed class SmtpListener : IDisposable
{
    /// <summary>
    /// Port 0 lets the system choose a free port, which Port reads back once the listener has
    /// started.
    /// </summary>
    private readonly TcpListener _listener = new(IPAddress.Loopback, 0);

    public List<(List<string> To, string Data)> Messages { get; } = new();

    public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

    public SmtpListener()
    {
        _listener.Start();
        // The loop runs on the thread pool and is never awaited.
        _ = Task.Run(ServeAsync);
    }

    private async Task ServeAsync()
    {
        while (true)
        {
            using var client = await _listener.AcceptTcpClientAsync();
            using var reader = new StreamReader(client.GetStream());
            using var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
            await writer.WriteLineAsync("220 localhost");
            var to = new List<string>();
            // Every command other than QUIT gets 250, including the line that ends DATA.
            // Recipients gathered since the last message go with the next one.
            for (var line = await reader.ReadLineAsync(); line != null && line != "QUIT"; line = await reader.ReadLineAsync())
            {
                if (line.StartsWith("RCPT TO:")) to.Add(line[8..].Trim('<', '>'));
                if (line == "DATA")
                {
                    await writer.WriteLineAsync("354 go ahead");
                    var data = new StringBuilder();
                    // Reads up to the lone "." that ends the message. Each line gets a plain \n,
                    // so a quoted-printable soft break becomes "=\n" and is removed below.
                    for (var text = await reader.ReadLineAsync(); text != "."; text = await reader.ReadLineAsync()) data.Append(text).Append('\n');
                    // Locked because the test thread reads Messages while this loop adds to them.
                    lock (Messages) Messages.Add((to, data.ToString().Replace("=\n", "")));
                    to = new List<string>();
                }
                await writer.WriteLineAsync("250 ok");
            }
            await writer.WriteLineAsync("221 bye");
        }
    }

    public void Dispose() => _listener.Stop();
}
