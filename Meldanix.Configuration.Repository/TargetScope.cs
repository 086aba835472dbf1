/*
 * Wraps one repository item that a workflow scope points to and answers questions about what kind
 * of item it is. The constructor checks the item before storing it, and the wrapper never changes
 * after that. The Is* properties and IsUnityAsync all branch on the stored item's
 * RepositoryItemType. The typed accessors let callers reach the concrete item class once they know
 * the kind.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;


namespace Meldanix.Configuration.Repository
{
    public class TargetScope
    {
        #region TargetScope Constructor

        private readonly RepositoryItem _targetScope;

        /// <summary>
        /// The check runs before assignment, so the stored item is always one that has already gone
        /// through VerifyIsValidWFScopeToItem.
        /// </summary>
        public TargetScope(RepositoryItem targetScope)
        {
            RepositoryUtils.VerifyIsValidWFScopeToItem(targetScope);
            _targetScope = targetScope;
        }

        #endregion


        public RepositoryItem Item
        {
            get
            {
                return _targetScope;
            }
        }

        public RepositoryItemType ItemType
        {
            get
            {
                return _targetScope.RepositoryItemType;
            }
        }

        public bool IsLifeCycle
        {
            get
            {
                return _targetScope.RepositoryItemType == RepositoryItemType.WorkflowLifeCycle;
            }
        }

        public bool IsSystemTask
        {
            get
            {
                return _targetScope.RepositoryItemType == RepositoryItemType.WorkflowSystemTask;
            }
        }

        public bool IsSystemEvent
        {
            get
            {
                return _targetScope.RepositoryItemType == RepositoryItemType.WFSystemEvent;
            }
        }

        public bool IsApiTask
        {
            get
            {
                return _targetScope.RepositoryItemType == RepositoryItemType.WFApiTask;
            }
        }

        public T GetItem<T>() where T : RepositoryItem
        {
            // This is a direct cast: if T does not match the stored item's runtime class, it
            // throws InvalidCastException, so use TryGetItem when the kind is unknown.
            return (T)(RepositoryItem)_targetScope;
        }

        public bool TryGetItem<T>(out T item) where T : RepositoryItem
        {
            item = _targetScope as T;
            return item != null;
        }

        /// <summary>
        /// Determines whether this scope item is unity or legacy
        /// </summary>
        public async Task<bool> IsUnityAsync(CancellationToken cancellation = default(CancellationToken))
        {
            // Life cycles read a flag synchronously and system tasks ask their task list
            // asynchronously, the only branch that uses the token. System events and API tasks
            // always count as unity, and any other item type throws.
            switch (_targetScope.RepositoryItemType)
            {
                case RepositoryItemType.WorkflowLifeCycle:
                    return GetItem<WFLifeCycle>().IsUnity;

                case RepositoryItemType.WorkflowSystemTask:
                    return await GetItem<WFTaskList>().IsUnityAsync(cancellation);

                case RepositoryItemType.WFSystemEvent:
                case RepositoryItemType.WFApiTask:
                    return true;

                default:
                    throw new Exception(string.Format("Unable to determine if {0} is unity or legacy", _targetScope));
            }
        }
    }
}
