using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;

namespace SysLib;

/// <summary>
/// Enables RFC 8305 "Happy Eyeballs" on an HTTP client: when a host is dual-stacked, IPv6 and IPv4
/// connection attempts are interleaved, so whichever family is reachable wins quickly instead of
/// hanging for the full IPv6 attempt timeout before falling back to IPv4.
/// </summary>
public static class HappyEyeballs
{
    /// <summary>
    /// A <see cref="SocketsHttpHandler"/> that connects via <see cref="HappyEyeballsConnectHandler"/>.
    /// </summary>
    public static SocketsHttpHandler CreateHandler()
        => new() { ConnectCallback = HappyEyeballsConnectHandler.ConnectAsync };

    /// <summary>
    /// An <see cref="HttpClient"/> whose connections use <see cref="HappyEyeballsConnectHandler"/>.
    /// </summary>
    public static HttpClient CreateHttpClient() => new(CreateHandler());

    /// <summary>
    /// Enables <see cref="HappyEyeballsConnectHandler"/> on an existing message handler.
    /// </summary>
    /// <remarks>
    /// A <see cref="SocketsHttpHandler"/> gains the connect callback in place, and an
    /// <see cref="HttpClientHandler"/> is converted — returning a <see cref="SocketsHttpHandler"/>
    /// replica (<see cref="FromHttpClientHandler"/>) which the caller must use in place of the original,
    /// which is disposed. <see cref="DelegatingHandler"/> chains are traversed so the innermost handler
    /// converts. Other handler kinds throw <see cref="NotSupportedException"/>.
    /// </remarks>
    public static HttpMessageHandler WithHappyEyeballs(HttpMessageHandler handler)
    {
        // Checked before the switch, so a null handler fails fast and is never treated as an
        // unsupported handler kind.
        ArgumentNullException.ThrowIfNull(handler);

        switch (handler)
        {
            case SocketsHttpHandler sockets:
                // Re-applying is allowed because an existing Happy Eyeballs callback passes the
                // check; any other custom callback is refused rather than silently replaced.
                if (sockets.ConnectCallback is not null
                    && sockets.ConnectCallback != HappyEyeballsConnectHandler.ConnectAsync)
                {
                    throw new InvalidOperationException(
                        "SocketsHttpHandler already has a custom ConnectCallback.");
                }

                sockets.ConnectCallback = HappyEyeballsConnectHandler.ConnectAsync;
                return sockets;

            case HttpClientHandler client:
                {
                    // "Converted": the returned SocketsHttpHandler carries an equivalent configuration and
                    // must be used in place of the original (which is disposed by then).
                    var converted = FromHttpClientHandler(client);
                    // Disposed only after conversion succeeds. If FromHttpClientHandler throws,
                    // for example on Automatic client certificates, the original stays undisposed
                    // and usable.
                    client.Dispose();
                    return converted;
                }

            // Typical pipeline case: a DelegatingHandler whose InnerHandler is the real socket handler.
            // Convert the innermost handler and rewire it in.
            case DelegatingHandler delegating:
                if (delegating.InnerHandler is null)
                {
                    throw new InvalidOperationException("DelegatingHandler has no InnerHandler.");
                }

                // Recursion handles nested delegating handlers. The result must be reassigned
                // because the HttpClientHandler case returns a new instance.
                delegating.InnerHandler = WithHappyEyeballs(delegating.InnerHandler);
                return delegating;

            default:
                throw new NotSupportedException(
                    $"Cannot enable Happy Eyeballs for message handler of type '{handler.GetType().FullName}'.");
        }
    }

