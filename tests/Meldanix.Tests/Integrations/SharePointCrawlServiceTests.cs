using System;
using System.IO;
using System.ServiceModel;
using System.Xml.Linq;
using SPSearch;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// The SharePoint crawl service as the application server's site hosts it (SearchService.svc,
    /// with the site Web.config's service entry and search adapter settings), called through its
    /// contract as the crawler calls it.
    /// </summary>
    public class SharePointCrawlServiceTests
    {
        [Fact]
        public void TheCrawlServiceAnswersAFolderLookupOfADomainUserOnly()
        {
            // The test's own configuration (its binding redirects) with the site's sections, search
            // adapter settings and service model.
            XElement site = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "..", "..", "..", "..", "..", "Meldanix.Services", "site", "Web.config")).Root;
            XDocument xml = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            XElement sections = xml.Root.Element("configSections");
            if (sections == null)
                xml.Root.AddFirst(sections = new XElement("configSections"));
            sections.Add(site.Element("configSections").Elements());
            xml.Root.Add(site.Element("Meldanix.Applications.Sharepoint.SearchAdapter"), site.Element("system.serviceModel"));
            string config = Path.Combine(Path.GetTempPath(), "crawl-" + Guid.NewGuid().ToString("N") + ".config");
            xml.Save(config);
            AppDomain domain = AppDomain.CreateDomain("crawl", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                var host = (Host)domain.CreateInstanceAndUnwrap(typeof(Host).Assembly.FullName, typeof(Host).FullName);
                var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                probe.Start();
                int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                string address = "http://127.0.0.1:" + port + "/SearchService.svc";
                Assert.Throws<InvalidOperationException>(() => host.GetFolderThroughTheService(address, 7, "crawler"));
                Assert.Equal(7, host.GetFolderThroughTheService(address, 7, @"DOMAIN\crawler"));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        /// <summary>Runs inside the site's configuration.</summary>
        public class Host : MarshalByRefObject
        {
            public int GetFolderThroughTheService(string address, int folderId, string userName)
            {
                var host = new ServiceHost(typeof(SearchService), new Uri(address));
                host.Open();
                try
                {
                    var factory = new ChannelFactory<ISearchService>(new BasicHttpBinding(), address);
                    Folder folder = factory.CreateChannel().GetFolder(folderId, userName);
                    factory.Close();
                    return folder.FolderId;
                }
                catch (FaultException e)
                {
                    // A fault does not cross to the calling domain; its message does.
                    throw new InvalidOperationException(e.Message);
                }
                finally
                {
                    host.Close();
                }
            }
        }
    }
}
