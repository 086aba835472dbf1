using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.EpicWorkflowNotifier.Domain;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;

namespace Meldanix.Core.MedicalRecords.EpicWorkflowNotifier.API
{
    /// <summary>
    /// Watches document events and adds a committed document to the configured lifecycle when its
    /// revision, renditions or pages change.
    /// </summary>
    public class EpicChartSearchDocumentListener : IDocumentListener
    {
        /// <summary>
        /// Static and built on first use from the first session's data source name, so every later
        /// session reuses that same data source.
        /// </summary>
        private static ISystemSettingsDataAccess _systemSettingsDataAccess = null;

        public DocumentEventHandler GetDocumentEventHandler()
        {
            return new DocumentEventHandler(DocumentEventHandler);
        }

        /// <summary>
        /// Event handler to listen for document changes
        /// </summary>
        /// <param name="session"></param>
        /// <param name="document"></param>
        /// <param name="eventType"></param>
        /// <param name="flags"></param>
        /// <param name="properties"></param>
        public static void DocumentEventHandler(Session session, Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
        {
            // Any exception, including the one rethrown by OnChange, is written to the error
            // viewer here and never reaches the event source.
            try
            {
                if (eventType == EventManager.DocumentEventType.Modified)
                {
                    // Only committed documents are considered; modifications to documents in any
                    // other status are ignored.
                    if (document.Status == Meldanix.DocumentStatus.Committed)
                        OnChange(session, document, flags, properties);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, true);
            }
        }

        /// <summary>
        /// Method to add the wf item when
        /// First time renditions are committed or there are flags indicating a change 
        /// </summary>
        /// <param name="session"></param>
        /// <param name="document"></param>
        /// <param name="flags"></param>
        /// <param name="properties"></param>
        private static void OnChange(Session session, Document document, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
        {
            // We only want to add the wf item when:
            // 1) First time renditions are committed 
            // 2) New Revision (i.e. In this case, the rendition is just added to an existing document)
            // 3) Pages modified  (Scenario: For scanned charts, when tabs are  moved/deleted/added manually, this event fires. The rendition does not change)
            if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.NewRevision) ||
                FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.NewRendition) ||
                FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.PagesModified))
            {
                // Lazy creation is unsynchronised, so concurrent first events may each build an
                // instance; the last assignment wins.
                if (_systemSettingsDataAccess == null)
                    _systemSettingsDataAccess = new ConfigurationAdapter.SystemSettingsDataAccess(session.DataSourceName);
                try
                {
                    WorkflowNotifier.TryNotifyEpicForDocumentChange(_systemSettingsDataAccess, session, document, document.DocumentTypeGroupID, _lifeCycleProvider, _workflowService);
                }
                catch (InvalidOperationException)
                {
                    // Builds a space-separated list of the set flags for the message, e.g.
                    // "NewRendition PagesModified ".
                    string eventDetails = string.Empty;
                    if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.NewRendition))
                        eventDetails += "NewRendition ";
                    if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.NewRevision))
                        eventDetails += "NewRevision ";
                    if (FlagUtility.IsFlagSet(flags, EventManager.DocumentEventFlags.PagesModified))
                        eventDetails += "PagesModified ";

                    ErrorViewerWriter.WriteMessage(
                        "Document ID {0} was not added to Lifecycle ID {1} for Document Event(s) {2}" +
                        "because the document doesn't exist or the lifecycle is disabled.",
                        document.ID, _systemSettingsDataAccess.GetBinaryChangeMonitorLifeCycle(), eventDetails);
                    // Rethrown after logging so the outer handler also records it.
                    throw;
                }
            }
        }

        /// <summary>
        /// Resolved once when the type is initialised; a missing registration makes
        /// GetRequiredService throw at that point.
        /// </summary>
        private static ILifeCycleProvider _lifeCycleProvider = Common.Core.ServiceProvider.GetRequiredService<ILifeCycleProvider>();

        private static Meldanix.Workflow.Services.IWorkflowService _workflowService = Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IWorkflowService>();
    }
}
