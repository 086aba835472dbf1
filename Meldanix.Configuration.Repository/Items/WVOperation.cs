/*
 * Wraps one rmoperation data row as a WorkView operation repository item. It exposes the row's
 * columns as bindable properties and arranges operations into a parent/child tree, which is held
 * as ChildOperation relationships in the repository's RelationshipManager and mirrored in the
 * parentid column. Static CreateAsync and DeleteAsync handle creation and removal. They keep the
 * row, the relationship tree and the queued repository commands in step, and fire the attach and
 * detach events. Copying works in two passes: CopyInternalAsync clones the subtree, and
 * UpdateCopiedItemAsync later points references at the copied items. After a save,
 * OnRepositorySavedOverrideAsync rewrites the stored database IDs to the values the repository
 * returns for them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Localization;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Registers the type for WVOperation items, which are looked up from rmoperation rows either
    /// by rmoperationid or by parentid, and marks it as scoped to mobile actions, mobile components
    /// and mobile apps.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WVOperation)]
    [RepositoryItemDataObject(typeof(rmoperation), "rmoperationid", RepositoryItemType.WVOperation)]
    [RepositoryItemDataObject(typeof(rmoperation), "parentid", RepositoryItemType.WVOperation)]
    [RepositoryItemScopedTo(RepositoryItemType.WVMobileAction)]
    [RepositoryItemScopedTo(RepositoryItemType.WVMobileComponent)]
    [RepositoryItemScopedTo(RepositoryItemType.WVMobileApp)]
    public class WVOperation 
        : RepositoryItem<rmoperation>, IItemDocumentation, IUpdateAfterCopy, IScope, ISimpleDeletableRepoItem
    {
        /// <summary>
        /// These delegates are handed to the base class so it can read and write the row's primary
        /// key without knowing the rmoperation type.
        /// </summary>
        private static readonly Func<rmoperation, long> fnGetID = o => o.rmoperationid;
        private static readonly Action<rmoperation, long> fnSetID = (o, v) => o.rmoperationid = v;
        
        /// <summary>
        /// The error flag on Obsolete makes any direct call fail to compile, so instances come only
        /// from RepositoryItemFactory, as CreateAsync does.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVOperation(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) :
            base(repository, itemType, itemData, rmoperation.Columns.RMOPERATIONID, String.Empty,
            fnGetID, fnSetID)
        {
        }

        /// <summary>
        /// Fired by AttachChildOperationAsync only after the relationship was actually added; the
        /// args carry the parent and the child.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVOperationEventArgs> OperationAttachedEvent
        {
            get
            {
                return GetEventManager<WVOperationEventArgs>(EventTypes.OperationAttached);
            }
        }

        /// <summary>
        /// Fired by DetachChildOperationAsync only after the relationship was actually removed.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVOperationEventArgs> OperationDetachedEvent
        {
            get
            {
                return GetEventManager<WVOperationEventArgs>(EventTypes.OperationDetached);
            }
        }

        /// <summary>
        /// Cached change-notification args, one per bindable property, which the setters pass
        /// along. OperationType and OperationProperty have entries here even though this class
        /// gives them no setter.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs OperationType = PropertyHelper.CreateEventArg<WVOperation, OperationType>(o => o.OperationType);
            public static readonly PropertyChangedEventArgs OperationProperty = PropertyHelper.CreateEventArg<WVOperation, OperationProperty>(o => o.OperationProperty);
            public static readonly PropertyChangedEventArgs Value = PropertyHelper.CreateEventArg<WVOperation, string>(o => o.Value);
            public static readonly PropertyChangedEventArgs ParentOperationID = PropertyHelper.CreateEventArg<WVOperation, ItemID>(o => o.ParentOperationID);
            public static readonly PropertyChangedEventArgs TestOperator = PropertyHelper.CreateEventArg<WVOperation, wvOperator>(o => o.TestOperator);
            public static readonly PropertyChangedEventArgs TestDataAddress = PropertyHelper.CreateEventArg<WVOperation, string>(o => o.TestDataAddress);
            public static readonly PropertyChangedEventArgs KeepObjectContext = PropertyHelper.CreateEventArg<WVOperation, bool>(o => o.KeepObjectContext);
        }

        /// <summary>
        /// Event IDs are obtained once, when the type is initialised, and are the keys
        /// GetEventManager uses.
        /// </summary>
        public class EventTypes
        {
            public static readonly int OperationAttached = RegisterRepositoryItemEvent();
            public static readonly int OperationDetached = RegisterRepositoryItemEvent();
        }

        /// <summary>
        /// Read-only here; the stored long is cast straight to the enum, so the value is fixed by
        /// CreateAsync.
        /// </summary>
        public OperationType OperationType
        {
            get
            {
                return (OperationType)dataObject.operationtype;
            }
        }

        public OperationProperty OperationProperty
        {
            get
            {
                return (OperationProperty)dataObject.operationproperty;
            }
        }

        public string Value
        {
            get
            {
                return dataObject.value;
            }
            set
            {
                // Passes a current-culture, case-sensitive comparison; TestDataAddress below
                // passes an invariant, case-insensitive one instead.
                SetDataObjectProperty(dataObject.value, value, StringComparison.CurrentCulture, (v) => dataObject.value = v, WVOperation.BindingEventArgs.Value);
            }
        }

        public wvOperator TestOperator
        {
            get
            {
                return (wvOperator)dataObject.testoperator;
            }
            set
            {
                // The enum is stored as a long column and cast back in the getter.
                SetDataObjectProperty(dataObject.testoperator, (long)value, (v) => dataObject.testoperator = v, WVOperation.BindingEventArgs.TestOperator);
            }
        }

        public string TestDataAddress
        {
            get
            {
                return dataObject.testdataaddress;
            }
            set
            {
                SetDataObjectProperty(dataObject.testdataaddress, value, StringComparison.InvariantCultureIgnoreCase,
                    (v) => dataObject.testdataaddress = v, WVOperation.BindingEventArgs.TestDataAddress);
            }
        }

        public ItemID ParentOperationID 
        { 
            get
            {
                // The raw parentid column is turned into an ItemID of type WVOperation.
                // IsTopLevelOperation and GetRootOperationAsync test the result against
                // ItemID.None.
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WVOperation, dataObject.parentid);
            }
            set
            {
                SetDataObjectProperty(dataObject.parentid, value, (v) => dataObject.parentid = v,
                    WVOperation.BindingEventArgs.ParentOperationID);
            }
        }

        public bool KeepObjectContext
        {
            get
            {
                // Only the KeepObjectContext bit of flags is read or written here; the other bits
                // are kept as they are.
                return dataObject.flags.IsFlagSet(OperationFlags.KeepObjectContext);
            }
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.flags, OperationFlags.KeepObjectContext,
                    value, (v) => dataObject.flags = v, WVOperation.BindingEventArgs.KeepObjectContext);
            }
        }

        /// <summary>
        /// Blocks the calling thread on the asynchronous load through Task.Run(...).Result. It then
        /// filters every operation in the repository on exact type, property and an ordinal string
        /// match of Value, and returns the first match or null.
        /// </summary>
        public static WVOperation GetOperationByTypePropertyAndValue(Repository repository, OperationType operationType, OperationProperty operationProperty, string value)
        {
            RepositoryItemList<WVOperation> matchedOperations =
                Task.Run(async () => await repository.GetAllItemsAsync<WVOperation>(RepositoryItemType.WVOperation)).Result.Where(o => o.OperationType == operationType && o.OperationProperty == operationProperty && o.Value == value);

            if (matchedOperations != null && matchedOperations.Any())
            {
                return matchedOperations.First();
            }
            return null;
        }

        /// <summary>
        /// Script is the only operation type treated as a transition.
        /// </summary>
        public static bool IsTransitionOperationType(OperationType type)
        {
            if (type == Meldanix.WorkView.OperationType.Script)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// The order of steps matters. The operation is first detached from its parent, which fires
        /// OperationDetached. Next a delete command is queued against the parent, or against the
        /// scoped-to item for a top-level operation. Then the direct children are deleted, and each
        /// child's own DeleteAsync handles its subtree. Only then is the operation removed from the
        /// repository.
        /// </summary>
        public async static Task DeleteAsync(WVOperation operation)
        {
            var repo = operation.Repository;
            await operation.GetChildOperationsAsync().ConfigureAwait(false);

            var parentOperation = await operation.GetParentOperationAsync().ConfigureAwait(false);
            if (parentOperation != null)
            {
                await parentOperation.DetachChildOperationAsync(operation).ConfigureAwait(false);

                // If the operation has a parent - it will cascade delete it
                // This is trying to remain in step with how it was setup in 18.x
                await operation.AddDeleteItemRepositoryCommandAsync(parentOperation).ConfigureAwait(false);
            }
            else
            {
                // This is our top level operations so we need to add a remove item repo command.
                await operation.AddDeleteItemRepositoryCommandAsync(await operation.GetScopedToItemAsync()).ConfigureAwait(false);
            }
            // Passing false returns only the direct children. Recursing through each child's
            // DeleteAsync reaches deeper levels without deleting any descendant twice.
            foreach (var itemToDelete in await operation.GetAdditionalDeleteItemsAsync(false, CancellationToken.None))
            {
                await itemToDelete.DeleteAsync(CancellationToken.None).ConfigureAwait(false);
            }
            await repo.RemoveRepositoryItemAsync(operation).ConfigureAwait(false);
        }

        /// <summary>
        /// Resolves the ID through the repository's TryGetRepositoryItemAsync;
        /// GetParentOperationAsync relies on this lookup.
        /// </summary>
        public static Task<WVOperation> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation = default(CancellationToken))
        {
            return repository.TryGetRepositoryItemAsync<WVOperation>(id, cancellation);
        }

        /// <summary>
        /// Builds a new row with a freshly allocated ID and wraps it through the factory. It
        /// registers the item with the repository, links it under the parent when one is given, and
        /// finally queues the create command.
        /// </summary>
        public static async Task<WVOperation> CreateAsync<T>(Repository repository, OperationType opType, OperationProperty opProperty,
            string value, T scopedToItem, ObjectType scopedToType, WVOperation parentOperation = null) where T : RepositoryItem
        {
            Guard.VerifyArgumentNotNull(repository, nameof(repository));
            var itemData = new RepositoryItemData();
            // The scope is stored as the scoped-to item's DatabaseID plus its ObjectType.
            // GetScopedToItemAsync and OnRepositorySavedOverrideAsync read this pair back.
            var dataObject = new rmoperation
            {
                rmoperationid = repository.AllocateNewID(RepositoryItemType.WVOperation),
                operationtype = (long)opType,
                operationproperty = (long)opProperty,
                rmobjectkey = scopedToItem.DatabaseID,
                rmobjecttype = (long)scopedToType,
                value = value
            };
            itemData.AddDataObject(dataObject);
            var item = await RepositoryItemFactory.CreateAsync<WVOperation>(repository, RepositoryItemType.WVOperation, itemData).ConfigureAwait(false);
            item.OnCreated();

            // The item is added to the repository before any parent link is made, so the
            // relationship and the create command refer to a registered item.
            await repository.AddRepositoryItemAsync(item).ConfigureAwait(false);
            if (parentOperation != null)
            {
                // parentid is set before the relationship is added, so that the column and the
                // RelationshipManager agree by the time OperationAttached fires.
                item.ParentOperationID = parentOperation.ID;
                await parentOperation.AttachChildOperationAsync(item).ConfigureAwait(false);
            }
            // The create command receives the parent, or null for a top-level operation.
            await item.AddCreateItemRepositoryCommandAsync(parentOperation).ConfigureAwait(false);
            return item;
        }

        /// <summary>
        /// Clones this operation under the given scope and parent, then clones its children
        /// recursively under the new copy. At this stage Value still holds the source's referenced
        /// database ID; UpdateCopiedItemAsync remaps it later.
        /// </summary>
        internal async Task<WVOperation> CopyInternalAsync<T>(Repository repository, WVCopyContext context, T scopedToItem,
            ObjectType scopedToType, WVOperation parentOperation = null) where T : RepositoryItem
        {
            WVOperation newOp = await CreateAsync(repository, OperationType, OperationProperty, Value, scopedToItem, scopedToType,
                parentOperation).ConfigureAwait(false);

            // The whole flags word is copied directly into the row rather than through
            // KeepObjectContext, so every bit carries over.
            newOp.dataObject.flags = dataObject.flags;
            newOp.TestDataAddress = TestDataAddress;
            newOp.TestOperator = TestOperator;
            newOp.Value = Value;

            await InternalCopyDocumentationToAsync(newOp).ConfigureAwait(false);

            var childTasks = new List<Task<RepositoryItem>>();
            foreach (var childOperation in await GetChildOperationsAsync().ConfigureAwait(false))
            {
                // GetOrAdd is keyed on the source child, so each child is copied once per context.
                // The child copies start together and are awaited as a group with Task.WhenAll.
                childTasks.Add(context.GetOrAdd(childOperation,
                    () => childOperation.CopyInternalAsync(repository, context, scopedToItem,
                    scopedToType, newOp)));
            }
            await Task.WhenAll(childTasks).ConfigureAwait(false);
            return newOp;
        }

        /// <summary>
        /// Second copy pass, run once all items in the context exist. It restores the child order,
        /// then remaps Value and TestDataAddress onto the copied items.
        /// </summary>
        public async Task UpdateCopiedItemAsync(Repository repository, WVCopyContext context)
        {
            // An UpdateChildOperationSequenceCommand is only issued when the context reports that
            // a child sequence was copied.
            if (await context.CopyChildSequenceAsync(RelationshipKeys.WorkView.Operation.ChildOperation, this).ConfigureAwait(false))
            {
                await Repository.ExecuteCommandAsync(new UpdateChildOperationSequenceCommand(this)).ConfigureAwait(false);
            }

            await UpdateCopiedOperationValueAsync(repository, context).ConfigureAwait(false);
            UpdateCopiedOperationTestDataAddress(repository, context);
        }

        /// <summary>
        /// Looks up the item that Value refers to and, if that item was copied in this context,
        /// points Value at the copy. For example, an Action operation with Value "42", whose action
        /// 42 was copied as ID 90, ends with Value "90".
        /// </summary>
        private async Task UpdateCopiedOperationValueAsync(Repository repository, WVCopyContext context)
        {
            RepositoryItem sourceItem = null;
            switch (OperationProperty)
            {
                case OperationProperty.Action:
                    sourceItem = await WVAction.FromIDAsync(repository, GetActionValueID(), CancellationToken.None).ConfigureAwait(false);
                    break;

                case OperationProperty.Class:
                    sourceItem = await WVClass.FromIDAsync(repository, GetClassValueID(), CancellationToken.None).ConfigureAwait(false);
                    break;

                case OperationProperty.MobileComponent:
                    sourceItem = await WVMobileComponent.FromIDAsync(repository, GetMobileComponentValueID()).ConfigureAwait(false);
                    break;

                case OperationProperty.MobileProperties:
                // MobileProperties and System values hold enum values rather than item IDs, so
                // sourceItem stays null and Value is left unchanged.
                case OperationProperty.System:
                    // Since the value for these op types is just the enum mobile property or system action, we don't need to do anything special here
                    break;

                default:
                    // Copying an operation with any other property fails with this exception.
                    throw new NotImplementedException($"Copy not set up for property {OperationProperty}");
            }

            RepositoryItem newRepoItem = null;
            // When the referenced item was not part of this copy, Value keeps pointing at the
            // original item.
            if (sourceItem != null && context.TryGetNewItem(sourceItem, out newRepoItem))
            {
                SetValueFromID(newRepoItem.ID);
            }
        }

        /// <summary>
        /// Replaces each attribute ID in the test data address with the ID of its copy, where one
        /// exists. For example, with attributes 10 and 11 where only 10 was copied as 25, the
        /// address becomes 25 followed by 11, in the original order.
        /// </summary>
        private void UpdateCopiedOperationTestDataAddress(Repository repository, WVCopyContext context)
        {
            if (String.IsNullOrEmpty(TestDataAddress))
            {
                return;
            }

            // The second argument here is true, whereas GetReferencedItemIDs passes false for the
            // same conversion.
            var splitAddress = RepositoryUtils.ConvertStringToDataAddress(TestDataAddress, true);
            var newDataAddresses = new List<long>();
            foreach (var address in splitAddress)
            {
                var itemId = new ItemID(RepositoryItemType.WVAttribute, address);
                WVAttribute attribute = null;
                if (context.TryGetNewItem(itemId, out attribute))
                {
                    newDataAddresses.Add(attribute.DatabaseID);
                    continue;
                }
                newDataAddresses.Add(address);
            }
            TestDataAddress = RepositoryUtils.ConvertDataAddressToString(newDataAddresses);
        }

        /// <summary>
        /// Calls made through the IDeletableRepositoryItem interface always request the full
        /// subtree; the flag passed in is not consulted.
        /// </summary>
        async Task<IEnumerable<IDeletableRepositoryItem>> IDeletableRepositoryItem.GetAdditionalDeleteItemsAsync(
            bool includeAllDescendents, CancellationToken cancellation)
        {
            return await GetAdditionalDeleteItemsAsync(true, cancellation);
        }

        /// <summary>
        /// True collects the whole subtree through GetSubOperationsAsync, while false collects only
        /// the direct children. Static DeleteAsync uses false because each child deletes its own
        /// descendants.
        /// </summary>
        public async Task<IEnumerable<ISimpleDeletableRepoItem>> GetAdditionalDeleteItemsAsync(bool includeAllDescendents, CancellationToken cancellation)
        {
            var additionalDeletableItems = new List<ISimpleDeletableRepoItem>();
            if (includeAllDescendents)
            {
                var descendents = await GetSubOperationsAsync(cancellation);
                foreach (var descendentOp in descendents)
                {
                    additionalDeletableItems.Add(descendentOp);
                }
            }
            else
            {
                var children = await GetChildOperationsAsync(cancellation);
                foreach (var child in children)
                {
                    additionalDeletableItems.Add(child);
                }
            }
            return additionalDeletableItems;
        }

        /// <summary>
        /// Only direct deletes are checked. When the operation is removed as part of another item,
        /// no client-side error is reported.
        /// </summary>
        public async Task<MessageBoxErrorInfo> GetClientSideDeleteErrorsAsync(bool deletingDirectly, HashSet<ItemID> itemsBeingDeleted, CancellationToken cancellation)
        {
            MessageBoxErrorInfo errorInfo = null;

            if (deletingDirectly)
            {
                errorInfo = await getDirectDeleteError();
                if (errorInfo != null)
                {
                    return errorInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Refuses the delete when the nearest enclosing mobile app exists and
        /// WVMobileApp.AllowEditsAsync reports that it is not editable. The message title and text
        /// come from localized strings.
        /// </summary>
        private async Task<MessageBoxErrorInfo> getDirectDeleteError()
        {
            var parentMobileApp = (await RepositoryUtils.GetParentScopeItemsAsync<WVMobileApp>(this, false)).FirstOrDefault();
            if (parentMobileApp != null && !await WVMobileApp.AllowEditsAsync(parentMobileApp).ConfigureAwait(false))
            {
                return new MessageBoxErrorInfo(Strings.GetString("STR_OS_UNABLE_TO_DEL_OP"),
                    Strings.GetString("STR_OS_WV_CANNOT_DELETE_APP_READONLY"));
            }
            return null;
        }

        /// <summary>
        /// No server-side checks are made; the task completes at once with null.
        /// </summary>
        public Task<MessageBoxErrorInfo> GetServerSideDeleteErrorsAsync(CancellationToken cancellation)
        {
            return Task.FromResult<MessageBoxErrorInfo>(null);
        }


        /// <summary>
        /// The instance entry point for deletion; it simply runs the static DeleteAsync on this
        /// operation.
        /// </summary>
        public Task DeleteAsync(CancellationToken cancellation)
        {
            return DeleteAsync(this);
        }

        /// <summary>
        /// When the enclosing mobile app says delete dependencies should not be considered, an
        /// empty set is returned. Otherwise the row's referenced items are collected.
        /// </summary>
        protected async override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation = default(CancellationToken))
        {
            var dependencies = new HashSet<ItemID>();
            var parentMobileApp = (await RepositoryUtils.GetParentScopeItemsAsync<WVMobileApp>(this, false)).FirstOrDefault();
            if (parentMobileApp != null && !await WVMobileApp.ConsiderDeleteDependenciesAsync(parentMobileApp).ConfigureAwait(false))
            {
                return dependencies;
            }
            GetReferencedItemIDs(dataObject, dependencies);
            return dependencies;
        }

        /// <summary>
        /// Adds the item that the value refers to, if any, and one WVAttribute ItemID per entry in
        /// the test data address. A HashSet is used so repeated references collapse into one entry.
        /// </summary>
        internal static void GetReferencedItemIDs(rmoperation op, HashSet<ItemID> currentList)
        {
            ItemID value = getValueItemID(op);
            if (value != ItemID.None)
            {
                currentList.Add(value);
            }

            if (!String.IsNullOrEmpty(op.testdataaddress))
            {
                var splitAddress = RepositoryUtils.ConvertStringToDataAddress(op.testdataaddress, false);
                foreach (var address in splitAddress)
                {
                    currentList.Add(new ItemID(RepositoryItemType.WVAttribute, address));
                }
            }
        }

        /// <summary>
        /// Maps the operation property to an item type and parses Value as a long. For example,
        /// Value "42" on a property that maps to a known type gives that type with ID 42. Value
        /// "0", an empty string, non-numeric text, or a property that maps to Unknown all give
        /// ItemID.None.
        /// </summary>
        private static ItemID getValueItemID(rmoperation op)
        {
            var itemType = WorkViewUtilities.GetValueRepoItemTypeForOperationProperty((OperationProperty)op.operationproperty);
            long valueId;
            if (itemType != RepositoryItemType.Unknown
                && Int64.TryParse(op.value, out valueId)
                && valueId != 0L)
            {
                return new ItemID(itemType, valueId);
            }
            return ItemID.None;
        }

        /// <summary>
        /// Returns a one-element list holding the scoped-to item's ID, or an empty list when the
        /// rmobjecttype/rmobjectkey pair resolves to nothing.
        /// </summary>
        public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation = default(CancellationToken))
        {
            var scopedToItem = await GetScopedToItemAsync().ConfigureAwait(false);
            if (scopedToItem != null)
            {
                return new ScopedToIdList(scopedToItem.ID);
            }
            // Only operations scoped to a mobile component, mobile app, mobile action, class, or view will have scoped to items.
            return new ScopedToIdList();
        }

        /// <summary>
        /// Resolves the scope from the stored object type and key through
        /// RepositoryUtils.GetItemForObjectTypeAsync.
        /// </summary>
        public Task<RepositoryItem> GetScopedToItemAsync()
        {
            var objectType = (ObjectType)dataObject.rmobjecttype;
            return RepositoryUtils.GetItemForObjectTypeAsync(Repository, objectType, dataObject.rmobjectkey);
        }

        /// <summary>
        /// Stores references as decimal text of the database ID. For example, an ID with DatabaseID
        /// 57 becomes "57", and null or ItemID.None clears Value to an empty string.
        /// </summary>
        public void SetValueFromID(ItemID id)
        {
            if (id == null || id == ItemID.None)
            {
                this.Value = String.Empty;
                return;
            }
            this.Value = id.DatabaseID.ToString();
        }

        /// <summary>
        /// Looks up the child's current index under this parent and issues a resequence command
        /// only when it differs from toIndex. For example, a child already at index 2 that is asked
        /// to move to index 2 produces no command.
        /// </summary>
        public async Task CreateResequenceCommandIfRequired(WVOperation childOperation, int toIndex)
        {
            var from = await Repository.RelationshipManager.IndexOfAsync(this, childOperation, RelationshipKeys.WorkView.Operation.ChildOperation, CancellationToken.None).ConfigureAwait(false);
            if (from != toIndex)
            {
                var command = new UpdateChildOperationSequenceCommand(this, childOperation, toIndex);
                await Repository.ExecuteCommandAsync(command).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Moves the child only within the relationship; unlike CreateResequenceCommandIfRequired,
        /// it issues no command.
        /// </summary>
        public async Task MoveChildOperationToIndexAsync(WVOperation childOperation, int toIndex)
        {
            await Repository.RelationshipManager.MoveToIndexAsync(this, childOperation, toIndex, RelationshipKeys.WorkView.Operation.ChildOperation, CancellationToken.None).ConfigureAwait(false);
        }

        public bool IsTransitionOperation()
        {
            return IsTransitionOperationType(OperationType);
        }

        /// <summary>
        /// Rejects children that belong to another repository, and throws when the relationship
        /// manager refuses the child as a duplicate. The attached event fires only on success.
        /// </summary>
        internal async Task AttachChildOperationAsync(WVOperation childOperation, CancellationToken cancellation = default(CancellationToken))
        {
            if (childOperation.Repository != Repository)
            {
                throw new ArgumentException($"Child operation {childOperation.ToString()} is not in the same repository as parent Operation {ToString()}");
            }
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, childOperation,
                RelationshipKeys.WorkView.Operation.ChildOperation, cancellation).ConfigureAwait(false))
            {
                throw new Exception($"Cannot insert duplicate child operation {childOperation.Name} in operation {Name} ");
            }
            await OperationAttachedEvent.FireEventAsync(this, new WVOperationEventArgs(this, childOperation)).ConfigureAwait(false);
        }

        /// <summary>
        /// Throws when the child is not currently under this parent; the detached event fires only
        /// after a successful removal.
        /// </summary>
        internal async Task DetachChildOperationAsync(WVOperation childOperation, CancellationToken cancellation = default(CancellationToken))
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, childOperation, 
                RelationshipKeys.WorkView.Operation.ChildOperation, cancellation).ConfigureAwait(false))
            {
                throw new Exception($"Parent operation {Name} does not contain the child operation {childOperation.Name}");
            }
            await OperationDetachedEvent.FireEventAsync(this, new WVOperationEventArgs(this, childOperation)).ConfigureAwait(false);
        }

        /// <summary>
        /// Every modification, whatever its change type or property, results in one update command
        /// for this item.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation = default(CancellationToken))
        {
            // Do not call OnModifiedExistingItem from base - this will create a second update command.
            return AddUpdateItemRepositoryCommandAsync();
        }

        /// <summary>
        /// After a save, each database ID stored in the row is replaced with the value that
        /// GetUpdatedDatabaseIDAsync returns for it. This covers the ID held in Value for
        /// component, class and action references, the test data address, and the scope key.
        /// </summary>
        protected async override Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            await base.OnRepositorySavedOverrideAsync(postSaveCtx).ConfigureAwait(false);

            switch (OperationProperty)
            {
                case OperationProperty.MobileComponent:
                    {
                        long valueId;
                        // A Value that does not parse as a long is left unchanged.
                        if (Int64.TryParse(dataObject.value, out valueId))
                        {
                            dataObject.value = Convert.ToString(await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVMobileComponent, valueId).ConfigureAwait(false));
                        }
                        break;
                    }
                case OperationProperty.Class:
                    {
                        long valueId;
                        if (Int64.TryParse(dataObject.value, out valueId))
                        {
                            dataObject.value = Convert.ToString(await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVClass, valueId).ConfigureAwait(false));
                        }
                        break;
                    }
                case OperationProperty.Action:
                    {
                        long valueId;
                        if (Int64.TryParse(dataObject.value, out valueId))
                        {
                            dataObject.value = Convert.ToString(await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVAction, valueId).ConfigureAwait(false));
                        }
                        break;
                    }
                case OperationProperty.MobileProperties:
                case OperationProperty.System:
                    // Since the value for these op types is just the enum mobile property or system action, we don't need to do anything special here
                    break;
                default:
                    // Any other operation property makes the post-save step throw.
                    throw new Exception($"The operation property of type {OperationProperty} is unhandled");
            }

            if (!String.IsNullOrEmpty(dataObject.testdataaddress))
            {
                dataObject.testdataaddress = await GetUpdatedDataAddressAsync(dataObject.testdataaddress).ConfigureAwait(false);
            }

            // A scope key of 0 is skipped. Otherwise the stored ObjectType is mapped to a
            // repository item type before the key is looked up.
            if (dataObject.rmobjectkey != 0)
            {
                var objectType = WorkViewUtilities.GetRepoItemTypeForObjectType((ObjectType)dataObject.rmobjecttype);
                dataObject.rmobjectkey = await GetUpdatedDatabaseIDAsync(objectType, dataObject.rmobjectkey);
            }
        }

        /// <summary>
        /// Each typed value accessor checks that the operation property matches before decoding
        /// Value, and throws when it does not. Decoding goes through getValueItemID, so an empty or
        /// zero Value gives ItemID.None.
        /// </summary>
        public ItemID GetActionValueID()
        {
            if (OperationProperty != OperationProperty.Action)
            {
                throw new Exception("Operation's value is not an action.");
            }

            return getValueItemID(dataObject);
        }

        public ItemID GetMobileComponentValueID()
        {
            if (OperationProperty != OperationProperty.MobileComponent)
            {
                throw new Exception("Operation's value is not a mobile component.");
            }
            return getValueItemID(dataObject);
        }

        public ItemID GetClassValueID()
        {
            if (OperationProperty != OperationProperty.Class)
            {
                throw new Exception("Operation's value is not a class.");
            }

            return getValueItemID(dataObject);
        }

        /// <summary>
        /// For a top-level operation, ParentOperationID is ItemID.None and the lookup is made with
        /// that ID.
        /// </summary>
        public Task<WVOperation> GetParentOperationAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return FromIDAsync(Repository, ParentOperationID, cancellation);
        }

        public Task<IEnumerable<WVOperation>> GetChildOperationsAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return Repository.RelationshipManager.GetChildrenAsync<WVOperation>(this, RelationshipKeys.WorkView.Operation.ChildOperation, cancellation);
        }

        /// <summary>
        /// Collects descendants depth-first, each parent before its own subtree. For example, with
        /// children B (which has child D) and C, the result is B, D, C.
        /// </summary>
        public async Task<IEnumerable<WVOperation>> GetSubOperationsAsync(CancellationToken cancellation = default(CancellationToken))
        {
            var descendentOperations = new List<WVOperation>();
            var childOperations = await GetChildOperationsAsync(cancellation).ConfigureAwait(false);
            foreach (var childOp in childOperations)
            {
                descendentOperations.Add(childOp);
                descendentOperations.AddRange(await childOp.GetSubOperationsAsync(cancellation).ConfigureAwait(false));
            }
            return descendentOperations;
        }

        /// <summary>
        /// Follows parent links upward until it reaches an operation whose ParentOperationID is
        /// ItemID.None, and returns that operation; a top-level operation returns itself.
        /// </summary>
        public async Task<WVOperation> GetRootOperationAsync()
        {
            var tempOp = this;
            while (tempOp.ParentOperationID != ItemID.None)
            {
                tempOp = await tempOp.GetParentOperationAsync().ConfigureAwait(false);
            }
            return tempOp;
        }

        /// <summary>
        /// Uses the parentid column rather than the RelationshipManager to decide whether the
        /// operation is top-level.
        /// </summary>
        public bool IsTopLevelOperation()
        {
            return ParentOperationID == ItemID.None;
        }
    }
}
