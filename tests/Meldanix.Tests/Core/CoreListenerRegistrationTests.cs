using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Meldanix.Core;
using Meldanix.Core.Registration;
using Xunit;

namespace Meldanix.Tests.Core
{
    /// <summary>
    /// The core's own document and admin listeners as the program starts them: SessionDataAccess.GetSession
    /// asks ListenerResolverFactory for the resolver and runs its Initialize (RegistrationManager adds its
    /// registrars and scans the assemblies once); Register then has each registrar create the listener
    /// it names by "class, assembly" and hand its handler to the event manager.
    /// </summary>
    public class CoreListenerRegistrationTests
    {
        private static readonly Assembly Core = typeof(RegistrationManager).Assembly;
        private static readonly Type Registration = Core.GetType("Meldanix.Core.Registration.AssemblyRegistration", true);
        private static readonly string CacheFile = (string)Registration.GetField("_file", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        [Theory]
        [InlineData("DocumentEventListenerRegistrar", "Meldanix.Integrations.Meditech.DocumentListener, Meldanix.Core")]
        [InlineData("DocumentEventListenerRegistrar", "Meldanix.Core.ExternalListener.FileNetDocumentListener, Meldanix.Core")]
        [InlineData("DocumentEventListenerRegistrar", "Meldanix.Core.Collaboration.KnowledgeTransfer.DocumentListener, Meldanix.Core")]
        [InlineData("DocumentEventListenerRegistrar", "Meldanix.Core.Disconnected.OfflineDocumentListener, Meldanix.Core")]
        [InlineData("DocumentEventListenerRegistrar", "Meldanix.Core.SynchListener.SynchDocumentListener, Meldanix.Core")]
        [InlineData("DocumentEventListenerRegistrar", "Meldanix.Core.Gateway.GatewayListener, Meldanix.Core")]
        [InlineData("DocumentEventListenerRegistrar", "Meldanix.Core.DICOM.VNADocumentListener, Meldanix.Core")]
        [InlineData("DocumentEventListenerRegistrar", "Meldanix.Core.Routing.DocumentListener, Meldanix.Core")]
        [InlineData("DocumentEventListenerRegistrar", "Meldanix.Core.Media.Twistage.TwistageDocumentListener, Meldanix.Core")]
        [InlineData("AdminEventListenerRegistrar", "Meldanix.Core.Collaboration.KnowledgeTransfer.AdminListener, Meldanix.Core")]
        public void TheResolverTheSessionStartsFindsTheCoresListenerAndItHandsItsHandler(string registrarName, string listener)
        {
            // A first start: the other tests' scans, each with one registrar, leave their own cache.
            File.Delete(CacheFile);
            ListenerResolverFactory.GetResolver().Initialize();

            // The registrar RegistrationManager.Initialize added, and its lookup of the name after the scan.
            var registrars = ((IEnumerable)typeof(RegistrationManager)
                .GetField("_datasources", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Cast<object>();
            object registrar = registrars.Single(r => r.GetType().Name == registrarName);
            var type = (Type)Core.GetType("Meldanix.Core.Registration.Registrar")
                .GetMethod("GetType", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null)
                .Invoke(registrar, new object[] { listener });
            Assert.True(type != null, listener + " is not found by the scan");

            // EventListenerRegistrar.doRegisterListeners: the parameterless constructor, then the handler.
            object created = Activator.CreateInstance(type);
            Delegate handler = created is IAdminListener admin
                ? (Delegate)admin.GetAdminEventHandler()
                : ((IDocumentListener)created).GetDocumentEventHandler();
            Assert.NotNull(handler);
        }

        [Fact]
        public void ALaterStartTakesTheScanFromTheCacheTheFirstStartWrote()
        {
            // AssemblyRegistration keeps the scan in a cache file; every start after the first reads
            // the registrars' types from it instead of scanning the assemblies again.
            const string listener = "Meldanix.Integrations.Meditech.DocumentListener, Meldanix.Core";
            MethodInfo getType = Core.GetType("Meldanix.Core.Registration.Registrar")
                .GetMethod("GetType", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
            Func<Type> start = () =>
            {
                object registrar = Activator.CreateInstance(Core.GetType("Meldanix.Core.Registration.DocumentEventListenerRegistrar", true), true);
                Activator.CreateInstance(Registration, BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new object[] { new[] { (ITypeIdentifier)registrar } }, null);
                return (Type)getType.Invoke(registrar, new object[] { listener });
            };

            File.Delete(CacheFile);
            Assert.NotNull(start());
            Assert.True(File.Exists(CacheFile));
            DateTime written = File.GetLastWriteTimeUtc(CacheFile);

            Assert.Equal(typeof(IDocumentListener), start()?.GetInterface(nameof(IDocumentListener)));
            Assert.Equal(written, File.GetLastWriteTimeUtc(CacheFile));
        }

        [Fact]
        public void AListenerNamedForSeveralProductsGetsOneHandlerPerDataSource()
        {
            // DocumentEventListenerRegistrar names the Meditech listener for three products, so with all
            // three licensed Register creates it three times and hands each handler to the data
            // source's event manager; an archive must still reach it once.
            object registrar = Activator.CreateInstance(Core.GetType("Meldanix.Core.Registration.DocumentEventListenerRegistrar", true), true);
            MethodInfo register = registrar.GetType().GetMethod("RegisterEventListener", BindingFlags.Instance | BindingFlags.NonPublic);
            Type listener = Core.GetType("Meldanix.Integrations.Meditech.DocumentListener", true);
            string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            foreach (string dataSource in new[] { first, first, first, second })
            {
                register.Invoke(registrar, new[] { dataSource, Activator.CreateInstance(listener) });
            }

            Func<string, Delegate[]> handlers = dataSource =>
            {
                object manager = typeof(EventManager).GetMethod("getDataSourceEventManager", BindingFlags.Static | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { dataSource });
                var handler = (Delegate)typeof(EventManager).GetField("_documentEvent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
                return handler.GetInvocationList();
            };
            Assert.Equal("OnDocumentEvent", Assert.Single(handlers(first)).Method.Name);
            Assert.Single(handlers(second));
        }
    }
}
