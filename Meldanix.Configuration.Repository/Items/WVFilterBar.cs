using Meldanix.Common;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Newtonsoft.Json;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// This bar is scoped to one application. The parent is resolved through the relationship
	/// manager rather than stored on the data object.
	/// </summary>
	[RepositoryItem(RepositoryItemType.FilterBar)]
	[RepositoryItemScopedTo(RepositoryItemType.Application)]
	public class WVFilterBar
		: RepositoryItem<rmfilterbar>, IUserGroupAccess, IWVApplicationScope
	{
		private static class EventTypes
		{
			public static readonly int ItemsChanged = RegisterRepositoryItemEvent();
		}

		#region PropertyFunctionsMapping

		private static readonly Func<rmfilterbar, long> fnGetID = (o) => o.filterbarid;
		private static readonly Action<rmfilterbar, long> fnSetID = (o, v) => o.filterbarid = v;
		private static readonly Func<rmfilterbar, string> fnGetName = (o) => o.filterbartitle;
		private static readonly Action<rmfilterbar, string> fnSetName = (o, v) => o.filterbartitle = v;

		#endregion

		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", error: true)]
		public WVFilterBar(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, rmfilterbar.Columns.FILTERBARID, rmfilterbar.Columns.FILTERBARTITLE, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}

		/// <summary>
		/// Gets the WVApplication this WVFilterBar belongs to. Can be null.
		/// </summary>
		public WVApplication Application => AsyncUtils.RunSynchronously(() => GetApplicationAsync(CancellationToken.None));

		/// <summary>
		/// Gets the WVApplication this WVFilterBar belongs to. Can be null.
		/// </summary>
		/// <param name="cancellation">The cancellation token used to cancel the operation.</param>
		public async Task<WVApplication> GetApplicationAsync(CancellationToken cancellation) =>
			(await Repository.RelationshipManager.GetParentsAsync<WVApplication>(this, RepositoryItemType.Application, cancellation)).FirstOrDefault();

		/// <summary>
		/// Gets all of the WVFilterBarItems that belong to this WVFilterBar.
		/// </summary>
		public IEnumerable<WVFilterBarItem> Items =>
			AsyncUtils.RunSynchronously(() => GetItemsAsync());

		/// <summary>
		/// Gets all of the WVFilterBarItems that belong to this WVFilterBar.
		/// </summary>
		public Task<IEnumerable<WVFilterBarItem>> GetItemsAsync() =>
			Repository.RelationshipManager.GetChildrenAsync<WVFilterBarItem>(this, RelationshipKeys.WorkView.FilterBar.FilterBarItem, CancellationToken.None);

		/// <summary>
		/// Gets or sets the description of this WVFilterBar.
		/// </summary>
		public string Description
		{
			get { return dataObject.rmdescription; }
			set => SetDataObjectProperty(dataObject.rmdescription, value, StringComparison.CurrentCulture, v => dataObject.rmdescription = v, BindingEventArgs.Description);
		}

		/// <summary>
		/// Gets or sets whether this WVFilterBar is the default filter bar of its application.
		/// </summary>
		public bool IsApplicationDefault
		{
			get
			{
				// Bit value 1 of flags holds the application-default marker, and other bits are
				// preserved by the setter.
				return FlagUtility.IsFlagSet(dataObject.flags, 1);
			}
			set
			{
				// Changing the flag only cascades when the stored value actually changed. Setting
				// it to true clears the flag on every other filter bar of the same application, so
				// at most one bar per application is the default. Setting it to false never
				// promotes another bar, so an application can be left with no default. The nested
				// assignments re-enter this setter, but they only recurse on bars whose flag was
				// set.
				if (SetDataObjectFlagsProperty(dataObject.flags, 1, value, v => dataObject.flags = v, BindingEventArgs.IsApplicationDefault))
					if (value && Application != null)
						foreach (var filterBar in Application.FilterBars)
							if (filterBar != this)
								filterBar.IsApplicationDefault = false;
			}
		}

		/// <summary>
		/// Gets all of the UserGroups the WVFilterBar is attached to.
		/// </summary>
		/// <returns>An enumerable of UserGroups the WVFilterBar is attached to.</returns>
		public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation) => Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.WorkView.FilterBar.UserGroup, cancellation);

		/// <summary>
		/// Gets the event manager for the ItemsChanged event. The ItemsChanged event occurs when the list of WVFilterBarItems belonging to this filter bar changes.
		/// </summary>
		public RepositoryItemWeakAsyncEventManager<EventArgs> ItemsChangedEvent
		{
			get { return GetEventManager<EventArgs>(EventTypes.ItemsChanged); }
		}

		/// <summary>
		/// Gets all filter bars from a repository.
		/// </summary>
		/// <param name="repository">Repository from which to get the filter bars.</param>
		/// <returns></returns>
		public static Task<RepositoryItemList<WVFilterBar>> GetFilterBarsAsync(Repository repository) => repository.GetAllItemsAsync<WVFilterBar>(RepositoryItemType.FilterBar);

		/// <summary>
		/// Gets the filter bar that corresponds to the specified ID.
		/// </summary>
		/// <param name="repository">Repository within which to find the item.</param>
		/// <param name="id">The id of the filter bar.</param>
		/// <returns></returns>
		public static WVFilterBar FromID(Repository repository, ItemID id)
		{
			if (repository.TryGetRepositoryItem(id, out WVFilterBar filterBar))
				return filterBar;
			return null;
		}

		/// <inheritdoc/>
		protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation) => AddUpdateItemRepositoryCommandAsync();

		/// <summary>
		/// Attaches a WVFilterBar to a UserGroup and creates the server command if needed.
		/// </summary>
		/// <param name="userGroup">The UserGroup being attached to this WVFilterBar.</param>
		/// <param name="cancellation">The cancellation token used to cancel the operation.</param>
		/// <exception cref="System.ArgumentException">An error that occurs if the inputted group is not in the same repository as this WVFilterBar or if the filter bar is already attached to the inputted group.</exception>
		public async Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			// The repositories are compared before the relationship is touched, so a group from
			// another repository is rejected without any change being made.
			if (Repository != userGroup.Repository)
				throw new ArgumentException($"User Group {userGroup.Name} does not belong in the same repository as Filter Bar {Name}");
			// TryAddChildAsync returning false means the link already exists. The exception
			// reports a duplicate attach, and no server command or event follows it.
			if (!await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.WorkView.FilterBar.UserGroup, cancellation))
				throw new ArgumentException($"Filter Bar {Name} already contains User Group {userGroup.Name}");

			// The server command is queued only after the in-memory relationship is added, and the
			// attached event is raised last, so handlers see both the new relationship and the
			// queued command.
			await AddAddUserGroupToItemRepositoryCommandAsync(userGroup, cancellation).ConfigureAwait(continueOnCapturedContext: false);
			OnUserGroupAttached(userGroup);
		}

		/// <summary>
		/// Detaches a WVFilterBar from a UserGroup and creates the server command if needed.
		/// </summary>
		/// <param name="userGroup">The UserGroup being detached from this WVFilterBar.</param>
		/// <param name="cancellation">The cancellation token used to cancel the operation.</param>
		/// <exception cref="System.ArgumentException">An error that occurs if the filter bar is not attached to the inputted group.</exception>
		public async Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			// A false result means the group was not attached. The method throws before queuing a
			// command or raising the detached event.
			if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.WorkView.FilterBar.UserGroup, cancellation))
				throw new ArgumentException($"Filter Bar {Name} does not contain User Group {userGroup.Name}");

			await AddRemoveUserGroupFromItemRepositoryCommandAsync(userGroup, cancellation).ConfigureAwait(continueOnCapturedContext: false);
			OnUserGroupDetached(userGroup);
		}

		/// <summary>
		/// Creates a new WVFilterBar.
		/// </summary>
		/// <param name="application"></param>
		/// <param name="name">Name of the new WVFilterBar.</param>
		/// <param name="cancellation">The cancellation token used to cancel the operation.</param>
		/// <returns>The created WVFilterBar.</returns>
		public static async Task<WVFilterBar> CreateAsync(WVApplication application, string name, CancellationToken cancellation)
		{
			var repository = application.Repository;
			var dataObj = new rmfilterbar
			{
				filterbarid = repository.AllocateNewID(RepositoryItemType.FilterBar),
				filterbartitle = name
			};
			var itemData = new RepositoryItemData();
			// The data object holds a new ID from the repository allocator and the given name.
			// Description and flags keep their defaults, so a new bar is not the application
			// default.
			itemData.AddDataObject(dataObj, "");

			// The item comes from the factory rather than the constructor, which is marked
			// obsolete as an error. OnCreated runs before the item is added to the repository.
			var filterBar = await RepositoryItemFactory.CreateAsync<WVFilterBar>(repository, RepositoryItemType.FilterBar, itemData, cancellation);
			filterBar.OnCreated();
			await repository.AddRepositoryItemAsync(filterBar);

			// The application relationship is added before the create command is queued.
			// Serialization writes ApplicationID and returns false when there is no parent
			// application, so this order matters.
			await repository.RelationshipManager.AddChildAsync(application, filterBar, RelationshipKeys.WorkView.Application.FilterBar, cancellation);
			await filterBar.AddCreateItemRepositoryCommandAsync();
			// The change event fires last, so handlers see the fully linked and queued bar.
			await application.FilterBarsChangedEvent.FireEventAsync(application, EventArgs.Empty);

			return filterBar;
		}

		/// <summary>
		/// Deletes a given WVFilterBar with the option to create a server command. Also deletes the filterbaritems of the given WVFilterBar and sets the application's default to the system default if the filterbar is the deleted one.
		/// </summary>
		/// <param name="filterBar">The WVFilterBar being deleted</param>
		/// <param name="addServerCommnad">Whether to add a server command to the item. If false, the item will just be deleted from the repository. If true, a server command will be added to delete the item from the database.</param>
		///
		public static async Task DeleteAsync(WVFilterBar filterBar, bool addServerCommnad = true)
		{
			// The parent application is read before any relationships are removed, because once
			// this bar leaves the repository the lookup may no longer find it. That captured
			// application is then used for the delete command and the change event.
			var parentApplication = await filterBar.GetApplicationAsync(CancellationToken.None);

			//set the applications filterbarid to default if the filterbarid is the id of the filterbar being deleted.
			var applications = await WVApplication.GetApplicationsAsync(filterBar.Repository, CancellationToken.None);
			// Every application in the repository is checked, not just the parent. Any application
			// whose user-defined filter bar points at this ID is reset to ItemID.None, so no
			// reference to the deleted bar survives.
			foreach (var application in applications)
			{
				if (application.UserDefinedFilterBarID == filterBar.ID)
					application.UserDefinedFilterBarID = ItemID.None;
			}

			//delete the associated filter bar items
			var items = await filterBar.GetItemsAsync();
			// Child items are deleted before the bar itself, and the same server-command choice is
			// passed on to each, so a repository-only delete never queues database commands for
			// the children either.
			foreach (var item in items)
				await WVFilterBarItem.DeleteAsync(item, addServerCommnad);

			await filterBar.Repository.RemoveRepositoryItemAsync(filterBar);

			//remove the item from the database
			if (addServerCommnad)
			{
				// Delete item from application as it is not rep managed
				await filterBar.AddDeleteItemRepositoryCommandAsync(parentApplication);
				if (parentApplication != null)
					await parentApplication.FilterBarsChangedEvent.FireEventAsync(parentApplication, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Writes this Filter Bar as JSON to the client command.
		/// </summary>
		protected override async Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation)
		{
			var app = await GetApplicationAsync(cancellation);
			// A bar with no parent application is not serialized. A false return tells the caller
			// nothing was written.
			if (app != null)
			{
				command.SetProperty("ApplicationID", app.ID.GetItemIDAsInt64PropertyValue());
				await command.AddDataObjectsAsync(this);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Get the index of the specified Filter Bar Item in this Filter Bar.
		/// Returns -1 if the specified Filter Bar Item does not exist in this Filter Bar.
		/// </summary>
		/// <param name="filterBarItem">Filter Bar Item to get the index of.</param>
		public int GetFilterBarItemIndex(WVFilterBarItem filterBarItem)
		{
			// The result is the item's position in the ordered child relationship of this bar. It
			// is -1 when the item is not a child.
			return Repository.RelationshipManager.IndexOf(this, filterBarItem, RelationshipKeys.WorkView.FilterBar.FilterBarItem);
		}

		/// <summary>
		/// Moves the specified Filter Bar Item to the target index.
		/// </summary>
		/// <param name="filterBarItem">Filter Bar Item to move.</param>
		/// <param name="toIndex">Index to move the Filter Bar Item to.</param>
		internal async Task MoveFilterBarItemToIndexAsync(WVFilterBarItem filterBarItem, int toIndex)
		{
			// ItemsChanged fires only when MoveToIndexAsync reports that the order actually
			// changed, so moving an item to its current index raises no event.
			if (await Repository.RelationshipManager.MoveToIndexAsync(this, filterBarItem, toIndex, RelationshipKeys.WorkView.FilterBar.FilterBarItem, CancellationToken.None))
				await ItemsChangedEvent.FireEventAsync(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when a UserGroup is attached to the WVFilterBar.
		/// </summary>
		public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;

		/// <summary>
		/// Raises the UserGroupAttached event with the specified UserGroup.
		/// </summary>
		protected void OnUserGroupAttached(UserGroup userGroup)
		{
			UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
		}

		/// <summary>
		/// Occurs when a UserGroup is detached from the WVFilterBar.
		/// </summary>
		public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;

		/// <summary>
		/// Raises the UserGroupDetached event with the specified UserGroup.
		/// </summary>
		protected void OnUserGroupDetached(UserGroup userGroup)
		{
			UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
		}

		//This function checks for the relationships between this WorkView Filter Bar to all WorkView Applications. If the WVFilterBar does not
		//have any relationships returns true. Else, returns false.
		public bool IsOrphaned()
		{
			// The bar counts as orphaned only when it has no application parent at all.
			var parents = GetParents(RepositoryItemType.Application);
			return !(parents.Any());
		}

		/// <summary>
		/// Gets the workview applications IDs for the scoped object.
		/// </summary>
		public IEnumerable<ItemID> ApplicationIDs
		{
			get
			{
				var application = Application;
				// The result has either zero or one ID, because a bar has at most the first parent
				// application.
				return application == null ? Enumerable.Empty<ItemID>() : application.ID.AsEnumerable();
			}
		}

		/// <summary>
		/// Gets the workview applications' ID for the scoped object.
		/// </summary>
		public async Task<IEnumerable<ItemID>> GetApplicationIDsAsync(CancellationToken cancellation)
		{
			var application = await GetApplicationAsync(cancellation);
			return application == null ? Enumerable.Empty<ItemID>() : application.ID.AsEnumerable();
		}

		//
		// Summary:
		//     Gets the workview applications for the scoped object.
		public IEnumerable<WVApplication> Applications
		{
			get
			{
				var application = Application;
				return application == null ? Enumerable.Empty<WVApplication>() : application.AsEnumerable();
			}
		}

		/// <summary>
		/// Gets whether or not the current filter bar is scoped to an application.
		/// </summary>
		public bool IsScopedTo(ItemID applicationId)
		{
			// Application is read twice here, and each read runs the parent lookup synchronously.
			return Application != null && Application.ID == applicationId;
		}

		/// <summary>
		/// Gets a ScopedToIdList for the current filter bar.
		/// </summary>
		public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
		{
			var applicationIds = await GetApplicationIDsAsync(cancellation);
			return new ScopedToIdList(applicationIds);
		}

		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<WVFilterBar, string>(o => o.Description);
			public static readonly PropertyChangedEventArgs IsApplicationDefault = PropertyHelper.CreateEventArg<WVFilterBar, bool>(o => o.IsApplicationDefault);
		}
	}
}
