using System;
using System.Reflection;
using Meldanix.Public;
using Meldanix.Services;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// Meldanix.Public.Factory, which the web tier's Accessor and login create their requests
    /// with, in a process whose start resolves the parts' assembly names to the one built
    /// assembly (Global's resolver), as the local service client runs.
    /// </summary>
    public class PublicFactoryTests
    {
        [Fact]
        public void TheTypesAndServicesFactoriesBothAnswerInTheOneAssembly()
        {
            AppDomain domain = AppDomain.CreateDomain("factory", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile });
            try
            {
                var probe = (Probe)domain.CreateInstanceAndUnwrap(typeof(Probe).Assembly.FullName, typeof(Probe).FullName);
                Assert.Equal("Meldanix.Types.Request LocalServiceClient", probe.Create());
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>Runs in its own domain, so the factories load there for the first time.</summary>
        public class Probe : MarshalByRefObject
        {
            public string Create()
            {
                var resolve = typeof(Global).GetMethod("ResolvePartAssembly", BindingFlags.Static | BindingFlags.NonPublic);
                AppDomain.CurrentDomain.AssemblyResolve += (ResolveEventHandler)Delegate.CreateDelegate(typeof(ResolveEventHandler), resolve);
                object request = Meldanix.Public.Factory.CreateObject(typeof(IRequest));
                object client = Meldanix.Public.Factory.CreateObject(typeof(Meldanix.Public.Services.ILocalServiceClient));
                return request.GetType().FullName + " " + client.GetType().Name;
            }
        }
    }
}
