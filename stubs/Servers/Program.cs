// Stand-in for the servers TestToolMac calls and that can't be had here: the processing server (template upload,
// photo upload, processing and its result), its test server's probe, the clock check (robots.txt) and the update
// feed. It is an HTTP proxy on this machine: the program is run with HTTP_PROXY and HTTPS_PROXY pointing at it, so
// no host in the program changes, and it answers every request by its path, whatever the host. For https it
// answers CONNECT with TLS under a certificate made for the host asked, signed by the certificate authority it
// writes into <folder> (ca.pem), which the program's run trusts through SSL_CERT_FILE.
// No effect is rendered: a result is the photo itself. Start: Servers <port> <folder> (port 0: any free port).

using System.Net;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Servers;

if (args.Length != 2 || !int.TryParse(args[0], out int port))
{
    Console.Error.WriteLine("usage: Servers <port> <folder>");
    return 2;
}
string folder = Path.GetFullPath(args[1]);
Directory.CreateDirectory(folder);
var certificates = new Certificates(folder);
var processing = new ProcessingServer(folder);

var builder = WebApplication.CreateBuilder();
builder.Logging.SetMinimumLevel(LogLevel.Warning);
ListenOptions https = null!, proxy = null!;
builder.WebHost.ConfigureKestrel(kestrel =>
{
    kestrel.Limits.MaxRequestBodySize = null;
    // the hosts asked through CONNECT are answered here, each under a certificate of its own
    kestrel.Listen(IPAddress.Loopback, 0, listen =>
    {
        https = listen;
        listen.UseHttps(options => options.ServerCertificateSelector = (_, host) => certificates.For(host ?? "localhost"));
    });
    kestrel.Listen(IPAddress.Loopback, port, listen =>
    {
        proxy = listen;
        listen.Use(next => connection => Tunnel.ConnectOrPass(connection, next, () => ((IPEndPoint)https.EndPoint).Port));
    });
});

var app = builder.Build();
app.Use(async (context, next) =>
{
    await next(context);
    Console.WriteLine($"[servers] {context.Request.Method} {context.Request.Host}{context.Request.Path} {context.Response.StatusCode}");
});
// the processing server and its test server's probe
app.MapMethods("/template_upload_3.php", ["HEAD"], () => Results.Ok());
app.MapPost("/template_upload_3.php", processing.UploadTemplateAsync);
app.MapPost("/upload.php", processing.UploadPhotoAsync);
app.MapPost("/template_process.php", processing.ProcessAsync);
app.MapGet("/uploads/{name}", (string name) => processing.Serve("uploads", name));
app.MapGet("/results/{name}", (string name) => processing.Serve("results", name));
// the clock check reads the answer's Date header, which every answer carries
app.MapMethods("/robots.txt", ["GET", "HEAD"], () => Results.Text("User-agent: *\nDisallow:\n"));
// the update feed: the one the user puts in <folder>/updates, if any
app.MapGet("/updates/template_creator.xml", () => processing.Serve("updates", "template_creator.xml"));

await app.StartAsync();
Console.WriteLine($"[servers] proxy http://127.0.0.1:{((IPEndPoint)proxy.EndPoint).Port}/ certificate authority {certificates.AuthorityPath}");
await app.WaitForShutdownAsync();
return 0;
