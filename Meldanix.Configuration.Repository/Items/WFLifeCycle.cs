using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Server;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a life cycle item in a repository.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WFLifeCycle)]
    [RepositoryItemDataObject(typeof(lifecycle), nameof(lifecycle.initialstatenum), RepositoryItemType.WFQueue)]
    public class WFLifeCycle : RepositoryItem<lifecycle>, ILifeCycleOrQueue,
        IContainsContentTypeCreatorAssociation, IUserGroupAccess, ISmallImage, ILockable, IConfigReportItem, IItemDocumentation, IItemConfigVersion, IIsDisabled, IScopedUnder
    {
        #region Private Fields
        private const int MaxLifeCycleName = 50;
        private List<LifeCycleShapeBase> _shapeList;
        private long _suppressQueuesAddsAndTransitionUpdatesCount;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the ID of the window title for the Inbox window.
        /// </summary>
        public ItemID InboxWindowTitleID
        {
            get
            {
                WFWindowTitle title = this.Repository.RelationshipManager.GetChildren<WFWindowTitle>(
                    this, RelationshipKeys.Workflow.LifeCycle.WindowTitle_Inbox).FirstOrDefault();
                if (title != null)
                {
                    return title.ID;
                }
                return ItemID.None;

            }
            set
            {
                if (InboxWindowTitleID != value)
                {
                    // The title change is fire-and-forget. The getter keeps returning the old ID
                    // until the command completes, and exceptions are not seen by the caller.
                    AsyncUtils.RunAndDontWait(() => SetWindowTitleAsync(WFWindowTitleEnum.InBoxTitle, value, nameof(InboxWindowTitleID), CancellationToken.None));
                }
            }
        }

        /// <summary>
        /// Gets or sets the ID of the window title for the Life Cycle tree window.
        /// </summary>
        public ItemID LifeCycleTreeWindowTitleID
        {
            get
            {
                WFWindowTitle title = this.Repository.RelationshipManager.GetChildren<WFWindowTitle>(
                    this, RelationshipKeys.Workflow.LifeCycle.WindowTitle_LifeCycle).FirstOrDefault();
                if (title != null)
                {
                    return title.ID;
                }
                return ItemID.None;
            }
            set
            {
                if (LifeCycleTreeWindowTitleID != value)
                {
                    AsyncUtils.RunAndDontWait(() => SetWindowTitleAsync(WFWindowTitleEnum.LifeCycleTitle, value, nameof(LifeCycleTreeWindowTitleID), CancellationToken.None));
                }
            }
        }
        /// <summary>
        /// Gets or sets the ID of the window title for the User Interaction window.
        /// </summary>
        public ItemID UserInteractionWindowTitleID
        {
            get
            {
                WFWindowTitle title = this.Repository.RelationshipManager.GetChildren<WFWindowTitle>(
                    this, RelationshipKeys.Workflow.LifeCycle.WindowTitle_UIWnd).FirstOrDefault();
                if (title != null)
                {
                    return title.ID;
                }
                return ItemID.None;
            }
            set
            {
                if (UserInteractionWindowTitleID != value)
                {
                    AsyncUtils.RunAndDontWait(() => SetWindowTitleAsync(WFWindowTitleEnum.UserInteractionTitle, value, nameof(UserInteractionWindowTitleID), CancellationToken.None));
                }
            }
        }
        /// <summary>
        /// Gets or sets the ID of the window title for the Life cycle Related Items Window.
        /// </summary>
        public ItemID RelatedItemsWindowTitleID
        {
            get
            {
                WFWindowTitle title = this.Repository.RelationshipManager.GetChildren<WFWindowTitle>(
                    this, RelationshipKeys.Workflow.LifeCycle.WindowTitle_Related).FirstOrDefault();
                if (title != null)
                {
                    return title.ID;
                }
                return ItemID.None;
            }
            set
            {
                if (RelatedItemsWindowTitleID != value)
                {
                    AsyncUtils.RunAndDontWait(() => SetWindowTitleAsync(WFWindowTitleEnum.RelatedItemTitle, value, nameof(RelatedItemsWindowTitleID), CancellationToken.None));
                }
            }
        }
        /// <summary>
        /// Gets or sets the help text.
        /// </summary>
        public string HelpText
        {
            get
            {
                return this.dataObject.helptext;
            }
            set
            {
                SetDataObjectProperty(this.dataObject.helptext, value, StringComparison.CurrentCulture,
                    (v) => this.dataObject.helptext = v, BindingEventArgs.HelpText);
            }
        }

        /// <summary>
        /// Gets or sets the small representative image's database ID.
        /// </summary>
        public long SmallImageID
        {
            get
            {
                return this.dataObject.bitmapnum;
            }
            set
            {
                if (SetDataObjectProperty(this.dataObject.bitmapnum, value,
                    (v) => this.dataObject.bitmapnum = v, BindingEventArgs.SmallImageID))
                {
                    OnSmallImageIDChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the initial queue ID.
        /// </summary>
        public ItemID InitialQueueID
        {
            get
            {
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WFQueue, this.dataObject.initialstatenum);
            }
            set
            {
                SetDataObjectProperty(this.dataObject.initialstatenum, value,
                    (v) => this.dataObject.initialstatenum = v, BindingEventArgs.InitialQueueID);
            }
        }

        /// <summary>
        /// Gets or sets the work folder ID.
        /// </summary>
        public ItemID WorkFolderID
        {
            get
            {
                RepositoryItemType type = IsUnity ? RepositoryItemType.WFFolderUnity : RepositoryItemType.WFFolderGeneric;
                return GetDataObjectPropertyAsItemID(type, this.dataObject.foldertypenum);
            }
            set
            {
                SetDataObjectProperty(this.dataObject.foldertypenum, value,
                    (v) => this.dataObject.foldertypenum = v, BindingEventArgs.WorkFolderID);
            }
        }

        /// <summary>
        /// Gets or sets the interface the life cycle supports.
        /// </summary>
        public LifeCycleAvailableIn IsAvailableIn
        {
            get
            {
                // The getter reads only the AvailableForCoreBasedUI bit, and a set bit means None.
                // The setter below clears that bit to get CoreBasedUI. The AvailableForUnity bit
                // is never read here.
                bool newCore = FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.AvailableForCoreBasedUI);
                if (newCore)
                {
                    return LifeCycleAvailableIn.None;
                }
                return LifeCycleAvailableIn.CoreBasedUI;
            }
            set
            {
                long updateValue = dataObject.flags;

                switch (value)
                {
                    // Going to None sets both the Unity and the CoreBasedUI bits.
                    case LifeCycleAvailableIn.None:
                        if (IsAvailableIn != value)
                        {
                            updateValue = FlagUtility.SetFlag(updateValue,
                                Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.AvailableForUnity | Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.AvailableForCoreBasedUI, true);
                            OnPropertyChanged(BindingEventArgs.IsAvailableIn);
                        }
                        break;
                    // Going to CoreBasedUI clears the CoreBasedUI bit and sets the Unity bit. Both
                    // bits change together, so the getter sees the new value.
                    case LifeCycleAvailableIn.CoreBasedUI:
                        if (IsAvailableIn != value)
                        {
                            updateValue = FlagUtility.SetFlag(updateValue, Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.AvailableForCoreBasedUI, false);
                            updateValue = FlagUtility.SetFlag(updateValue, Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.AvailableForUnity, true);
                            OnPropertyChanged(BindingEventArgs.IsAvailableIn);
                        }
                        break;
                }

                // This runs even when the value is unchanged. In that case updateValue equals the
                // current flags, so no change is recorded twice.
                SetDataObjectProperty(dataObject.flags, updateValue,
                    (v) => this.dataObject.flags = v, BindingEventArgs.IsAvailableIn);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or the life cycle is disabled.
        /// </summary>
        public bool IsDisabled
        {
            get
            {
                return FlagUtility.IsFlagSet(this.dataObject.flags, LifeCycleFlags.Disabled);
            }
            set
            {
                if (this.SetDataObjectFlagsProperty<LifeCycleFlags>(this.dataObject.flags,
                    LifeCycleFlags.Disabled, value,
                    (v) => this.dataObject.flags = v, BindingEventArgs.IsDisabled))
                {
                    OnIsDisabledChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the life cycle has any organization chart configured.
        /// </summary>
        /// <returns>True if the life cycle has organization chart configured. Otherwise, false.</returns>
        public bool HasOrgChartConfigured
        {
            get
            {
                List<WFLifeCycleOrgChartAndCalendarData> data = this.GetObject<List<WFLifeCycleOrgChartAndCalendarData>>();
                if (data != null)
                {
                    return data.Any(o => o.OrgChartID != 0);
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the life cycle has any calendar configured.
        /// </summary>
        /// <returns>True if the life cycle has calendars configured. Otherwise, false.</returns>
        public bool HasCalendarConfigured
        {
            get
            {
                List<WFLifeCycleOrgChartAndCalendarData> data = this.GetObject<List<WFLifeCycleOrgChartAndCalendarData>>();
                if (data != null)
                {
                    return data.Any(o => o.CalendarID != 0);
                }
                return false;
            }
        }

        /// <summary>
        /// Checks if the life cycle has queues.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>True if the life cycle has queues, false otherwise.</returns>
        public Task<bool> GetHasQueuesAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.HasAnyChildrenAsync(this, RelationshipKeys.Workflow.LifeCycle.Queues, cancellation);
        }

        /// <summary>
        /// Gets the content type.
        /// </summary>
        public WorkItemType ContentType
        {
            get
            {
                if (IsUnity)
                {
                    return (WorkItemType)this.dataObject.wfcontenttype;
                }
                return WorkItemType.Document;
            }
        }

        /// <summary>
        /// Gets or sets the content category.
        /// </summary>
        public long ContentClassID
        {
            get
            {
                return this.dataObject.contentclassnum;
            }
            set
            {
                SetDataObjectProperty(this.dataObject.contentclassnum, value,
                    (v) => this.dataObject.contentclassnum = v, BindingEventArgs.ContentClassID);
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the life cycle is generic.
        /// </summary>
        public bool IsGeneric
        {
            get
            {
                return IsUnity;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the life cycle is unity.
        /// </summary>
        public bool IsUnity
        {
            get
            {
                return FlagUtility.IsFlagSet(this.dataObject.flags, LifeCycleFlags.LegacyUnity);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the life cycle is institutional.
        /// </summary>
        public bool IsInstitutional
        {
            get
            {
                return FlagUtility.IsFlagSet(this.dataObject.flags, LifeCycleFlags.Institution);
            }
            set
            {
                this.SetDataObjectFlagsProperty<LifeCycleFlags>(this.dataObject.flags,
                    LifeCycleFlags.Institution, value, (v) => this.dataObject.flags = v, BindingEventArgs.IsInstitutional);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the life cycle supports ownership.
        /// </summary>
        public bool SupportsOwnership
        {
            get
            {
                // This reports false for non-Unity life cycles even if the flag is set. The setter
                // still writes the flag.
                return (IsUnity && FlagUtility.IsFlagSet(this.dataObject.flags, LifeCycleFlags.SupportsOwnership));
            }
            set
            {
                this.SetDataObjectFlagsProperty<LifeCycleFlags>(this.dataObject.flags,
                    LifeCycleFlags.SupportsOwnership, value, (v) => this.dataObject.flags = v, BindingEventArgs.SupportsOwnership);
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of items a user can own in this life cycle.
        /// </summary>
        public long MaxItemsOwned
        {
            get
            {
                return this.dataObject.maxitemsowned;
            }
            set
            {
                SetDataObjectProperty(this.dataObject.maxitemsowned, value,
                    (v) => this.dataObject.maxitemsowned = v, BindingEventArgs.MaxItemsOwned);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the life cycle is checked out by the current user.
        /// </summary>
        public bool IsCheckedOutByCurrentUser
        {
            get
            {
                return this.Repository.LockManager.IsLocked(this);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the life cycle can be checked in or out by the current user.
        /// </summary>
        public bool CanCheckIn
        {
            get
            {
                var isLifeCycleCheckedOut = this.Repository.LockManager.IsLocked(this);
                if (isLifeCycleCheckedOut == false)
                {
                    return false;
                }

                // Check-in is allowed only while checked out and with no unsaved (dirty)
                // descendant. CheckInAsync enforces the same rules by throwing.
                var treeItems = this.GetDecendants();
                if (treeItems.Where(o => o.IsDirty).HasItems())
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the life cycle has password protection.
        /// </summary>
        public bool HasPassword
        {
            get
            {
                // This is false for any repository that is not a ServerRepository.
                return this.Repository is ServerRepository && ((ServerRepository)this.Repository).IsLifeCycleConfigurationLocked(this);
            }
        }

        /// <summary>
        /// Gets the life cycle shapes in the design canvas.
        /// </summary>
        public IEnumerable<LifeCycleShapeBase> Shapes
        {
            get
            {
                if (_shapeList == null)
                {
                    // This is double-checked locking. EnsureLifeCycleShapesLoaded takes the same
                    // lock again, and since the lock is re-entrant this does not deadlock.
                    lock (dgx)
                    {
                        if (_shapeList == null)
                        {
                            EnsureLifeCycleShapesLoaded();
                        }
                    }
                }
                return _shapeList;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this Life Cycle can be configured
        /// </summary>
        /// <remarks>
        /// A Life Cycle can be configured iff the LCNUM is greater than or equal to 1
        /// </remarks>
        public new bool CanConfigure
        {
            get { return this.RepositoryItemData.GetProperty("CanConfigure", false); }
        }

        /// <summary>
        /// Gets the collection of Workflow Events for this Life Cycle.
        /// </summary>
        public IEnumerable<WFEvent> WorkflowEvents
        {
            get
            {
                return this.Repository.RelationshipManager.GetChildren<WFEvent>(this, RelationshipKeys.Workflow.LifeCycle.WFEvent);
            }
        }

        /// <summary>
        /// Gets the collection of Workflow Events for this Life Cycle.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        public Task<IEnumerable<WFEvent>> GetWorkflowEventsAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WFEvent>(this, RelationshipKeys.Workflow.LifeCycle.WFEvent, cancellation);
        }

        /// <summary>
        /// Gets the collection of user groups that has configuration rights to this Life Cycle.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithConfigAccessAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.Workflow.LifeCycle.UserGroup_ConfigRights, cancellation);
        }

        /// <summary>
        /// Gets a collection of user group items in this life cycle.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns></returns>
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.Workflow.LifeCycle.UserGroup_UserGroupAccess, cancellation);
        }

        /// <summary>
        /// Gets a value indicating whether or not this item may have institution specific setting.
        /// </summary>
        public bool CanHaveInstitutionalSettings
        {
            get
            {
                return this.Repository.InstitutionLevel == InstitutionLevel.LifeCycleQueue ||
                    this.Repository.InstitutionLevel == InstitutionLevel.LifeCycleOnly;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the item supports created and last modified info.
        /// </summary>
        /// <remarks>True for all item types which have a database table backing it.</remarks>
        public override bool SupportCreatedAndLastModifiedInfo
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the documents should be shown in all folders
        /// that reference a queue in this lifecycle.
        /// </summary>
        /// <remarks>
        /// If true, life cycle and queue relationships are created in the DB, otherwise
        /// the relationships are removed.
        /// </remarks>
        public bool ShowItemsInAllQueues
        {
            get
            {
                const LifeCycleFlags mask = Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.DoNotShowItemsInQueuesWithoutEntryAQ;
                // The flag is stored inverted: the flag being set means items are not shown in all
                // queues.
                return !FlagUtility.IsFlagSet(this.dataObject.flags, mask);
            }
            set
            {
                const LifeCycleFlags mask = Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.DoNotShowItemsInQueuesWithoutEntryAQ;
                this.SetDataObjectFlagsProperty<LifeCycleFlags>(this.dataObject.flags,
                    mask, !value, (v) => this.dataObject.flags = v, BindingEventArgs.ShowItemsInAllQueues);
            }
        }
        #endregion

        #region Internal Properties
        internal bool AllowQueueAddAndTransitionUpdates
        {
            get
            {
                // Updates are allowed only when no SuppressQueuesAddsAndTransitionUpdatesLock is
                // outstanding. Any nonzero count, however many nested locks it holds, blocks them.
                return this._suppressQueuesAddsAndTransitionUpdatesCount == 0;
            }
        }

        /// <summary>
        /// Gets the event manager for the WF event attached or detached event.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<EventArgs> QueueSequenceChangedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(EventTypes.QueueSequenceChanged);
            }
        }

        /// <summary>
        /// Gets the event manager for the queue added event.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WFQueueEventArgs> QueueAttachedEvent
        {
            get
            {
                return GetEventManager<WFQueueEventArgs>(EventTypes.QueueAttached);
            }
        }

        /// <summary>
        /// Gets the event manager for the queue removed event.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WFQueueEventArgs> QueueDetachedEvent
        {
            get
            {
                return GetEventManager<WFQueueEventArgs>(EventTypes.QueueDetached);
            }
        }

        /// <summary>
        /// Gets the event manager for the WF event added or removed event.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WorkflowEventEventArgs> WFEventAttachedOrDetachedEvent
        {
            get
            {
                return GetEventManager<WorkflowEventEventArgs>(EventTypes.WFEventAttachedOrDetached);
            }
        }

        /// <summary>
        /// Gets the cfg version the queue was last configured with. This is provided by the server.
        /// </summary>
        public long ConfiguredWithVersion
        {
            get { return this.dataObject.configversion; }
        }
        #endregion

        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WFLifeCycle(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) :
            base(repository, itemType, itemData, lifecycle.Columns.LCNUM, lifecycle.Columns.LIFECYCLENAME,
            fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        #region On Created / Lazy Load

        /// <summary>
        /// Initializes the repository item after it has been created.
        /// This is called after the object has been created and
        /// added to the repository during runtime of reading all
        /// data items from the database or after the item has been
        /// saved on the server for the first time.
        /// </summary>
        /// <param name="cancellation">
        ///   <para>The cancellation object.</para>
        /// </param>
        protected internal override async Task InitializeAsync(CancellationToken cancellation)
        {
            if (!ID.IsSaved)
            {
                // New unsaved items start as CoreBasedUI, which clears the AvailableForCoreBasedUI
                // bit. This runs before base initialization.
                this.IsAvailableIn = LifeCycleAvailableIn.CoreBasedUI;  //set defaults
            }
            await base.InitializeAsync(cancellation).ConfigureAwait(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the queues in this life cycle.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>
        /// An asynchronous task that returns the queues.
        /// </returns>
        public async Task<IEnumerable<WFQueue>> GetQueuesAsync(CancellationToken cancellation)
        {
            return await this.Repository.RelationshipManager.GetChildrenAsync<WFQueue>(this, RelationshipKeys.Workflow.LifeCycle.Queues, cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the index of the Queue in the lifecycle.
        /// </summary>
        /// <param name="queue">The queue.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns></returns>
        public Task<int> GetQueueIndexAsync(WFQueue queue, CancellationToken cancellation = default(CancellationToken))
        {
            return this.Repository.RelationshipManager.IndexOfAsync(this, queue, RelationshipKeys.Workflow.LifeCycle.Queues, cancellation);
        }

        /// <summary>
        /// Gets related OnBase repository items based on the relationship type.
        /// </summary>
        /// <param name="relationshipType">Type of the relationship.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>
        /// An asynchronous task that returns the related repository items.
        /// </returns>
        public override async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType,
            CancellationToken cancellation)
        {
            IEnumerable<IRepositoryItem> ret = Enumerable.Empty<IRepositoryItem>();
            if (relationshipType == RepositoryItemRelationshipType.Children)
            {
                ret = await this.GetQueuesAsync(cancellation).ConfigureAwait(false);
            }
            return ret;
        }

        /// <summary>
        /// Tries to check out this life cycle for the current user.
        /// </summary>
        /// <param name="status">The life cycle status.</param>
        /// <returns>True if the check out was successful, false otherwise.</returns>
        public bool TryCheckOut(out LockStatus status)
        {
            return this.TryCheckOut(string.Empty, out status);
        }

        /// <summary>
        /// Tries to check out this life cycle for the current user.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <param name="status">The life cycle status.</param>
        /// <returns>True if the check out was successful, false otherwise.</returns>
        public bool TryCheckOut(string password, out LockStatus status)
        {
            return this.Repository.LockManager.TryLock(this, password, out status);
        }

        /// <summary>
        /// Checks in this life cycle.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>An asynchronous task that performs the check in.</returns>
        public async Task CheckInAsync(CancellationToken cancellation)
        {
            // the lifecycle must be checked out by the current user before trying to check in
            if (this.Repository.LockManager.IsLocked(this) == false)
            {
                throw new InvalidOperationException("Life cycle is not checked out by current user");
            }

            // any item in the life cycle tree must not contain unsaved changes in previously made changes
            var treeItems = await this.GetDecendantsAsync(cancellation).ConfigureAwait(false);
            if (treeItems.Where(o => o.IsDirty).HasItems())
            {
                throw new InvalidOperationException("Life cycle contains unsaved changes");
            }

            // The lock is released only after both checks pass. A failed check leaves the life
            // cycle checked out.
            this.Repository.LockManager.Unlock(this);
        }

        /// <summary>
        /// Stops auto computing "Show Item In All Add Queues" for all queues in the life cycle until disposed.
        /// </summary>
        /// <remarks>This is for performance only when saving multiple time sensitive queues.</remarks>
        public IDisposable SuppressQueuesAddsAndTransitionUpdates()
        {
            return new SuppressQueuesAddsAndTransitionUpdatesLock(this);
        }

        /// <summary>
        /// Gets the user names and the owned item count by life cycle.
        /// </summary>
        /// <param name="users">A list of users to include results for.</param>
        /// <returns>A dictionary containing the users and owned item counts. On failure to lookup owned by, null will be returned.</returns>
        public IEnumerable<KeyValuePair<RepositoryItem, long>> GetItemCountOwnedByUsers(List<User> users)
        {
            List<KeyValuePair<RepositoryItem, long>> ret;
            try
            {
                // Any failure in the lookup is logged and produces an empty result instead of an
                // exception. The method is an iterator, so this runs only when it is enumerated.
                this.Repository.DoUsersOwnItemsInLifeCycle(this, out ret, users);
            }
            catch
            {
                ret = null;
                ConfigurationLog.Write("Service call to get owned items count failed for {0}", this.ToString());
            }

            if (ret != null)
            {
                foreach (KeyValuePair<RepositoryItem, long> pair in ret)
                {
                    yield return pair;
                }
            }
        }

        /// <summary>
        /// Gets organization chart and calendar configured for the life cycle. Returns their IDs if present.
        /// </summary>
        /// <param name="orgChartID">The organization chart associated with the life cycle.</param>
        /// <param name="calendarID">The calendar associated with the life cycle.</param>
        /// <param name="institutionID">The institution ID to get config for</param>
        /// <returns>True if either org chart and calendar configured is not ItemID.None. Otherwise, false.</returns>
        /// <remarks>
        /// For new Organization chart and calender are configured per institution. In case of NoInstitution it will retreive
        /// institution irrespective of institution level.
        ///     
        /// In case of false i.e. nothing is configured then orgchart and calendar out params would have ItemID.None values.
        /// </remarks>
        public bool GetOrgChartAndCalendarID(ItemID institutionID, out ItemID orgChartID, out ItemID calendarID)
        {
            orgChartID = ItemID.None;
            calendarID = ItemID.None;

            // This assumes the org chart and calendar list exists. CreateAsync always adds it for
            // new items, but a null list would throw on the lookup below.
            var configGroups = this.GetObject<List<WFLifeCycleOrgChartAndCalendarData>>();
            // A null or None institution maps to database ID 0, which is the no-institution entry.
            long instID = institutionID == null || institutionID == ItemID.None ? 0 : institutionID.DatabaseID;
            // Only the first entry for an institution is used. The setter keeps at most one entry
            // per institution.
            var group = configGroups.FirstOrDefault(o => o.InstitutionID == instID);

            if (group != null)
            {
                if (group.OrgChartID != 0)
                {
                    orgChartID = new ItemID(RepositoryItemType.OrgChart, group.OrgChartID);
                }

                if (group.CalendarID != 0)
                {
                    calendarID = new ItemID(RepositoryItemType.Calendar, group.CalendarID);
                }
            }

            // This returns true when an entry exists, even if both of its IDs are 0. The out
            // values are then ItemID.None.
            return group != null;
        }

        /// <summary>
        /// Sets the organization chart and calendar for the life cycle and saves it to the repository.
        /// </summary>
        /// <param name="institutionID">The institution to set the configuration for.</param>
        /// <param name="orgChartID">The organization chart to associate with the life cycle.</param>
        /// <param name="calendarID">The calendar to associate with the life cycle.</param>
        /// <param name="cancellation">The cancellation token.</param>
        public async Task SetOrgChartAndCalendarIDAsync(ItemID institutionID, ItemID orgChartID, ItemID calendarID, CancellationToken cancellation = default(CancellationToken))
        {
            List<WFLifeCycleOrgChartAndCalendarData> configGroups = this.GetObject<List<WFLifeCycleOrgChartAndCalendarData>>();
            // A list that is missing is created and attached to the item before it is changed.
            if (configGroups == null)
            {
                configGroups = new List<WFLifeCycleOrgChartAndCalendarData>();
                this.AddObject(configGroups);
            }

            long instID = institutionID == null || institutionID == ItemID.None ? 0 : institutionID.DatabaseID;
            var group = configGroups.FirstOrDefault(o => o.InstitutionID == instID);
            if (group == null)
            {
                group = new WFLifeCycleOrgChartAndCalendarData();
                group.InstitutionID = instID;
                configGroups.Add(group);
            }

            // ItemID.None is stored as 0. The properties that check for a configured org chart or
            // calendar treat 0 as not configured.
            group.OrgChartID = orgChartID == ItemID.None ? 0 : orgChartID.DatabaseID;
            group.CalendarID = calendarID == ItemID.None ? 0 : calendarID.DatabaseID;

            // The data is changed in memory first. OnModifiedAsync then saves the change through
            // UpdateLifeCycleCommand, since this is not a Documentation change.
            await OnModifiedAsync(ChangeType.Unknown, null, cancellation).ConfigureAwait(false);
            OnPropertyChanged("HasOrgChartConfigured");
            OnPropertyChanged("HasCalendarConfigured");
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Gets all of the WFLifeCycles from the repository
        /// </summary>
        public static Task<RepositoryItemList<WFLifeCycle>> GetLifeCyclesAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WFLifeCycle>(RepositoryItemType.WFLifeCycle);
        }

        /// <summary>
        /// Gets all life cycles from the repository which can be configured
        /// </summary>
        public static Task<RepositoryItemList<WFLifeCycle>> GetUserConfigurableLifeCyclesAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WFLifeCycle>(RepositoryItemType.WFLifeCycle, (o) => o.CanConfigure);
        }

        /// <summary>
        /// Gets the repository item from the ID
        /// </summary>
        /// <param name="repository">The repository that contains the item</param>
        /// <param name="id">The ItemID of the item to get</param>
        /// <returns>The RepositoryItem with the given ID</returns>
        public static WFLifeCycle FromID(Repository repository, ItemID id)
        {
            WFLifeCycle ret;
            if (repository.TryGetRepositoryItem<WFLifeCycle>(id, out ret))
            {
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Gets the WFLifeCycle from the ID
        /// </summary>
        /// <param name="repository">The repository that contains the item</param>
        /// <param name="id">The ItemID of the item to get</param>
        /// <param name="cancellation">
        ///   <para>The cancellation object.</para>
        /// </param>
        /// <returns>The WFLifeCycle with the given ID</returns>
        public static Task<WFLifeCycle> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<WFLifeCycle>(id, cancellation);
        }

        /// <summary>
        /// Gets the WFLifeCycle by name from the repository
        /// </summary>
        /// <param name="repository">The repository that contains the item</param>
        /// <param name="name">The name of the item to get</param>
        /// <returns>The WFLifeCycle with the given name</returns>
        public static WFLifeCycle FromName(Repository repository, string name)
        {
            return AsyncUtils.RunSynchronously(() => WFLifeCycle.FromNameAsync(repository, name, CancellationToken.None));
        }

        /// <summary>
        /// Gets the WFLifeCycle by name from the repository
        /// </summary>
        /// <param name="repository">The repository that contains the item</param>
        /// <param name="name">The name of the WFLifeCycle to get</param>
        /// <param name="cancellation">
        ///   <para>The cancellation object.</para>
        /// </param>
        /// <returns>The WFLifeCycle with the given name</returns>
        public static Task<WFLifeCycle> FromNameAsync(Repository repository, string name, CancellationToken cancellation)
        {
            return repository.TryGetFirstItemAsync<WFLifeCycle>(name, RepositoryItemType.WFLifeCycle, cancellation);
        }
        #endregion

        #region Internal Methods
        internal async Task<bool> SetWindowTitlesAsync(Dictionary<WFWindowTitleEnum, ItemID> window2TitleID, CancellationToken cancellation)
        {
            bool ret = false;
            foreach (KeyValuePair<WFWindowTitleEnum, ItemID> kvp in window2TitleID)
            {
                switch (kvp.Key)
                {
                    case WFWindowTitleEnum.LifeCycleTitle:
                        // Existing children of this key are always removed first. An ID that does
                        // not resolve to a title therefore leaves the window with no title.
                        await this.Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.LifeCycle.WindowTitle_LifeCycle, cancellation).ConfigureAwait(false);
                        WFWindowTitle t = await this.Repository.TryGetRepositoryItemAsync<WFWindowTitle>(kvp.Value, cancellation).ConfigureAwait(false);
                        if (t != null)
                        {
                            await this.Repository.RelationshipManager.AddChildAsync(this, t, RelationshipKeys.Workflow.LifeCycle.WindowTitle_LifeCycle, cancellation).ConfigureAwait(false);
                        }
                        break;
                    case WFWindowTitleEnum.InBoxTitle:
                        await this.Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.LifeCycle.WindowTitle_Inbox, cancellation).ConfigureAwait(false);
                        WFWindowTitle inbox = await this.Repository.TryGetRepositoryItemAsync<WFWindowTitle>(kvp.Value, cancellation).ConfigureAwait(false);
                        if (inbox != null)
                        {
                            await this.Repository.RelationshipManager.AddChildAsync(this, inbox, RelationshipKeys.Workflow.LifeCycle.WindowTitle_Inbox, cancellation).ConfigureAwait(false);
                        }
                        break;
                    case WFWindowTitleEnum.RelatedItemTitle:
                        await this.Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.LifeCycle.WindowTitle_Related, cancellation).ConfigureAwait(false);
                        WFWindowTitle related = await this.Repository.TryGetRepositoryItemAsync<WFWindowTitle>(kvp.Value, cancellation).ConfigureAwait(false);
                        if (related != null)
                        {
                            await this.Repository.RelationshipManager.AddChildAsync(this, related, RelationshipKeys.Workflow.LifeCycle.WindowTitle_Related, cancellation).ConfigureAwait(false);
                        }
                        break;
                    case WFWindowTitleEnum.UserInteractionTitle:
                        await this.Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.LifeCycle.WindowTitle_UIWnd, cancellation).ConfigureAwait(false);
                        WFWindowTitle userInteraction = await this.Repository.TryGetRepositoryItemAsync<WFWindowTitle>(kvp.Value, cancellation).ConfigureAwait(false);
                        if (userInteraction != null)
                        {
                            await this.Repository.RelationshipManager.AddChildAsync(this, userInteraction, RelationshipKeys.Workflow.LifeCycle.WindowTitle_UIWnd, cancellation).ConfigureAwait(false);
                        }
                        break;
                }
            }

            // ret is never set to true, so this always returns false.
            return ret;
        }

        internal async Task<WFLifeCycle> CopyAsync(CopyContext context)
        {
            var name = await this.GetNameAsync().ConfigureAwait(false);
            var uniqueName = await CreateUniqueNameAsync(this.Repository, name, CancellationToken.None).ConfigureAwait(false);
            return await CopyAsync(uniqueName, context).ConfigureAwait(false);
        }

        internal async Task<WFLifeCycle> CopyAsync(CopyContext context, bool convertToUnityLifeCycle)
        {
            var name = await this.GetNameAsync().ConfigureAwait(false);
            var uniqueName = await CreateUniqueNameAsync(this.Repository, name, CancellationToken.None).ConfigureAwait(false);
            return await CopyAsync(uniqueName, context, convertToUnityLifeCycle).ConfigureAwait(false);
        }

        internal Task<WFLifeCycle> CopyAsync(string name, CopyContext context)
        {
            return CopyAsync(name, context, false);
        }

        internal async Task<WFLifeCycle> CopyAsync(string name, CopyContext context, bool convertToUnityLifeCycle)
        {
            WFLifeCycle item;
            // If this life cycle was already copied within the same context, the earlier copy is
            // returned. This prevents duplicate copies when it is reached more than once.
            if (context.TryGetNewItem<WFLifeCycle>(this, out item))
            {
                return item;
            }
            // Converting to Unity makes the copy generic. The content type still comes from
            // ContentType, which is Document for non-Unity sources.
            bool isGeneric = this.IsGeneric || convertToUnityLifeCycle;
            AddLifeCycleCommand command = new AddLifeCycleCommand(name, isGeneric, this.ContentType, true);
            await this.Repository.ExecuteCommandAsync(command, cancellation: CancellationToken.None).ConfigureAwait(false);
            WFLifeCycle newLifeCycle = command.LifeCycle;
            // The copy is registered in the context before its settings are copied. A recursive
            // copy that reaches this life cycle again then finds it.
            await context.AddAsync(this, newLifeCycle, CancellationToken.None).ConfigureAwait(false);

            newLifeCycle.WorkFolderID = this.WorkFolderID;

            newLifeCycle.IsAvailableIn = this.IsAvailableIn;
            newLifeCycle.ContentClassID = this.ContentClassID;
            newLifeCycle.SmallImageID = this.SmallImageID;
            newLifeCycle.HelpText = this.HelpText;
            newLifeCycle.SupportsOwnership = this.SupportsOwnership;
            newLifeCycle.MaxItemsOwned = this.MaxItemsOwned;
            newLifeCycle.IsInstitutional = this.IsInstitutional;

            ItemID orgChart, calendar;
            // The no-institution entry is copied first, then each institution's entry.
            if (this.GetOrgChartAndCalendarID(null, out orgChart, out calendar))
            {
                await newLifeCycle.SetOrgChartAndCalendarIDAsync(null, orgChart, calendar, CancellationToken.None).ConfigureAwait(false);
            }

            IEnumerable<RepositoryItem> institutions = await this.Repository.GetAllItemsAsync<RepositoryItem>(RepositoryItemType.Institution,
                CancellationToken.None).ConfigureAwait(false);
            foreach (RepositoryItem institution in institutions)
            {
                if (this.GetOrgChartAndCalendarID(institution.ID, out orgChart, out calendar))
                {
                    await newLifeCycle.SetOrgChartAndCalendarIDAsync(institution.ID, orgChart, calendar, CancellationToken.None).ConfigureAwait(false);
                }
            }

            await this.InternalCopyDocumentationToAsync(newLifeCycle).ConfigureAwait(false);

            IEnumerable<UserGroup> groups = await this.GetUserGroupsWithAccessAsync(CancellationToken.None).ConfigureAwait(false);
            foreach (UserGroup group in groups)
            {
                await this.Repository.ExecuteCommandAsync(new AddUserGroupToLifeCycleCommand(newLifeCycle, group)).ConfigureAwait(false);
            }
            groups = await this.GetUserGroupsWithConfigAccessAsync(CancellationToken.None).ConfigureAwait(false);
            foreach (UserGroup group in groups)
            {
                await this.Repository.ExecuteCommandAsync(new AddConfigUserGroupToLifeCycleCommand(newLifeCycle, group)).ConfigureAwait(false);
            }

            var types = await GetContentTypeCreatorItemsAsync(CancellationToken.None).ConfigureAwait(false);
            if (types.HasItems())
            {
                await this.Repository.ExecuteCommandAsync(new SetContentTypeCreatorIDListForLifeCycleCommand(newLifeCycle, types)).ConfigureAwait(false);
            }

            // Only pool shapes are copied, because they are the only shape type that
            // EnsureLifeCycleShapesLoaded builds.
            foreach (LifeCycleShapeBase shape in this.Shapes)
            {
                if (shape.ShapeType == LifeCycleShapeType.Pool)
                {
                    AddLifeCycleShapeCommand<PoolShape> poolCommand = new AddLifeCycleShapeCommand<PoolShape>(newLifeCycle, LifeCycleShapeType.Pool, shape.X, shape.Y);
                    await this.Repository.ExecuteCommandAsync(poolCommand).ConfigureAwait(false);

                    // The command creates the shape with its position only. The other properties
                    // are copied onto the new shape afterwards.
                    PoolShape orig = (PoolShape)shape;
                    poolCommand.Shape.Width = orig.Width;
                    poolCommand.Shape.Height = orig.Height;
                    poolCommand.Shape.Angle = orig.Angle;
                    poolCommand.Shape.Caption = orig.Caption;
                    poolCommand.Shape.ZIndex = orig.ZIndex;
                    poolCommand.Shape.GraphicalStyle.SetFrom(orig.GraphicalStyle);
                }
            }

            return newLifeCycle;
        }

        internal async Task AttachQueueAsync(WFQueue queue, CancellationToken cancellation)
        {
            // The queue must already point to this life cycle. Only then is the relationship
            // added.
            if (await queue.GetLifeCycleAsync(cancellation).ConfigureAwait(false) != this)
            {
                throw new Exception(String.Format("Queue {0} does not reference Life Cycle {1}", queue.Name, this.Name));
            }

            if (await this.Repository.RelationshipManager.TryAddChildAsync(this, queue, RelationshipKeys.Workflow.LifeCycle.Queues, cancellation).ConfigureAwait(false) == false)
            {
                throw new Exception(String.Format("Cannot insert duplicate Queue {0} in Life Cycle {1} ", queue.Name, this.Name));
            }

            // The first queue attached to a life cycle with no initial queue becomes the initial
            // queue.
            if (this.InitialQueueID == null || this.InitialQueueID == ItemID.None)
            {
                this.InitialQueueID = queue.ID;
            }

            await this.QueueAttachedEvent.FireEventAsync(this, new WFQueueEventArgs(this, queue)).ConfigureAwait(false);
        }

        internal async Task DetachQueueAsync(WFQueue queue, CancellationToken cancellation)
        {
            // The cancellation token is not passed to the removal, so the removal itself cannot be
            // cancelled.
            if (await this.Repository.RelationshipManager.RemoveChildAsync(this, queue, RelationshipKeys.Workflow.LifeCycle.Queues, CancellationToken.None).ConfigureAwait(false) == false)
            {
                throw new Exception(String.Format("Life cycle {0} does not contain the queue {1}", this.Name, queue.Name));
            }

            // If the initial queue is removed, the first remaining queue becomes the initial
            // queue, or None if no queues are left.
            if (this.InitialQueueID == queue.ID)
            {
                IEnumerable<WFQueue> queues = await this.GetQueuesAsync(cancellation).ConfigureAwait(false);
                this.InitialQueueID = queues.Count() == 0 ? ItemID.None : queues.First().ID;
            }

            await this.QueueDetachedEvent.FireEventAsync(this, new WFQueueEventArgs(this, queue)).ConfigureAwait(false);
        }

        internal async Task MoveQueueToIndexAsync(WFQueue queue, int toIndex)
        {
            // The sequence-changed event fires only when the move actually changed the order.
            if (await this.Repository.RelationshipManager.MoveToIndexAsync(this, queue, toIndex, RelationshipKeys.Workflow.LifeCycle.Queues, CancellationToken.None).ConfigureAwait(false))
            {
                await this.QueueSequenceChangedEvent.FireEventAsync(this, EventArgs.Empty).ConfigureAwait(false);
            }
        }

        internal void AddShape(LifeCycleShapeBase shape)
        {
            if (_shapeList == null)
            {
                // Shapes are loaded before the change, so an add or delete is not lost when the
                // list is loaded later.
                EnsureLifeCycleShapesLoaded();
            }
            _shapeList.Add(shape);
            this.OnShapeAdded(shape);
        }

        internal void DeleteShape(LifeCycleShapeBase shape)
        {
            if (_shapeList == null)
            {
                EnsureLifeCycleShapesLoaded();
            }
            if (_shapeList.Remove(shape))
            {
                this.OnShapeDeleted(shape);
            }
        }

        /// <summary>
        /// Called when the database ID on a shape changes to keep this data object in sync.
        /// </summary>
        internal void SetShapeID(long oldShapeDatabaseID, long newShapeDatabaseID)
        {
            //this id lookup sucks (o(n)).  It would be nice if I could store a reference to the shape...
            ItemID oldId = new ItemID(RepositoryItemType.LifeCycleShape, oldShapeDatabaseID);
            // This assumes the shapes are already loaded. If _shapeList is null, this throws,
            // unlike SetShapeStyleID.
            LifeCycleShapeBase shape = _shapeList.Where(o => o.ID == oldId).FirstOrDefault();
            if (shape != null)
            {
                shape.SetDatabaseID(newShapeDatabaseID);
            }
        }

        /// <summary>
        /// Called when the style on a shape changes to keep this data object in sync.
        /// </summary>
        internal void SetShapeStyleID(long shapeID, long styleID)
        {
            //this id lookup sucks (o(n)).  It would be nice if I could store a reference to the shape...
            if (_shapeList != null)
            {
                LifeCycleShapeBase shape = _shapeList.Where(o => (o.ID.DatabaseID == shapeID)).FirstOrDefault();
                if (shape != null)
                {
                    shape.SetStyleDatabaseID(styleID);
                }
            }
        }
        internal async Task AddWorkflowEventAsync(WFEvent wfevent, CancellationToken cancellation)
        {
            string name = await wfevent.GetNameAsync().ConfigureAwait(false);
            if (await this.Repository.RelationshipManager.TryAddChildAsync(this, wfevent, RelationshipKeys.Workflow.LifeCycle.WFEvent, name, cancellation).ConfigureAwait(false) == false)
            {
                throw new Exception(String.Format("Event {0} cannot be added to life cycle {1}", wfevent.Name, this.Name));
            }

            await this.WFEventAttachedOrDetachedEvent.FireEventAsync(this, new WorkflowEventEventArgs(wfevent)).ConfigureAwait(false);
        }

        internal async Task DetachWorkflowEventAsync(WFEvent wfevent)
        {
            if (await this.Repository.RelationshipManager.RemoveChildAsync(this, wfevent, RelationshipKeys.Workflow.LifeCycle.WFEvent, CancellationToken.None).ConfigureAwait(false) == false)
            {
                throw new Exception(String.Format("Life cycle {0} does not contain Event {1}", this.Name, wfevent.Name));
            }

            await this.WFEventAttachedOrDetachedEvent.FireEventAsync(this, new WorkflowEventEventArgs(wfevent)).ConfigureAwait(false);
        }

        internal async Task AttachConfigUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            if (this.Repository != userGroup.Repository)
            {
                string name = await this.GetNameAsync().ConfigureAwait(false);
                string ugName = await userGroup.GetNameAsync().ConfigureAwait(false);
                throw new ArgumentException(String.Format("User Group {0} does not belong in the same repository as life cycle {1}", ugName, name));
            }
            if (await this.Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.Workflow.LifeCycle.UserGroup_ConfigRights, cancellation).ConfigureAwait(false) == false)
            {
                string name = await this.GetNameAsync().ConfigureAwait(false);
                string ugName = await userGroup.GetNameAsync().ConfigureAwait(false);
                throw new ArgumentException(String.Format("Life cycle {0} already contains config User Group {1}", name, ugName));
            }

            this.OnConfigUserGroupAttached(userGroup);
        }

        internal async Task DetachConfigUserGroupAsync(UserGroup userGroup)
        {
            if (await this.Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.Workflow.LifeCycle.UserGroup_ConfigRights, CancellationToken.None).ConfigureAwait(false) == false)
            {
                throw new ArgumentException(String.Format("Life cycle {0} does not contain config User Group {1}", this.Name, userGroup.Name));
            }

            this.OnConfigUserGroupDetached(userGroup);
        }

        internal async Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            if (this.Repository != userGroup.Repository)
            {
                throw new ArgumentException(String.Format("User Group {0} does not belong in the same repository as Life cycle {1}", userGroup.Name, this.Name));
            }
            if (await this.Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.Workflow.LifeCycle.UserGroup_UserGroupAccess, cancellation).ConfigureAwait(false) == false)
            {
                throw new ArgumentException(String.Format("Life cycle {0} already contains User Group {1}", this.Name, userGroup.Name));
            }

            this.OnUserGroupAttached(userGroup);
        }

        internal async Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            if (await this.Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.Workflow.LifeCycle.UserGroup_UserGroupAccess, cancellation).ConfigureAwait(false) == false)
            {
                throw new ArgumentException(String.Format("LifeCycle {0} does not contain User Group {1}", this.Name, userGroup.Name));
            }
            this.OnUserGroupDetached(userGroup);

            //Remove Detached User group from all queues belong to this.
            IEnumerable<WFQueue> queues = await this.GetQueuesAsync(cancellation).ConfigureAwait(false);
            foreach (WFQueue queue in queues)
            {
                IEnumerable<UserGroup> queueUserGroups = await queue.GetUserGroupsWithAccessAsync(cancellation).ConfigureAwait(false);
                if (queueUserGroups.Contains(userGroup))
                {
                    await Repository.ExecuteCommandAsync(new RemoveUserGroupFromQueueCommand(queue, userGroup), cancellation).ConfigureAwait(false);
                }
            }
        }

        internal void OnLifeCycleCheckedInOrOut()
        {
            OnPropertyChanged(BindingEventArgs.IsCheckedOutByCurrentUser);
        }

        internal async Task SetContentTypeCreatorItemsAsync(IEnumerable<RepositoryItem> itemList, CancellationToken cancellation)
        {
            // This replaces the whole list: all existing associations are cleared before the new
            // items are added.
            await this.Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.Workflow.LifeCycle.AssignedTo, cancellation).ConfigureAwait(false);

            foreach (RepositoryItem item in itemList)
            {
                Element elm = null;
                if (item is WVClass)
                {
                    WVClass c = item as WVClass;
                    // WVClass items carry an element with their ID and creation-disabled flag.
                    // Other items are added with no data.
                    elm = new Element();
                    elm["ID"] = c.ID.DatabaseID;
                    elm["FLAG"] = c.DisableWVObjectCreation;
                }
                await this.Repository.RelationshipManager.TryAddChildAsync(this, item, RelationshipKeys.Workflow.LifeCycle.AssignedTo, elm, cancellation).ConfigureAwait(false);
            }
        }
        #endregion

        #region Internal Static Methods
        internal static async Task<WFLifeCycle> CreateAsync(Repository repository, string name, bool generic, WorkItemType contentType, bool createForCopy, CancellationToken cancellation)
        {
            // Non-generic life cycles can route only documents.
            if (!generic && contentType != WorkItemType.Document)
            {
                throw new Exception("Only documents can be routed in non-unity life cycles");
            }

            RepositoryItemData data = new RepositoryItemData();

            lifecycle lifeCycle = new lifecycle()
            {
                lcnum = repository.AllocateNewID(RepositoryItemType.WFLifeCycle),
                lifecyclename = name,
                wfcontenttype = generic ? (long)contentType : 0,
            };

            lifeCycle.flags = FlagUtility.SetFlag(lifeCycle.flags, Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.AvailableForUnity, generic);
            // Both the Unity flags follow generic. Non-generic life cycles store content type 0.
            lifeCycle.flags = FlagUtility.SetFlag(lifeCycle.flags, Meldanix.Workflow.DatabaseFlags.LifeCycleFlags.LegacyUnity, generic);

            data.AddDataObject(lifeCycle);
            data.SetProperty("CanConfigure", true);
            data.AddObject(new List<WFLifeCycleOrgChartAndCalendarData>());  //This will have at least 1 item, for no institution

            WFLifeCycle ret = await RepositoryItemFactory.CreateAsync<WFLifeCycle>(repository, RepositoryItemType.WFLifeCycle, data, cancellation).ConfigureAwait(false);
            ret.OnCreated();
            await repository.AddRepositoryItemAsync(ret).ConfigureAwait(false);

            return ret;
        }

        internal static async Task DeleteAsync(WFLifeCycle lifeCycle, CancellationToken cancellation)
        {
            Repository repository = lifeCycle.Repository;
            // The descendants are copied into an array before removal, so removing items does not
            // disturb the enumeration. The life cycle itself is removed last.
            var repositoryDescendants = (await lifeCycle.GetDecendantsAsync(cancellation)).ToArray();
            foreach (RepositoryItem repositoryItem in repositoryDescendants)
            {
                await repository.RemoveRepositoryItemAsync(repositoryItem, cancellation);
            }

            await repository.RemoveRepositoryItemAsync(lifeCycle, cancellation);
        }
        #endregion

        #region Public Content Type Creator Methods
        /// <summary>
        /// Determines whether the life cycle contains at least one Content Type Creation item.
        /// </summary>
        /// <value>
        /// <c>True</c> if the life cycle contains at least one Content Type Creator item; otherwise, <c>False</c>.
        /// </value>
        public bool HasContentTypeCreatorItems
        {
            get
            {
                return AsyncUtils.RunSynchronously(() => HasContentTypeCreatorItemsAsync(CancellationToken.None));
            }
        }

        public Task<bool> HasContentTypeCreatorItemsAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.HasAnyChildrenAsync(this, RelationshipKeys.Workflow.LifeCycle.AssignedTo, cancellation);
        }

        /// <summary>
        /// Gets an enumerable list of RepositoryItems containing the Content Type Creation items that this Life Cycle may apply to.
        /// </summary>
        public IEnumerable<RepositoryItem> ContentTypeCreatorItems
        {
            get
            {
                return AsyncUtils.RunSynchronously(() => GetContentTypeCreatorItemsAsync(CancellationToken.None));
            }
        }

        public Task<IEnumerable<RepositoryItem>> GetContentTypeCreatorItemsAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<RepositoryItem>(this, RelationshipKeys.Workflow.LifeCycle.AssignedTo, cancellation);
        }

        public IEnumerable<Object> ContentTypeCreatorItemsData
        {
            get
            {
                return this.Repository.RelationshipManager.GetChildrenValues(this, RelationshipKeys.Workflow.LifeCycle.AssignedTo).Select(x => x.Data);
            }
        }

        public Task AddContentTypeCreatorItemAsync(RepositoryItem item, CancellationToken cancellation)
        {
            // Adding or removing an item rebuilds the full list and sends it as one set command.
            return this.Repository.ExecuteCommandAsync(new SetContentTypeCreatorIDListForLifeCycleCommand(this, ContentTypeCreatorItems.Concat(item.AsEnumerable())), cancellation);
        }

        public Task RemoveContentTypeCreatorItemAsync(RepositoryItem item, CancellationToken cancellation)
        {
            return this.Repository.ExecuteCommandAsync(new SetContentTypeCreatorIDListForLifeCycleCommand(this, ContentTypeCreatorItems.Where(o => o != item)), cancellation);
        }
        #endregion

        #region Protected Overrides
        internal override async Task RefreshDataObjectAsync(RepositoryItemData itemData)
        {
            await base.RefreshDataObjectAsync(itemData);
            // Dropping the shape list makes the next access rebuild it from the refreshed data
            // objects.
            this._shapeList = null;
        }

        protected internal override async Task OnBeforeSerializeAsync(CancellationToken cancellation)
        {
            await base.OnBeforeSerializeAsync(cancellation).ConfigureAwait(false);

            // The shape data objects are rebuilt from _shapeList before serializing. Shapes added
            // or removed in memory are then included in what is saved.
            this.EnsureLifeCycleShapesLoaded();

            //ensure consistency with the shapes
            this.RemoveDataObjectsOfType<lifecycleshape>();
            this.AddDataObjects(_shapeList.Select(o => o.DataObject));
        }

        protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            HashSet<ItemID> list = new HashSet<ItemID>();
            if (this.WorkFolderID != ItemID.None)
            {
                list.Add(this.WorkFolderID);
            }

            ItemID orgChart;
            ItemID calendar;
            if (this.GetOrgChartAndCalendarID(null, out orgChart, out calendar))
            {
                if (orgChart != ItemID.None)
                {
                    list.Add(orgChart);
                }
                if (calendar != ItemID.None)
                {
                    list.Add(calendar);
                }
            }

            IEnumerable<RepositoryItem> institutions = await this.Repository.GetAllItemsAsync<RepositoryItem>(RepositoryItemType.Institution).ConfigureAwait(false);
            foreach (RepositoryItem institution in institutions)
            {
                if (this.GetOrgChartAndCalendarID(institution.ID, out orgChart, out calendar))
                {
                    if (orgChart != ItemID.None)
                    {
                        list.Add(orgChart);
                    }
                    if (calendar != ItemID.None)
                    {
                        list.Add(calendar);
                    }
                }
            }

            return list;
        }

        protected override async Task<IEnumerable<RepositoryItem>> GetDecendantsOverrideAsync(CancellationToken cancellation)
        {
            return (await this.Repository.GetCachedDescendantsAsync(this, cancellation).ConfigureAwait(false)).OfType<RepositoryItem>();
        }

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Documentation-only changes skip UpdateLifeCycleCommand.
            return changeType == ChangeType.Documentation ? Task.CompletedTask : this.Repository.ExecuteCommandAsync(new UpdateLifeCycleCommand(this), cancellation);
        }
        #endregion

        public static async Task<bool> IsNameInUseAsync(Repository repository, RepositoryItem ignoreItem, string name, CancellationToken cancellation)
        {
            var itemswithName = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.WFLifeCycle, cancellation).ConfigureAwait(false);
            // This is true if any item with the name is not ignoreItem. If ignoreItem is the only
            // match, the name counts as free.
            return itemswithName.Length != 0 && (ignoreItem == null || itemswithName.Any(o => o.ID != ignoreItem.ID));
        }

        #region Configuration Diff

        protected sealed override async Task<DiffResultType> DiffCompareImplAsync(RepositoryItem[] pathToThisItem, RepositoryPath otherItemPath)
        {
            String thisItemDisplayName = this.DisplayName;
            // Display names are compared without regard to case. A name mismatch means NotEqual,
            // and differences in settings alone mean EqualWithConfigurationDifferences.
            String otherItemDisplayName = await otherItemPath.TargetRepositoryItem.GetDisplayNameAsync();
            if (!String.Equals(thisItemDisplayName, otherItemDisplayName, StringComparison.CurrentCultureIgnoreCase))
            {
                return DiffResultType.NotEqual;
            }
            if (!await ConfigReportSettingListComparer.CompareAsync(RepositoryPath.CreatePath(pathToThisItem, this), otherItemPath).ConfigureAwait(false))
            {
                return DiffResultType.EqualWithConfigurationDifferences;
            }
            return DiffResultType.Equal;
        }

        protected internal sealed override async Task<IEnumerable<DiffRepositoryChildItem>> GetDiffChildrenAsync(CancellationToken cancellation)
        {
            var retval = new List<DiffRepositoryChildItem>();

            IEnumerable<WFQueue> queues = await this.GetQueuesAsync(cancellation).ConfigureAwait(false);
            foreach (var queue in queues)
            {
                retval.Add(new DiffRepositoryChildItem(queue));
            }

            IEnumerable<WFEvent> events = await this.GetWorkflowEventsAsync(cancellation).ConfigureAwait(false);
            foreach (var evnt in events)
            {
                retval.Add(new DiffRepositoryChildItem(evnt, DiffGroupKey.LifeCycle_Event));
            }

            return retval;
        }

        #endregion // Configuration Diff Child Items

        #region Private Methods
        /// <summary>
        /// Sets the window title for the indicated window.
        /// </summary>
        /// <param name="window">
        ///   <para>The window to set the title for.</para>
        /// </param>
        /// <param name="windowTitleID">
        ///   <para>The window title ID to set.</para>
        /// </param>
        /// <param name="propertyName">
        ///   <para>The type of property that is being changed.</para>
        /// </param>
        /// <param name="cancellation">
        ///   <para>The cancellation object.</para>
        /// </param>
        /// <returns>
        /// An asynchronous task that returns false if the window is not allowed.
        /// </returns>
        private async Task<bool> SetWindowTitleAsync(WFWindowTitleEnum window, ItemID windowTitleID, string propertyName, CancellationToken cancellation)
        {
            // All four titles are collected and sent together, because
            // SetLifeCycleWindowTitlesCommand replaces every title relationship at once. Only the
            // requested entry is overwritten.
            Dictionary<WFWindowTitleEnum, ItemID> dict = new Dictionary<WFWindowTitleEnum, ItemID>();
            dict.Add(WFWindowTitleEnum.LifeCycleTitle, this.LifeCycleTreeWindowTitleID);
            dict.Add(WFWindowTitleEnum.InBoxTitle, this.InboxWindowTitleID);
            dict.Add(WFWindowTitleEnum.UserInteractionTitle, this.UserInteractionWindowTitleID);
            dict.Add(WFWindowTitleEnum.RelatedItemTitle, this.RelatedItemsWindowTitleID);
            dict[window] = windowTitleID;

            SetLifeCycleWindowTitlesCommand command = new SetLifeCycleWindowTitlesCommand(this, dict);
            await this.Repository.ExecuteCommandAsync(command, cancellation).ConfigureAwait(false);
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Creates a new name based on the name passed in.
        /// </summary>
        /// <param name="repository">
        ///   <para>The repository this item will be created in.</para>
        /// </param>
        /// <param name="startingName">
        ///   <para>The name that a number can be appended to if needed.</para>
        /// </param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>
        /// An asynchronous task that returns a unique name.
        /// </returns>
        public static Task<string> CreateUniqueNameAsync(Repository repository, string startingName, CancellationToken cancellation = default(CancellationToken))
        {
            return RepositoryUtils.CreateUniqueNameAsync(repository, RepositoryItemType.WFLifeCycle, MaxLifeCycleName, startingName, cancellation);
        }

        private void EnsureLifeCycleShapesLoaded()
        {
            if (_shapeList == null)
            {
                lock (dgx)
                {
                    if (_shapeList == null)
                    {
                        List<LifeCycleShapeBase> list = new List<LifeCycleShapeBase>();
                        // Shapes whose style number has no matching style get a null style.
                        // ToDictionary throws if two styles share a style number.
                        Dictionary<long, wfgfxstyle> styleNum2WfgfxStyle = GetDataObjects<wfgfxstyle>().ToDictionary(o => o.stylenum);
                        foreach (lifecycleshape shape in GetDataObjects<lifecycleshape>())
                        {
                            LifeCycleShapeBase newLcs = null;
                            wfgfxstyle wfgfx;
                            styleNum2WfgfxStyle.TryGetValue(shape.stylenum, out wfgfx);
                            // Only pool shapes are built. Shape rows of any other type are left
                            // out of the list.
                            switch (shape.shapetype)
                            {
                                case (int)LifeCycleShapeType.Pool:
                                    newLcs = new PoolShape(this, shape, wfgfx);
                                    break;
                            }

                            if (newLcs != null)
                            {
                                list.Add(newLcs);
                            }
                        }
                        _shapeList = list;
                    }
                }
            }
        }
        #endregion

        #region IScopedUnder Implementation
        Task<RepositoryItem> IScopedUnder.GetScopedUnderAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return Task.FromResult<RepositoryItem>(this);
        }
        #endregion

        #region Internal Classes
        /// <summary>
        /// Keeps queue add and transition updates suppressed for the life cycle until disposed.
        /// </summary>
        private class SuppressQueuesAddsAndTransitionUpdatesLock : IDisposable
        {
            private bool _isDisposed;
            private WFLifeCycle _lifeCycle;

            public SuppressQueuesAddsAndTransitionUpdatesLock(WFLifeCycle lifeCycle)
            {
                _lifeCycle = lifeCycle;
                // Each lock raises a shared counter, so suppressions can nest and overlap.
                // AllowQueueAddAndTransitionUpdates stays false until every lock is released.
                Interlocked.Increment(ref _lifeCycle._suppressQueuesAddsAndTransitionUpdatesCount);
            }

            /// <summary>
            /// The finalizer also decrements the counter, so a lock that is never disposed still
            /// lifts the suppression when collected. In that case the queue update runs on the
            /// finalizer thread.
            /// </summary>
            ~SuppressQueuesAddsAndTransitionUpdatesLock()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                // Once Dispose has run, the finalizer is skipped, so the counter is decremented
                // only once.
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                // The guard stops a second Dispose, or a finalizer running after Dispose, from
                // decrementing the counter again and pushing it below zero.
                if (!_isDisposed)
                {
                    // Only the release that brings the counter back to zero reloads the queues;
                    // earlier releases of nested suppressions leave it suppressed. The queue list
                    // is read with a blocking wait on the async call.
                    if (Interlocked.Decrement(ref _lifeCycle._suppressQueuesAddsAndTransitionUpdatesCount) == 0)
                    {
                        foreach (WFQueue queue in _lifeCycle.GetQueuesAsync(CancellationToken.None).Result)
                        {
                            queue.UpdateAddsToLifeCyclesAndQueuesAsync(false);
                        }
                    }
                    _isDisposed = true;
                }
            }
        }

        /// <summary>
        /// Defines the property changed event argumets for a Life Cycle
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Property changed event argument for HelpText.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs HelpText = PropertyHelper.CreateEventArg<WFLifeCycle, string>(o => o.HelpText);
            /// <summary>
            /// Property changed event argument for  SmallImageID.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs SmallImageID = PropertyHelper.CreateEventArg<WFLifeCycle, long>(o => o.SmallImageID);
            /// <summary>
            /// Property changed event argument for InitialQueueID.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs InitialQueueID = PropertyHelper.CreateEventArg<WFLifeCycle, ItemID>(o => o.InitialQueueID);
            /// <summary>
            /// Property changed event argument for WorkFolderID.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs WorkFolderID = PropertyHelper.CreateEventArg<WFLifeCycle, ItemID>(o => o.WorkFolderID);
            /// <summary>
            /// Property changed event argument for IsAvailableIn.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs IsAvailableIn = PropertyHelper.CreateEventArg<WFLifeCycle, LifeCycleAvailableIn>(o => o.IsAvailableIn);
            /// <summary>
            /// Property changed event argument for IsDisabled.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs IsDisabled = PropertyHelper.CreateEventArg<WFLifeCycle, bool>(o => o.IsDisabled);
            /// <summary>
            /// Property changed event argument for ContentClassID.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs ContentClassID = PropertyHelper.CreateEventArg<WFLifeCycle, long>(o => o.ContentClassID);
            /// <summary>
            /// Property changed event argument for MaxItemsOwned.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs MaxItemsOwned = PropertyHelper.CreateEventArg<WFLifeCycle, long>(o => o.MaxItemsOwned);
            /// <summary>
            /// Property changed event argument for IsInstitiational.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs IsInstitutional = PropertyHelper.CreateEventArg<WFLifeCycle, bool>(o => o.IsInstitutional);
            /// <summary>
            /// Property changed event argument for SupportsOwnership.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs SupportsOwnership = PropertyHelper.CreateEventArg<WFLifeCycle, bool>(o => o.SupportsOwnership);
            /// <summary>
            /// Property changed event argument for IsCheckedOutByCurrentUser.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs IsCheckedOutByCurrentUser = PropertyHelper.CreateEventArg<WFLifeCycle, bool>((o) => o.IsCheckedOutByCurrentUser);
            /// <summary>
            /// Property changed event argument for ShowItemsInAllQueues.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs ShowItemsInAllQueues = PropertyHelper.CreateEventArg<WFLifeCycle, bool>(o => o.ShowItemsInAllQueues);
        }
        #endregion

        #region Internal Fields
        private static readonly Func<lifecycle, long> fnGetID = (o) => o.lcnum;
        private static readonly Action<lifecycle, long> fnSetID = (o, v) => o.lcnum = v;
        private static readonly Func<lifecycle, string> fnGetName = (o) => o.lifecyclename;
        private static readonly Action<lifecycle, string> fnSetName = (o, v) => o.lifecyclename = v;
        #endregion

        #region Internal Enum
        /// <summary>
        /// Defines event names.
        /// </summary>
        private static class EventTypes
        {
            /// <summary>
            /// Gets the event type registered for the queue attached event.
            /// </summary>
            public static readonly int QueueAttached = RegisterRepositoryItemEvent();
            /// <summary>
            /// Gets the event type registered for the queue removed event.
            /// </summary>
            public static readonly int QueueDetached = RegisterRepositoryItemEvent();
            /// <summary>
            /// Gets the event type registered for the queue sequence changed event.
            /// </summary>
            public static readonly int QueueSequenceChanged = RegisterRepositoryItemEvent();
            /// <summary>
            /// Gets the event type registered for the WF event attached or detached event.
            /// </summary>
            public static readonly int WFEventAttachedOrDetached = RegisterRepositoryItemEvent();
        }
        #endregion

        #region Internal Events
        /// <summary>
        /// Occurs when the small image ID has been changed.
        /// </summary>
        public event EventHandler SmallImageIDChanged;

        /// <summary>
        /// Raises the SmallImageIDChanged event.
        /// </summary>
        protected void OnSmallImageIDChanged()
        {
            EventHandler handler = this.SmallImageIDChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when Supports Ownership has been changed.
        /// </summary>
        public event EventHandler SupportsOwnershipChanged;

        /// <summary>
        /// Raises the SupportsOwnershipChanged event.
        /// </summary>
        protected void OnSupportsOwnershipChanged()
        {
            EventHandler handler = this.SupportsOwnershipChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when a shape has been added.
        /// </summary>
        public event EventHandler<LifeCycleShapeEventArgs> ShapeAdded;

        /// <summary>
        /// Raises the ShapeAdded event.
        /// </summary>
        /// <param name="shape">
        ///   <para>The shape.</para>
        /// </param>
        protected void OnShapeAdded(LifeCycleShapeBase shape)
        {
            EventHandler<LifeCycleShapeEventArgs> handler = this.ShapeAdded;
            if (handler != null)
            {
                handler(this, new LifeCycleShapeEventArgs(this, shape));
            }
        }

        /// <summary>
        /// Occurs when a shape is deleted.
        /// </summary>
        public event EventHandler<LifeCycleShapeEventArgs> ShapeDeleted;

        /// <summary>
        /// Raises the ShapeDeleted event.
        /// </summary>
        /// <param name="shape">
        ///   <para>The shape.</para>
        /// </param>
        protected void OnShapeDeleted(LifeCycleShapeBase shape)
        {
            EventHandler<LifeCycleShapeEventArgs> handler = this.ShapeDeleted;
            if (handler != null)
            {
                handler(this, new LifeCycleShapeEventArgs(this, shape));
            }
        }

        /// <summary>
        /// Occurs when the config user group has been attached.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> ConfigUserGroupAttached;

        /// <summary>
        /// Raises the UserGroupAttached event.
        /// </summary>
        /// <param name="usergroup">
        ///   <para>The user group.</para>
        /// </param>
        protected void OnConfigUserGroupAttached(UserGroup usergroup)
        {
            EventHandler<RepositoryItemEventArgs<UserGroup>> handler = this.ConfigUserGroupAttached;
            if (handler != null)
            {
                handler(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
            }
        }

        /// <summary>
        /// Occurs when the config user group has been detached.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> ConfigUserGroupDetached;

        /// <summary>
        /// Raises the ConfigUserGroupDetached event.
        /// </summary>
        /// <param name="usergroup">
        ///   <para>The user group.</para>
        /// </param>
        protected void OnConfigUserGroupDetached(UserGroup usergroup)
        {
            EventHandler<RepositoryItemEventArgs<UserGroup>> handler = this.ConfigUserGroupDetached;
            if (handler != null)
            {
                handler(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
            }
        }

        /// <summary>
        /// Occurs when the user group has been attached.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;

        /// <summary>
        /// Raises the UserGroupAttached event.
        /// </summary>
        /// <param name="usergroup">
        ///   <para>The user group.</para>
        /// </param>
        protected void OnUserGroupAttached(UserGroup usergroup)
        {
            EventHandler<RepositoryItemEventArgs<UserGroup>> handler = this.UserGroupAttached;
            if (handler != null)
            {
                handler(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
            }
        }

        /// <summary>
        /// Occurs when the user group has been detached.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;

        /// <summary>
        /// Raises the UserGroupDetached event.
        /// </summary>
        /// <param name="usergroup">
        ///   <para>The user group.</para>
        /// </param>
        protected void OnUserGroupDetached(UserGroup usergroup)
        {
            EventHandler<RepositoryItemEventArgs<UserGroup>> handler = this.UserGroupDetached;
            if (handler != null)
            {
                handler(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
            }
        }

        /// <summary>
        /// Occurs when the is enable state has changed.
        /// </summary>
        public event EventHandler IsDisabledChanged;

        /// <summary>
        /// Raises the IsEnabledChanged event.
        /// </summary>
        protected void OnIsDisabledChanged()
        {
            EventHandler handler = this.IsDisabledChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Protected Overrides
        protected override async Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            ValidationResultImpl result = new ValidationResultImpl();

            if ((await this.GetQueuesAsync(cancellation).ConfigureAwait(false)).Count() == 0)
            {
                result.AddIssue(ValidationIssues.LifeCycleNoQueueConfiguredIssue.Value);
            }

            IEnumerable<UserGroup> userGrps = await this.GetUserGroupsWithAccessAsync(cancellation).ConfigureAwait(false);
            if (!userGrps.HasItems())
            {
                // Inside this block there are no groups, so the condition is always true. The
                // issue is added whether or not config rights are enabled.
                if ((this.Repository.IsConfigRightsEnabled && !userGrps.HasItems()) ||
                    !this.Repository.IsConfigRightsEnabled)
                {
                    result.AddIssue(ValidationIssues.LifeCycleNoUserGroupAccess.Value);
                }
            }

            return result;
        }
        #endregion

        #region IUserGroupAccess Members
        Task IUserGroupAccess.AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            return this.Repository.ExecuteCommandAsync(new AddUserGroupToLifeCycleCommand(this, userGroup), cancellation);
        }
        Task IUserGroupAccess.DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            return this.Repository.ExecuteCommandAsync(new RemoveUserGroupFromLifeCycleCommand(this, userGroup), cancellation);
        }
        #endregion

        #region IConfigReportItem Members
        string IConfigReportItem.ItemType
        {
            get
            {
                return RepositoryItemType.ToLocalizedString();
            }
        }

        async Task<IEnumerable<ConfigReportSetting>> IConfigReportItem.GetSettingItemsAsync(RepositoryPath path, ConfigReportOptions options)
        {
            List<ConfigReportSetting> settingsList = new List<ConfigReportSetting>(20);

            if (options.IncludeOverviewItemDocumentation)
            {
                String overview = await this.GetDocumentationAsync(DocumentationType.Overview).ConfigureAwait(false);
                if (!String.IsNullOrWhiteSpace(overview))
                {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OVERVIEW"), overview));
                }
            }
            if (options.IncludeDetailsItemDocumentation)
            {
                String details = await this.GetDocumentationAsync(DocumentationType.Details).ConfigureAwait(false);
                if (!String.IsNullOrWhiteSpace(details))
                {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_DETAILS"), details));
                }
            }

            if (!String.IsNullOrWhiteSpace(this.HelpText))
            {
                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_HELP_TEXT"), this.HelpText));
            }

            if (this.CanHaveInstitutionalSettings)
            {
                settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_INSTITUTIONAL"), this.IsInstitutional));
            }

            settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_INITIAL_QUEUE"), this.Repository, this.InitialQueueID));

            if (this.IsUnity)
            {
                settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_PORTFOLIO_TYPE"), this.Repository, this.WorkFolderID));
            }
            else
            {
                settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_WORKFOLDER"), this.Repository, this.WorkFolderID));
            }

            settingsList.Add(new ConfigReportSettingEnumNameValue<LifeCycleAvailableIn>(Strings.GetString("STR_AVAILABLE_IN"), this.IsAvailableIn,
                new KeyValuePair<LifeCycleAvailableIn, String>(LifeCycleAvailableIn.None, Strings.GetString("STR_RC_NONE")),
                new KeyValuePair<LifeCycleAvailableIn, String>(LifeCycleAvailableIn.CoreBasedUI, Strings.GetString("STR_RC_CORE_BASED_INTERFACES"))));

            if (CanHaveInstitutionalSettings)
            {
                var institutions = await this.Repository.GetAllItemsAsync<RepositoryItem>(RepositoryItemType.Institution).ConfigureAwait(false);
                foreach (RepositoryItem institution in institutions)
                {
                    ItemID orgChart;
                    ItemID calendar;
                    if (this.GetOrgChartAndCalendarID(institution.ID, out orgChart, out calendar))
                    {
                        if (orgChart != ItemID.None || calendar != ItemID.None)
                        {
                            var section = new ConfigReportSettingSection(institution.Name);

                            section.Items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_ORGANIZATIONAL_CHART"), this.Repository, orgChart));
                            section.Items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_CALENDAR"), this.Repository, calendar));
                            settingsList.Add(section);
                        }
                    }
                }
            }
            else
            {
                ItemID orgChart;
                ItemID calendar;
                if (this.GetOrgChartAndCalendarID(ItemID.None, out orgChart, out calendar))
                {
                    if (orgChart != ItemID.None || calendar != ItemID.None)
                    {
                        settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_ORGANIZATIONAL_CHART"), this.Repository, orgChart));
                        settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_CALENDAR"), this.Repository, calendar));
                    }
                }
            }

            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_SUPPORTS_OWNERSHIP"), this.SupportsOwnership));

            if (this.SupportsOwnership)
            {
                // A limit of 0 is reported as unlimited.
                if (this.MaxItemsOwned == 0)
                {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_MAX_ITEMS_OWNED"), Strings.GetString("STR_UNLIMITED")));
                }
                else
                {
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_MAX_ITEMS_OWNED"), this.MaxItemsOwned.ToString()));
                }
            }

            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_UNITY_LIFECYCLE"), this.IsUnity));
            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_SHOW_DOCS_ALL_QUEUES"), this.ShowItemsInAllQueues));

            if (this.ContentTypeCreatorItems.Any())
            {
                // The heading uses the type of the first item only.
                String name = this.ContentTypeCreatorItems.First().RepositoryItemType.ToLocalizedString();
                settingsList.Add(new ConfigReportSettingList(name, this.ContentTypeCreatorItems.Select(o => o.DisplayName)));
            }

            //User Group and Configuration Rights
            if (options.IncludeUserGroupAssignments)
            {
                IEnumerable<UserGroup> userGroups = await this.GetUserGroupsWithAccessAsync(CancellationToken.None).ConfigureAwait(false);
                if (userGroups.Any())
                {
                    settingsList.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_USERGROUPS"), userGroups.Select(o => o.DisplayName)));
                }

                IEnumerable<UserGroup> configUserGroups = await this.GetUserGroupsWithConfigAccessAsync(CancellationToken.None).ConfigureAwait(false);
                if (this.Repository.IsConfigRightsEnabled && configUserGroups.Any())
                {
                    settingsList.Add(new ConfigReportSettingList(Strings.GetString("STR_CONFIG_USER_GROUPS"), configUserGroups.Select(o => o.DisplayName)));
                }
            }

            return settingsList;
        }

        async Task<IEnumerable<IConfigReportItem>> IConfigReportItem.GetChildReportItemsAsync(CancellationToken cancellation)
        {
            List<IConfigReportItem> list = new List<IConfigReportItem>();
            list.AddRange(await this.GetQueuesAsync(cancellation).ConfigureAwait(false));
            list.AddRange(await this.GetWorkflowEventsAsync(cancellation).ConfigureAwait(false));
            return list;
        }
        #endregion
    }
}
