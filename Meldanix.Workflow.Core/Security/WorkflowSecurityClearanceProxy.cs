/*
 * Builds workflow security clearances for one work item in a session. Each Create method first
 * works out the privileges the item may receive through TryGetDocumentPrivileges. It then asks
 * WorkflowSecurityClearanceController.TryAddToMap to register the clearance's properties in the
 * session's clearance map. A real clearance is built and passed to Initialize, which hooks it into
 * session security, only when that call adds a new entry. A failed check returns an EmptyClearance
 * with the empty broker, and an already-mapped clearance returns an EmptyClearance whose broker
 * carries the existing entry's ID.
 */
using System;
using Meldanix.Core;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.RelatedDocuments;
using Meldanix.Workflow.Core.Security.Implementation;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using DocumentType = Meldanix.Core.DocumentType;
using ISession = Meldanix.ISession;
using Session = Meldanix.Core.Session;
using IDocument = Meldanix.IDocument;
using IDocumentType = Meldanix.IDocumentType;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;
using Meldanix.Common.Core;

namespace Meldanix.Workflow.Core.Security
{
    /// <summary>
    ///     Represents an object responsible for creating different types of security clearance objects.
    /// </summary>
    public class WorkflowSecurityClearanceProxy
    {
        #region Fields

        readonly ILifeCycleProvider _lifeCycleProvider;
        readonly IQueueProvider _queueProvider;
        /// <summary>
        /// Typed as ISession but always holds a Session, because the constructor accepts only a
        /// Session; the (Session) casts below rely on that.
        /// </summary>
        readonly ISession _session;
        readonly IWorkItem _workItem;
        /// <summary>
        /// When true, TryGetDocumentPrivileges also considers ModifyDocuments, CreateNewRevisions
        /// and ModifyExisting.
        /// </summary>
        readonly bool _giveModify;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="WorkflowSecurityClearanceProxy" /> class.
        /// </summary>
        /// <param name="session">The active <see cref="ISession" />.</param>
        /// <param name="workItem">The <see cref="IWorkItem" />.</param>
        /// <param name="giveModify">T/F to give modify rights.</param>
        internal WorkflowSecurityClearanceProxy(Session session, IWorkItem workItem, bool giveModify)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(workItem);

            _lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();

            _session = session;
            _workItem = workItem;
            _giveModify = giveModify;
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Creates an <see cref="IWorkflowSecurityClearance" /> instance for a <see cref="IWorkItem" /> in a queue.
        /// </summary>
        /// <param name="queue">The <see cref="IQueue" /> in which the <see cref="IWorkItem" /> currently resides.</param>
        /// <returns>A new <see cref="IWorkflowSecurityClearance" /> instance.</returns>
        public IWorkflowSecurityClearance CreateContentInQueueClearance(IQueue queue)
        {
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            IWorkflowSecurityClearanceBroker broker = null;

            var properties = new ContentInQueueClearanceProperties(
                _workItem.ID,
                _workItem.WorkItemType,
                queue);

            // The queue lookup runs first, so privileges are not computed for a queue this session
            // cannot see; either failure gives an EmptyClearance with the empty broker.
            if (_queueProvider.GetQueue(_session, queue.ID) == null || !TryGetDocumentPrivileges(out var privileges))
            { 
                return new EmptyClearance(_session, _workItem, WorkflowSecurityClearanceBroker.Empty);
            }

            // TryAddToMap returns false when an equal clearance is already mapped for the same
            // content ID and clearance type; the broker it hands back then carries that entry's
            // ID.
            if (WorkflowSecurityClearanceController.TryAddToMap(_session, privileges, properties, out broker))
            {
                var clearance = new ContentInQueueClearance(
                    _session,
                    privileges,
                    properties,
                    broker);

                // Runs only after a new map entry was added, so callbacks are registered only for
                // clearances that own an entry.
                Initialize(clearance, privileges);

                return clearance;
            }
            else
            {
                return new EmptyClearance(_session, _workItem, broker);
            }
        }

