using System;
using System.Reflection;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core;
using Meldanix.Core.DocumentPackets.Scheduler;
using Meldanix.Core.Registration;
using Meldanix.Core.Scheduler.Meta;
using Xunit;

namespace Meldanix.Tests.Capture
{
    /// <summary>
    /// How the program starts the capture parts' listeners and scheduled task: RegistrationManager's
    /// document listener registrar names them by "class, assembly" strings that its assembly scan
    /// resolves, and the scheduler finds a task's runner by its task type.
    /// </summary>
    public class CaptureRegistrationTests
    {
        [Fact]
        public void TheFullTextAndDocumentPacketListenersAreFoundByTheProgramsScanAndCreated()
        {
            Assembly core = typeof(RegistrationManager).Assembly;
            object registrar = Activator.CreateInstance(core.GetType("Meldanix.Core.Registration.DocumentEventListenerRegistrar", true), true);
            // The scan RegistrationManager.Initialize runs over the registrars it has added.
            Activator.CreateInstance(core.GetType("Meldanix.Core.Registration.AssemblyRegistration", true),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new[] { (ITypeIdentifier)registrar } }, null);
            MethodInfo getType = core.GetType("Meldanix.Core.Registration.Registrar")
                .GetMethod("GetType", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);

            foreach (string listener in new[]
            {
                "Meldanix.FullText.Listener, Meldanix.FullText",
                "Meldanix.Core.DocumentPackets.DocumentListener, Meldanix.Core.DocumentPacket",
            })
            {
                var type = (Type)getType.Invoke(registrar, new object[] { listener });
                Assert.True(type != null, listener + " is not found by the scan");
                // What the registrar hands to the event manager for each licensed data source.
                var created = (IDocumentListener)Activator.CreateInstance(type);
                Assert.NotNull(created.GetDocumentEventHandler());
            }
        }

        [Fact]
        public void TheSchedulerRunsTheDocumentPacketsTaskThroughItsMeta()
        {
            var meta = SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(SchedulerTaskType.DocumentPacketsTask);
            Assert.IsType<DocumentPacketsTaskMeta>(meta);
            Assert.IsType<DocumentPacketsSchedulable>(meta.FindSchedulableTask(null, 1));
        }
    }
}
