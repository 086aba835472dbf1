/*
 * Holds one static, read-write property for each of several types from other namespaces; each
 * keeps its type's default value until code in this assembly assigns it.
 */
namespace OnBase.Listeners
{
    /// <summary>
    /// Every member is static, so one assigned value is shared by all code in the assembly for the
    /// life of the process rather than held per instance.
    /// </summary>
    public class ProjectReferences
    {
        /// <summary>
        /// The global:: prefix makes each type name resolve from the root namespace, so a
        /// same-named namespace nested under OnBase.Listeners cannot capture it.
        /// </summary>
        internal static global::PRExternalService.ProjectResult MeldanixApplicationsPlanReviewServices { get; set; }
        internal static global::SPSearch.DataAccess MeldanixApplicationsSharepointSearchAdapter { get; set; }
        internal static global::Meldanix.Canvas.Foundation.Services.CanvasFoundationProvider MeldanixCanvasFoundationServices { get; set; }
        internal static global::Meldanix.Core.CacheMap MeldanixCore { get; set; }
        internal static global::Meldanix.Core.Applications.AgendaMinutes.PublicMeetingDocument MeldanixCoreApplications { get; set; }
        internal static global::Meldanix.Core.DocumentPackets.DocPacket MeldanixCoreDocumentPacket { get; set; }
        internal static global::Meldanix.Core.ERS.Poller MeldanixCoreERS { get; set; }
        internal static global::Meldanix.Core.FHIR.DataSourceProvider MeldanixCoreFHIR { get; set; }
        internal static global::Meldanix.Core.MedicalRecords.Chart MeldanixCoreMedicalRecords { get; set; }
        internal static global::Meldanix.Core.Mobile.MobilePageProperties MeldanixCoreMobile { get; set; }
        internal static global::Meldanix.FullText.FullTextModule MeldanixFullText { get; set; }
        internal static global::Meldanix.Integrations.GIS.StandardGISConfigLogItem MeldanixIntegrationsGIS { get; set; }
        internal static global::Meldanix.Integrations.TPE.Client MeldanixIntegrationsTPE { get; set; }
        internal static global::Meldanix.Workflow.Core.Module MeldanixWorkflowCore { get; set; }
        /// <summary>
        /// This qualified name refers to a different ProjectReferences class from the one declaring
        /// the property, despite the shared simple name.
        /// </summary>
        internal static global::Meldanix.Workflow.Cca.Api.ProjectReferences MeldanixWorkflowCcaApi { get; set; }
    }
}
