/*
 * Declares which document listener type each product uses and attaches a listener's document event
 * handler for a data source. The constructor calls AddListener once for each product and type
 * pair, passing a flag and a "type, assembly" string, so every pair reaches the base class as soon
 * as the object is made. RegisterEventListener overrides the base hook and adds the handler
 * returned by GetDocumentEventHandler to EventManager under the given data source name. Listener
 * types are named here only by strings, so the compiler never checks them.
 */
using Meldanix;
using Meldanix.Core;
using Meldanix.Core.DocumentPackets;
using Meldanix.Core.ExternalListener;
using Meldanix.Core.MedicalRecords.IHE;
using Meldanix.Diagnostics;
using Meldanix.Services;
using System;

namespace Meldanix.Core.Registration
{
    /// <summary>
    /// Class for registering Document Event Listeners.
    /// </summary>
    internal class DocumentEventListenerRegistrar : EventListenerRegistrar<IDocumentListener>
    {
        /// <summary>
        /// A fixed label that does not change with which listeners, or how many, were added.
        /// </summary>
        internal override string Name { get { return "Document Listeners"; } }

        /// <summary>
        /// Constructor.  The AddListener parameters are: 
        ///     1) The OnBase product we want to associate 
        ///     2) (Optional) Whether or not this listener infrastructure needs to be initialized.  This will almost always be 'False'.
        ///     3) The fully qualified name of the listener followed by a comma followed by the assembly name.
        /// </summary>
        public DocumentEventListenerRegistrar()
        {
            //ProductId, suppressInfrastructureInitialize, TypeString
            AddListener(ProductType.MeditechDataConnector, /*suppressInfrastructureInitialize*/false, "Meldanix.Integrations.Meditech.DocumentListener, Meldanix.Core");
            // The same listener type may serve several products. Each entry pairs one product with
            // one type string of the form "type, assembly".
            AddListener(ProductType.MeditechProductionVDI, /*suppressInfrastructureInitialize*/false, "Meldanix.Integrations.Meditech.DocumentListener, Meldanix.Core");
            // Entries that repeat a type string differ only in product. Because these are plain
            // strings, a misspelled type or assembly name still compiles and shows up only when
            // the string is used.
            AddListener(ProductType.MeditechPatientKnowledgeGateway, /*suppressInfrastructureInitialize*/false, "Meldanix.Integrations.Meditech.DocumentListener, Meldanix.Core");
            // This line starts a run of ten products, through WorkView, that share the
            // Workflow.Core listener. EntityEventListenerRegistrar lists the same ten products for
            // its entity listener.
            AddListener(ProductType.RecordsManagement, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core");
            AddListener(ProductType.ProcessMonitor, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core");
            AddListener(ProductType.Invoice, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core");
            AddListener(ProductType.BOConsole, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core");
            AddListener(ProductType.BusinessProcessAdmin, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core");
            AddListener(ProductType.BusinessProcessBatch, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core");
            AddListener(ProductType.BusinessProcessClient, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core");
            AddListener(ProductType.WorkFlowPlugin, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core");
            AddListener(ProductType.ConfigWizard, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core");
            AddListener(ProductType.WorkView, /*suppressInfrastructureInitialize*/false, "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core");
            // Eleven products, through CDWListenerNurs, share this MedicalRecords listener type.
            AddListener(ProductType.GenARDoc, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.UnifiedCharting, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.HelpFramework, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.CareDelivery, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.CaseMgt, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.ChartFolder, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.AT20Mgt, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.SignatureProviderService, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.HL7DataConnector, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.CDWListenerDiag, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.CDWListenerNurs, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords");
            // The type name differs from the one above only by the ROI namespace segment. The full
            // name before the comma is what tells the two types apart, since both sit in the same
            // assembly.
            AddListener(ProductType.ReleaseOfInformation, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.ROI.DocumentListener, Meldanix.Core.MedicalRecords");
            // The using directives at the top have no effect on these strings, so each type must
            // be written with its full namespace even where that namespace is imported.
            AddListener(ProductType.FileNet, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.ExternalListener.FileNetDocumentListener, Meldanix.Core");
            // Split at the first comma, as ParseClassString does, this gives type
            // "Meldanix.Applications.Sharepoint.SearchAdapter.DocumentListener" and, after
            // trimming, assembly "Meldanix.Applications.Sharepoint.SearchAdapter".
            AddListener(ProductType.Sharepoint, /*suppressInfrastructureInitialize*/false, "Meldanix.Applications.Sharepoint.SearchAdapter.DocumentListener, Meldanix.Applications.Sharepoint.SearchAdapter");

            AddListener(ProductType.KnowledgeTransfer, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.Collaboration.KnowledgeTransfer.DocumentListener, Meldanix.Core");
            
            //Any product type that uses the followign listeners must be in the safe products defined in OfflineDocumentListener.cs.GetShouldRunHandler
            AddListener(ProductType.MetaIndex, /*suppressInfrastructureInitialize*/true, "Meldanix.Core.Disconnected.OfflineDocumentListener, Meldanix.Core");
            // This entry and the four around it pass true for the flag, unlike most entries in
            // this constructor. DatabaseProviderService reuses the offline listener type given to
            // MetaIndex.
            AddListener(ProductType.DatabaseProviderService, /*suppressInfrastructureInitialize*/true, "Meldanix.Core.Disconnected.OfflineDocumentListener, Meldanix.Core");
            // Both Synch listener types are named in the Meldanix.Core.ERS assembly, while their
            // namespace begins Meldanix.Core.ExternalListener. The assembly name and the namespace
            // are separate parts of the string.
            AddListener(ProductType.Synch, /*suppressInfrastructureInitialize*/true, "Meldanix.Core.ExternalListener.ExternalDocumentListener, Meldanix.Core.ERS");
            // Synch is registered twice on purpose, with two different listener types.
            AddListener(ProductType.Synch, /*suppressInfrastructureInitialize*/true, "Meldanix.Core.ExternalListener.MeditechExternalDocumentListener, Meldanix.Core.ERS");
            // DataConnector gets a SynchListener type, not the ExternalListener types used for
            // Synch itself.
            AddListener(ProductType.DataConnector, /*suppressInfrastructureInitialize*/true, "Meldanix.Core.SynchListener.SynchDocumentListener, Meldanix.Core");

            //EventListener Registrations
            AddListener(ProductType.TPE, /*suppressInfrastructureInitialize*/false, "Meldanix.Integrations.TPE.EventListener, Meldanix.Integrations.TPE");
            AddListener(ProductType.EISObserver, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.ExternalListener.EISListener, Meldanix.Core.ERS");
            AddListener(ProductType.SignalRDocumentListener, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.Gateway.GatewayListener, Meldanix.Core");
            // This entry passes true, as do ReviewPublication, GeoLocationDataConnector and Canvas
            // below. The other entries in this group pass false.
            AddListener(ProductType.PlanReviewBusinessRulesEngine, /*suppressInfrastructureInitialize*/true, "Meldanix.Applications.PlanReview.Services.PlanReviewDocumentListener, Meldanix.Applications.PlanReview.Services");
            // The assembly part is Meldanix.Core.DocumentPacket, singular, while the namespace is
            // Meldanix.Core.DocumentPackets. The two parts are spelled independently of each
            // other.
            AddListener(ProductType.DocumentPacketing, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.DocumentPackets.DocumentListener, Meldanix.Core.DocumentPacket");
            AddListener(ProductType.DICOMConnector, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.DICOM.VNADocumentListener, Meldanix.Core");
            // This product and the diagnostic variant on the next line share one XDS listener
            // type.
            AddListener(ProductType.XDSDocumentListener, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.IHE.XDSDocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.XDSDocumentListener_Diag, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.IHE.XDSDocumentListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.FHIRDataConnector, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.FHIR.Binary.DocumentListener, Meldanix.Core.FHIR");
            AddListener(ProductType.ReviewPublication, /*suppressInfrastructureInitialize*/ true, "Meldanix.Core.Applications.AgendaMinutes.AgendaMinutesDocumentListener, Meldanix.Core.Applications");
            AddListener(ProductType.GeoLocationDataConnector, /*suppressInfrastructureInitialize*/ true, "Meldanix.Integrations.GIS.GeoLocationDocumentListener, Meldanix.Integrations.GIS");
            AddListener(ProductType.Canvas, /*suppressInfrastructureInitialize*/ true, "Meldanix.Canvas.Foundation.Services.RenditionCacheDocumentListener, Meldanix.Canvas.Foundation.Services");
            AddListener(ProductType.RBD, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.Routing.DocumentListener, Meldanix.Core");
            AddListener(ProductType.FullText, /*suppressInfrastructureInitialize*/false, "Meldanix.FullText.Listener, Meldanix.FullText");
            AddListener(ProductType.Twistage, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.Media.Twistage.TwistageDocumentListener, Meldanix.Core");

            //New Healthcare
            AddListener(ProductType.WorkflowNotifierEpic, /*suppressInfrastructureInitialize*/false, "Meldanix.Core.MedicalRecords.EpicWorkflowNotifier.API.EpicChartSearchDocumentListener, Meldanix.Core.MedicalRecords");
        }

        /// <summary>
        /// Each call asks the listener for a handler and passes it, with the data source name, to
        /// EventManager.AddEventHandler. This method does no filtering of its own.
        /// </summary>
        protected override void RegisterEventListener(String dataSource, IDocumentListener listener)
        {
            // Document listeners go to the DocServices event manager, while entity and
            // download-job listeners use the BusinessProcess one.
            EventManager.AddEventHandler(dataSource, listener.GetDocumentEventHandler());
        }
    }
}