        /// <summary>
        ///     Creates an <see cref="IWorkflowSecurityClearance" /> instance for an item related to a primary work item.
        /// </summary>
        internal IWorkflowSecurityClearance CreateRelatedItemClearance(IWorkItem primaryWorkItem, ISupportRelatedDocumentQuery supportRelQuery, RelatedItemQueryOptions options, IQueue queue)
        {
            Guard.DoNotVerify(primaryWorkItem);
            Guard.DoNotVerify(supportRelQuery);
            Guard.DoNotVerify(options);
            Guard.DoNotVerify(queue);

            IWorkflowSecurityClearanceBroker broker = null;

            // Unlike the queue clearance, the queue is only checked for null here, not looked up
            // through the queue provider; a null queue or no privileges gives an EmptyClearance
            // with the empty broker.
            if (queue != null && TryGetDocumentPrivileges(out var privileges))
            {
                var properties = new RelatedItemClearanceProperties(
                    _workItem.ID,
                    _workItem.WorkItemType,
                    primaryWorkItem,
                    queue,
                    supportRelQuery,
                    options);

                if (WorkflowSecurityClearanceController.TryAddToMap(_session, privileges, properties, out broker))
                {

                    var clearance = new RelatedItemClearance(
                        _session,
                        privileges,
                        properties,
                        broker);

                    Initialize(clearance, privileges);

                    return clearance;
                }
                else
                {
                    return new EmptyClearance(_session, _workItem, broker);
                }
            }
            else
            {   
                return new EmptyClearance(_session, _workItem, WorkflowSecurityClearanceBroker.Empty);
            }
        }

        /// <summary>
        ///     Creates an unmanaged <see cref="IWorkflowSecurityClearance" /> instance for the work item.
        /// </summary>
        /// <returns>A new <see cref="IWorkflowSecurityClearance" /> instance.</returns>
        public IWorkflowSecurityClearance CreateUnmanagedClearance()
        {
            IWorkflowSecurityClearanceBroker broker = null;

            // There is no queue to check here, so only the privilege check and the map decide
            // whether a real clearance is created.
            var properties = new UnmanagedClearanceProperties(
                _workItem.ID,
                _workItem.WorkItemType);

            if (!TryGetDocumentPrivileges(out var privileges))
            {
                return new EmptyClearance(_session, _workItem, WorkflowSecurityClearanceBroker.Empty);
            }

            if (WorkflowSecurityClearanceController.TryAddToMap(_session, privileges, properties, out broker))
            {
                var clearance = new UnmanagedClearance(
                    _session,
                    privileges,
                    properties,
                    broker);

                Initialize(clearance, privileges);

                return clearance;
            }
            else
            {
                return new EmptyClearance(_session, _workItem, broker);
            }
        }

