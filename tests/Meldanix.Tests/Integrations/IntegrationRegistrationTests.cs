using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core;
using Meldanix.Core.Registration;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core.Scheduler.Meta;
using Meldanix.Integrations.EISWorkflowMessaging.Scheduler;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// How the program starts the integration parts' listeners, registrar and scheduled tasks:
    /// RegistrationManager's registrars name them by "class, assembly" strings that its assembly
    /// scan resolves, and the scheduler finds a task's runner by its task type.
    /// </summary>
    public class IntegrationRegistrationTests
    {
        private static readonly Assembly Core = typeof(RegistrationManager).Assembly;

        /// <summary>
        /// The program's assembly scan (AssemblyRegistration, as RegistrationManager starts it),
        /// with the one registrar; then the registrar's lookup of a "class, assembly" name.
        /// </summary>
        private static Func<string, Type> Scan(string registrarName)
        {
            object registrar = Activator.CreateInstance(Core.GetType(registrarName, true), true);
            Activator.CreateInstance(Core.GetType("Meldanix.Core.Registration.AssemblyRegistration", true),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new[] { (ITypeIdentifier)registrar } }, null);
            MethodInfo getType = Core.GetType("Meldanix.Core.Registration.Registrar")
                .GetMethod("GetType", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
            return name => (Type)getType.Invoke(registrar, new object[] { name });
        }

        [Fact]
        public void TheDocumentListenersOfGisTpeAndSharePointAndTheEisMessageItemRegistrarAreFoundAndCreated()
        {
            var listeners = Scan("Meldanix.Core.Registration.DocumentEventListenerRegistrar");
            foreach (string listener in new[]
            {
                "Meldanix.Integrations.GIS.GeoLocationDocumentListener, Meldanix.Integrations.GIS",
                "Meldanix.Integrations.TPE.EventListener, Meldanix.Integrations.TPE",
                "Meldanix.Applications.Sharepoint.SearchAdapter.DocumentListener, Meldanix.Applications.Sharepoint.SearchAdapter",
            })
            {
                Type type = listeners(listener);
                Assert.True(type != null, listener + " is not found by the scan");
                // What DocumentEventListenerRegistrar hands to the event manager.
                var created = (IDocumentListener)Activator.CreateInstance(type);
                Assert.NotNull(created.GetDocumentEventHandler());
            }

            var integrations = Scan("Meldanix.Core.Registration.IntegrationServicesRegistrar");
            Type registrar = integrations("Meldanix.Integrations.EISWorkflowMessaging.MessageItemRegistrar, Meldanix.Integrations.EISWorkflowMessaging");
            Assert.NotNull(registrar);
            Assert.IsAssignableFrom<IIntegrationRegistrar>(Activator.CreateInstance(registrar));
        }

        [Fact]
        public void TheTasksTheEisMessageItemRegistrarCreatesAreRunByTheEisMaintenanceTasks()
        {
            // MessageItemRegistrar stores its archive and cleanup tasks with these task types; the
            // scheduler looks up the task's runner by the stored type.
            Assert.IsType<MaintenanceTaskMetaArchiver>(
                SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(SchedulerTaskType.EISMessageItemArchiveTask));
            Assert.IsType<MaintenanceTaskMetaCleaner>(
                SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(SchedulerTaskType.EISMessageItemCleanUpTask));
        }

        [Fact]
        public void TheEisMessagingReportAddInRegistersItsMessageItemEngines()
        {
            // QueryEngineManager's static scan of the program's assembly for report add-ins finds
            // EIS messaging's AddIn; the reports list its engines by catalog.
            var getAll = typeof(QueryEngineManager).GetMethod("GetAllByCatalog", BindingFlags.Static | BindingFlags.NonPublic);
            var engines = ((IEnumerable<QueryEngine>)getAll.Invoke(null, new object[] { QueryEngineCatalog.EisCatalog }))
                .Select(e => e.GetType().Name).ToList();
            Assert.Contains("EisActiveMsgItemsQueryEngine", engines);
            Assert.Contains("EisCompletedMsgItemsQueryEngine", engines);
            Assert.Contains("EisMsgItemArchiveTimestampQueryEngine", engines);
        }
    }
}
