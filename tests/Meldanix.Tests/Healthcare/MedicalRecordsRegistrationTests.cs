/*
 * Resolves the listeners each registrar names by a "class, assembly" string through the core's
 * registration code, creates each one and checks it hands out its event handler. It also checks
 * the scheduler's meta lookup for medical records task types. Scan builds one registrar by
 * reflection, runs the internal AssemblyRegistration over it and returns a function that calls the
 * registrar's non-public GetType(string). Create turns a name into a listener instance, and fails
 * with that name when the scan did not resolve it.
 */
using System;
using System.Reflection;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core;
using Meldanix.Core.Registration;
using Meldanix.Core.Scheduler.Meta;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// How the program starts the medical records, ROI, IHE, FHIR and Epic listeners and the medical
    /// records scheduled tasks: RegistrationManager's registrars name the listeners by "class,
    /// assembly" strings that its assembly scan resolves; the scheduler finds a task's runner by
    /// its task type.
    /// </summary>
    public class MedicalRecordsRegistrationTests
    {
        /// <summary>
        /// The assembly that holds RegistrationManager. Every internal registration type here is
        /// loaded from it.
        /// </summary>
        private static readonly Assembly Core = typeof(RegistrationManager).Assembly;

        /// <summary>The program's assembly scan with one registrar, then that registrar's lookup of a name.</summary>
        private static Func<string, Type> Scan(string registrarName)
        {
            // Passing true to CreateInstance allows a non-public parameterless constructor.
            object registrar = Activator.CreateInstance(Core.GetType(registrarName, true), true);
            // The AssemblyRegistration instance is discarded. The lookups below depend on what
            // constructing it leaves in the registrar.
            Activator.CreateInstance(Core.GetType("Meldanix.Core.Registration.AssemblyRegistration", true),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new[] { (ITypeIdentifier)registrar } }, null);
            // Looking the method up with a single string parameter on the Registrar type selects
            // GetType(string), not the parameterless object.GetType().
            MethodInfo getType = Core.GetType("Meldanix.Core.Registration.Registrar")
                .GetMethod("GetType", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
            return name => (Type)getType.Invoke(registrar, new object[] { name });
        }

        private static object Create(Func<string, Type> registrar, string listener)
        {
            Type type = registrar(listener);
            // The message carries the listener string, so a failed lookup shows which name was not
            // resolved.
            Assert.True(type != null, listener + " is not found by the scan");
            // As with the registrar, true permits a non-public parameterless constructor.
            return Activator.CreateInstance(type, true);
        }

        [Fact]
        public void TheMedicalRecordsRoiIheFhirAndEpicListenersAreFoundAndHandTheirHandlers()
        {
            // The document registrar must resolve all five names below, each written as the full
            // class name, a comma, then the assembly name.
            var documents = Scan("Meldanix.Core.Registration.DocumentEventListenerRegistrar");
            foreach (string listener in new[]
            {
                "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords",
                "Meldanix.Core.MedicalRecords.ROI.DocumentListener, Meldanix.Core.MedicalRecords",
                "Meldanix.Core.MedicalRecords.IHE.XDSDocumentListener, Meldanix.Core.MedicalRecords",
                "Meldanix.Core.FHIR.Binary.DocumentListener, Meldanix.Core.FHIR",
                "Meldanix.Core.MedicalRecords.EpicWorkflowNotifier.API.EpicChartSearchDocumentListener, Meldanix.Core.MedicalRecords",
            })
            {
                // What DocumentEventListenerRegistrar hands to the event manager.
                Assert.NotNull(((IDocumentListener)Create(documents, listener)).GetDocumentEventHandler());
            }

            // The admin and report capture registrars are scanned separately, each resolving its
            // one listener name.
            var admin = Scan("Meldanix.Core.Registration.AdminEventListenerRegistrar");
            Assert.NotNull(((IAdminListener)Create(admin, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords"))
                .GetAdminEventHandler());

            var reportCapture = Scan("Meldanix.Core.Registration.ReportCaptureEventListenerRegistrar");
            Assert.NotNull(((IReportCaptureListener)Create(reportCapture, "Meldanix.Core.MedicalRecords.ROI.ReportCaptureListener, Meldanix.Core.MedicalRecords"))
                .GetReportCaptureEventHandler());
        }

        /// <summary>
        /// Each case pairs a task type with the full name of the meta class the scheduler must
        /// return for it.
        /// </summary>
        [Theory]
        [InlineData(SchedulerTaskType.MirorioExtDFCYTask, "Meldanix.Core.MedicalRecords.Scheduler.MirorioExtDfcyTaskMeta")]
        [InlineData(SchedulerTaskType.BulkDocumentAttachment, "Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.BulkDocumentAttachmentTaskMeta")]
        [InlineData(SchedulerTaskType.RelevantDateTask, "Meldanix.Core.MedicalRecords.Scheduler.RelevantDate.RelevantDateTaskMeta")]
        [InlineData(SchedulerTaskType.HDIPOrphanedDocumentProcessor, "Meldanix.Core.MedicalRecords.Scheduler.OrphanedDocumentsProcessor.OrphanedDocumentsProcessorTaskMeta")]
        [InlineData(SchedulerTaskType.AssigningAuthorityInitializerTask, "Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer.AssigningAuthorityInitializerTaskMeta")]
        [InlineData(SchedulerTaskType.RelativityOne, "Meldanix.Core.MedicalRecords.ROI.Scheduler.ROIGeneratePacketTaskMeta")]
        public void TheSchedulerFindsTheMedicalRecordsTaskByItsTaskType(SchedulerTaskType taskType, string meta)
        {
            // The ?. makes a missing meta give null, so a failure shows the expected type name
            // against null rather than a NullReferenceException.
            Assert.Equal(meta, SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(taskType)?.GetType().FullName);
        }
    }
}
