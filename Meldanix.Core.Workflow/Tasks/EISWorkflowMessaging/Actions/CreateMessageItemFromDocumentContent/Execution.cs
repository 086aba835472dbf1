/*
 * Creates a message item from the content of a Document work item and adds it to a lifecycle. The
 * code picks an XML or WVXML rendition from the document's latest revision and reads its content
 * with view privilege checks overridden. It takes the message item type from configuration or,
 * when the configured id is "Any", from the XML namespace and root via getEISMessageItemType. The
 * message item is wrapped in a new work item, its container is stored, and the work item is handed
 * to the workflow service. The status is Failed at the start and becomes Succeeded only when that
 * hand-off completes without suspending.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateMessageItemFromDocumentContent;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using System;
using System.IO;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.CreateMessageItemFromDocumentContent
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateMessageItemFromDocumentContent.Configuration;

    /// <summary>
    /// Creates a message item from a document's XML rendition and adds it to the configured
    /// lifecycle.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        #region Private Fields

        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly IWorkflowService _workflowService;

        #endregion Private Fields

        #region Constructors

        public Execution(ILifeCycleProvider lifeCycleProvider
                            , IWorkflowService workflowService)
        {
            Guard.VerifyArgumentNotNull(lifeCycleProvider, "lifeCycleProvider");

            Guard.VerifyArgumentNotNull(workflowService, "workflowService");

            _lifeCycleProvider = lifeCycleProvider;
            _workflowService = workflowService;
        }

        #endregion Constructors

        #region Execution Members

        public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // Set before any check, so every exception thrown below leaves the status at Failed.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            // A direct cast, so a session of any other implementation throws InvalidCastException
            // here.
            Session session = (Session)sessionIn;

            long eisMsgItemTypeId = configuration.EISMessageItemTypeID;


            // Non-positive ids are rejected, except the "Any" id, which means the type is found
            // from the XML content.
            if (eisMsgItemTypeId <= 0 && eisMsgItemTypeId != Meldanix.Common.Core.Configuration.ItemID.Any.DatabaseID)
            {
                throw new TaskTypeConfigurationException("Message Item Type is not configured.");
            }

            if (configuration.LifeCycleID <= 0)
            {
                throw new TaskTypeConfigurationException("Message Item lifecycle is not configured.");
            }
            long lifecycleID = configuration.LifeCycleID;

            // Lifecycles are resolved per data source of the session. The result is verified
            // before any document content is read.
            ILifeCycle lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, lifecycleID);
            Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(lifeCycle, "LifeCycle", lifecycleID);

            // The "as" cast yields null for work items that are not Documents, and the next line
            // verifies that case.
            Document sourceDocument = item as Document;
            Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(sourceDocument, "Document");
            // This stays null when no rendition qualifies, which leads to the exception in the
            // final else branch.
            Rendition contentRendition = null;

            DocumentDataProvider documentDataProvider = new DocumentDataProvider(session);

            // The default rendition is used if it is XML; otherwise the first XML rendition, then
            // the first WVXML one.
            if (sourceDocument.LatestRevision.DefaultRendition.DisplayType == DisplayType.XMLDocument || sourceDocument.LatestRevision.DefaultRendition.DisplayType == DisplayType.WVXML)
            {
                contentRendition = sourceDocument.LatestRevision.DefaultRendition;
            }
            else
            {
                Meldanix.Core.RenditionList rendlist = sourceDocument.GetRenditions();
                // Find returns the first match in list order. All renditions are searched for XML
                // before WVXML is tried, so an XML rendition anywhere in the list wins over an
                // earlier WVXML one.
                contentRendition = rendlist.Find(rd => rd.DisplayType == DisplayType.XMLDocument);
                if (contentRendition == null)
                    contentRendition = rendlist.Find(rd => rd.DisplayType == DisplayType.WVXML);
            }

            if (contentRendition != null)
            {
                PageData documentContent;

                // View privilege checks are bypassed only while reading the content.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DX_VIEW))
                {
                    // Only this read runs inside the override scope. The override is disposed
                    // before the message item is built.
                    documentContent = documentDataProvider.GetDocument(contentRendition);
                }

                // With "Any", the type lookup reads the same stream that is then passed to the new
                // message item.
                CreateMessageItemArgs args2 = new CreateMessageItemArgs(getEISMessageItemType(session, eisMsgItemTypeId, documentContent.Stream), documentContent.Stream);
                // The handler is chosen by the session's data source, and it receives the resolved
                // type with the same content stream.
                EISMessageItem eisMessageItem = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName).CreateMessageItem(session, args2);

                MessageItemWorkItem newWorkItem = MessageItemWorkItem.CreateNewMessageItemWorkItem(session, eisMessageItem, ContainerItemSource.Manual);
                Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(newWorkItem, "MessageItemWorkItem cannot be null.");
                // The container is stored before adding to the lifecycle, so workflow sees a
                // stored item.
                newWorkItem.Container.StoreContainer(session);
                
                // On suspension the task returns at once and status stays Failed.
                if (_workflowService.AddWorkItemToLifeCycle(session, newWorkItem, lifeCycle, args.AllowedSuspendedTaskTypes) is ISuspendedTask suspendedTask)
                    return new ExecutionResult(new SuspendedTaskContainer(suspendedTask));

                // Reached only when AddWorkItemToLifeCycle returns something that is not an
                // ISuspendedTask, including null.
                args.LastExecutionStatus = LastExecutionStatus.Succeeded;


            }
            else
            {
                throw new TaskTypeConfigurationException("Document does not have a valid rendition to create message item.");
            }
            // Reached only on success, because suspension returns earlier and a missing rendition
            // throws.
            return ExecutionResult.None;
        }

        /// <summary>
        /// With a concrete id, the type is loaded by that id. With "Any", the stream is parsed for
        /// its namespace and root, then rewound when seekable so the caller can pass the same
        /// stream on to the message item.
        /// </summary>
        private static EISMessageItemType getEISMessageItemType(Session session, long eismsgitemtypenum, Stream stream)
        {
            EISMessageItemType eisMessageItemType = null;
            if (eismsgitemtypenum == Meldanix.Common.Core.Configuration.ItemID.Any.DatabaseID)
            {
                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                // DTDs are ignored so that documents declaring one can still be read without
                // processing it.
                xmlReaderSettings.DtdProcessing = DtdProcessing.Ignore;
                // A non-seekable stream cannot be rewound. It is left wherever parsing stopped.
                long startPosition = stream.CanSeek ? stream.Position : 0;
                // CloseInput defaults to false in XmlReaderSettings, so disposing the reader
                // leaves the stream open for later use.
                using (XmlReader xmlReader = XmlReader.Create(stream, xmlReaderSettings))
                {
                    XmlInfo xmlInfo = XmlInfo.ParseXml(xmlReader);
                    if (stream.CanSeek)
                        stream.Position = startPosition;

                    // Types are matched by "namespace#root", exactly and case-sensitively.
                    string xmlInfoName = xmlInfo.NameSpace + "#" + xmlInfo.RootNode;

                    // For namespace "urn:x" and root "Order", the key is "urn:x#Order", and the
                    // first type whose XSDName equals it exactly is taken.
                    eisMessageItemType = EISMessageItemType.GetMessageItemTypes(session.DataSourceName).Find(mt => string.Equals(mt.XSDName, xmlInfoName, StringComparison.InvariantCulture));
                    if (eisMessageItemType == null)
                    {
                        // The message names both the root and the namespace, so the unmatched key
                        // can be rebuilt from it.
                        throw new Exception("Cannot find Message Item Type with RootNode '" + xmlInfo.RootNode + "' and Namespace '"
                            + xmlInfo.NameSpace + "'");
                    }
                }
            }
            else
            {
                // Only positive ids reach this branch, because Execute rejects every other
                // non-positive id before calling here.
                eisMessageItemType = EISMessageItemType.FromID(session.DataSourceName, eismsgitemtypenum);
                Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(eisMessageItemType, "EISMessageItemType", eismsgitemtypenum);
            }
            return eisMessageItemType;
        }

        #endregion Execution Members
    }
}