        /// <summary>
        /// Documents get their privileges overridden in session security, plus validation and
        /// re-evaluation callbacks keyed by SecurityMapKey. Folders get only a validation callback
        /// in the folder map, and any other content type registers nothing.
        /// </summary>
        void Initialize(WorkflowSecurityClearance clearance, DocumentPrivilege privileges)
        {
            Guard.DoNotVerify(clearance);

            switch (clearance.Properties.ContentType)
            {
                case WorkItemType.Document:
                    // The clearance is initialized with the result of overriding its privileges
                    // for the content ID before any callback that can validate or re-evaluate it
                    // is registered.
                    clearance.Initialize(_session.Security.OverrideDocumentPrivilegeChecks(clearance.Properties.ContentID, clearance.DocumentPrivilege));

                    // The lambdas capture this clearance. A failed validation removes it from the
                    // controller map, and re-evaluation disposes it after reading its rights.
                    _session.Security.AddValidationCallback(clearance.SecurityMapKey, () => WorkflowSecurityClearanceController.Validate(clearance));
                    _session.Security.AddReEvaluationCallback(clearance.SecurityMapKey, () => WorkflowSecurityClearanceController.ReEvaluate(clearance));
                    break;

                // No re-evaluation callback is registered for folders, only validation.
                case WorkItemType.Folder:
                    ((FolderMap)FolderMap.GetFolderMap((Session)_session)).GiveFolderWorkflowSecurityClearance(
                        clearance.Properties.ContentID,
                        () => WorkflowSecurityClearanceController.Validate(clearance));
                    break;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A document succeeds only if at least one flag is set. A folder depends solely on the
        /// Folders client permission and leaves privileges at None. Any other type logs a warning
        /// and fails.
        /// </summary>
        private bool TryGetDocumentPrivileges(out DocumentPrivilege privileges)
        {
            var hasPrivileges = true;
            privileges = DocumentPrivilege.None;

            switch (_workItem.WorkItemType)
            {
                case WorkItemType.Document:
                    // A document-typed work item that is not an IDocument skips every check, stays
                    // at None and fails.
                    if (_workItem is IDocument document)
                    {
                        // EditKeywords is considered only when the session has RevisionOverride or
                        // a type-level EditKeywords privilege.
                        if (_session.HasPermission(ClientPrivilege.RevisionOverride) ||
                            _session.PrivilegeProvider.HasPrivilegeForDocumentType(
                                _workItem.ItemTypeID,
                                DocumentPrivilege.EditKeywords))
                        {
                            // Check for denied Document privileges                            
                            if (!User.GetDocumentTypePrivileges((Session)_session, DocumentPrivilege.EditKeywords, document.DocumentType.ID, true))
                            {
                                privileges |= DocumentPrivilege.EditKeywords;
                            }
                            else if (DocumentTypeHasSecurityKeywords(document.DocumentType))
                            {
                                // When the privilege call returns true, EditKeywords is still
                                // granted if the document type carries any security keyword type.
                                privileges |= DocumentPrivilege.EditKeywords;
                            }
                        }

                        // Check for deleted Document type
                        if (!User.GetDocumentTypePrivileges((Session)_session, DocumentPrivilege.DeleteDocuments, document.DocumentType.ID, true))
                        {
                            // DeleteDocuments needs all three together: the privilege call returns
                            // false, the document type no longer resolves by ID, and the session
                            // has AdvancedAdministration.
                            if (DocumentType.FromID((Session)_session, document.DocumentType.ID) == null)
                            {
                                if (_session.HasPermission(ClientPrivilege.AdvancedAdministration))
                                {
                                    privileges |= DocumentPrivilege.DeleteDocuments;
                                }
                            }
                        }

                        // Check for giveModify option
                        if (_giveModify)
                        {
                            // Check for denied Document privileges
                            if (!User.GetDocumentTypePrivileges((Session)_session, DocumentPrivilege.ModifyDocuments, document.DocumentType.ID, true))
                            {
                                privileges |= DocumentPrivilege.ModifyDocuments;
                            }

                            // Check for denied Document privileges
                            if (document.DocumentType.IsRevisable)
                            {
                                // CreateNewRevisions is offered only for revisable document types.
                                if (!User.GetDocumentTypePrivileges((Session)_session, DocumentPrivilege.CreateNewRevisions, document.DocumentType.ID, true))
                                {
                                    privileges |= DocumentPrivilege.CreateNewRevisions;
                                }
                            }

                            // Check for revisable docType and allow overriding
                            if (!document.DocumentType.IsRevisable ||
                                User.AccessPermissionsWithOverrides((Session)_session, ClientPrivilege.ModifyExistingDocuments))
                            {
                                // ModifyExisting applies to a non-revisable type, or to a
                                // revisable one when AccessPermissionsWithOverrides allows
                                // ModifyExistingDocuments. It then also needs the client
                                // permission or the type-level privilege.
                                if (_session.HasPermission(ClientPrivilege.ModifyExistingDocuments) ||
                                    _session.PrivilegeProvider.HasPrivilegeForDocumentType(
                                        document.DocumentType.ID,
                                        DocumentPrivilege.ModifyExisting))
                                {
                                    // Check for denied Document privileges
                                    if (!User.GetDocumentTypePrivileges((Session)_session, DocumentPrivilege.ModifyExisting, document.DocumentType.ID, true))
                                    {
                                        privileges |= DocumentPrivilege.ModifyExisting;
                                    }
                                }
                            }
                        }
                    }

                    // Example: with giveModify false and only EditKeywords granted, privileges are
                    // EditKeywords and the method returns true; with nothing granted they stay
                    // None and the caller returns an EmptyClearance.
                    if (privileges.Equals(DocumentPrivilege.None))
                    {
                        hasPrivileges = false;
                    }

                    break;

                case WorkItemType.Folder:
                    hasPrivileges = _session.HasPermission(ClientPrivilege.Folders);
                    break;

                default:

                    var trace = WorkflowTrace.GetWorkflowTrace(_session);
                    trace.Write(WorkflowTraceLevel.Warn,
                                "Work Item '" + _workItem.IdentificationStringShort + "' is neither a document nor a folder.");
                    hasPrivileges = false;
                    break;
            }

            return hasPrivileges;
        }

        /// <summary>
        /// Walks the security keyword types that User.GetSecurityKeywordTypes returns for the
        /// session and stops at the first one found among the document type's keyword types; an
        /// empty list gives false.
        /// </summary>
        private bool DocumentTypeHasSecurityKeywords(IDocumentType documentType)
        {
            var retVal = false;

            var securityKeywordTypes = User.GetSecurityKeywordTypes((Session)_session, Meldanix.Keywords.SecurityKeywordType.All);
            foreach (var securityKeywordType in securityKeywordTypes)
            {
                if (documentType.KeywordTypes.Find(securityKeywordType.ID) != null)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        #endregion
    }
}
