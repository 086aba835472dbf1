using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.WorkView;
using Meldanix.WorkView.Internal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
	/// <summary>
	/// WVAttributeComponent class that represents Work View Attribute field (non designable).
	/// </summary>
	public class WVAttributeComponent : WVComponentBase, IConfigFieldComponent, IDataAddress, IScriptEventSource, ICSSClass, IDesignStyleable
	{
		#region Declarations
		/// <summary>
		/// Top level component type for this class.
		/// </summary>
		public const Meldanix.WorkView.ComponentType TopLevelComponentType = Meldanix.WorkView.ComponentType.Field;

		/// <summary>
		/// The binding event arguments
		/// </summary>
		public new class BindingEventArgs : WVComponentBase.BindingEventArgs
		{
			/// <summary>
			/// Shows the label property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs ShowLabel = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.ShowLabel);

			/// <summary>
			/// Is multiline property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs IsMultiline = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.IsMultiline);

			/// <summary>
			/// Allow resize property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs AllowResize = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.AllowResize);

			/// <summary>
			/// Read only property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs IsReadOnly = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.IsReadOnly);

			/// <summary>
			/// Is required property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs IsRequired = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.IsRequired);

			/// <summary>
			/// Show Empty Field Hint text property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs ShowPlaceholder = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.ShowPlaceholder);

			/// <summary>
			/// Show hint text property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs PlaceholderText = PropertyHelper.CreateEventArg <WVAttributeComponent, string>(o => o.PlaceholderText);

			/// <summary>
			/// Tab Index property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs TabIndex = PropertyHelper.CreateEventArg <WVAttributeComponent, long>(o => o.TabIndex);

			/// <summary>
			/// Data Address property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs DataAddress = PropertyHelper.CreateEventArg <WVAttributeComponent, string>(o => o.DataAddress);

			/// <summary>
			/// Can create from lookup property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs CanCreateFromLookup = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.CanCreateFromLookup);

			/// <summary>
			/// Show display in new window property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs ShowDisplayInNewWindowButton = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.ShowDisplayInNewWindowButton);

			/// <summary>
			/// Data Source type property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs DataSourceType = PropertyHelper.CreateEventArg <WVAttributeComponent, Meldanix.Common.Core.Repository.RepositoryItemType>(o => o.DataSourceType);

			/// <summary>
			/// Data Source ID property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs DataSourceID = PropertyHelper.CreateEventArg <WVAttributeComponent, ItemID>(o => o.DataSourceID);

			/// <summary>
			/// Value Data Source type property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs ValueDataSourceType = PropertyHelper.CreateEventArg <WVAttributeComponent, Meldanix.Common.Core.Repository.RepositoryItemType>(o => o.ValueDataSourceType);

			/// <summary>
			/// Value Data Soruce ID property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs ValueDataSourceID = PropertyHelper.CreateEventArg <WVAttributeComponent, ItemID>(o => o.ValueDataSourceID);

			/// <summary>
			/// Allow Attach property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs AllowAttach = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.AllowAttach);

			/// <summary>
			/// Allow Import property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs AllowImport = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.AllowImport);

			/// <summary>
			/// Auto Display property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs AutoDisplay = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.AutoDisplay);

			/// <summary>
			/// Label property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs Label = PropertyHelper.CreateEventArg <WVAttributeComponent, string>(o => o.Label);

			/// <summary>
			/// CSS Class property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg <WVAttributeComponent, string>(o => o.CSSClass);

			/// <summary>
			/// Show only configured dataset values property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs ShowOnlyConfiguredDataSetValues = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.ShowOnlyConfiguredDataSetValues);

			/// <summary>
			/// None option visible property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs NoneOptionVisible = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.NoneOptionVisible);

			/// <summary>
			/// Other items allowed property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs OtherItemsAllowed = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.OtherItemsAllowed);

			/// <summary>
			/// Is multi attribute auto complete property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs IsMultiAttributeAutoComplete = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.IsMultiAttributeAutoComplete);

			/// <summary>
			/// Display as filter property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs DisplayAsFilter = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.DisplayAsFilter);

			/// <summary>
			/// Show as drop down property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs ShowAsDropDown = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.ShowAsDropDown);

			/// <summary>
			/// Is auto complete property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs IsAutoComplete = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.IsAutoComplete);

			/// <summary>
			/// Show embedded viewer property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs ShowEmbeddedViewer = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.ShowEmbeddedViewer);

			/// <summary>
			/// Allow display in new window property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs AllowDisplayInNewWindow = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.AllowDisplayInNewWindow);

			/// <summary>
			/// Display as radio buttons property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs DisplayAsRadioButtons = PropertyHelper.CreateEventArg <WVAttributeComponent, bool>(o => o.DisplayAsRadioButtons);

			/// <summary>
			/// Data Set ID property changed event argument
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs DataSetID = PropertyHelper.CreateEventArg <WVAttributeComponent, string>(o => o.DataSetID);
		}
		#endregion Declarations

		#region Constructor

		/// <summary>
		/// Constructor for WVAttribute, creates an item from the provided
		/// parameters.
		/// </summary>
		/// <param name="repository">The repository this item belongs to.</param>
		/// <param name="itemType">The type of item.</param>
		/// <param name="itemData">The XML data containing the definition.</param>
		public WVAttributeComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData)
		{
		}

		#endregion Constructor
		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether or not to allow attaching a document handle.
		/// </summary>
		/// <value><c>true</c> if [allow attach]; otherwise, <c>false</c>.</value>
		[ComponentProperty("allow-attach", true)]
		public bool AllowAttach
		{
			// Attach is stored as a permission flag, not a UI flag. Validation ties it to the
			// value data source and to read-only.
			get { return GetComponentPermissionFlagValue(ComponentPermissionFlags.CanAttach); }
			set
			{
				SetDataObjectProperty(AllowAttach, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.CanAttach, v), BindingEventArgs.AllowAttach);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not to automatically display the attached file
		/// in the embedded viewer.
		/// </summary>
		/// <value><c>true</c> if [auto display]; otherwise, <c>false</c>.</value>
		public bool AutoDisplay
		{
			get { return GetComponentFlagValue(ComponentUIFlags.AutoDisplay); }
			set
			{
				SetDataObjectProperty(AutoDisplay, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.AutoDisplay, v), BindingEventArgs.AutoDisplay);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not to allow a File importer to be shown.
		/// </summary>
		/// <value><c>true</c> if [allow file import]; otherwise, <c>false</c>.</value>
		[ComponentProperty("allow-create", true)]
		public bool AllowImport
		{
			get { return GetComponentPermissionFlagValue(ComponentPermissionFlags.CanImport); }
			set
			{
				SetDataObjectProperty(AllowImport, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.CanImport, v), BindingEventArgs.AllowImport);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not to show the embedded viewer on the client
		/// for the associated document handle.
		/// </summary>
		[ComponentProperty("show-embedded-viewer", true)]
		public bool ShowEmbeddedViewer
		{
			get { return GetComponentBehaviorFlagValue(ComponentFieldBehaviors.IsDocHandleEmbedded); }
			set
			{
				SetDataObjectProperty(ShowEmbeddedViewer,
									  value,
									  v =>
									  AddOrUpdateComponentBehaviorFlagValue(ComponentFieldBehaviors.IsDocHandleEmbedded, v),
									  BindingEventArgs.ShowEmbeddedViewer);
			}
		}

		/// <summary>
		/// Gets or sets the width of the field.
		/// </summary>
		public string Width
		{
			get { return GetStyleValue("width"); }
			// Width, height and text alignment are written straight into the style set and raise
			// no binding event of their own.
			set { AddOrUpdateStyleBase("width", value, true); }
		}

		/// <summary>
		/// Gets or sets the height of the field.
		/// </summary>
		public string Height
		{
			get { return GetStyleValue("height"); }
			set { AddOrUpdateStyleBase("height", value, true); }
		}

		/// <summary>
		/// Gets or sets the text alignment of the field.
		/// </summary>
		public string TextAlignment
		{
			get { return GetStyleValue("text-align"); }
			set { AddOrUpdateStyleBase("text-align", value, true); }
		}

		/// <summary>
		/// Gets or sets the field label.
		/// </summary>
		[ComponentProperty("label")]
		public string Label
		{
			get { return GetComponentPropertyAsString(ComponentProperty.Label); }
			set
			{
				// Label changes are detected with current-culture, case-sensitive comparison.
				SetDataObjectProperty(Label, value, StringComparison.CurrentCulture,
									  v => AddOrUpdateComponentProperty(ComponentProperty.Label, v), BindingEventArgs.Label);
			}
		}

		/// <summary>
		/// Gets or sets whether the field label is visible.
		/// </summary>
		[ComponentProperty("show-label", true)]
		public bool ShowLabel
		{
			get { return GetComponentFlagValue(ComponentUIFlags.ShowLabel); }
			set
			{
				SetDataObjectProperty(ShowLabel, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.ShowLabel, v), BindingEventArgs.ShowLabel);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not the field should be displayed over multiple lines.
		/// </summary>
		public bool IsMultiline
		{
			get { return GetComponentFlagValue(ComponentUIFlags.IsMultiline); }
			set
			{
				SetDataObjectProperty(IsMultiline, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.IsMultiline, v), BindingEventArgs.IsMultiline);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not to allow the field to be resized at runtime.
		/// </summary>
		public bool AllowResize
		{
			get { return GetComponentPermissionFlagValue(ComponentPermissionFlags.CanResize); }
			set
			{
				SetDataObjectProperty(AllowResize, value, v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.CanResize, v), BindingEventArgs.AllowResize);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not the field is read-only
		/// </summary>
		[ComponentProperty("readonly", true)]
		public bool IsReadOnly
		{
			get { return GetComponentFlagValue(ComponentUIFlags.IsReadOnly); }
			// The setter is private so that outside code changes read-only through
			// SetReadOnlyAsync, which also adjusts the lookup flags.
			private set
			{
				SetDataObjectProperty(IsReadOnly, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.IsReadOnly, v), BindingEventArgs.IsReadOnly);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not the field is required.
		/// </summary>
		[ComponentProperty("required", true)]
		public bool IsRequired
		{
			get { return GetComponentFlagValue(ComponentUIFlags.IsRequired); }
			set
			{
				SetDataObjectProperty(IsRequired, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.IsRequired, v), BindingEventArgs.IsRequired);
			}
		}

		/// <summary>
		/// Gets or sets whether or not to show the placeholder text.
		/// </summary>
		[ComponentProperty("show-placeholder", true)]
		public bool ShowPlaceholder
		{
			get { return GetComponentFlagValue(ComponentUIFlags.ShowPlaceholder); }
			set
			{
				SetDataObjectProperty(ShowPlaceholder, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.ShowPlaceholder, v), BindingEventArgs.ShowPlaceholder);
			}
		}

		/// <summary>
		/// Gets or sets the placeholder text.
		/// </summary>
		[ComponentProperty("placeholder")]
		public string PlaceholderText
		{
			get { return GetComponentPropertyAsString(ComponentProperty.PlaceholderText); }
			set
			{
				SetDataObjectProperty(PlaceholderText, value, StringComparison.CurrentCulture,
					v => AddOrUpdateComponentProperty(ComponentProperty.PlaceholderText, v), BindingEventArgs.PlaceholderText);
			}
		}

		/// <summary>
		/// Gets or sets the tab index of this component.
		/// </summary>
		public long TabIndex
		{
			get { return GetComponentPropertyAsLong(ComponentProperty.TabIndex); }
			set
			{
				SetDataObjectProperty(TabIndex, value, v => AddOrUpdateComponentProperty(ComponentProperty.TabIndex, v), BindingEventArgs.TabIndex);
			}
		}

		/// <summary>
		/// Gets the data address of this component.
		/// </summary>
		public string DataAddress
		{
			get { return GetComponentPropertyAsString(ComponentProperty.Address); }
			private set
			{
				// The address is compared case-insensitively, so a change in case alone does not
				// raise a property change.
				SetDataObjectProperty(DataAddress, value, StringComparison.InvariantCultureIgnoreCase,
									  v => AddOrUpdateComponentProperty(ComponentProperty.Address, v), BindingEventArgs.DataAddress);
			}
		}

		/// <summary>
		/// Gets or sets whether we can create an item from the lookup.
		/// </summary>
		public bool CanCreateFromLookup
		{
			get { return GetComponentPermissionFlagValue(ComponentPermissionFlags.CanImport); }
			set
			{
				SetDataObjectProperty(CanCreateFromLookup, value,
									  v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.CanImport, v), BindingEventArgs.CanCreateFromLookup);
			}
		}

		/// <summary>
		/// Gets or sets whether we show the "new window" button.
		/// </summary>
		[ComponentProperty("allow-new-window", true)]
		public bool ShowDisplayInNewWindowButton
		{
			get { return GetComponentFlagValue(ComponentUIFlags.ShowNewWindow); }
			set
			{
				/* If we are showing the "new window" button, force "allow new window" to be true.
				 */
				if (SetDataObjectProperty(ShowDisplayInNewWindowButton, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.ShowNewWindow, v), BindingEventArgs.ShowDisplayInNewWindowButton))
				{
					// Showing the button requires the pop-out permission, so turning the button on
					// also turns the permission on. Turning the button off leaves the permission
					// as it is.
					if (value)
					{
						AllowDisplayInNewWindow = true;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether we can display this field in its own standalone window.
		/// </summary>
		public bool AllowDisplayInNewWindow
		{
			get { return GetComponentPermissionFlagValue(ComponentPermissionFlags.CanPopOut); }
			set
			{
				/* If we are disallowing this, hide the button as well.
				 */
				if (SetDataObjectProperty(AllowDisplayInNewWindow, value,
										  v => AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.CanPopOut, v),
										  BindingEventArgs.AllowDisplayInNewWindow))
				{
					// Removing the pop-out permission also hides its button. Granting the
					// permission does not show the button.
					if (!value)
					{
						ShowDisplayInNewWindowButton = false;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether we limit the possible values to the current dataset.
		/// </summary>
		public bool ShowOnlyConfiguredDataSetValues
		{
			get { return GetComponentFlagValue(ComponentUIFlags.ShowConfiguredDatasetValuesOnly); }
			set
			{
				SetDataObjectProperty(ShowOnlyConfiguredDataSetValues, value,
									  v => AddOrUpdateComponentFlag(ComponentUIFlags.ShowConfiguredDatasetValuesOnly, v), BindingEventArgs.ShowOnlyConfiguredDataSetValues);
			}
		}

		/// <summary>
		/// Gets or sets whether the None option shows up at all.
		/// </summary>
		public bool NoneOptionVisible
		{
			get { return GetComponentFlagValue(ComponentUIFlags.ShowNoneOption); }
			set
			{
				SetDataObjectProperty(NoneOptionVisible, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.ShowNoneOption, v),
									  BindingEventArgs.NoneOptionVisible);
			}
		}

		/// <summary>
		/// Gets or sets whether other items are allowed or if this is strictly a selection from the provided collection.
		/// </summary>
		public bool OtherItemsAllowed
		{
			get { return GetComponentFlagValue(ComponentUIFlags.ShowOtherOption); }
			set { SetDataObjectProperty(OtherItemsAllowed, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.ShowOtherOption, v), BindingEventArgs.OtherItemsAllowed); }
		}

		/// <summary>
		/// Gets or sets whether to show the configured data set as a filter.
		/// </summary>
		[ComponentProperty("display-filter", true)]
		public bool DisplayAsFilter
		{
			get { return GetComponentBehaviorFlagValue(ComponentFieldBehaviors.ShowFilterDropdown); }
			set
			{
				if (SetDataObjectProperty(DisplayAsFilter, value,
										  v =>
										  AddOrUpdateComponentBehaviorFlagValue(ComponentFieldBehaviors.ShowFilterDropdown,
																				v), BindingEventArgs.DisplayAsFilter))
				{
					// While the field is editable, filter and drop-down are kept opposite each
					// other. The reverse call lands on an unchanged value in ShowAsDropDown, so
					// its own cascade does not fire again.
					if (!IsReadOnly)
					{
						// When the field is read-only, this coupling is skipped, so both flags can
						// be false at the same time. SetReadOnlyAsync relies on this.
						ShowAsDropDown = !value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to show the configured data set as a drop-down or a list of buttons.
		/// </summary>
		[ComponentProperty("display-dropdown", true)]
		public bool ShowAsDropDown
		{
			get { return GetComponentBehaviorFlagValue(ComponentFieldBehaviors.ShowDropdown); }
			set
			{
				if (SetDataObjectProperty(ShowAsDropDown, value,
										  v =>
										  AddOrUpdateComponentBehaviorFlagValue(ComponentFieldBehaviors.ShowDropdown, v),
										  BindingEventArgs.ShowAsDropDown))
				{
					// This mirrors DisplayAsFilter: while the field is editable, a drop-down and a
					// filter are exclusive, and read-only leaves both untouched.
					if (!IsReadOnly)
					{
						DisplayAsFilter = !value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to show the configured data set as a list of buttons.
		/// </summary>
		[ComponentProperty("display-radio-button", true)]
		public bool DisplayAsRadioButtons
		{
			get { return GetComponentBehaviorFlagValue(ComponentFieldBehaviors.ShowRadioButton); }
			set
			{
				if (SetDataObjectProperty(DisplayAsRadioButtons, value, v => AddOrUpdateComponentBehaviorFlagValue(ComponentFieldBehaviors.ShowRadioButton, v), BindingEventArgs.DisplayAsRadioButtons))
				{
					// Radio buttons show a fixed set of choices. Turning them on forbids free
					// entry, drops the required flag and limits the values to the configured
					// dataset. Turning them off restores none of these.
					if (value)
					{
						OtherItemsAllowed = false;
						IsRequired = false;
						ShowOnlyConfiguredDataSetValues = true;
					}
				}
			}
		}

		/// <summary>
		/// Gets the ID or name of the dataset that is being used for the values.
		/// </summary>
		[ComponentProperty("data-set-id")]
		public string DataSetID
		{
			// This comes from the value data source ID, whatever its type. For a File field using
			// a lookup filter, it is the filter's database ID rather than a dataset's.
			get { return ValueDataSourceID.DatabaseID.ToString(); }
		}

		/// <summary>
		/// Gets the ID or name of the component.
		/// </summary>
		[ComponentProperty("component-id")]
		public string ComponentID
		{
			// This is taken from the root component, not from this field.
			get { return RootComponentID.DatabaseID.ToString(); }
		}

		/// <summary>
		/// Gets the localized text of the None option.
		/// </summary>
		[ComponentProperty("allow-none-value")]
		public string AllowNoneValue
		{
			get { return Strings.GetString("STR_RC_NONE"); }
		}

		/// <summary>
		/// Gets <see langword="true"/> if <see cref="NoneOptionVisible"/> returns true, and <see langword="false"/> otherwise.
		/// This is for backwards-compatibility.
		/// </summary>
		[ComponentProperty("allow-none", true)]
		public bool AllowNone
		{
			// This only mirrors NoneOptionVisible and cannot be set on its own.
			get { return NoneOptionVisible; }
		}

		/// <summary>
		/// Gets or sets whether or not the values should be Auto-completed.
		/// </summary>
		public bool IsAutoComplete
		{
			get { return GetComponentBehaviorFlagValue(ComponentFieldBehaviors.AttributeValuesAreAutoCompleted); }
			set { SetDataObjectProperty(IsAutoComplete, value, v => AddOrUpdateComponentBehaviorFlagValue(ComponentFieldBehaviors.AttributeValuesAreAutoCompleted, v), BindingEventArgs.IsAutoComplete); }
		}

		/// <summary>
		/// Gets or sets whether or not the attribute values are only values that are valid for the current document type selected by the user.
		/// </summary>
		public bool IsMultiAttributeAutoComplete
		{
			get { return GetComponentFlagValue(ComponentUIFlags.IsDocTypeFilteredBasedOnAttribute); }
			set { SetDataObjectProperty(IsMultiAttributeAutoComplete, value, v => AddOrUpdateComponentFlag(ComponentUIFlags.IsDocTypeFilteredBasedOnAttribute, v), BindingEventArgs.IsMultiAttributeAutoComplete); }
		}

		/// <summary>
		/// Gets or sets the source type of the data source.
		/// </summary>
		public Meldanix.Common.Core.Repository.RepositoryItemType DataSourceType
		{
			// The stored value is a ComponentDataSourceType code kept as a long. It is converted
			// to a repository item type on every read.
			get { return ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType((ComponentDataSourceType)GetComponentPropertyAsLong(ComponentProperty.DataSource)); }
			private set
			{
				// The enum is converted to the stored code first, so the change test compares
				// stored longs rather than enum values.
				ComponentDataSourceType type = ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToComponentDataSourceType(value);
				SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.DataSource),
									  System.Convert.ToInt64(type), v => AddOrUpdateComponentProperty(ComponentProperty.DataSource, v), BindingEventArgs.DataSourceType);
			}
		}

		/// <summary>
		/// Gets or sets the item data source ID.
		/// </summary>
		public ItemID DataSourceID
		{
			// How the stored ID is read depends on DataSourceType, so the type should be set
			// before the ID. CreateAsync does this.
			get { return GetComponentPropertyAsItemID(ComponentProperty.DataSourceID, DataSourceType); }
			set
			{
				// The current ID is compared in its Int64 stored form against the new value.
				SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(DataSourceID),
									  value, v => AddOrUpdateComponentProperty(ComponentProperty.DataSourceID, v), BindingEventArgs.DataSourceID);
			}
		}

		/// <summary>
		/// Gets or sets the value data source item type.
		/// </summary>
		public Meldanix.Common.Core.Repository.RepositoryItemType ValueDataSourceType
		{
			get { return ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType((ComponentDataSourceType)GetComponentPropertyAsLong(ComponentProperty.ValueDataSource)); }
			set
			{
				// This uses the same code conversion as DataSourceType, but stores it under
				// ValueDataSource.
				ComponentDataSourceType type = ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToComponentDataSourceType(value);
				SetDataObjectProperty(GetComponentPropertyAsLong(ComponentProperty.ValueDataSource),
									  System.Convert.ToInt64(type), v => AddOrUpdateComponentProperty(ComponentProperty.ValueDataSource, v), BindingEventArgs.ValueDataSourceType);
			}
		}

		/// <summary>
		/// Gets or sets the value data source ID.
		/// </summary>
		public ItemID ValueDataSourceID
		{
			// How the ID is read depends on ValueDataSourceType. Set the type first, as
			// CreateAsync does.
			get { return GetComponentPropertyAsItemID(ComponentProperty.ValueDataSourceID, ValueDataSourceType); }
			set
			{
				SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(ValueDataSourceID),
									  value, v => AddOrUpdateComponentProperty(ComponentProperty.ValueDataSourceID, v), BindingEventArgs.ValueDataSourceID);
			}
		}

		/// <summary>
		/// Gets or sets component's CSSClass.
		/// </summary>
		[ComponentProperty("class")]
		public string CSSClass
		{
			get { return GetComponentPropertyAsString(ComponentProperty.CSSClass); }
			set
			{
				// OnCSSClassChanged is raised only when the stored class actually changed.
				if (SetDataObjectProperty(CSSClass, value, StringComparison.CurrentCulture,
					v => AddOrUpdateComponentProperty(ComponentProperty.CSSClass, v), BindingEventArgs.CSSClass))
				{
					OnCSSClassChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		public string BackgroundColor
		{
			get { return GetStyleValueBase("background-color"); }
			set { AddOrUpdateStyleBase("background-color", value, true); }
		}

		/// <summary>
		/// Gets the repository item that is the source of the script events.
		/// </summary>
		RepositoryItem IScriptEventSource.Item
		{
			get { return this; }
		}

		#endregion

		#region Factory Methods
		/// <summary>
		/// Creates a new Attribute Component
		/// </summary>
		/// <param name="repository">Repository that the groups will be added to</param>
		/// <param name="parentComponent">Text Label Component that will contain this group</param>
		/// <param name="primaryComponentID">Primary Component that can contain this component</param>
		/// <param name="componentGuid">The component's GUID.</param>
		/// <param name="settings">The settings.</param>
		/// <param name="cancellation">Cancellation Token.</param>
		/// <returns>
		/// WVAttributeComponent created
		/// </returns>
		public static async Task<WVAttributeComponent> CreateAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, System.Guid componentGuid, AttributeCreationSettings settings, CancellationToken cancellation = default(CancellationToken))
		{
			// The base component is named after the last attribute in the chain, while the dataset
			// and data-type checks further down read the first attribute. For a single-attribute
			// address both are the same item.
			WVAttributeComponent newComponent = await CreateBaseComponentAsync<WVAttributeComponent>(repository, parentComponent, primaryComponentID,
				TopLevelComponentType, settings.LastAttribute.Name, componentGuid, settings.StyleName2Values, cancellation: cancellation);

			if (!string.IsNullOrEmpty(settings.CSSClass))
			{
				// An empty or null CSS class leaves the component's default untouched.
				newComponent.CSSClass = settings.CSSClass;
			}
			newComponent.DataSourceType  = RepositoryItemType.Attribute;
			newComponent.DataSourceID = settings.LastAttribute.ID;
			// DataAddress must be set before anything that calls GetFirstAttributeAsync or
			// GetLastAttributeAsync, because both parse this address.
			newComponent.DataAddress = settings.DataAddress;
			newComponent.Label = settings.LastAttribute.DisplayName;
			newComponent.ShowLabel = settings.ShowLabel;
			// && binds tighter than ||, so the length test applies only to Varchar. FormattedText
			// and Memo are always multiline. A Varchar of length 300 becomes multiline and
			// resizable; one of length 256 does not.
			if (settings.LastAttribute.DataType == AttributeType.FormattedText ||
				settings.LastAttribute.DataType == AttributeType.Memo ||
				settings.LastAttribute.DataType == AttributeType.Varchar && settings.LastAttribute.DataLength > 256)
			{
				newComponent.IsMultiline = true;
				newComponent.AllowResize = true;
			}

			// The dataset comes from the first attribute, not the last, so a chained address takes
			// its value list from the attribute it starts at.
			if (settings.FirstAttribute.HasDataset)
			{
				newComponent.ValueDataSourceType = RepositoryItemType.DataSet;
				newComponent.ValueDataSourceID = settings.FirstAttribute.DatasetID;
				newComponent.ShowAsDropDown = true;
				newComponent.IsAutoComplete = true;
				newComponent.NoneOptionVisible = true;
			}

			if (settings.FirstAttribute.DataType == AttributeType.User)
			{
				newComponent.AllowDisplayInNewWindow = false;
				newComponent.NoneOptionVisible = true;
			}

			// The File branch runs after the dataset branch. Setting DisplayAsFilter to true here
			// also sets ShowAsDropDown to false while the field is not read-only, which overrides
			// the drop-down chosen above for a File attribute that has a dataset.
			if (settings.FirstAttribute.DataType == AttributeType.File)
			{
				newComponent.AllowDisplayInNewWindow = true;
				newComponent.NoneOptionVisible = true;

				if (settings.OptionalLookupFilter != null)
				{
					newComponent.DisplayAsFilter = true;
					newComponent.IsAutoComplete = true;
					newComponent.ValueDataSourceType = RepositoryItemType.FilterDefinition;
					newComponent.ValueDataSourceID = settings.OptionalLookupFilter.ID;
				}
				else
				{
					// A File field with no lookup filter is made read-only. Going through
					// SetReadOnlyAsync rather than the private setter also clears ShowAsDropDown,
					// DisplayAsFilter and IsAutoComplete.
					await newComponent.SetReadOnlyAsync(true);
				}
			}

			return newComponent;
		}

		/// <summary>
		/// Gets the text alignment style displayer.
		/// </summary>
		/// <returns>The style displayer.</returns>
		public WVStyleDisplayer.WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer()
		{
			// The cast holds only while "text-align" is mapped to a WVComboboxStyleDisplayer in
			// GetStyleName2StyleDisplayer. If that entry changes type, this throws.
			return (WVStyleDisplayer.WVComboboxStyleDisplayer)ValidLowercaseStyleName2StyleDisplayer["text-align"];
		}

		/// <summary>
		/// Attribute Creation settings.
		/// </summary>
		public class AttributeCreationSettings : IComponentCreator
		{
			/// <summary>
			/// Top level component type of the created component.
			/// </summary>
			public static readonly Meldanix.WorkView.ComponentType TopLevelComponent = TopLevelComponentType;

			private Dictionary<string, string> _styleName2Values;

			/// <summary>
			/// Gets or sets the CSS class.
			/// </summary>
			public string CSSClass { get; set; }

			/// <summary>
			/// Gets or sets the data address.
			/// </summary>
			public string DataAddress { get; set; }

			/// <summary>
			/// Gets or sets the first attribute.
			/// </summary>
			public WVAttribute FirstAttribute { get; set; }

			/// <summary>
			/// Gets or sets the last attribute.
			/// </summary>
			public WVAttribute LastAttribute { get; set; }

			/// <summary>
			/// Gets or sets the optional lookup filter.
			/// </summary>
			public WVFilter OptionalLookupFilter { get; set; }

			/// <summary>
			/// Gets or sets if the label should be shown.
			/// </summary>
			public bool ShowLabel { get; set; }

			/// <summary>
			/// Gets the book for the style values to apply at creation.
			/// </summary>
			public Dictionary<string, string> StyleName2Values
			{
				get { return _styleName2Values; }
			}

			private AttributeCreationSettings(string dataAddress, WVAttribute firstAttribute, WVAttribute lastAttribute)
			{
				// Each settings object starts with an empty style map. Callers fill it through
				// StyleName2Values before creation.
				_styleName2Values = new Dictionary<string, string>();
				DataAddress = dataAddress;
				FirstAttribute = firstAttribute;
				LastAttribute = lastAttribute;
			}

			/// <summary>
			/// Gets the default creation settings asynchronous.
			/// </summary>
			/// <param name="repository">The repository.</param>
			/// <param name="dataAddress">The data addres.</param>
			/// <param name="firstAttribute">The first attribute.</param>
			/// <param name="lastAttribute">The last attribute.</param>
			/// <returns>The creation settings.</returns>
			public static Task<AttributeCreationSettings> GetDefaultCreationSettingsAsync(Repository repository, string dataAddress, WVAttribute firstAttribute, WVAttribute lastAttribute)
			{
				// No work is awaited here, so the result completes at once. Only the label default
				// is read from the repository globals.
				return Task.FromResult<AttributeCreationSettings>(new AttributeCreationSettings(dataAddress, firstAttribute, lastAttribute)
				{
					ShowLabel = repository.WorkViewGlobals.ShowViewAttributeLabelsByDefault
				});
			}

			/// <summary>
			/// Creates the Attribute's Component
			/// </summary>
			/// <param name="repository">Repository</param>
			/// <param name="parentComponent">Parent component</param>
			/// <param name="primaryComponentID">Primary component ID</param>
			/// <param name="componentGuid">Component GUID</param>
			/// <param name="cancellation">Cancellation Token.</param>
			/// <returns>
			/// Task that returns Created WVAttributeComponent
			/// </returns>
			public Task<WVAttributeComponent> CreateAttributeComponentAsync(Repository repository, WVComponentBase parentComponent, Meldanix.Common.Core.Configuration.ItemID primaryComponentID, System.Guid componentGuid, CancellationToken cancellation = default(CancellationToken))
			{
				// The settings object passes itself as the creation settings.
				return CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
			}

			async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository, WVComponentBase parentComponent, Meldanix.Common.Core.Configuration.ItemID primaryComponentID, System.Guid componentGuid, CancellationToken cancellation)
			{
				return await CreateAttributeComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation).ConfigureAwait(false);
			}
		}
		#endregion Factory Methods

		#region Interface Implementations

		#region IScriptEventSource
		/// <summary>
		/// Gets the script key that corresponds to key
		/// </summary>
		/// <param name="scriptType">The script type</param>
		/// <returns>key that corresponds to scriptType</returns>
		public string GetScriptKey(ComponentScriptEventType scriptType)
		{
			return GetScriptKeyBase(scriptType);
		}

		/// <summary>
		/// Gets the configured events for this item
		/// </summary>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>a list of events that are configured for this item</returns>
		public Task<IEnumerable<ComponentScriptEventType>> GetConfiguredEventsAsync(CancellationToken cancellation = default(CancellationToken))
		{
			return GetConfiguredEventsBaseAsync(cancellation);
		}

		/// <summary>
		/// Clears the specified script event from this item
		/// </summary>
		/// <param name="eventType">The event type.</param>
		/// <param name="isCustomActionRule">if set to <c>true</c> [is custom action rule].</param>
		public void ClearEvent(ComponentScriptEventType eventType, bool isCustomActionRule)
		{
			ClearEventBase(eventType, isCustomActionRule);
		}

		/// <summary>
		/// Gets a list of custom action types that are configured for the specified event
		/// </summary>
		/// <param name="eventType">The event type.</param>
		/// <returns>a list of custom actions configured for this event</returns>
		public List<CustomActionType> GetCustomActionTypes(ComponentScriptEventType eventType)
		{
			return GetCustomActionTypesBase(eventType);
		}

		/// <summary>
		/// Gets the script event for this item
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="isCustomActionRule">if set to <c>true</c> [is custom action rule].</param>
		/// <returns>the script for this event</returns>
		public string GetEventScript(ComponentScriptEventType type, bool isCustomActionRule)
		{
			return GetEventScriptBase(type, isCustomActionRule);
		}

		/// <summary>
		/// Sets the event script.
		/// </summary>
		/// <param name="eventType">The event type.</param>
		/// <param name="handlerType">The handler type.</param>
		/// <param name="value">The value.</param>
		public void SetEventScript(ComponentScriptEventType eventType, CustomActionType handlerType, string value)
		{
			SetEventScriptBase(eventType, handlerType, value);
		}
		#endregion IScriptEventSource

		#region IDesignStyleable

		/// <summary>
		/// Gets a list of general styles
		/// </summary>
		/// <returns>a list of styles</returns>
		public IEnumerable<WVStyleBase> GetStyles()
		{
			return GetStylesBase();
		}

		/// <summary>
		/// Gets the style value.
		/// </summary>
		/// <param name="styleName">Name of the style.</param>
		/// <param name="returnEmptyIfNull">if set to <c>true</c> [return empty if null].</param>
		/// <returns></returns>
		public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
		{
			return GetStyleValueBase(styleName, returnEmptyIfNull);
		}

		/// <summary>
		/// Adds the or update style.
		/// </summary>
		/// <param name="styleName">Name of the style.</param>
		/// <param name="styleValue">The style value.</param>
		/// <returns></returns>
		public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
		{
			return AddOrUpdateStyleBase(styleName, styleValue, true);
		}

		/// <summary>
		/// Removes the specified style..
		/// </summary>
		/// <param name="styleName">Name of the style.</param>
		/// <returns></returns>
		public bool RemoveStyle(string styleName)
		{
			return RemoveStyleBase(styleName);
		}
		#endregion IDesignStyleable
		#endregion Interface Implementations

		#region Implementations of Abstract Members
		/// <summary>
		/// Gets supported script types
		/// </summary>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>list of event types</returns>
		public async Task<IEnumerable<ComponentScriptEventType>> GetSupportedEventTypesAsync(CancellationToken cancellation = default(CancellationToken))
		{
			// OnChange, OnClick and OnLoad are offered for every attribute field.
			List<ComponentScriptEventType> scriptTypes = new List<ComponentScriptEventType>();

			scriptTypes.Add(ComponentScriptEventType.OnChange);
			scriptTypes.Add(ComponentScriptEventType.OnClick);
			scriptTypes.Add(ComponentScriptEventType.OnLoad);

			IValidationAttribute attrib = await GetFirstAttributeAsync(cancellation).ConfigureAwait(false);

			// File and User attributes are the only ones that add attach and create events on top
			// of the three common ones. If the attribute cannot be found, only the common events
			// are offered.
			if (attrib != null && attrib.DataType == AttributeType.File
				|| attrib != null && attrib.DataType == AttributeType.User)
			{
				scriptTypes.Add(ComponentScriptEventType.OnAttach);
				scriptTypes.Add(ComponentScriptEventType.OnCreate);
			}

			return scriptTypes;
		}

		/// <summary>
		/// Gets the CSS class of the top-level component that is next above this item.
		/// </summary>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>the CSS class rule that scopes this item</returns>
		public async Task<WVClass> GetWVClassRulesScopeToAsync(CancellationToken cancellation = default(CancellationToken))
		{
			// CSS class scoping is delegated to the root template component.
			WVTemplateComponent rootComponent = await GetRootComponentAsync(cancellation);
			return await rootComponent.GetWVClassRulesScopeToAsync(cancellation);
		}

		/// <summary>
		/// Gets the first attribute used by this component.
		/// </summary>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The first attribute, or null if there isn't any.</returns>
		public async Task<IValidationAttribute> GetFirstAttributeAsync(CancellationToken cancellation = default(CancellationToken))
		{
			// The dotted address is split into numeric IDs, and the first one names the attribute.
			// For an address of "12.34" this gives 12. An empty address gives the default 0.
			long firstIndex = WorkViewUtilities.ConvertDottedStringToInt64Array(DataAddress).FirstOrDefault();
			// TryGetRepositoryItemAsync is used because the ID may not resolve. Callers in this
			// class check for null before reading the data type.
			return await Repository.TryGetRepositoryItemAsync<WVAttribute>(new ItemID(RepositoryItemType.Attribute, firstIndex), cancellation).ConfigureAwait(false);
		}

		/// <summary>
		/// Gets the last attribute used by this component.
		/// </summary>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The last attribute, or null if there isn't any.</returns>
		public async Task<IValidationAttribute> GetLastAttributeAsync(CancellationToken cancellation = default(CancellationToken))
		{
			// For an address of "12.34" this gives 34. With a single ID, first and last are the
			// same attribute.
			long lastIndex = WorkViewUtilities.ConvertDottedStringToInt64Array(DataAddress).LastOrDefault();
			return await Repository.TryGetRepositoryItemAsync<WVAttribute>(new ItemID(RepositoryItemType.Attribute, lastIndex), cancellation).ConfigureAwait(false);
		}

		/// <summary>
		/// Sets the read only
		/// </summary>
		/// <param name="value">Value for ReadOnly property</param>
		public async Task SetReadOnlyAsync(bool value)
		{
			// IsReadOnly is stored before the follow-up flags are changed. Because of that, the
			// ShowAsDropDown and DisplayAsFilter setters below see the new read-only state: when
			// it is true they skip their mutual toggle and both end up false.
			if (SetDataObjectProperty(IsReadOnly, value, v => IsReadOnly = v, BindingEventArgs.IsReadOnly))
			{
				// When a field becomes editable again, the lookup style is restored from the first
				// attribute's type. A File attribute gets the filter, and an attribute with a
				// dataset gets the drop-down. Any other attribute gets neither.
				if (!value)
				{
					// This reads DataAddress, so the address has to be set before read-only is
					// cleared.
					IValidationAttribute attrib = await GetFirstAttributeAsync().ConfigureAwait(false);

					if (attrib != null && attrib.DataType == AttributeType.File)
					{
						DisplayAsFilter = true;
						IsAutoComplete = true;
					}
					else if (attrib != null && attrib.HasDataset)
					{
						ShowAsDropDown = true;
						IsAutoComplete = true;
					}
				}
				else
				{
					// A read-only field keeps no lookup UI. Because of the order above, clearing
					// the drop-down does not switch the filter back on.
					ShowAsDropDown = false;
					DisplayAsFilter = false;
					IsAutoComplete = false;
				}
			}
		}
		#endregion Implementations of Abstract Members

		#region Implementations of Virtual Members
		/// <summary>
		/// Provides the style name to style displayer mapping.
		/// </summary>
		/// <returns>A map of style names to style displayers.</returns>
		protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
		{
			// A new dictionary is built on every call. Keys are style names, including the
			// "--field-" custom properties, and the sorted order fixes the order in which
			// displayers are listed.
			return new SortedDictionary<string, WVStyleDisplayer>
			{
				{ "width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "height", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
				{ "text-align", new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
				{
					new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Inherit), string.Empty),
					new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Left)),
					new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Center)),
					new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Right)),
					new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Justify))
				})
				},
				{ "--field-border-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
				{ "--field-border-radius", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "--field-border-width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "--field-border-style", new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
				{
					new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Inherit), string.Empty),
					new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dotted)),
					new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dashed)),
					new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Solid)),
					new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Double)),
					new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Groove))
				})
				},
				{ "--field-label-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "--field-label-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
				{ "--field-label-font-weight", new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
				{
					new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Normal), String.Empty),
					new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Bold))
				})
				},
				{ "--field-label-font-family", new WVStyleDisplayer.WVTextFieldStyleDisplayer() }
			};
		}

		/// <summary>
		/// Validates this instance
		/// </summary>
		/// <param name="settings">Validation settings that control validation of sub components</param>
		/// <param name="cancellation">Cancellation Token.</param>
		/// <returns>validation results</returns>
		protected override async Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
		{
			ValidationResultImpl result = new ValidationResultImpl();

			// The tab index check runs on every validation, whatever other issues are found.
			Meldanix.Common.Core.Workflow.Tasks.IValidationIssue tabIndexIssue = ComponentHelper.ValidateTabIndex(TabIndex);
			if (tabIndexIssue != null)
			{
				result.AddIssue(tabIndexIssue);
			}

			// The root component is fetched lazily and at most once. It is shared by both checks,
			// and only needed when an issue has to name it.
			WVTemplateComponent rootComp = null;

			//1. Allow attach = true means no valuedatasourceid is set.:: Data sources is invalid for attach
			if (AllowAttach && ValueDataSourceID == ItemID.None)
			{
				if (rootComp == null)
				{
					rootComp = await GetRootComponentAsync(cancellation);
				}

				result.AddIssue(new ValidationIssueImpl(
					ValidationCategories.WVConfigurationIssue,
					Strings.GetString("STR_WVD_COMP_INVALID_FIELD_DOC_VALUEDATASOURCE", Name, rootComp.Name),
					ValidationIssueSeverity.Error, null));
			}

			//2. Read-Only set to true but AllowAttach = true or AllowImport = true or ValueDataSourceID != none 
			if (IsReadOnly)
			{
				// A read-only field must not allow attach or import and must not have a value data
				// source. Any one of these produces a single error, not one error per flag.
				if (AllowAttach || AllowImport || ValueDataSourceID != ItemID.None)
				{
					if (rootComp == null)
					{
						rootComp = await GetRootComponentAsync(cancellation);
					}

					result.AddIssue(new ValidationIssueImpl(
						ValidationCategories.WVConfigurationIssue,
						Strings.GetString("STR_WVD_COMP_INVALID_FIELD_READONLY_CONFIG",
							Name, rootComp.Name),
						ValidationIssueSeverity.Error, null));
				}
			}

			return result;
		}
		#endregion Implementations of Virtual Members
	}
}
