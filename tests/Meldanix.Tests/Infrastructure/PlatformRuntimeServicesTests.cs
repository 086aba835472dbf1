using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text;
using Meldanix.Core;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using Meldanix.PlatformRuntimeServices;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    /// <summary>
    /// The runtime services as the application server's Global.Application_Start sets them up
    /// (PlatformRuntimeServicesFactory with the site Web.config's Meldanix.PlatformRuntimeServices
    /// section), and as Keyset, the form filler, document packets and SMART on FHIR reach them:
    /// Instance.GetServices(session.AsAuthContext()).
    /// </summary>
    public class PlatformRuntimeServicesTests
    {
        /// <summary>What the site's WebConfigConfigurationFactory reads, taken from the site's own Web.config.</summary>
        private sealed class SiteConfiguration : IPlatformRuntimeServicesConfigurationFactory
        {
            public IPlatformRuntimeServicesConfiguration CreateConfiguration()
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "Meldanix.Services", "site", "Web.config")))
                    dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(dir, "Meldanix.Services", "site", "Web.config") };
                return (IPlatformRuntimeServicesConfiguration)ConfigurationManager
                    .OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection(PlatformRuntimeServicesConfigurationSection.SectionName);
            }
        }

        private static Session NewSession(string id)
        {
            return (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { "ds", 1L, id, null }, null);
        }

        [Fact]
        public void ASessionKeepsItsScopedStateUntilItDisconnects()
        {
            var factory = new PlatformRuntimeServicesFactory(new LoggerFactory(), new SiteConfiguration());
            Session session = NewSession("token-1");

            var services = factory.GetServices(session.AsAuthContext());
            services.SessionState("packet").Set("id", Encoding.UTF8.GetBytes("42"));

            // A later call for the same session finds the same services; the scope prefixes the key.
            var again = factory.GetServices(session.AsAuthContext());
            Assert.Same(services, again);
            Assert.Equal("42", Encoding.UTF8.GetString(again.StateStore.GetValue("packet:id")));
            Assert.Null(again.SessionState("other").Get("id"));
            Assert.NotSame(services, factory.GetServices(NewSession("token-2").AsAuthContext()));

            // Session.cleanUpSessionResources raises SessionDisconnected; the factory then drops the services.
            var disconnected = (MulticastDelegate)typeof(Session).GetField("SessionDisconnected", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(session);
            disconnected.DynamicInvoke(session, Activator.CreateInstance(typeof(SessionDisconnectedEventArgs),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { session }, null));
            Assert.NotSame(services, factory.GetServices(session.AsAuthContext()));
        }
    }
}
