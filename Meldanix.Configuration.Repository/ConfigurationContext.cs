/*
 * Holds the repository path of a request together with optional lifecycle, queue, approval queue,
 * approval process and content-type selections, and reports them as name/value pairs through
 * GetSettings. Every settable selection goes through VerifyIsReadWrite, so once the internal
 * IsReadOnly flag is set, any later assignment throws InvalidOperationException and the old value
 * stays. IsReadOnly and IsUnity are not guarded this way, and IsAction is worked out from the
 * path's target item instead of being stored.
 */
namespace Meldanix.Configuration.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Types;
    using Meldanix.Workflow;

    /// <summary>
    /// Provides context so that servers can determine how to resolve client requests.
    /// This information can be retrieved as a KeyValuePair via <see cref="ConfigurationContext.GetSettings"/>.
    /// </summary>
    public class ConfigurationContext : IConfigurationContext
    {
        /// <summary>
        /// The four ID fields start as null and GetSettings passes them through unchanged, so an ID
        /// that was never set still appears as a pair whose value is null.
        /// </summary>
        private ItemID _lifeCycleID = null;
        private ItemID _queueID = null;
        private ItemID _approvalQueueID = null;
        private ItemID _approvalProcessID = null;
        private bool _isUnity = false;
        private readonly RepositoryPath _path;
        /// <summary>
        /// Read by each guarded setter; while true, the four IDs and both content-type collections
        /// cannot be changed.
        /// </summary>
        private bool _isReadOnly = false;
        private IEnumerable<ItemID> _contentTypeItems = null;
        private IEnumerable<WorkItemType> _contentTypes = null;

        public ConfigurationContext(RepositoryPath path)
        {
            _path = path;
        }

        #region - Members -

        public bool IsNullContext
        {
            // Always false for this class.
            get { return false; }
        }

        public ItemID LifeCycleID
        {
            get { return _lifeCycleID; }
            // The check runs before the assignment, so on a read-only context the exception leaves
            // the previous value in place.
            set { this.VerifyIsReadWrite(); _lifeCycleID = value; }
        }

        public ItemID QueueID
        {
            get { return _queueID; }
            set { this.VerifyIsReadWrite(); _queueID = value; }
        }

        public ItemID ApprovalQueueID
        {
            get { return _approvalQueueID; }
            set { this.VerifyIsReadWrite(); _approvalQueueID = value; }
        }

        public ItemID ApprovalProcessID
        {
            get { return _approvalProcessID; }
            set { this.VerifyIsReadWrite(); _approvalProcessID = value; }
        }

        public IEnumerable<ItemID> ContentTypeItems
        {
            get { return _contentTypeItems; }
            set { this.VerifyIsReadWrite(); _contentTypeItems = value; }
        }

        public IEnumerable<WorkItemType> ContentTypes
        {
            get { return _contentTypes; }
            set { this.VerifyIsReadWrite(); _contentTypes = value; }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            // Not routed through VerifyIsReadWrite, so internal code can clear the flag again and
            // make the context writable.
            internal set { _isReadOnly = value; }
        }

        public RepositoryPath Path
        {
            get { return _path; }
        }

        public bool IsUnity
        {
            get { return _isUnity; }
            internal set { _isUnity = value; }
        }

        public bool IsAction
        {
            get
            {
                // Only a non-null path whose target item is a WFRule gives false; a null path, or
                // any other target type, gives true.
                if (_path != null && _path.TargetRepositoryItem is WFRule)
                {
                    return false;
                }
                return true;
            }
        }

        #endregion - Members -

        #region - Methods -

        /// <summary>
        /// Returns author specified settings as KeyValuePairs.
        /// </summary>
        /// <returns>The settings of this context.</returns>
        public IEnumerable<KeyValuePair<string, object>> GetSettings()
        {
            // The order is fixed: four ID pairs, then content types, then content-type items.
            // Because this is an iterator, the values are read when the caller enumerates, not
            // when GetSettings is called.
            yield return new KeyValuePair<string, object>("LifeCycleID", _lifeCycleID);
            yield return new KeyValuePair<string, object>("QueueID", _queueID);
            yield return new KeyValuePair<string, object>("ApprovalQueueID", _approvalQueueID);
            yield return new KeyValuePair<string, object>("ApprovalProcessID", _approvalProcessID);

            // A null or empty collection yields the single marker "None"; two types yield two
            // pairs that both use the key "ContentTypes", so the result cannot be loaded into a
            // dictionary keyed by name.
            if (_contentTypes != null && _contentTypes.Any())
            {
                foreach (WorkItemType workItemType in _contentTypes)
                {
                    yield return new KeyValuePair<string, object>("ContentTypes", workItemType);
                }
            }
            else
            {
                yield return new KeyValuePair<string, object>("ContentTypes", "None");
            }

            // Same pattern as content types, but the fallback marker is "Any". For example, three
            // item IDs give three pairs named "ContentTypeItems".
            if (_contentTypeItems != null && _contentTypeItems.Any())
            {
                foreach (ItemID contentTypeItem in _contentTypeItems)
                {
                    yield return new KeyValuePair<string, object>("ContentTypeItems", contentTypeItem);
                }
            }
            else
            {
                yield return new KeyValuePair<string, object>("ContentTypeItems", "Any");
            }
        }

        #endregion - Methods -

        #region - Helper methods -

        private void VerifyIsReadWrite()
        {
            if (_isReadOnly)
            {
                throw new InvalidOperationException("Context is read-only");
            }
        }
        #endregion

    }
}
