/*
 * Builds a temporary configuration file from the test's own, adding a services section with a pool
 * size of min 0 and max 2 and a dmsdatasource app setting, and runs a Host in a new AppDomain that
 * reads it. In that domain the first Authenticator leaves the static pool set, and its resource
 * manager is then replaced through reflection so that sessions come from StandIn. IsServed calls
 * then show which credentials get a session. The finally block disposes the pool, unloads the
 * domain and deletes the file, in that order, because the pool lives inside that domain.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Meldanix.Applications.Sharepoint.Services;
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// The SharePoint services' authenticator serves callers from a session pool built from the
    /// first caller's credentials (a pool of minimum size 0, its sessions made by a stand-in).
    /// </summary>
    public class SharePointSessionPoolTests
    {
        [Fact]
        public void OnlyTheCredentialsThePoolWasBuiltFromAreServedAPooledSession()
        {
            XDocument xml = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            XElement sections = xml.Root.Element("configSections");
            // The configuration system expects configSections as the first child of the root, so a
            // missing one is added with AddFirst rather than Add.
            if (sections == null)
                xml.Root.AddFirst(sections = new XElement("configSections"));
            sections.Add(new XElement("section", new XAttribute("name", "Meldanix.Applications.Sharepoint.Services"),
                new XAttribute("type", typeof(ConfigurationHandler).AssemblyQualifiedName)));
            xml.Root.Add(new XElement("Meldanix.Applications.Sharepoint.Services",
                    new XElement("PoolSize", new XAttribute("min", "0"), new XAttribute("max", "2"))),
                new XElement("appSettings", new XElement("add", new XAttribute("key", "dmsdatasource"), new XAttribute("value", "OnBaseTests"))));
            string config = Path.Combine(Path.GetTempPath(), "sppool-" + Guid.NewGuid().ToString("N") + ".config");
            xml.Save(config);
            // A domain's configuration file is fixed when the domain is created, so the edited
            // file needs a new domain; the shared base directory lets it load the same assemblies.
            AppDomain domain = AppDomain.CreateDomain("sppool", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            Host host = null;
            try
            {
                host = (Host)domain.CreateInstanceAndUnwrap(typeof(Host).Assembly.FullName, typeof(Host).FullName);
                host.BuildThePool("CRAWLER", "right");
                // The pool was built from CRAWLER, yet crawler with the right password is served
                // while CRAWLER with a wrong one is not: the user name match ignores case, and the
                // password must match.
                Assert.True(host.IsServed("crawler", "right"));
                Assert.False(host.IsServed("OTHER", "wrong"));
                Assert.False(host.IsServed("CRAWLER", "wrong"));
            }
            finally
            {
                // host is null if CreateInstanceAndUnwrap failed; the pool is disposed before the
                // unload because it lives in that domain.
                host?.DisposeThePool();
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        /// <summary>Runs inside the configuration with the pool's settings.</summary>
        public class Host : MarshalByRefObject
        {
            public void BuildThePool(string userName, string password)
            {
                // The new object is dropped; the next line reads the static _pool that this
                // construction leaves set from these credentials.
                new Authenticator(Token(userName, password));
                object pool = typeof(Authenticator).GetField("_pool", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                // Setting _resourceManager on the pool instance makes its later session creation
                // and destruction go through StandIn.
                typeof(Pool<Session>).GetField("_resourceManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pool, new StandIn());
            }

            public void DisposeThePool()
            {
                ((IDisposable)typeof(Authenticator).GetField("_pool", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))?.Dispose();
            }

            public bool IsServed(string userName, string password)
            {
                var authenticator = new Authenticator(Token(userName, password));
                try
                {
                    // Both a null result and an AuthenticationException count as not served.
                    return authenticator.Authenticate() != null;
                }
                catch (Meldanix.Applications.Sharepoint.Services.AuthenticationException)
                {
                    return false;
                }
                finally
                {
                    // Close runs on every path, so each check leaves its authenticator closed
                    // before the next one starts.
                    authenticator.Close();
                }
            }

            private static AuthenticationToken Token(string userName, string password)
            {
                var token = new AuthenticationToken();
                token.AddParameter("username", userName);
                token.AddParameter("password", password);
                return token;
            }

            private sealed class StandIn : PoolResourceManager<Session>
            {
                /// <summary>
                /// Calls Session's non-public constructor with OnBaseTests (the dmsdatasource value
                /// in the configuration), 1L, a new GUID string and null.
                /// </summary>
                public override Session Create() => (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new object[] { "OnBaseTests", 1L, Guid.NewGuid().ToString(), null }, null);

                /// <summary>
                /// Destroy does nothing to a session that leaves the pool.
                /// </summary>
                public override void Destroy(Session pooledObject) { }
            }
        }
    }
}
