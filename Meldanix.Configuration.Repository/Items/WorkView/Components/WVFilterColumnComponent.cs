using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.WorkView;
using Meldanix.WorkView.Internal;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
	/// <summary>
	///     The component in WorkView that holds a column associated to a filter.
	///		Usage is contained within a Data Presenter.
	/// </summary>
	public class WVFilterColumnComponent : WVComponentBase, IConfigDataPresenterFilterColumnComponent
	{
		#region Public Classes/Enums
		/// <summary>
		///     The <see cref="ComponentType" /> of the <see cref="WVFilterColumnComponent"/>.
		/// </summary>
		public new static readonly ComponentType ComponentType = Meldanix.WorkView.ComponentType.FilterColumn;

		/// <summary>
		///     The default name for this component.
		/// </summary>
		public static readonly string DefaultName = Meldanix.Localization.Strings.GetString("STR_WVD_DATAGRID_COLUMN");

		/// <summary>
		///     A class that defines a Filter Column's component binding events.
		/// </summary>
		public new class BindingEventArgs : WVComponentBase.BindingEventArgs
		{
			/// <summary>
			///     Property changed event arg for the DataAddress property.
			/// </summary>
			public static readonly PropertyChangedEventArgs DataAddress =
				PropertyHelper.CreateEventArg<WVFilterColumnComponent, string>(
					o => o.DataAddress);

			/// <summary>
			///     Property changed event arg for the DataSourceType property.
			/// </summary>
			public static readonly PropertyChangedEventArgs DataSourceType =
				PropertyHelper.CreateEventArg<WVFilterColumnComponent, RepositoryItemType>(
					o => o.DataSourceType);

			/// <summary>
			///     Property changed event arg for the DataSourceID property.
			/// </summary>
			public static readonly PropertyChangedEventArgs DataSourceID =
				PropertyHelper.CreateEventArg<WVFilterColumnComponent, ItemID>(o => o.DataSourceID);

			/// <summary>
			///     Property changed event arg for the ValueDataSourceType property.
			/// </summary>
			public static readonly PropertyChangedEventArgs ValueDataSourceType =
				PropertyHelper.CreateEventArg<WVFilterColumnComponent, RepositoryItemType>(
					o => o.ValueDataSourceType);

			/// <summary>
			///     Property changed event arg for the ValueDataSourceID property.
			/// </summary>
			public static readonly PropertyChangedEventArgs ValueDataSourceID =
				PropertyHelper.CreateEventArg<WVFilterColumnComponent, ItemID>(o => o.ValueDataSourceID);

			/// <summary>
			///     Property changed event args for the IsReadOnly property.
			/// </summary>
			public static readonly PropertyChangedEventArgs IsReadOnly = PropertyHelper.CreateEventArg<WVFilterColumnComponent, bool>(
				o => o.IsReadOnly);

			/// <summary>
			///     Property changed event args for the IsRequired property.
			/// </summary>
			public static readonly PropertyChangedEventArgs IsRequired = PropertyHelper.CreateEventArg<WVFilterColumnComponent, bool>(
				o => o.IsRequired);

			/// <summary>
			///     Property changed event args for the AllowCreate property.
			/// </summary>
			public static readonly PropertyChangedEventArgs AllowCreate = PropertyHelper.CreateEventArg<WVFilterColumnComponent, bool>(
				o => o.AllowCreate);

			/// <summary>
			///     Property changed event arg for the DisplayAsFilter property.
			/// </summary>
			public static readonly PropertyChangedEventArgs DisplayAsFilter =
				PropertyHelper.CreateEventArg<WVFilterColumnComponent, bool>(o => o.DisplayAsFilter);

			/// <summary>
			///     Property changed event arg for the ShowAsDropDown property.
			/// </summary>
			public static readonly PropertyChangedEventArgs ShowAsDropDown =
				PropertyHelper.CreateEventArg<WVFilterColumnComponent, bool>(o => o.ShowAsDropDown);

			/// <summary>
			///     Property changed event arg for the AutoComplete property.
			/// </summary>
			public static readonly PropertyChangedEventArgs AutoComplete =
				PropertyHelper.CreateEventArg<WVFilterColumnComponent, bool>(o => o.AutoComplete);
		}

		#endregion // Public Classes/Enums

		/// <summary>
		///		Initializes a new instance of the <see cref="WVFilterColumnComponent" />.
		/// </summary>
		/// <param name="repository">The repository the component is housed in.</param>
		/// <param name="itemType">The type of the object.</param>
		/// <param name="itemData">The item data.</param>
		public WVFilterColumnComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
		{
		}

		#region Public properties (c)

		/// <summary>
		///     Value that is typically databound with the component. Ex. If this is WV, or maybe SDC, it is the
		///     WorkView databinding address for a specific attribute. Please see the data address documentation
		///     in the WorkView documentation.
		/// </summary>
		public string DataAddress
		{
			// The data address is compared with the current culture before it is stored and before
			// the change event is raised.
			get => GetComponentPropertyAsString(ComponentProperty.DataAddress);
			set
			{
				SetDataObjectProperty(DataAddress,
					value,
					StringComparison.CurrentCulture,
					(v) => AddOrUpdateComponentProperty(ComponentProperty.DataAddress, v),
					BindingEventArgs.DataAddress);
			}
		}

		/// <summary>
		///		Data source type that is used for the column.
		/// </summary>
		public RepositoryItemType DataSourceType
		{
			// The stored long is cast to ComponentDataSourceType and then mapped to a
			// RepositoryItemType; the property is read-only because the DataSourceID setter keeps
			// it in step.
			get => ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType(
				(ComponentDataSourceType) GetComponentPropertyAsLong(ComponentProperty.DataSourceType));
		}
		
		/// <summary>
		///		ID of the component that is used as DataSource for the column.
		/// </summary>
		public ItemID DataSourceID
		{
			get => GetComponentPropertyAsItemID(ComponentProperty.DataSourceID, DataSourceType);
			set
			{
				// The ID is written first and the data source type is taken from value.Type
				// afterwards, so the ID and its type never drift apart; each write raises its own
				// change event.
				SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(DataSourceID),
					value,
					(v) => AddOrUpdateComponentProperty(ComponentProperty.DataSourceID, v),
					BindingEventArgs.DataSourceID);
				ComponentDataSourceType dataSourceType =
					ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToComponentDataSourceType(
						value.Type);
				SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.DataSourceType),
					Convert.ToInt64(dataSourceType),
					(v) => AddOrUpdateComponentProperty(ComponentProperty.DataSourceType, v),
					BindingEventArgs.DataSourceType);
			}
		}

		/// <summary>
		///		Data source type that is used for the value column.
		/// </summary>
		public RepositoryItemType ValueDataSourceType
		{
			get => ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType(
				(ComponentDataSourceType) GetComponentPropertyAsLong(ComponentProperty.ValueDataSourceType));
			set
			{
				// Unlike DataSourceType, this type is set on its own and is not taken from
				// ValueDataSourceID, so callers must keep the two consistent.
				ComponentDataSourceType dataSourceType =
					ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToComponentDataSourceType(
						value);
				SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.ValueDataSourceType),
					Convert.ToInt64(dataSourceType),
					(v) => AddOrUpdateComponentProperty(ComponentProperty.ValueDataSourceType, v),
					BindingEventArgs.ValueDataSourceType);
			}
		}

		/// <summary>
		///		ID of the component that is used as DataSource for the value column.
		/// </summary>
		public ItemID ValueDataSourceID
		{
			// The getter reads ValueDataSourceType to rebuild the ItemID, so a stale type gives a
			// wrong ID.
			get => GetComponentPropertyAsItemID(ComponentProperty.ValueDataSourceID, ValueDataSourceType);
			set
			{
				SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(ValueDataSourceID),
					value,
					(v) => AddOrUpdateComponentProperty(ComponentProperty.ValueDataSourceID, v),
					BindingEventArgs.ValueDataSourceID);
			}
		}

		/// <summary>
		///		Determines if the component value is read only.
		/// </summary>
		public bool IsReadOnly
		{
			// IsReadOnly and IsRequired are UI flags and AllowCreate is a permission flag; each
			// flag is set or cleared on its own, leaving the others untouched.
			get => GetComponentFlagValue(ComponentUIFlags.ReadOnly);
			set => SetDataObjectProperty(IsReadOnly,
				value,
				(v) => AddOrUpdateComponentFlag(ComponentUIFlags.ReadOnly, v),
				BindingEventArgs.IsReadOnly);
		}

		/// <summary>
		///		Determines if the component value is required.
		/// </summary>
		public bool IsRequired
		{
			get => GetComponentFlagValue(ComponentUIFlags.Required);
			set => SetDataObjectProperty(IsRequired,
				value,
				(v) => AddOrUpdateComponentFlag(ComponentUIFlags.Required, v),
				BindingEventArgs.IsRequired);
		}

		/// <summary>
		///		Determines if the component allows the creation of new records.
		/// </summary>
		public bool AllowCreate
		{
			get => GetComponentPermissionFlagValue(ComponentPermissionFlags.Create);
			set => SetDataObjectProperty(
				AllowCreate,
				value,
				(v) => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.Create, v),
				BindingEventArgs.AllowCreate);
		}

		/// <summary>
		///     Determines whether the filter columns display as a filter.
		/// </summary>
		public bool DisplayAsFilter
		{
			// DisplayAsFilter, ShowAsDropDown and AutoComplete are separate bits in the
			// ComponentFieldBehaviors flags.
			get => GetComponentBehaviorFlagValue(ComponentFieldBehaviors.DisplayAsFilter);
			set => SetDataObjectProperty(DisplayAsFilter,
				value,
				(v) => AddOrUpdateComponentBehaviorFlagValue<ComponentFieldBehaviors>(ComponentFieldBehaviors.DisplayAsFilter, v),
				BindingEventArgs.DisplayAsFilter);
		}

		/// <summary>
		///     Determines whether the filter columns show as a drop down.
		/// </summary>
		public bool ShowAsDropDown
		{
			get => GetComponentBehaviorFlagValue(ComponentFieldBehaviors.ShowAsDropdown);
			set => SetDataObjectProperty(ShowAsDropDown,
				value,
				(v) => AddOrUpdateComponentBehaviorFlagValue<ComponentFieldBehaviors>(ComponentFieldBehaviors.ShowAsDropdown, v),
				BindingEventArgs.ShowAsDropDown);
		}

		/// <summary>
		///     Determines whether the filter columns have autocomplete.
		/// </summary>
		public bool AutoComplete
		{
			// AutoComplete is stored as the MultifieldAutocomplete behavior flag.
			get => GetComponentBehaviorFlagValue(ComponentFieldBehaviors.MultifieldAutocomplete);
			set => SetDataObjectProperty(AutoComplete,
				value,
				(v) => AddOrUpdateComponentBehaviorFlagValue<ComponentFieldBehaviors>(ComponentFieldBehaviors.MultifieldAutocomplete, v),
				BindingEventArgs.AutoComplete);
		}
		#endregion Public properties (c)

		#region Public methods (4)

		/// <summary>
		///     Creates a filterColumn component and adds it to the provided dataPresenter.
		/// </summary>
		/// <param name="parentCollection"></param>
		/// <param name="filterColumnSettings"></param>
		/// <param name="cancellation">Cancellation token for the request.</param>
		public static async Task<WVFilterColumnComponent> CreateColumnAsync(WVFilterColumnCollectionComponent parentCollection,
			IConfigDataPresenterFilterColumnComponent filterColumnSettings, CancellationToken cancellation = default)
		{
			// The new column is parented to the collection but rooted at the collection's root
			// component and gets a fresh Guid each time.
			WVFilterColumnComponent wvFilterColumn = await CreateBaseComponentAsync<WVFilterColumnComponent>(parentCollection.Repository,
				parentCollection,
				parentCollection.RootComponentID,
				ComponentType,
				DefaultName,
				Guid.NewGuid(),
				cancellation: cancellation).ConfigureAwait(false);
			// Properties are applied only after the base component exists, because the setters
			// write into its stored data.
			wvFilterColumn.SetProperties(filterColumnSettings);
			return wvFilterColumn;
		}
		#endregion Public methods
		
		#region ComponentPropertyOperations
		/// <summary>
		/// Returning true for every property means no property dependency is checked for filter
		/// columns.
		/// </summary>
		protected override Task<bool> IgnorePropertyDependencyAsync(
			ComponentProperty property, CancellationToken cancellation = default)
		{
			return Task.FromResult(true);
		}
		#endregion // ComponentPropertyOperations

		#region Internal/Private methods

		/// <inheritdoc cref="WVComponentBase.GetStyleName2StyleDisplayer"/>
		protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
		{
			return new SortedDictionary<string, WVStyleDisplayer>();
		}

		#endregion //Internal/Private methods

		/// <summary>
		///     Sets the filter column properties of the component based on the given configuration
		/// </summary>
		/// <param name="configColumn">Configuration containing the settings for the configuration.</param>
		internal void SetProperties(IConfigDataPresenterFilterColumnComponent configColumn)
		{
			DataAddress = configColumn.DataAddress;
			// DataSourceID must be set before ValueDataSourceType and ValueDataSourceID; its
			// setter also overwrites the stored DataSourceType, so the settings' DataSourceType is
			// never copied on its own.
			DataSourceID = configColumn.DataSourceID;
			ValueDataSourceType = configColumn.ValueDataSourceType;
			ValueDataSourceID = configColumn.ValueDataSourceID;
			IsReadOnly = configColumn.IsReadOnly;
			IsRequired = configColumn.IsRequired;
			AllowCreate = configColumn.AllowCreate;
			DisplayAsFilter = configColumn.DisplayAsFilter;
			ShowAsDropDown = configColumn.ShowAsDropDown;
			// IsMultiFieldAutoComplete from the settings is not applied here; only AutoComplete is
			// used.
			AutoComplete = configColumn.AutoComplete;
		}
	}
}
