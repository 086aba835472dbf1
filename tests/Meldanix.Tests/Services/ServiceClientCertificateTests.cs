using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Xml.Linq;
using Meldanix.Services.Client;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The services client's AllowAllSSLCertificates setting: the application server's certificate
    /// is accepted whatever its errors, other hosts' certificates are checked as usual. The factory
    /// reads its section once and the callback is the process's, so it runs in its own application
    /// domain with a configuration file of its own.
    /// </summary>
    public class ServiceClientCertificateTests
    {
        [Fact]
        public void AllowAllCertificatesAcceptsTheApplicationServerOnly()
        {
            string config = Path.Combine(Path.GetTempPath(), "certificates-" + Guid.NewGuid().ToString("N") + ".config");
            XDocument xml = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            xml.Root.AddFirst(XElement.Parse(
                "<configSections><section name=\"Meldanix.Services.Client\" type=\"Meldanix.Services.Client.ServiceClientConfiguration, Meldanix.Core\" /></configSections>"));
            xml.Root.Add(XElement.Parse(
                "<Meldanix.Services.Client><ApplicationServer Url=\"https://appserver.example/AppServer/Service.asmx\" ServiceClientType=\"Soap\" />" +
                "<AllowAllSSLCertificates Enabled=\"true\" /></Meldanix.Services.Client>"));
            xml.Save(config);
            AppDomain domain = AppDomain.CreateDomain("certificates", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                var run = (CertificateRun)domain.CreateInstanceAndUnwrap(typeof(CertificateRun).Assembly.FullName, typeof(CertificateRun).FullName);

                Assert.Equal(new[] { true, false, true }, run.Run());
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        /// <summary>
        /// Runs inside the test's application domain: asks the certificate callback about an
        /// untrusted certificate of the application server and of another host, and a trusted one.
        /// </summary>
        public class CertificateRun : MarshalByRefObject
        {
            public bool[] Run()
            {
                ServiceClientFactory.GetServiceClient(new DesktopClientState());
                RemoteCertificateValidationCallback callback = ServicePointManager.ServerCertificateValidationCallback;
                return new[]
                {
                    callback(WebRequest.Create("https://appserver.example/AppServer/Service.asmx"), null, null, SslPolicyErrors.RemoteCertificateChainErrors),
                    callback(WebRequest.Create("https://other.example/"), null, null, SslPolicyErrors.RemoteCertificateChainErrors),
                    callback(WebRequest.Create("https://other.example/"), null, null, SslPolicyErrors.None),
                };
            }
        }
    }
}