    /// <summary>
    /// Builds a <see cref="SocketsHttpHandler"/> equivalent to an <see cref="HttpClientHandler"/>,
    /// copying its policy (compression, cookies, credentials, proxies, TLS identity/revocation, redirect,
    /// auth, connection limits, response-header limits, metrics and properties), then routing connections
    /// through <see cref="HappyEyeballsConnectHandler"/>. The converted handler shares the source's
    /// <see cref="MeterFactory"/>.
    /// </summary>
    /// <remarks>
    /// Not converted, because <see cref="SocketsHttpHandler"/> has no direct equivalent:
    /// <see cref="HttpClientHandler.ClientCertificateOptions"/> = Automatic (throws) and
    /// <see cref="HttpClientHandler.MaxRequestContentBufferSize"/>.
    /// </remarks>
    public static SocketsHttpHandler FromHttpClientHandler(HttpClientHandler source)
    {
        ArgumentNullException.ThrowIfNull(source);

        // CreateHandler already sets the connect callback, so the replica routes through Happy
        // Eyeballs before any policy is copied.
        var replica = CreateHandler();
        replica.AllowAutoRedirect = source.AllowAutoRedirect;
        replica.MaxAutomaticRedirections = source.MaxAutomaticRedirections;
        replica.AutomaticDecompression = source.AutomaticDecompression;
        replica.UseCookies = source.UseCookies;
        replica.CookieContainer = source.CookieContainer;
        replica.Credentials = source.Credentials;
        replica.DefaultProxyCredentials = source.DefaultProxyCredentials;
        replica.PreAuthenticate = source.PreAuthenticate;
        replica.UseProxy = source.UseProxy;
        replica.Proxy = source.Proxy;
        replica.MaxConnectionsPerServer = source.MaxConnectionsPerServer;
        replica.MaxResponseHeadersLength = source.MaxResponseHeadersLength;
        replica.MeterFactory = source.MeterFactory;

        // Copying the entries preserves caller- or middleware-stashed state.
        foreach (var (key, value) in source.Properties)
        {
            replica.Properties[key] = value;
        }

        // SslOptions is mutated in place on the replica rather than replaced.
        var tls = replica.SslOptions;
        tls.EnabledSslProtocols = source.SslProtocols;
        // Only two modes are produced: true maps to Online and false to NoCheck, so Offline
        // revocation never arises from a conversion.
        tls.CertificateRevocationCheckMode = source.CheckCertificateRevocationList
            ? System.Security.Cryptography.X509Certificates.X509RevocationMode.Online
            : System.Security.Cryptography.X509Certificates.X509RevocationMode.NoCheck;

        // Automatic has no SocketsHttpHandler equivalent. Refusing here avoids a replica that
        // silently drops client certificate selection.
        if (source.ClientCertificateOptions == ClientCertificateOption.Automatic)
        {
            throw new NotSupportedException(
                "ClientCertificateOption.Automatic is not supported by the Happy Eyeballs handler.");
        }

        // An empty collection leaves the replica's ClientCertificates untouched. A non-empty one
        // is copied into a new collection, so later edits to the source's collection do not reach
        // the replica.
        if (source.ClientCertificates.Count > 0)
        {
            tls.ClientCertificates = new System.Security.Cryptography.X509Certificates.X509CertificateCollection(
                source.ClientCertificates);
        }

        if (source.ServerCertificateCustomValidationCallback is { } validate)
        {
            tls.RemoteCertificateValidationCallback = MapServerCertificateCustomValidationCallback(validate);
        }

        return replica;
    }

    /// <summary>
    /// The TLS callback receives a plain X509Certificate. It is passed through when it is already
    /// an X509Certificate2, wrapped in a new one otherwise, and null stays null.
    /// </summary>
    private static RemoteCertificateValidationCallback MapServerCertificateCustomValidationCallback(
        Func<HttpRequestMessage, System.Security.Cryptography.X509Certificates.X509Certificate2?,
            System.Security.Cryptography.X509Certificates.X509Chain?, SslPolicyErrors, bool> validate)
        => (_, certificate, chain, errors) =>
            validate(null!, certificate as System.Security.Cryptography.X509Certificates.X509Certificate2
                ?? (certificate is null ? null : new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate)),
                chain, errors);
}
