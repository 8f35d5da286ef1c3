// Part of the servers' stand-in: the certificates its TLS answers under. A certificate authority of its own,
// written into the stand-in's folder as ca.pem (the file a run names in SSL_CERT_FILE) with its key, kept for
// the next start; and for each host asked a certificate naming it, signed by that authority.

using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Servers;

sealed class Certificates
{
    readonly X509Certificate2 authority;
    readonly ConcurrentDictionary<string, X509Certificate2> hosts = new();

    public string AuthorityPath { get; }

    public Certificates(string folder)
    {
        AuthorityPath = Path.Combine(folder, "ca.pem");
        string keyPath = Path.Combine(folder, "ca.key");
        if (File.Exists(AuthorityPath) && File.Exists(keyPath))
        {
            authority = X509Certificate2.CreateFromPemFile(AuthorityPath, keyPath);
            return;
        }
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest("CN=TestToolMac servers stand-in", key, HashAlgorithmName.SHA256);
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
        request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
        authority = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(10));
        File.WriteAllText(keyPath, key.ExportPkcs8PrivateKeyPem());
        File.WriteAllText(AuthorityPath, authority.ExportCertificatePem());
    }

    public X509Certificate2 For(string host) => hosts.GetOrAdd(host, Issue);

    X509Certificate2 Issue(string host)
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest($"CN={host}", key, HashAlgorithmName.SHA256);
        var names = new SubjectAlternativeNameBuilder();
        if (IPAddress.TryParse(host, out var address))
            names.AddIpAddress(address);
        else
            names.AddDnsName(host);
        request.CertificateExtensions.Add(names.Build());
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension([new Oid("1.3.6.1.5.5.7.3.1")], false)); // server authentication
        request.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(authority, true, false));
        using var issued = request.Create(authority, DateTimeOffset.UtcNow.AddDays(-1), authority.NotAfter.AddDays(-1),
            RandomNumberGenerator.GetBytes(16));
        return issued.CopyWithPrivateKey(key);
    }
}
