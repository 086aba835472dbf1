using System;
using System.Reflection;
using Meldanix.Services;
using Meldanix.Services.Client;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The services client (part 093) in its local mode: ServiceClientFactory hands out the
    /// LocalServiceClient, which finds the application server's Dispatcher by the assembly name
    /// "Meldanix.Services" and dispatches in process.
    /// </summary>
    public class LocalServiceClientTests
    {
        [Fact]
        public void TheLocalClientDispatchesARequestListInProcess()
        {
            // Global's start resolves the parts' assembly names to the one built assembly.
            var resolve = typeof(Global).GetMethod("ResolvePartAssembly", BindingFlags.Static | BindingFlags.NonPublic);
            var handler = (ResolveEventHandler)Delegate.CreateDelegate(typeof(ResolveEventHandler), resolve);
            AppDomain.CurrentDomain.AssemblyResolve += handler;
            try
            {
                IServiceClientInternal client = ServiceClientFactory.GetServiceClient(null, Meldanix.Services.Client.ServiceClientType.Local, null);
                var requests = new RequestList { LanguageCode = "1033", LanguageCodeUI = "1033" };
                requests.Add(new Request { ServiceProvider = "CANVAS", Name = "Diagnostics\\Tracer" });

                ResponseList responses = client.Execute(requests);

                Assert.Equal(1, responses.Count);
                Assert.Contains("Required input parameter 'delay' is missing for: Tracer", responses[0].Error.Message);
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= handler;
            }
        }
    }
}
