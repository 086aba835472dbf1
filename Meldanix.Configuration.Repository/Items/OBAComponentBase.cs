using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands.OnBaseApps;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Events.OnBaseApps;
using System;
using System.Linq;
using System.Collections.Generic;
using FenteLor;
using System.Threading.Tasks;
using System.ComponentModel;
using static Meldanix.Configuration.Repository.Items.Helpers.PropertyHelper;
using System.Linq.Expressions;
using System.Threading;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Primary component base class.
    /// </summary>
    [RepositoryItem(OBAComponentRepositoryItemType)]
    [RepositoryItemDataObject(typeof(obacomponent),
        nameof(obacomponent.obacompnum),
        OBAComponentRepositoryItemType)]
    [RepositoryItemDataObject(typeof(obacomponent),
        nameof(obacomponent.parentnum),
        OBAComponentRepositoryItemType)]
    [RepositoryItemDataObject(typeof(obacomponent),
        nameof(obacomponent.primarycompnum),
        OBAComponentRepositoryItemType)]
    [RepositoryItemDataObject(typeof(obacomponentprop),
        nameof(obacomponentprop.obacomppropnum),
        OBAComponentPropertyRepositoryItemType)]
    [RepositoryItemDataObject(typeof(obacomponentprop),
        nameof(obacomponentprop.obacompnum),
        OBAComponentRepositoryItemType)]
    [RepositoryItemScopedTo(OBAComponentRepositoryItemType)]
    public abstract class OBAComponentBase : 
        RepositoryItem<obacomponent>, 
        ISequenceableChild<OBAComponentBase>,
        ISimpleDeletableRepoItem,
        IDeletableRepositoryItem
    {
        //constructor
        public OBAComponentBase(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : 
              base(repository, itemType, itemData, obacomponent.Columns.OBACOMPNUM, string.Empty,
                fnGetID, fnSetID, fnGetName, fnSetName)
        { }

        /// <summary>
        /// Primary Component's data type such as WorkView or Form Load
        /// </summary>
        public string ComponentType
        {
            get => dataObject.obacomptype;
            // Comparison ignores case and the stored value is always lower-cased. As a result, a
            // change that only alters letter case raises no change notification.
            set => SetDataObjectProperty(dataObject.obacomptype, value.ToString(),
                StringComparison.InvariantCultureIgnoreCase,
                v => dataObject.obacomptype = v.ToLowerInvariant(),
                BindingEventArgs.ComponentType);
        }
        #region Root Component Attachment
        /// <summary>
        /// Get the root component value.
        /// </summary>
        public ItemID RootComponentID
        {
            get
            {
                //If primarycompnum is 0 then this is the root component, so we can just return itself.
                if (dataObject.primarycompnum == 0)
                    return ID;

                return GetDataObjectPropertyAsItemID(PrimaryComponentType, dataObject.primarycompnum);
            }
        }

        private ItemID PrimaryComponentID
        {
            // Unlike RootComponentID, this does not map 0 to this component's own ID.
            get => GetDataObjectPropertyAsItemID(PrimaryComponentType, dataObject.primarycompnum);
            set => SetDataObjectProperty(dataObject.primarycompnum, value, 
                newValue => dataObject.primarycompnum = newValue, BindingEventArgs.PrimaryComponentID);
        }
        #endregion //Root Component Attachment

        /// <summary>
        /// OBA Component Parent ID
        /// </summary>
        public ItemID ParentID
        {
            get => GetDataObjectPropertyAsItemID(OBAComponentRepositoryItemType, dataObject.parentnum);
            // ParentID can only be changed from inside this class, so parent links are not set
            // from outside.
            private set => SetDataObjectProperty(dataObject.parentnum, value, 
                newValue => dataObject.parentnum = newValue, BindingEventArgs.ParentID);
        }

        public long SequenceNum
        {
            get => dataObject.seqnum; 
            // The comparison uses the current SequenceNum, so setting an equal value raises no
            // notification.
            internal set => SetDataObjectProperty(SequenceNum, value, 
                newValue => dataObject.seqnum = newValue, BindingEventArgs.SequenceNum);
        }

        /// <summary>
        /// Override this if your component type has a primary component type
        /// </summary>
        protected virtual RepositoryItemType PrimaryComponentType => OBAComponentRepositoryItemType;

        #region Events

        //This event is called whenever a child has been attached to this component.
        public RepositoryItemWeakAsyncEventManager<OBAComponentChildrenEventArgs> ChildComponentAttachedEvent =>
            GetEventManager<OBAComponentChildrenEventArgs>(EventTypes.ChildComponentAttached);

        //This event is called whenever a child has been detached from this component.
        public RepositoryItemWeakAsyncEventManager<OBAComponentChildrenEventArgs> ChildComponentDetachedEvent =>
            GetEventManager<OBAComponentChildrenEventArgs>(EventTypes.ChildComponentDetached);

        //This event is called whenever the children have been moved to a new location.
        public RepositoryItemWeakAsyncEventManager<OBAComponentChildrenEventArgs> ChildComponentSequenceChangedEvent =>
            GetEventManager<OBAComponentChildrenEventArgs>(EventTypes.ChildComponentSequenceChanged);

        #endregion //Events

        #region Public

        internal async Task AttachChildComponentAsync(OBAComponentBase component)
        {
            // Relationships are only kept between items of the same repository.
            if (component.Repository != Repository)
                throw new ArgumentException($"Component {component} is not in the same repository as Component {this}");

            // TryAddChildAsync returns false when the child is already attached under this key. In
            // that case the attached event is not fired.
            if(!await Repository.RelationshipManager.TryAddChildAsync(this, component, RelationshipKeys.OnBaseApps.Component.ChildComponent).ConfigureAwait(false))
                throw new Exception($"Cannot insert duplicate Component {component.Name} in Component {Name} ");

            await ChildComponentAttachedEvent.FireEventAsync(this, 
                new OBAComponentChildrenEventArgs(this, component)).ConfigureAwait(false);
        }

        internal async Task DetachChildComponentAsync(OBAComponentBase component)
        {
            // Returns false when the child was not attached. The detached event fires only after a
            // successful removal.
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, component, RelationshipKeys.OnBaseApps.Component.ChildComponent).ConfigureAwait(false))
                throw new Exception($"Component {Name} does not contain the Component {component.Name}");

            await ChildComponentDetachedEvent.FireEventAsync(this,
                new OBAComponentChildrenEventArgs(this, component)).ConfigureAwait(false);
        }

        public async Task MoveChildToIndexAsync(OBAComponentBase child, int toIndex, CancellationToken cancellation = default)
        {
            // The command is recorded and the event fired only when the relationship manager
            // reports that the order actually changed.
            if(await Repository.RelationshipManager.MoveToIndexAsync(this, child, toIndex, RelationshipKeys.OnBaseApps.Component.ChildComponent, cancellation).ConfigureAwait(false))
            {
                await Repository.ExecuteCommandAsync(new MoveChildCommand<OBAComponentBase, OBAComponentBase>(this, child, toIndex));

                await ChildComponentSequenceChangedEvent.FireEventAsync(this, 
                    new OBAComponentChildrenEventArgs(this, child)).ConfigureAwait(false);
            }
        }

        internal void DetachDecendent(OBAComponentBase component)
        {
        }

        public static async Task<bool> IsNameInUseAsync(Repository repository, RepositoryItem ignoreItem, string name, string componentType, bool ignoreItemIsParent = false, CancellationToken cancellation = default)
        {
            // Convenience overload for a single component type.
            return await OBAComponentBase.IsNameInUseAsync(repository, ignoreItem, name, new List<string> { componentType }, ignoreItemIsParent, cancellation);
        }

        /// <summary>
        /// Checks whether the name is already used by a component of one of the given component types.
        /// </summary>
        public static async Task<bool> IsNameInUseAsync(Repository repository, RepositoryItem ignoreItem, string name, IEnumerable<string> componentTypes, bool ignoreItemIsParent = false, CancellationToken cancellation = default)
        {
            // Candidates are found by name among all component items, whatever their component
            // type. The type and parent filters below narrow them down.
            var existing = await repository.TryGetItemsAsync<RepositoryItem>(name, OBAComponentRepositoryItemType, cancellation).ConfigureAwait(false);

            if (existing.Length > 0)
            {
                //Check what we are comparing our name against. We will assume it is root component wihtout the ignoreItemIsParent being true.
                long parentID = 0;
                if (ignoreItem is OBAComponentBase ignoreComponentBase)
                {
                    // When ignoreItem is the parent itself, such as a group being checked for a
                    // new child, its own database ID is the parent to match.
                    if (ignoreItemIsParent)
                    {
                        parentID = ignoreComponentBase.DatabaseID;
                    }
                    else
                    {
                        parentID = ignoreComponentBase.ParentID.DatabaseID;
                        // A missing parent ID reads as -1, while root components store 0 in
                        // parentnum. This maps the value to 0 so that the comparison with
                        // parentnum treats it as root level.
                        if (parentID == -1)
                            parentID = 0;
                    }
                }
                foreach (var item in existing)
                {
                    // Only the first data object's obacomptype and parentnum columns are read.
                    // Data objects without those columns yield null.
                    var primaryComponentObjects = item.RepositoryItemData.DataObjects.Select(o => o.DatabaseColumns.Where(p => p.Name == nameof(obacomponent.obacomptype)).FirstOrDefault()).FirstOrDefault();
                    var primaryParentIDObjects = item.RepositoryItemData.DataObjects.Select(o => o.DatabaseColumns.Where(p => p.Name == nameof(obacomponent.parentnum)).FirstOrDefault()).FirstOrDefault();

                    if (primaryComponentObjects != null)
                    {
                        // Each existing item whose type is in componentTypes is checked against
                        // the parent below.
                        if (componentTypes.Contains(Convert.ToString(primaryComponentObjects.GetValue())))
                        {
                            //Check if we should ignore our owner (used on duplicate or move to check if the name is in use in a GROUP)
                            if (ignoreItem != null && (parentID == Convert.ToInt64(primaryParentIDObjects.GetValue())))
                            {
                                if (item.ID != ignoreItem.ID)
                                    return true;
                                continue;
                            }
                            if (parentID == Convert.ToInt64(primaryParentIDObjects.GetValue()))
                            {
                                return existing.Any(o => o.Name == name);
                            }
                            // A same-named item of a matching type under a different parent is not
                            // a conflict, because names only need to be unique within one parent.
                            if (parentID != Convert.ToInt64(primaryParentIDObjects.GetValue()))
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Gets the parent component of a component.
        /// </summary>
        /// <returns>Specific OBAComponent. Null if the component does not have a parent</returns>
        public Task<OBAComponentBase> GetParentComponentAsync(CancellationToken cancellation = default)
        {
            return OBAComponentBase.FromIDAsync<OBAComponentBase>(Repository, ParentID, cancellation);
        }

        /// <summary>
        /// Put the current component at the given sequence number. If the number is greater than the current 
        /// amount of children, it will move to the end.
        /// </summary>
        /// <param name="newSequenceNumber">The sequence number to put the component in. Index starting at 1</param>
        /// <returns></returns>
        public async Task MoveComponentToIndexAsync(long newSequenceNumber, CancellationToken cancellation = default)
        {
            // SequenceNum is 1-based and the list index is 0-based, so both numbers drop by one
            // here. For example, moving the item at sequence 2 to sequence 4 of five gives
            // oldIndex 1 and newIndex 3.
            int oldIndex = (int)this.SequenceNum - 1;
            int newIndex = (int)newSequenceNumber - 1;
            var parent = await this.GetParentComponentAsync(cancellation);
            var children = (await parent.GetSequencedChildrenAsync(cancellation)).ToList();
            children.Remove(this);
            // Once this item is removed from the list, inserting at newIndex leaves it at that
            // index in the final list. With children A B C D E, moving B gives A C D B E. A
            // number past the end puts it last.
            newIndex = Math.Min(newIndex, children.Count);

            children.Insert(newIndex, this);

            // Renumbers every sibling from 1 to n in list order. The sequence numbers stay
            // contiguous even if they had gaps before the move.
            for (int i = 0; i < children.Count; i++)
                children[i].SequenceNum = i + 1;
            
            // Always have to pass your parent because detach has to be done on the parent,
            // but we can't determine which one it was from just the Primary Control really
            await parent.MoveChildToIndexAsync(this, newIndex, cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the component with the given ID from the repository.
        /// </summary>
        public static Task<T> FromIDAsync<T>(IRepository repository, ItemID id, CancellationToken cancellation = default) where T : OBAComponentBase
        {
            return repository.TryGetRepositoryItemAsync<T>(id, cancellation);
        }

        #region Datasets

        /// <summary>
        /// Gets the child components of the component in their sequence order.
        /// </summary>
        public Task<IEnumerable<OBAComponentBase>> GetSequencedChildrenAsync(CancellationToken cancellation = default)
        {
            return Repository.RelationshipManager.GetChildrenAsync<OBAComponentBase>(this,
                RelationshipKeys.OnBaseApps.Component.ChildComponent, cancellation);
        }
        #endregion //Datasets
        #endregion //Public

        #region Child Comp Allowable

        /// <summary>
        /// Defines the types of child components that can be under this component (if any at all)
        /// </summary>
        public virtual IEnumerable<(Type type, int max)> AllowedChildTypes { get; } = Enumerable.Empty<(Type, int)>();

        /// <summary>
        /// Returns true if the specified types can be a direct child of this component
        /// </summary>
        public bool CanAddChildComponent(Type type)
        {
            // If AllowedChildTypes is empty, no child type is allowed. The first entry that the
            // type fits and that still has room below its max allows the add.
            foreach (var (t, max) in AllowedChildTypes)
            {
                if (t.IsAssignableFrom(type))
                {
                    // Counts existing children of the same allowed type. Once the count reaches
                    // max, this entry no longer allows another.
                    if (GetChildren().Where(c => t.IsAssignableFrom(c.GetType())).Cast<OBAComponentBase>().Count() < max)
                        return true;
                }
            }
            return false;
        }
        #endregion

        #region DC

        /// <summary>
        /// This static method will accept any RepoItem but will succeed when its actually an OBAComp subclass.
        /// </summary>
        public static Task DeleteAsync(RepositoryItem component, CancellationToken cancellation = default)
        {
            return (component as OBAComponentBase).DeleteAsync(cancellation);
        }

        /// <summary>
        /// Base delete function for components. Deletes all items associated with a component as defined by GetAdditionalDeleteItemsAsync.
        /// When overloading PostDeleteOverride is expected to be called when the function is finished.
        /// </summary>
        /// <returns></returns>
        public async Task DeleteAsync(CancellationToken cancellation = default)
        {
            // Delete all additional items (Which should be defined by the inheriting class)
            var additionalDeletes = await GetAdditionalDeleteItemsAsync(false, new HashSet<ItemID>(), cancellation).ConfigureAwait(false);
            // Child components and other extra items are deleted first, while this component is
            // still attached to its parent and root. Passing false means each child's own
            // DeleteAsync deletes its own descendants.
            foreach (var additionalDelete in additionalDeletes)
            {
                await additionalDelete.DeleteAsync(cancellation);
            }

            // Detach this component from its parent
            OBAComponentBase parentComponent = await this.GetParentComponentAsync().ConfigureAwait(false);

            // A root component has no parent, so there is nothing to detach.
            if (parentComponent != null)
            {
                await parentComponent.DetachChildComponentAsync(this).ConfigureAwait(false);
            }
            var root = await GetRootComponentAsync().ConfigureAwait(false);
            if (root != null)
            {
                // Remove all ties or refrences from this root component
                root.DetachDecendent(this);
            }

            // The delete command is recorded with the former parent before the item leaves the
            // repository.
            await AddDeleteItemRepositoryCommandAsync(parentComponent).ConfigureAwait(false);

            await Repository.RemoveRepositoryItemAsync(this).ConfigureAwait(false);

            // Runs last, so overrides see the component already removed from the repository.
            await PostDeleteOverrideAsync(cancellation).ConfigureAwait(false);
        }
        /// <summary>
        /// Called by GetAdditionalDeleteItems to get the additional delete items
        /// </summary>
        /// <param name="componentsToExclude">Used when having nested Containers to ensure the store not included multiple times</param>
        /// <returns></returns>
        public virtual async Task<IEnumerable<ISimpleDeletableRepoItem>> GetAdditionalDeleteItemsAsync(bool includeAllDescendents, HashSet<ItemID> componentsToExclude, CancellationToken cancellation = default)
        {
            // Returns the children and, when requested, all their descendants, in order from
            // parent to child.
            var additionalDeletes = new List<ISimpleDeletableRepoItem>();

            // Add the child components to be deleted
            var children = await GetChildComponentsAsync<OBAComponentBase>(cancellation).ConfigureAwait(false);
            foreach (var child in children)
            {
                // Skips components listed in componentsToExclude. This method only reads the set
                // and never adds to it.
                if (!componentsToExclude.Contains(child.ID))
                {
                    //ensure that a component isn't added twice if there are nested containers
                    additionalDeletes.Add(child);
                    if (includeAllDescendents)
                    {
                        additionalDeletes.AddRange(await child.GetAdditionalDeleteItemsAsync(true, componentsToExclude, cancellation).ConfigureAwait(false));
                    }
                }
            }
            return additionalDeletes;
        }

        public Task<T> GetParentComponentAsync<T>(CancellationToken cancellation = default) where T : OBAComponentBase
        {
            return FromIDAsync<T>(Repository, ParentID, cancellation);
        }

        public Task<OBAComponentBase> GetRootComponentAsync(CancellationToken cancellation = default)
        {
            // Looks up the root by its Int64 ID under PrimaryComponentType. For a root component
            // this resolves to the component itself.
            return Repository.TryGetRepositoryItemAsync<OBAComponentBase>(PrimaryComponentType, RootComponentID.GetItemIDAsInt64PropertyValue());
        }

        /// <summary>
        /// In order to have custom deletion behavior, override this method. By default this method
        /// does nothing.
        /// </summary>
        protected virtual Task PostDeleteOverrideAsync(CancellationToken cancellation)
        { return Task.CompletedTask; }

        public async Task<IReadOnlyList<T>> GetChildComponentsAsync<T>(CancellationToken cancellation = default) where T : OBAComponentBase
        {
            // Children that are not of type T are filtered out, so the list may be shorter than
            // the child count.
            return (await Repository.RelationshipManager.GetChildrenAsync<OBAComponentBase>(this,
                RelationshipKeys.OnBaseApps.Component.ChildComponent, cancellation).ConfigureAwait(false)).OfType<T>().ToList();
        }
        #endregion
        #region Delete

        public virtual async Task<MessageBoxErrorInfo> GetClientSideDeleteErrorsAsync(bool deletingDirectly, HashSet<ItemID> itemsBeingDeleted, CancellationToken cancellation)
        {
            MessageBoxErrorInfo errorinfo = null;
            // Direct-delete errors are only checked when the user deletes this item itself, not
            // when it is deleted as a descendant.
            if (deletingDirectly)
            {
                errorinfo = await GetDirectDeleteErrorAsync();
                if (errorinfo != null)
                    return errorinfo;
            }
            return null;
        }

        /// <summary>
        /// Gets the value to be shown in the header when there is an error trying to delete this item.
        /// If the item can be deleted directly by the user from the configuration tool, null should
        /// be returned.
        /// </summary>
        public virtual Task<MessageBoxErrorInfo> GetDirectDeleteErrorAsync()
        { return Task.FromResult<MessageBoxErrorInfo>(null); }

        /// <summary>
        /// Components hold no server-side references that prevent a delete.
        /// </summary>
        public virtual Task<MessageBoxErrorInfo> GetServerSideDeleteErrorsAsync(CancellationToken cancellation)
        { return Task.FromResult<MessageBoxErrorInfo>(null); }

        async Task<IEnumerable<IDeletableRepositoryItem>> IDeletableRepositoryItem.GetAdditionalDeleteItemsAsync(bool includeAllDescendents, CancellationToken cancellation)
        {
            return await GetAdditionalDeleteItemsAsync(includeAllDescendents, new HashSet<ItemID>(), cancellation).ConfigureAwait(false);
        }

        #endregion //Delete

        private static readonly Func<obacomponent, long> fnGetID = o => o.obacompnum;
        private static readonly Action<obacomponent, long> fnSetID = (o, v) => o.obacompnum = v;
        private static readonly Func<obacomponent, string> fnGetName = o => o.obaname;
        /// <summary>
        /// Names are stored trimmed, so names that differ only by surrounding whitespace end up
        /// equal.
        /// </summary>
        private static readonly Action<obacomponent, string> fnSetName = (o, v) => o.obaname = v.Trim();

        #region Events
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public BindingEventArgs()
            {
            }
            /// <summary>
            /// These change-notification arguments are created once and shared by all instances.
            /// </summary>
            public static readonly PropertyChangedEventArgs ComponentType = CreateEventArg<OBAComponentBase, string>(o => o.ComponentType);
            public static readonly PropertyChangedEventArgs ParentID = CreateEventArg<OBAComponentBase, ItemID>(o => o.ParentID);
            public static readonly PropertyChangedEventArgs PrimaryComponentID = CreateEventArg<OBAComponentBase, ItemID>(o => o.PrimaryComponentID);
            public static readonly PropertyChangedEventArgs SequenceNum = CreateEventArg<OBAComponentBase, long>(o => o.SequenceNum);
        }

        private static class EventTypes
        {
            /// <summary>
            /// Each event type ID is registered once, when this nested class is first used.
            /// </summary>
            public static readonly int ChildComponentAttached = RegisterRepositoryItemEvent();
            public static readonly int ChildComponentDetached = RegisterRepositoryItemEvent();
            public static readonly int ChildComponentSequenceChanged = RegisterRepositoryItemEvent();
            public static readonly int DisplayNameChanged = RegisterRepositoryItemEvent();
        }
        #endregion //Events

    }
}
