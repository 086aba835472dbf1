using System;
using System.Reflection;
using Meldanix.Core;
using Meldanix.Core.Registration;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    /// <summary>
    /// The event relay's document listeners (part 125) as RegistrationManager starts them: the
    /// document listener registrar names them by "class, assembly" strings (ProductType.Synch twice,
    /// EISObserver) that its assembly scan resolves, then creates each and hands its handler to the
    /// event manager.
    /// </summary>
    public class EventRelayListenerTests
    {
        [Fact]
        public void TheEventRelayListenersAreFoundByTheProgramsScanAndHandTheirHandlers()
        {
            Assembly core = typeof(RegistrationManager).Assembly;
            object registrar = Activator.CreateInstance(core.GetType("Meldanix.Core.Registration.DocumentEventListenerRegistrar", true), true);
            Activator.CreateInstance(core.GetType("Meldanix.Core.Registration.AssemblyRegistration", true),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new[] { (ITypeIdentifier)registrar } }, null);
            MethodInfo getType = core.GetType("Meldanix.Core.Registration.Registrar")
                .GetMethod("GetType", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);

            foreach (string listener in new[]
            {
                "Meldanix.Core.ExternalListener.ExternalDocumentListener, Meldanix.Core.ERS",
                "Meldanix.Core.ExternalListener.MeditechExternalDocumentListener, Meldanix.Core.ERS",
                "Meldanix.Core.ExternalListener.EISListener, Meldanix.Core.ERS",
            })
            {
                var type = (Type)getType.Invoke(registrar, new object[] { listener });
                Assert.True(type != null, listener + " is not found by the scan");
                // EventListenerRegistrar.doRegisterListeners: the parameterless constructor, then the handler.
                var created = (IDocumentListener)Activator.CreateInstance(type);
                Assert.NotNull(created.GetDocumentEventHandler());
            }
        }
    }
}
