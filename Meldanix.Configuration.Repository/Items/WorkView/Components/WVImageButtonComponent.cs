using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.WorkView;
using Meldanix.Common.Core.Repository;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System.Threading.Tasks;
using System.Threading;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
	/// <summary>
	/// Represents the two configuration repository item types,
	/// <see cref="RepositoryItemType.WVImageButtonComponent"/> objects and 
	/// <see cref="RepositoryItemType.WVImageButtonRecordListComponent"/> objects
	/// which define image buttons.
	/// </summary>
	public class WVImageButtonComponent : WVButtonComponent, IConfigImageButtonComponent
	{
		/// <summary>
		/// The component type of the component that this class represents.
		/// </summary>
		public const ComponentType TopLevelComponentType = ComponentType.ImageButton;
		/// <summary>
		/// The default name of this component
		/// </summary>
		public static readonly string DefaultName = Strings.GetString("STR_WV_ACTION_BUTTON_COMPONENT");


		#region Constructors
		/// <summary>
		/// Initializes a new instance of the object.
		/// <para>
		/// This constructor is called by child repository items and this class will automatically
		/// enforce item type restrictions.
		/// </para>
		/// </summary>
		/// <param name="repository">An already initialized repository instance.</param>
		/// <param name="itemType">The type of item this object represents.</param>
		/// <param name="itemData">A <see cref="RepositoryItemData"/> object for a given repository item.</param>
		public WVImageButtonComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
		{
		}
		#endregion

		#region Button Specific Repository Properties
		/// <summary>Button label.</summary>
		[ComponentProperty("label")]
		public string Label
		{
			get
			{
				return GetComponentPropertyAsString(ComponentProperty.Label);
			}
			set
			{
				SetDataObjectProperty(Label, value, StringComparison.CurrentCulture, v =>
					{
						AddOrUpdateComponentProperty(ComponentProperty.Label, v);
					}, BindingEventArgs.Label);
			}
		}

		/// <summary>
		/// The repository item type that the button will either activate or search for results in.
		/// </summary>
		/// <remarks>
		/// Restricted to a component in the case of <see cref="WVImageButtonComponent"/> and
		/// to list component in the case of <see cref="WVImageButtonComponent"/>. Defaults to some component
		/// in the case of WVButtonComponent and to list component in the case of
		/// WVButtonRecordListComponent.
		/// </remarks>
		public RepositoryItemType DataSourceType
		{
			get
			{
				// The value is stored as a long holding a ComponentDataSourceType and is converted
				// to a repository item type on read.
				ComponentDataSourceType componentDataSourceType =
					(ComponentDataSourceType)GetComponentPropertyAsLong(ComponentProperty.DataSourceType);
				return ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType(componentDataSourceType);
			}
			set
			{
				// The value is converted to the data source type and then to Int64 before
				// comparison, so assigning an equal type does not mark the item modified.
				ComponentDataSourceType componentDataSourceType = ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToComponentDataSourceType(value);
				SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.DataSourceType), Convert.ToInt64(componentDataSourceType), v =>
					{
						AddOrUpdateComponentProperty(ComponentProperty.DataSourceType, v);
					}, BindingEventArgs.DataSourceType);
			}
		}

		/// <summary>
		/// The ItemID associated with the data source that this button searches with or accesses.
		/// <remarks>
		/// Restricted to a component in the case of <see cref="WVImageButtonComponent"/> and
		/// to list component in the case of <see cref="WVImageButtonComponent"/>.
		/// </remarks>
		/// </summary>
		public ItemID DataSourceID
		{
			get
			{
				// The stored ID is interpreted using the stored DataSourceType, so the two values
				// must stay consistent; the DataSourceID setter maintains this.
				return GetComponentPropertyAsItemID(ComponentProperty.DataSourceID, DataSourceType);
			}
			set
			{
				// The type update runs only when the ID actually changed, so assigning the same ID
				// leaves DataSourceType untouched.
				if (SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(DataSourceID), value, v =>
				{
					AddOrUpdateComponentProperty(ComponentProperty.DataSourceID, v);
				}, BindingEventArgs.DataSourceID))
				{
					// After a changed DataSourceID, DataSourceType is kept in step. A real ID sets
					// the type to that ID's own type, and ItemID.None resets it to Unknown.
					if (value != ItemID.None)
					{
						DataSourceType = value.Type;
					}
					else
					{
						DataSourceType = RepositoryItemType.Unknown;
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Creates a new <see cref="WVImageButtonComponent"/> object using the passed parameters.
		/// </summary>
		/// <param name="repository">An already initialized repository instance.</param>
		/// <param name="parentComponent">The parent component the new component will reside in.</param>
		/// <param name="primaryComponentID">The root non-subordinate top-level component that this component will reside in.</param>
		/// <param name="componentGuid">The GUID of the non-subordinate top-level component that this component will reside in.</param>
		/// <param name="settings">The configurations to use for the newly created component</param>
		/// <param name="cancellation">Optional cancellation token.</param>
		/// <exception cref="ArgumentNullException">Thrown if any argument is null.</exception>
		public static async Task<WVImageButtonComponent> CreateAsync(Repository repository,
			WVComponentBase parentComponent,
			ItemID primaryComponentID,
			Guid componentGuid,
			ImageButtonCreationSettings settings,
			CancellationToken cancellation = default)
		{
			// The label also serves as the new component's name.
			var imageButtonComponent = await CreateBaseComponentAsync<WVImageButtonComponent>(repository,
				parentComponent,
				primaryComponentID,
				TopLevelComponentType,
				settings.Label,
				componentGuid);

			// Both a null ID and ItemID.None are skipped, which leaves the new button with no data
			// source and an unset type.
			if (settings.DataSourceID != (ItemID)null
				&& settings.DataSourceID != ItemID.None)
			{
				imageButtonComponent.DataSourceID = settings.DataSourceID;
			}

			// copy button specific properties
			imageButtonComponent.Label = settings.Label;
			// Help text is copied after the data source, so it is set whatever happens with the
			// data source check.
			imageButtonComponent.HelpText = settings.HelpText;

			return imageButtonComponent;
		}

		/// <summary>
		/// Gets the Style Display Controls for use in the Developer Console.
		/// </summary>
		/// <returns></returns>
		protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
		{
			// An empty set means image buttons offer no editable styles in the developer console.
			return new SortedDictionary<string, WVStyleDisplayer>();
		}

		/// <summary>
		/// Creation settings for an image button component.
		/// </summary>
		public class ImageButtonCreationSettings : IComponentCreator
		{
			/// <summary>
			/// The component type that will be the basis of the new view or action component. Only<see cref="RepositoryItemType.WVImageButtonRecordListComponent"/>.
			/// </summary>
			public static readonly ComponentType TopLevelComponent = ComponentType.ImageButton;

			/// <summary>
			/// The label that will be displayed on the view for the new button component.
			/// </summary>
			public string Label { get; set; }

			/// <summary>
			/// The tool tip text when the user hovers over the button component.
			/// </summary>
			public string HelpText { get; set; }

			private readonly ItemID _dataSourceID;
			/// <summary>
			/// The data source ItemID
			/// </summary>
			public ItemID DataSourceID => _dataSourceID;

			private ImageButtonCreationSettings()
			{
				// A new settings object starts with the component's default name as its label, and
				// with no data source.
				Label = DefaultName;
			}

			private ImageButtonCreationSettings(ItemID dataSourceItemID) : this()
			{
				_dataSourceID = dataSourceItemID;
			}

			/// <summary>
			/// Generates settings that can be used to create a new <see cref="WVImageButtonComponent"/>.
			/// </summary>
			/// <returns>An <see cref="ImageButtonCreationSettings"/> object that can be used to create a new image button.</returns>
			public static Task<ImageButtonCreationSettings> GetDefaultCreationSettingsAsync()
			{
				return Task.FromResult(new ImageButtonCreationSettings());
			}

			/// <summary>
			/// For the <see cref="WVImageButtonComponent"/> variant of this component type.
			/// Generates settings that can be used to create a new <see cref="WVImageButtonComponent"/>.
			/// </summary>
			/// <param name="dataSourceItem">The component or list component the new image button will use as a data source.</param>
			/// <param name="label">The label of the button component.</param>
			/// <param name="helpText">The tool tip text when the user hovers over the button component.</param>
			/// <returns>An <see cref="ImageButtonCreationSettings"/> object that can be used to create a new image button.</returns>
			public static async Task<ImageButtonCreationSettings> GetDefaultCreationSettingsAsync(RepositoryItem dataSourceItem, string label, string helpText)
			{
				// This throws on a null item before its ID is read.
				Guard.VerifyArgumentNotNull(dataSourceItem);
				return new ImageButtonCreationSettings(dataSourceItem.ID)
				{
					Label = label,
					HelpText = helpText
				};
			}

			/// <summary>
			/// Creates a new <see cref="WVImageButtonComponent"/> component using the values in this settings object  
			/// </summary>
			/// <param name="repository">An already initialized repository instance.</param>
			/// <param name="parentComponent">The parent component the new component will reside in.</param>
			/// <param name="primaryComponentID">The root non-subordinate top-level component that this component will reside in.</param>
			/// <param name="componentGuid">The GUID of the non-subordinate top-level component that this component will reside in.</param>
			/// <param name="cancellation">Optional cancellation token.</param>
			/// <returns>The newly created <see cref="WVImageButtonComponent"/>.</returns>
			public Task<WVImageButtonComponent> CreateImageButtonComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation = default)
			{
				return WVImageButtonComponent.CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
			}
			async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository,
				WVComponentBase parentComponent,
				ItemID primaryComponentID,
				Guid componentGuid,
				CancellationToken cancellation)
			{
				// This explicit interface member lets generic creation code build an image button
				// without knowing the concrete settings type.
				return await CreateImageButtonComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation).ConfigureAwait(false);
			}
		}

		#region Binding Support

		/// <summary>
		/// Provides strongly typed access to property events often used in data binding.
		/// </summary>
		public new class BindingEventArgs : WVComponentBase.BindingEventArgs
		{
			/// <summary>
			/// Creates a new instance of the <see cref="BindingEventArgs"/> class.
			/// </summary>
			public BindingEventArgs() : base() { }

			/// <summary>
			/// Event argument identifying the <see cref="WVImageButtonComponent.Label"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs Label = PropertyHelper.CreateEventArg<WVImageButtonComponent, string>(o => o.Label);

			/// <summary>
			/// Event argument identifying the <see cref="WVImageButtonComponent.DataSourceType"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs DataSourceType = PropertyHelper.CreateEventArg<WVImageButtonComponent, RepositoryItemType>(o => o.DataSourceType);

			/// <summary>
			/// Event argument identifying the <see cref="WVImageButtonComponent.DataSourceID"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs DataSourceID = PropertyHelper.CreateEventArg<WVImageButtonComponent, ItemID>(o => o.DataSourceID);
		}
		#endregion
	}
}
