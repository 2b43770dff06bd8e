/*
 * Tests XML signing and verification through files and strings, that tampered or malformed input
 * fails, and that gtResetCert makes a newly written sxml.pem take effect.
 */
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Xunit;

public class CaXmlTests
{
    const string Doc = "<a>1</a>";
    readonly XmlLib.CaXml x = new();

    /// <summary>
    /// xUnit creates a new instance for each test, so every test starts with a fresh key and
    /// certificate.
    /// </summary>
    public CaXmlTests() => NewPem();

    static void NewPem()
    {
        using var rsa = RSA.Create();
        var cert = new CertificateRequest("CN=t", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(default, default);
        File.WriteAllText("sxml.pem", rsa.ExportPkcs8PrivateKeyPem() + "\n" + cert.ExportCertificatePem());
    }

    [Fact]
    public void SignedFileVerifiesUntilAltered()
    {
        File.WriteAllText("in.xml", Doc);
        Assert.Contains(Doc, x.gtVerifyXmlString(x.gtSignXmlFile2String("in.xml")));
        Assert.True(x.gtSignXmlFile("in.xml", "out.xml") && x.gtVerifyXmlFile("out.xml"));
        // Changing the signed element text from 1 to 2 must make verification fail.
        File.WriteAllText("out.xml", File.ReadAllText("out.xml").Replace(">1<", ">2<"));
        Assert.False(x.gtVerifyXmlFile("out.xml"));
    }

    [Fact]
    public void StringsSignAndVerifyToOriginal()
    {
        Assert.Contains(Doc, x.gtVerifyXmlString(x.gtSignXmlString(Doc)));
        Assert.Null(x.gtSignXmlString("<a>"));
        Assert.Contains("well-formed", x.gtGetErrMsg());
    }

    [Fact]
    public void ResetCertLoadsNewCertificate()
    {
        var signed = x.gtSignXmlString(Doc);
        NewPem();
        // Before the reset, the test expects verification to still pass against the earlier
        // certificate.
        Assert.NotNull(x.gtVerifyXmlString(signed));
        x.gtResetCert();
        Assert.Null(x.gtVerifyXmlString(signed));
    }
}
