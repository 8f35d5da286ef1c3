// Part of the servers' stand-in: a proxy's CONNECT. A connection that starts with CONNECT is answered
// "connection established" and carried, as a real proxy carries it to the host asked, to the stand-in's own TLS
// listener; any other connection goes on to the HTTP server untouched.

using System.Buffers;
using System.IO.Pipelines;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.AspNetCore.Connections;

namespace Servers;

static class Tunnel
{
    public static async Task ConnectOrPass(ConnectionContext connection, ConnectionDelegate next, Func<int> tlsPort)
    {
        PipeReader input = connection.Transport.Input;
        while (true)
        {
            ReadResult read = await input.ReadAsync();
            byte[] head = read.Buffer.ToArray();
            if (head.Length >= 8 && !head.AsSpan().StartsWith("CONNECT "u8) || read.IsCompleted)
            {
                // nothing consumed: the HTTP server reads the request from its start
                input.AdvanceTo(read.Buffer.Start);
                await next(connection);
                return;
            }
            int end = head.AsSpan().IndexOf("\r\n\r\n"u8);
            if (end >= 0)
            {
                input.AdvanceTo(read.Buffer.GetPosition(end + 4));
                Console.WriteLine($"[servers] {Encoding.ASCII.GetString(head, 0, head.AsSpan().IndexOf("\r\n"u8))}");
                break;
            }
            input.AdvanceTo(read.Buffer.Start, read.Buffer.End);
        }

        await connection.Transport.Output.WriteAsync("HTTP/1.1 200 Connection established\r\n\r\n"u8.ToArray());
        using var host = new TcpClient();
        await host.ConnectAsync(IPAddress.Loopback, tlsPort());
        var stream = host.GetStream();
        await Task.WhenAny(input.CopyToAsync(stream), stream.CopyToAsync(connection.Transport.Output));
    }
}
