using System;
using System.Collections;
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
    }
}
