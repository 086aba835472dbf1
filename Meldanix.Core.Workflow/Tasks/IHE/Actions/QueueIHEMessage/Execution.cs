using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.License;
using Meldanix.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data;
using Meldanix.Core.Workflow.Tasks.Configuration.IHE.Actions.QueueIHEMessage;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Document = Meldanix.Core.Document;

namespace Meldanix.Core.Workflow.Tasks.IHE.Actions.QueueIHEMessage
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.IHE.Actions.QueueIHEMessage.Configuration;

    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution" /> class.
        /// </summary>
        /// <param name="taskExecutionUtils">The task execution utils.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <summary>
        /// Queues the transaction in the IHE_Pending_Item table.
        /// </summary>
        /// <param name="sessionIn">The session.</param>
        /// <param name="item">The work item.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>ExecutionResult.False if the document could not be queued; otherwise ExecutionResult.True.</returns>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var session = (Session)sessionIn;

            // Quit if neither the "XDS Community" or "XDR Endpoint" types were configured
            bool isXDS = isXDSDocument(configuration);
            // Both flags are read, but XDS wins when both are set, because the XDR branch is an
            // else-if.
            bool isXDR = isXDRDocument(configuration);

            //Check config even if community/endpoint not found
            var dataAccessRoot = new DataAccessRoot(session);
            // The date-time provider is initialized from this data source before any IHE data
            // access below.
            DateTimeProvider.Initialize(new DataSourceDateTime(session.DataSourceName));

            IHEEndPoint endPoint = null;
            // This stays empty when neither flag is set, so the exception at the endpoint check
            // then carries an empty message.
            string errorMessage = string.Empty;

            if (isXDS)
            {
                // get the configuration for XDS Community task
                long communityID = getXDSCommunityID(session, configuration);
                endPoint = IHEEndPoint.GetEndpointByCommunityAndType(dataAccessRoot, communityID, IHEEndPointType.Xds);
                if (endPoint == null)
                {
                    errorMessage = FormattableString.Invariant($"Could not execute Workflow task. Endpoint not found for the configured community: [{communityID}].");
                }
            }
            else if (isXDR)
            {
                // get the configuration for XD* Endpoint Address task
                long endpointID = getXDREndpointID(session, configuration);
                endPoint = IHEEndPoint.GetIHEEndPointByID(dataAccessRoot, endpointID);
                if (endPoint == null)
                {
                    errorMessage = FormattableString.Invariant($"Could not execute Workflow task. Configured endpoint: [{endpointID}] not found.");
                }
            }

            // One check covers three cases: neither type configured, the XDS endpoint missing, and
            // the XDR endpoint missing.
            if (endPoint == null)
            {
                DiagnosticsLogger.WriteErrorMessage(errorMessage);
                throw new TaskTypeConfigurationException(errorMessage);
            }

            //get document info
            var document = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.IDocument>(item);
            long documentID = document.ID;

            //do not insert pending item if the document is not configured for in the community
            var community = IHECommunity.GetCommunityByID(dataAccessRoot, endPoint.CommunityID);

            IHEWriter.WriteInfo($"Begin executing workflow action: {Strings.GetString("STR_WF_QUEUE_IHE_MESSAGE")} for community ID: {community.ID} and document ID: {documentID}.");
            // The document type is checked before any rendition is looked at. An unconfigured type
            // returns False with no pending rows written.
            if (!isIHEDocument(dataAccessRoot, document.DocumentTypeID, community.ID))
            {
                string message = $"Could not execute Workflow action. Document Type: [{document.DocumentType.Name} ({document.DocumentTypeID})] is not configured for use in community [{community.CommunityName} ({community.ID})].";
                IHEWriter.WriteError(message ?? "");
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, message);
                return ExecutionResult.False;
            }

            // Loop through renditions, and insert into table for export
            IEnumerable<Meldanix.Core.Rendition> renditions = document.LatestRevision.Renditions;
            // With no renditions, nothing is queued, no orphan row is removed, and the action
            // still returns True.
            if (renditions.Any())
            {
                // check if any file types were configured
                bool itemFileTypesAreConfigured = false;

                // check if the rendition matches the allowed mime types
                IEnumerable<Core.MedicalRecords.IHE.Interfaces.IMimeType> mimeTypes = IHEMimeType.GetMimeTypesByCommunityID(dataAccessRoot, community.ID);
                // Every matching rendition gets its own pending row, so a document with two
                // allowed file types queues two items.
                foreach (var rend in renditions)
                {
                    //check if rendition mime type is available, if so add
                    if (mimeTypes.Any(m => m.FileTypeID == rend.FileTypeID))
                    {
                        // This rendition has a valid mime type
                        // Insert an IHE Pending Item for the configured community/endpoint
                        var pendingItem = new IHEPendingItem(rend.DocumentID, rend.FileTypeID, rend.RevisionID, EventType.Submit, IHEStatusType.Pending, community.ID, endPoint.ID);
                        IHEPendingItem.InsertPendingItem(dataAccessRoot, pendingItem);

                        // Info Log
                        string message = $"Pending item row for document ID {rend.DocumentID} with revision {rend.RevisionID} and rendition {rend.FileTypeID} was added.";
                        IHEWriter.WriteInfo($"{message}");

                        //Trace Log
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Trace, message);
                        // The flag only records that at least one row was inserted. Rows already
                        // inserted stay in place even if a later step fails.
                        itemFileTypesAreConfigured = true;
                    }
                }

                if (!itemFileTypesAreConfigured)
                {
                    string message = $"Could not execute Workflow action. Document with ID [{document.ID}] did not contain any renditions whose file type was configured in community [{community.CommunityName} ({community.ID})].";
                    IHEWriter.WriteError(message ?? "");
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Error, message);
                    return ExecutionResult.False;
                }

                // Remove orphan/conflict record, if exists
                IHEOrphanItem.DeleteOrphanItem(dataAccessRoot, document.ID, community.ID);
            }

            IHEWriter.WriteInfo($"Completed executing workflow action: {Strings.GetString("STR_WF_QUEUE_IHE_MESSAGE")} for document ID: {documentID}.");

            return ExecutionResult.True;
        }

        /// <summary>
        /// Determines whether the action is configured to be a XDS document
        /// </summary>
        /// <param name="configuration">The action configuration.</param>
        /// <returns>True if the type is configured as XDS</returns>
        private bool isXDSDocument(Configuration configuration)
        {
            bool isXDS = false;
            // A missing key and a stored false both give false.
            if (configuration.TaskConfiguration.TryGetValue("IsXDSDocument", out isXDS))
            {
                if (isXDS)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the action is configured to be a XDR document
        /// </summary>
        /// <param name="configuration">The action configuration.</param>
        /// <returns>True if the type is configured as XDR</returns>
        private bool isXDRDocument(Configuration configuration)
        {
            bool isXDR = false;
            if (configuration.TaskConfiguration.TryGetValue("IsXDRDocument", out isXDR))
            {
                if (isXDR)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Retrieves the community ID configured for a XDS document.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The XDS community ID configured for the task</returns>
        /// <exception cref="TaskTypeConfigurationException">Throws exception if no community currently configured.</exception>
        /// <exception cref="ProductLicenseException">Throws exception if license doesn't exist.</exception>
        private static long getXDSCommunityID(Session session, Configuration configuration)
        {
            ItemID communityID;
            long documentCommunityID = 0;

            // When the key is absent, 0 is returned and the license is not checked.
            if (configuration.TaskConfiguration.TryGetValue("XDSCommunityID", out communityID))
            {
                documentCommunityID = communityID.DatabaseID;

                //confirm the community is valid
                if (documentCommunityID == 0)
                {
                    throw new TaskTypeConfigurationException("No community configured.");
                }

                ProductType irrs = ProductType.xDSRepository;
                //Check if the license still exists
                if (!LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(irrs))
                {
                    throw new ProductLicenseException("Action needs a license for Cross Enterprise Document Sharing XDS Repository.");
                }
            }

            //return the document community ID
            return documentCommunityID;
        }

        /// <summary>
        /// Retrieves the community endpoint ID configured for a XDR document
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The community endpoint ID from the configuration</returns>
        /// <exception cref="TaskTypeConfigurationException">Throws exception if there is no endpoint currently configured.</exception>
        /// <exception cref="ProductLicenseException">Throws exception if license doesn't exist.</exception>
        private static long getXDREndpointID(Session session, Configuration configuration)
        {
            ItemID endpointID;
            long documentEndpointID = 0;      //should only be one XDR endpoint address configured

            // When the key is absent, 0 is returned and the license is not checked.
            if (configuration.TaskConfiguration.TryGetValue("XDREndpointID", out endpointID))
            {
                documentEndpointID = endpointID.DatabaseID;

                //confirm the endpoint is valid
                if (documentEndpointID == 0)
                {
                    throw new TaskTypeConfigurationException("No endpoint address configured.");
                }
                //check if the license still exists
                ProductType irri = ProductType.IrrIntegration;
                // The integration license is checked each time the action runs.
                if (!LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(irri))
                {
                    throw new ProductLicenseException("Action needs a license for Cross Enterprise Document Reliable Interchange.");
                }
            }

            //return the endpoint address ID
            return documentEndpointID;
        }

        /// <summary>
        /// Determines whether the configured document type is configured to be a IHE document
        /// </summary>
        /// <param name="root">The data access root.</param>
        /// <param name="docTypeID">The document type ID.</param>
        /// <param name="communityID">The community ID.</param>
        /// <returns>True if the document type is configured to be a IHE document</returns>
        private static bool isIHEDocument(Core.MedicalRecords.IHE.Data.Interfaces.IDataAccessRoot root, long docTypeID, long communityID)
        {
            IEnumerable<ItemTypeXIHECommunity> configuredDocTypes = ItemTypeXIHECommunity.GetDocumentTypesByCommunity(root, communityID);
            // A document type qualifies if any link row for the community has the same item type
            // ID.
            return configuredDocTypes.Any(i => i.ItemTypeID == docTypeID);
        }
    }
}
