using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using CoreRepositoryItemType = Meldanix.Common.Core.Repository.RepositoryItemType;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Represents a WorkView calendar view.
	/// </summary>
	[RepositoryItem(CoreRepositoryItemType.WVCalendarView)]
	public class WVCalendarView : RepositoryItem<rmcalendarview>
	{
		#region Constructors

		/// <summary>
		/// You must not call this constructor directly. Rather, use the appropriate overload of
		/// the Create method.
		/// </summary>
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public WVCalendarView(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, rmcalendarview.Columns.CALENDARVIEWID, rmcalendarview.Columns.CALENDARNAME, fnGetID, fnSetID, fnGetName, fnSetName) {}

		#endregion

		#region async

		#region CalendarPeriod - default period type

		/// <summary>
		/// Gets or sets the calendar's default period type.
		/// </summary>
		public CalendarPeriod DefaultPeriod
		{
			get
			{
				// The stored integer is cast straight to CalendarPeriod, so a number with no
				// matching enum member comes back without any error.
				return (CalendarPeriod)dataObject.defaultperiod;
			}
			set
			{
				// The value is stored as an int. BindingEventArgs.DefaultPeriod is passed along
				// with it so that bindings to this property get a change notification.
				SetDataObjectProperty(
					currentValue: dataObject.defaultperiod,
					newValue: (int)value,
					fnSetValue: v => dataObject.defaultperiod = v,
					eventArgs: BindingEventArgs.DefaultPeriod);
			}
		}

		#endregion

		#region List<Filter> - filters list

		/// <summary>
		/// Gets the filters attached to this calendar. 
		/// </summary>
		public IEnumerable<WVFilter> Filters => AsyncUtils.RunSynchronously(() => GetFiltersAsync(CancellationToken.None));

		/// <summary>
		/// Gets the filters attached to this calendar. 
		/// </summary>
		/// <param name="cancellation">The token used to cancel the get operation</param>
		/// <returns>The filters</returns>
		public Task<IEnumerable<WVFilter>> GetFiltersAsync(CancellationToken cancellation)
		{
			return Repository.RelationshipManager.GetChildrenAsync<WVFilter>(
				this,
				RelationshipKeys.WorkView.CalendarView.Filter,
				cancellation);
		}

		#endregion

		#region List<UserGroups> - user groups list

		/// <summary>
		/// Gets the user groups attached to this calendar. 
		/// </summary>
		public IEnumerable<UserGroup> UserGroups => AsyncUtils.RunSynchronously(() => GetUserGroupsAsync(CancellationToken.None));

		/// <summary>
		/// Gets the user groups attached to this calendar. 
		/// </summary>
		/// <param name="cancellation">The token used to cancel the get operation</param>
		/// <returns>The user groups</returns>
		public Task<IEnumerable<UserGroup>> GetUserGroupsAsync(CancellationToken cancellation)
		{
			return Repository.RelationshipManager.GetChildrenAsync<UserGroup>(
				this,
				RelationshipKeys.WorkView.CalendarView.UserGroup,
				cancellation);
		}

		#endregion

		#region GetCalendars - queries the repository for the existing WorkView calendars

		/// <summary>
		/// Gets a list of WorkView calendar views.
		/// </summary>
		/// <param name="repository">The repository where the calendars reside.</param>
		/// <returns>The queried calendar view list.</returns>
		public static Task<RepositoryItemList<WVCalendarView>> GetCalendarsAsync(Repository repository)
		{
			return repository.GetAllItemsAsync<WVCalendarView>(CoreRepositoryItemType.WVCalendarView);
		}

		#endregion

		#region FromID / FromIDAsync

		/// <summary>
		/// Tries to get the calendar matching the given ID.
		/// </summary>
		/// <param name="repository">The repository to which the calendar belongs</param>
		/// <param name="id">The ID of the requested calendar</param>
		/// <returns>
		/// The calendar.  May be null if no calendar exists with the specified ID.
		/// </returns>
		public static new WVCalendarView FromID(Repository repository, ItemID id)
		{
			// This returns null instead of throwing when no calendar view has the given ID.
			if (repository.TryGetRepositoryItem(id, out WVCalendarView o))
			{
				return o;
			}

			return null;
		}

		/// <summary>
		/// Tries to get the calendar matching the given ID.
		/// </summary>
		/// <param name="repository">The repository to which the calendar belongs</param>
		/// <param name="id">The ID of the requested calendar</param>
		/// <returns>
		/// The calendar.  May be null if no calendar exists with the specified ID.
		/// </returns>
		public static new Task<WVCalendarView> FromIDAsync(Repository repository, ItemID id)
		{
			return repository.TryGetRepositoryItemAsync<WVCalendarView>(id, CancellationToken.None);
		}

		#endregion

		#region GetDependenciesOverrideAsync

		/// <inheritdoc />
		protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
		{
			// A set is used so that each dependency ID appears only once. Only filters count as
			// dependencies; attached user groups are not listed.
			var itemIds = new HashSet<ItemID>();

			//filters
			itemIds.AddRange(Filters.Select(o => o.ID));

			return Task.FromResult<IEnumerable<ItemID>>(itemIds);
		}

		#endregion

		#region CreateAsync

		/// <summary>
		/// Creates a new calendar view.
		/// </summary>
		/// <param name="repository">The repository to which the calendar should be added</param>
		/// <param name="name">The calendar name</param>
		/// <param name="defaultPeriod">The default calendar period</param>
		/// <param name="cancellation">The token used to cancel the create operation</param>
		/// <returns>The new calendar</returns>
		public static async Task<WVCalendarView> CreateAsync(
			Repository repository,
			string name,
			CalendarPeriod defaultPeriod,
			CancellationToken cancellation)
		{
			RepositoryItemData itemData = new RepositoryItemData();

			var dataObject = new rmcalendarview
			{
				calendarviewid = repository.AllocateNewID(CoreRepositoryItemType.WVCalendarView),
				calendarname = name,
				defaultperiod = (int)defaultPeriod,
				bsharable = 1
			};

			itemData.AddDataObject(dataObject, "");

			WVCalendarView newCalendar = await RepositoryItemFactory.CreateAsync<WVCalendarView>(repository, CoreRepositoryItemType.WVCalendarView, itemData, cancellation);

			// The item is marked as created and added to the repository before its create command
			// is queued.
			newCalendar.OnCreated();

			await repository.AddRepositoryItemAsync(newCalendar);

			await newCalendar.AddCreateItemRepositoryCommandAsync();

			return newCalendar;
		}

		#endregion

		#region DeleteAsync

		/// <summary>
		/// Deletes the calendar from the repository.
		/// </summary>
		/// <param name="calendar">The item to delete</param>
		public static async Task DeleteAsync(WVCalendarView calendar)
		{
			// The item is taken out of the repository first, and the delete command is queued
			// after that.
			await calendar.Repository.RemoveRepositoryItemAsync(calendar);
			await calendar.AddDeleteItemRepositoryCommandAsync();
		}

		#endregion

		#region OnModifiedExistingItemOverrideAsync

		/// <summary>
		/// Sends commands to the server and performs actions after the item has been modified. 
		/// </summary>
		/// <param name="changeType">The type of change that occurred</param>
		/// <param name="propertyName">Name of the item's property that was changed</param>
		/// <param name="cancellation">The token used to cancel the operation</param>
		protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
		{
			// Every change to an existing calendar, whatever its type or property, becomes a
			// single full update command.
			return AddUpdateItemRepositoryCommandAsync();
		}

		#endregion

		#region Calendar filter methods

		/// <summary>
		/// Attaches filters to the calendar.
		/// </summary>
		/// <param name="filter2UserGroupList"> The list of filter-user group pairs to store
		/// in the database. May not be null.  If a pair is not present in this list, it will be
		/// removed from the database. The calendar filters will be updated to exactly match
		/// this list.</param>
		/// <param name="cancellation">The token used to cancel the attach operation</param>
		public async Task SetFiltersAsync(
			IEnumerable<Tuple<WVFilter, IEnumerable<UserGroup>>> filter2UserGroupList, 
			CancellationToken cancellation)
		{
			//remove existing first
			await Repository.RelationshipManager.RemoveAllChildrenAsync(
				this,
				RelationshipKeys.WorkView.CalendarView.Filter,
				CancellationToken.None);

			// The old filter links are cleared before the new set is added, so the stored filters
			// end up exactly matching the list; a filter missing from the list loses its link and
			// its user groups. Each filter is stored as an Element whose "ID" is the filter's
			// database ID and whose "UserGroupIDs" list holds one Element per user group, the same
			// shape GetFilterUserGroupsAsync reads back. Both relationship calls take
			// CancellationToken.None, so only the final OnModifiedAsync call sees the caller's
			// token.
			await Repository.RelationshipManager.AddChildrenAsync(
				this, 
				RelationshipKeys.WorkView.CalendarView.Filter, 
				filter2UserGroupList.Select(o =>
				{
					var userGroups = new ElementList("UserGroups");
					foreach (UserGroup d in o.Item2)
					{
						userGroups.Add(new Element() { ["ID"] = d.ID.DatabaseID });
					}

					return new Element
					{
						["ID"] = o.Item1.ID.DatabaseID,
						["UserGroupIDs"] = userGroups
					};
				}),
				CancellationToken.None);

			await OnModifiedAsync(ChangeType.Unknown, null, cancellation);
		}

		/// <summary>
		/// Removes the filter from the calendar.
		/// </summary>
		/// <param name="filter">The filter</param>
		public async Task RemoveFilterAsync(WVFilter filter)
		{
			// Like SetFiltersAsync, this calls OnModifiedAsync, so removing an attached filter
			// queues an update command; a filter that is not attached queues none.
			if (await Repository.RelationshipManager.RemoveChildAsync(
				this,
				filter,
				RelationshipKeys.WorkView.CalendarView.Filter,
				CancellationToken.None))
			{
				await OnModifiedAsync(ChangeType.Unknown, null, CancellationToken.None);
			}
		}

		/// <summary>
		/// Gets the list of user groups attached to the filter which will see the filter and all of its lists.
		/// </summary>
		/// <param name="filter">The filter</param>
		/// <returns>List of user groups belonging to the filter</returns>
		public IEnumerable<UserGroup> GetFilterUserGroups(WVFilter filter) => AsyncUtils.RunSynchronously(() => GetFilterUserGroupsAsync(filter, CancellationToken.None));

		/// <summary>
		/// Gets the list of user groups attached to the filter which will see the filter and all of its lists.
		/// </summary>
		/// <param name="filter">The filter</param>
		/// <param name="cancellation">The token used to cancel the get operation</param>
		/// <returns>List of user groups belonging to the filter</returns>
		public async Task<IEnumerable<UserGroup>> GetFilterUserGroupsAsync(WVFilter filter, CancellationToken cancellation)
		{
			var value = await Repository.RelationshipManager.GetChildValueAsync(this, filter, RelationshipKeys.WorkView.CalendarView.Filter, cancellation);
			// A missing or differently shaped relationship value yields an empty list instead of
			// an error, so a filter with no stored user groups reads as having none.
			if (!(value.Data is Element element))
			{
				return Enumerable.Empty<UserGroup>();
			}

			if (!(element["UserGroupIDs"] is ElementList userGrouplist))
			{
				return Enumerable.Empty<UserGroup>();
			}

			List<UserGroup> retval = new List<UserGroup>();

			foreach (Element row in userGrouplist)
			{
				// The stored ID may not come back as a long, so it is converted with the invariant
				// culture to keep number parsing independent of the machine's locale.
				long id = Convert.ToInt64(row["ID"], System.Globalization.CultureInfo.InvariantCulture);

				UserGroup group = await UserGroup.FromIDAsync(Repository, new ItemID(CoreRepositoryItemType.UserGroup, id), cancellation);
				// User group IDs whose group no longer exists in the repository are skipped, so
				// the result can be shorter than the stored list.
				if (group != null)
				{
					retval.Add(group);
				}
			}

			return retval;
		}

		#endregion

		#region User Group methods

		/// <summary>
		/// Attaches a user group to this calendar.
		/// </summary>
		/// <param name="userGroup">The user group to link to this calendar</param>
		/// <param name="cancellation">The token used to cancel the attach operation</param>
		public async Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			// The membership check keeps a group from being linked twice, and it means no update
			// command is queued when the group is already attached. This check goes through the
			// synchronous UserGroups property.
			if (!UserGroups.Contains(userGroup))
			{
				await Repository.RelationshipManager.TryAddChildAsync(
					this,
					userGroup,
					RelationshipKeys.WorkView.CalendarView.UserGroup,
					cancellation);
				await OnModifiedAsync(ChangeType.Unknown, null, cancellation);
			}
		}

		/// <summary>
		/// Detaches a user group from this calendar.
		/// </summary>
		/// <param name="userGroup">The user group to unlink from this calendar</param>
		/// <param name="cancellation">The token used to cancel the attach operation</param>
		public async Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			// Detaching a group that is not attached does nothing and queues no update command.
			if (UserGroups.Contains(userGroup))
			{
				await Repository.RelationshipManager.RemoveChildAsync(
					this,
					userGroup,
					RelationshipKeys.WorkView.CalendarView.UserGroup,
					cancellation);
				await OnModifiedAsync(ChangeType.Unknown, null, cancellation);
			}
		}

		/// <summary>
		/// Sets the list of user groups attached to this calendar.
		/// </summary>
		/// <param name="userGroupList"> The list of user groups to store in the database. May not be
		/// null. If a user group is not present in this list, it will be removed from the database.
		/// The user group links to this calendar will be updated to exactly match this list.</param>
		/// <param name="cancellation">The token used to cancel the attach operation</param>
		public async Task SetUserGroupsAsync(IEnumerable<UserGroup> userGroupList, CancellationToken cancellation)
		{
			// Only the difference between the current and requested groups is applied, so groups
			// present in both keep their existing links. Removals are made before additions.
			RepositoryUtils.GetAddedAndRemovedItems(UserGroups, userGroupList, out UserGroup[] addedList, out UserGroup[] removedList);

			bool wasChanged = false;

			foreach (UserGroup ug in removedList)
			{
				await Repository.RelationshipManager.RemoveChildAsync(
					this,
					ug,
					RelationshipKeys.WorkView.CalendarView.UserGroup,
					cancellation);
				wasChanged = true;
			}

			foreach (UserGroup ug in addedList)
			{
				await Repository.RelationshipManager.TryAddChildAsync(
					this,
					ug,
					RelationshipKeys.WorkView.CalendarView.UserGroup,
					cancellation);
				wasChanged = true;
			}

			// OnModifiedAsync, which queues the update command, runs only when a link actually
			// changed, so setting the same list again sends nothing to the server.
			if (wasChanged)
			{
				await OnModifiedAsync(ChangeType.Unknown, null, cancellation);
			}
		}

		#endregion

		#region CommandSerializeOverrideAsync

		/// <inheritdoc />
		protected override async Task<bool> CommandSerializeOverrideAsync(
			ClientRepositoryCommandData command,
			CancellationToken cancellation)
		{
			// The command carries the data object plus ID lists for user groups, filters and each
			// filter's user groups, which together make up the full state of the calendar.
			await command.AddDataObjectsAsync(this);
			//user groups
			command.SetProperty(
				"UserGroups",
				(from o in await GetUserGroupsAsync(cancellation) select Utility.GetItemIDAsInt64PropertyValue(o.ID)).ToArray());

			//filters
			command.SetProperty(
				"Filters",
				(from o in await GetFiltersAsync(cancellation) select Utility.GetItemIDAsInt64PropertyValue(o.ID)).ToArray());

			// Each filter gets its own property named after its ID, so a filter with ID 12 has its
			// user group IDs under "Filter_12". The "Filters" property above lists the IDs, which
			// gives the names of these per-filter properties.
			foreach (WVFilter f in (await GetFiltersAsync(cancellation)))
			{
				long id = Utility.GetItemIDAsInt64PropertyValue(f.ID);
				command.SetProperty(
					$"Filter_{id}",
					(from o in await GetFilterUserGroupsAsync(f, cancellation) select Utility.GetItemIDAsInt64PropertyValue(o.ID)).ToArray());
			}

			return true;
		}

		#endregion

		#endregion

		#region SQL Functions

		/// <summary>
		/// These accessors map the item's ID and name onto the calendarviewid and calendarname
		/// columns; the constructor passes them to the base class.
		/// </summary>
		private static readonly Func<rmcalendarview, long> fnGetID = o => o.calendarviewid;
		private static readonly Action<rmcalendarview, long> fnSetID = (o, v) => o.calendarviewid = v;
		private static readonly Func<rmcalendarview, string> fnGetName = o => o.calendarname;
		private static readonly Action<rmcalendarview, string> fnSetName = (o, v) => o.calendarname = v;

		#endregion

		#region async

		#region BindingEventArgs

		/// <summary>
		/// Event arg container for binding to updates on Calendar objects
		/// </summary>
		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			#region Public Properties

			/// <summary>
			/// Gets <see cref="PropertyChangedEventArgs"/> for default period property
			/// </summary>
			public static readonly PropertyChangedEventArgs DefaultPeriod = PropertyHelper.CreateEventArg<WVCalendarView, CalendarPeriod>(o => o.DefaultPeriod);

			/// <summary>
			/// Gets <see cref="PropertyChangedEventArgs"/> for user groups property
			/// </summary>
			public static readonly PropertyChangedEventArgs UserGroups = PropertyHelper.CreateEventArg<WVCalendarView, IEnumerable<UserGroup>>(o => o.UserGroups);

			#endregion
		}

		#endregion

		#endregion
	}
}
