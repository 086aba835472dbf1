/*
 * Grants workflow privileges on a work item for as long as it stays in one queue. Validation asks
 * the data layer whether the content is still in that queue. Re-evaluation applies only to
 * documents: it rebuilds privileges as the union of clearances created for every queue that
 * currently holds the document and meets that queue's security-keyword conditions.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Security.Implementation
{
    class ContentInQueueClearance : WorkflowSecurityClearance
    {
        #region Fields

        readonly ILifeCycleProvider _lifeCycleProvider;
        readonly IQueueProvider _queueProvider;
        readonly ContentInQueueClearanceProperties _properties;

        #endregion

        #region Constructors

        internal ContentInQueueClearance(
            ISession session,
            DocumentPrivilege documentPrivilege,
            ContentInQueueClearanceProperties properties,
            IWorkflowSecurityClearanceBroker broker)
            : base(session, documentPrivilege, broker)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(properties);
            Guard.DoNotVerify(broker);

            _properties = properties;
            _lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets an object providing information about the properties of the <see cref="IContentInQueueClearance" />.
        /// </summary>
        public override IWorkflowSecurityClearanceProperties Properties => _properties;

        #endregion

        #region Abstract Method Implementation

        /// <summary>
        ///     Determines whether the <see cref="IContentInQueueClearance" /> is still valid, based on the information provided
        ///     at creation.
        /// </summary>
        /// <returns>
        ///     A value indicating whether the <see cref="IContentInQueueClearance" /> is still valid, based on the information
        ///     provided at creation.
        /// </returns>
        protected override bool ValidateImpl()
        {
            // The content type and ID, plus the queue ID and QueueIsUnity flag stored at creation,
            // select the one queue this clearance was granted for.
            var isContentInQueue = ServiceProvider.GetRequiredService<IWFSecurityClearanceDataAccess>().IsContentInQueue(
                Session.DataSourceName,
                _properties.ContentType,
                _properties.ContentID,
                null,
                false,
                _properties.QueueID,
                _properties.QueueIsUnity);

            // Anything other than true from the data layer counts as invalid.
            return isContentInQueue == true;
        }

        protected override DocumentPrivilege ReEvaluateImpl()
        {
            var privs = DocumentPrivilege.None;
            // Folders and any other content type re-evaluate to DocumentPrivilege.None.
            if (_properties.ContentType == WorkItemType.Document)
            {
                privs = ReEvaluateDocument();
            }
            return privs;
        }

        private DocumentPrivilege ReEvaluateDocument()
        {
            DocumentPrivilege seirp = DocumentPrivilege.None;
            var document = Document.FromID(GetSession(), _properties.ContentID);

            // Every queue holding the document counts, not only the one this clearance names; for
            // example, one queue granting EditKeywords and another granting ModifyDocuments yield
            // both.
            foreach (var queue in _queueProvider.GetQueuesForItem(Session.DataSourceName, document))
            {
                // A queue that the provider cannot return for this session adds nothing.
                var queueExists = _queueProvider.GetQueue(Session, queue.ID);

                if (queueExists != null)
                {

                    // Because && binds tighter than ||, a queue qualifies in three cases: it
                    // ignores security keywords; its security-keyword document types are empty or
                    // include this type and the retrieval security-keyword check on the document
                    // passes; or that list is non-empty and omits this type.
                    var meetsSeurityConditions =
                        !queue.RespectSecurityKeywords ||
                        (queue.SecurityKeywordDocumentTypes.Count <= 0 || queue.SecurityKeywordDocumentTypes.Find(document.DocumentTypeID) != null) &&
                        SecurityManager.GetSecurityManager(GetSession()).CheckRetrievalSecurityKeywordsOnDocument(document, true) ||
                        (queue.SecurityKeywordDocumentTypes.Count != 0 && queue.SecurityKeywordDocumentTypes.Find(document.DocumentTypeID) == null);

                    if (meetsSeurityConditions)
                    {
                        // Each qualifying queue contributes the DocumentPrivilege of the clearance
                        // created for it, built with that queue's
                        // OverridePrimaryItemModificationRights setting.
                        var clearance = WorkflowSecurityClearance.For(Session, document, queue.OverridePrimaryItemModificationRights).CreateContentInQueueClearance(queue);
                        seirp |= clearance.DocumentPrivilege;
                    }
                }
            }

            return seirp;
        }

        #endregion
    }
}
