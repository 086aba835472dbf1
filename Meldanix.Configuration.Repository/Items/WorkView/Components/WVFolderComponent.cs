using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.WorkView;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
	// The WorkView folder type, not the repository's FolderType item.
	using FolderType = Meldanix.WorkView.FolderType;

	/// <summary>
	/// Represents and defines a WorkView configuration folder component.
	/// </summary>
	public class WVFolderComponent : WVComponentBase, IConfigDataPresenterFolderComponent
	{
		/// <summary>
		/// The top-level component type for a folder.
		/// </summary>
		public const ComponentType TopLevelComponentType = ComponentType.Folder;

		#region Overridden Public Properties

		/// <summary>
		/// Gets or sets the label for the folder.
		/// </summary>
		[ComponentProperty("label")]
		public string Label
			{
			get => GetComponentPropertyAsString( ComponentProperty.Label );
			set
				{
				// The current value is compared culture-sensitively, so only a change under that
				// comparison stores the value and raises the Label change event.
				SetDataObjectProperty( this.Label, value, StringComparison.CurrentCulture, v =>
					{
					AddOrUpdateComponentProperty( ComponentProperty.Label, v );
					}, BindingEventArgs.Label );
				}
			}

		/// <summary>
		/// Indicates whether to show the label on the folder's tab.
		/// </summary>
		[ComponentProperty( "show-label", true )]
		public bool ShowLabel
			{
			get => GetComponentFlagValue( ComponentUIFlags.ShowLabel );
			set
				{
				// The flag is only written, and ShowLabel raised, when the new value differs from
				// the current one.
				SetDataObjectProperty( this.ShowLabel, value, v =>
					{
					AddOrUpdateComponentFlag( ComponentUIFlags.ShowLabel, v );
					}, BindingEventArgs.ShowLabel );
				}
			}
		#endregion

		#region IConfigFolderComponent Members

		/// <summary>
		/// Gets the folder's data source type.
		/// </summary>
		public RepositoryItemType DataSourceType
			{
			get
				{
				// The stored property is a long; it is cast to the data source enum before being
				// mapped to a repository item type.
				return ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToRepositoryItemType( (ComponentDataSourceType)GetComponentPropertyAsLong( ComponentProperty.DataSource ) );
				}
			}

		/// <summary>
		/// Gets or sets the folder's data source ID.
		/// </summary>
		public ItemID DataSourceID
			{
			get
				{
				// The ID is interpreted using the current data source type, so changing the data
				// source changes how the stored ID reads back.
				return GetComponentPropertyAsItemID( ComponentProperty.DataID, DataSourceType );
				}

			set
				{
				// The current ID is compared in its Int64 property form, so a set with an equal
				// value raises no change.
				SetDataObjectProperty( Utility.GetItemIDAsInt64PropertyValue( this.DataSourceID ), value, v =>
					{
					AddOrUpdateComponentProperty( ComponentProperty.DataID, v );
					}, BindingEventArgs.DataSourceID );
				}
			}

		/// <summary>
		/// Indicates whether the folder is resizable.
		/// </summary>
		public bool Resizable
			{
			get
				{
				return GetComponentPermissionFlagValue( ComponentPermissionFlags.Resizable );
				}
			set
				{
				// Resizable is kept as a permission flag, not a UI flag, unlike ShowLabel.
				SetDataObjectProperty( Resizable, value, v =>
					{
					AddOrUpdateComponentPermissionFlag( ComponentPermissionFlags.Resizable, v );
					}, BindingEventArgs.Resizable );
				}
			}
		#endregion

		#region Style Wrappers

		/// <summary>
		/// Gets or sets the width style of this folder component.
		/// </summary>
		public string Width
			{
			// The style getters pass true so that a missing style reads as an empty string instead
			// of null.
			get { return GetStyleValueBase( "width", true ); }
			set { AddOrUpdateStyleBase( "width", value, true ); }
			}

		/// <summary>
		/// Gets or sets the height style of this folder component.
		/// </summary>
		public string Height
			{
			get { return GetStyleValueBase( "height", true ); }
			set { AddOrUpdateStyleBase( "height", value, true ); }
			}

		/// <summary>
		/// Gets or sets the background color style of this folder component.
		/// </summary>
		public string BackgroundColor
			{
			get { return GetStyleValueBase( "background-color", true ); }
			set { AddOrUpdateStyleBase( "background-color", value, true ); }
			}
		#endregion

		#region ICSSClass Members

		/// <summary>
		/// Gets or sets the CSS class of this <see cref="ICSSClass"/>.
		/// </summary>
		[ComponentProperty( "class" )]
		public string CSSClass
			{
			get => GetComponentPropertyAsString( ComponentProperty.CSSClass );
			set
				{
				// OnCSSClassChanged runs only when the setter reports a change, so assigning the
				// same class leaves dependents untouched.
				if( base.SetDataObjectProperty( this.CSSClass, value, StringComparison.CurrentCulture, v =>
						{
						base.AddOrUpdateComponentProperty( ComponentProperty.CSSClass, v );
						}, BindingEventArgs.CSSClass ) )
					{
					OnCSSClassChanged();
					}
				}
			}
		#endregion

		#region Public Methods

		/// <summary>
		/// An asynchronous function to create a component of this type.
		/// </summary>
		/// <param name="repository">The repository where this component is being created.</param>
		/// <param name="parentComponent">The parent component if this component will be created as a subcomponent; <see langword="null"/> otherwise.</param>
		/// <param name="primaryComponentID">The primary component ID.</param>
		/// <param name="componentGuid">The component GUID.</param>
		/// <param name="settings">The settings to use while creating the folder component.</param>
		/// <param name="cancellation">The cancellation token to monitor while executing this method.</param>
		/// <returns>A task specifying the work view folder component that was created.</returns>
		public static async Task<WVFolderComponent> CreateAsync( Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, FolderCreationSettings settings, CancellationToken cancellation = default )
			{
			// The data source is fixed at creation to a configuration data folder, so
			// DataSourceType resolves from this value and DataSourceID below is read against that
			// type.
			var wvStaticDataSourceConfig = new List<KeyValuePair<ComponentProperty, object>>
			{
				new KeyValuePair<ComponentProperty, object>(
					ComponentProperty.DataSource,
					(long)ComponentDataSourceType.ConfigurationDataFolder
				)
			};

			// Name and styles are passed to the base creation call, so the defaults from the
			// settings (width 100%, height 250px unless changed) are stored before any property
			// below is set.
			var newFolder = await CreateBaseComponentAsync<WVFolderComponent>( repository, parentComponent, primaryComponentID, WVFolderComponent.TopLevelComponentType, settings.Name, componentGuid, settings.StyleName2Values, wvStaticDataSourceConfig, cancellation ).ConfigureAwait( false );
			// A null or empty class is skipped, leaving the CSS class unset rather than storing an
			// empty value.
			if( !string.IsNullOrEmpty( settings.CSSClass ) )
				{
				newFolder.CSSClass = settings.CSSClass;
				}

			// The label comes from the folder's display name; a null Folder on the settings throws
			// here, after the base component has already been created.
			newFolder.Label = settings.Folder.DisplayName;

			// The data source ID is set after the data source type was stored during creation,
			// because the getter reads the ID using that type.
			newFolder.DataSourceID = settings.Folder.ID;

			newFolder.Resizable = settings.Resizable;

			newFolder.ShowLabel = settings.ShowLabel;

			// By default, keep the components visibility in sync with its parent section.
			newFolder.AddOrUpdateComponentBehaviorFlagValue( ComponentDataPresenterBehaviors.ReactiveVisibilityFlag, true );

			return newFolder;
			}

		/// <summary>
		/// Gets the style name/value pairs for this component.
		/// </summary>
		/// <returns>The style name/value pairs stored in this component.</returns>
		public IEnumerable<WVStyleBase> GetStyles()
			{
			return GetStylesBase();
			}

		/// <summary>
		/// Gets the style value corresponding to the specified style name.
		/// </summary>
		/// <param name="styleName">The style name.</param>
		/// <param name="returnEmptyIfNull">Indicates whether the method should return an empty string when the style value was not found in the component's style collection.</param>
		/// <returns>The style value, or <see langword="null"/> or an empty string if the style name does not exist in this component.</returns>
		public string GetStyleValue( string styleName, bool returnEmptyIfNull = true )
			{
			return GetStyleValueBase( styleName, returnEmptyIfNull );
			}

		/// <summary>
		/// Adds/updates a style value on this Folder component for the specified style name.
		/// </summary>
		/// <param name="styleName">The name of the style.</param>
		/// <param name="styleValue">The style value.</param>
		/// <returns>The work view style that was inserted or updated in this component.</returns>
		public WVStyleBase AddOrUpdateStyle( string styleName, string styleValue )
			{
			return AddOrUpdateStyleBase( styleName, styleValue, true );
			}

		/// <summary>
		/// Removes a style name/value pair from this Folder component.
		/// </summary>
		/// <param name="styleName">The name of the style.</param>
		/// <returns><see langword="true"/> if the style name/value pair was removed from the Folder successfully;
		/// otherwise <see langword="false"/> if the style name value pair did not exist in this Folder component.</returns>
		public bool RemoveStyle( string styleName )
			{
			return RemoveStyleBase( styleName );
			}
		#endregion

		#region Overridden Methods

		/// <summary>
		/// Gets a style name to style value displayer dictionary.
		/// </summary>
		/// <returns>A style name to style displayer dictionary for this component.</returns>
		protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
			{
			// Keys are the style names this component exposes for editing; the sorted dictionary
			// keeps them in ordinal key order, so the custom header properties starting with "--"
			// sort ahead of the plain names.
			return new SortedDictionary<string, WVStyleDisplayer>
			{
				{
					"width",
					new WVStyleDisplayer.WVTextFieldStyleDisplayer()
				},
				{
					"height",
					new WVStyleDisplayer.WVTextFieldStyleDisplayer()
				},
				{
					"background-color",
					new WVStyleDisplayer.WVColorSelectorStyleDisplayer()
				},
				{
					"--data-presenter-header-font-weight",
					new WVStyleDisplayer.WVComboboxStyleDisplayer(
						new List<NameDisplayObjectPair>
							{
							new NameDisplayObjectPair( WorkViewUtilities.GetFontWeightValue( CSSFontWeight.Normal ), string.Empty ),
							new NameDisplayObjectPair( WorkViewUtilities.GetFontWeightValue( CSSFontWeight.Bold ) )
							} )
				},
				{
					"--data-presenter-header-background-color",
					new WVStyleDisplayer.WVColorSelectorStyleDisplayer()
				},
				{
					"--data-presenter-header-font-color",
					new WVStyleDisplayer.WVColorSelectorStyleDisplayer()
				},
				{
					"--data-presenter-header-font-size",
					new WVStyleDisplayer.WVTextFieldStyleDisplayer()
				},
				{
					"--data-presenter-header-font-family",
					new WVStyleDisplayer.WVTextFieldStyleDisplayer()
				}
			};
			}
		#endregion

		#region Creation Settings

		/// <summary>
		/// An <see cref="IComponentCreator"/> implementation for creating a folder component
		/// in a configuration's repository.
		/// </summary>
		public class FolderCreationSettings : IComponentCreator
			{
			#region Private Variables

			private Dictionary<string, string> _styleName2Values;
			#endregion

			#region Public Properties

			/// <summary>
			/// Gets or sets the name of the folder component.
			/// </summary>
			public string Name { get; set; }

			/// <summary>
			/// Gets or sets the work view folder instance from the Document Archive.
			/// </summary>
			public IWVDocFolder Folder { get; set; }

			/// <summary>
			/// Gets or sets the CSS class to apply to the folder component.
			/// </summary>
			public string CSSClass { get; set; }

			/// <summary>
			/// Gets or sets whether the new folder component is resizable.
			/// </summary>
			public bool Resizable { get; set; }

			/// <summary>
			/// Gets or sets whether the folder tab is shown or hidden by default.
			/// </summary>
			public bool ShowLabel { get; set; }

			/// <summary>
			/// Gets the set of style names and values that should be applied to the folder component.
			/// </summary>
			public Dictionary<string, string> StyleName2Values
				{
				get
					{
					return _styleName2Values;
					}
				}
			#endregion

			#region Constructors

			/// <summary>
			/// Creates a new instance of a folder component configuration for creating a folder
			/// component from a <see cref="IWVDocFolder"/>.
			/// </summary>
			/// <param name="folder">The presenter folder from Meldanix Experience on which to base this component.</param>
			private FolderCreationSettings( IWVDocFolder folder )
				{
				// A null folder is rejected here because the name and folder reference are read
				// from it straight away.
				Guard.VerifyArgumentNotNull( folder, nameof( folder ) );

				this.Name = folder.Name;
				this.Folder = folder;

				// New folders default to resizable with a visible label, 100% wide and 250px high;
				// callers may change these before creating the component.
				this.Resizable = true;
				this.ShowLabel = true;
				_styleName2Values = new Dictionary<string, string>();
				_styleName2Values.Add( "width", "100%" );
				_styleName2Values.Add( "height", "250px" );
				}
			#endregion

			#region Static

			/// <summary>
			/// The top-level component type for a folder.
			/// </summary>
			public static readonly ComponentType TopLevelComponent = WVFolderComponent.TopLevelComponentType;

			/// <summary>
			/// An asynchronous function to get the default folder component creation settings for the specified work view folder.
			/// </summary>
			/// <param name="folder">The presenter folder from Meldanix Experience to create a component configuration for.</param>
			/// <returns>A task specifying the default creation settings for a folder component.</returns>
			public static Task<WVFolderComponent.FolderCreationSettings> GetDefaultCreationSettingsAsync( IWVDocFolder folder )
				{
				// The settings are built synchronously; the task form only fits the asynchronous
				// creation pattern.
				return Task<FolderCreationSettings>.FromResult( new WVFolderComponent.FolderCreationSettings( folder ) );
				}
			#endregion

			#region Methods

			/// <summary>
			/// An asynchronous function to create a folder component in a given component and
			/// repository.
			/// </summary>
			/// <param name="repository">The repository and configuration to add this folder
			/// component to.</param>
			/// <param name="parentComponent">The parent component that this folder component
			/// will be added to.</param>
			/// <param name="primaryComponentID">The primary component vital ID for the
			/// newly-created folder component. If <see cref="ItemIDSpecialValues.Next"/>,
			/// a new vital ID will be created and returned when this method completes.</param>
			/// <param name="componentGuid">The GUID to apply to the new component.
			/// Specify <see cref="Guid.Empty"/> to auto-generate a new GUID for the new component.</param>
			/// <param name="cancellation">The cancellation token for this asynchronous method.</param>
			/// <returns>A task containing the newly-created folder component.</returns>
			public Task<WVFolderComponent> CreateFolderComponentAsync( Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation = default )
				{
				return WVFolderComponent.CreateAsync( repository, parentComponent, primaryComponentID, componentGuid, this, cancellation );
				}

			async Task<WVComponentBase> IComponentCreator.CreateComponentAsync( Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation )
				{
				// The explicit interface member widens the typed folder result to the base
				// component type expected by IComponentCreator.
				return await CreateFolderComponentAsync( repository, parentComponent, primaryComponentID, componentGuid, cancellation ).ConfigureAwait( false );
				}
			#endregion
			}
		#endregion

		#region Overridden Methods

		/// <summary>
		/// Gets the default display name for the specified folder type.
		/// </summary>
		/// <param name="folderType">The folder type.</param>
		/// <returns>The default, localized display name for the specified folder type.</returns>
		private static string getDefaultDisplayName( FolderType folderType )
			{
			// Only the all-folders and static-folder types have a localized default name; any
			// other type yields an empty string.
			switch( folderType )
				{
				case FolderType.AllFolders:
					return Strings.GetString( "STR_RC_ALLFOLDERS" );
				case FolderType.StaticFolder:
					return Strings.GetString( "STR_RC_STATICFOLDER" );
				}
			return string.Empty;
			}
		#endregion

		#region WVFolderChildComponent Constructor

		/// <summary>
		/// Creates a new instance of a <see cref="WVFolderComponent"/> associated with the specified
		/// <see cref="Repository"/> with the specified component GUID and data.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="itemType">The repository item type.</param>
		/// <param name="itemData">The repository item data.</param>
		public WVFolderComponent( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
			: base( repository, itemType, itemData )
			{
			}
		#endregion

		#region WVFolderComponent Binding Event Arguments

		/// <summary>
		/// Event arguments for populating a PropertyChangedEventArgs when a property binding is triggered.
		/// </summary>
		public class BindingEventArgs : WVComponentBase.BindingEventArgs
			{
			#region Properties

			/// <summary>
			/// Gets the width property.
			/// </summary>
			public static readonly PropertyChangedEventArgs Width = PropertyHelper.CreateEventArg<WVFolderComponent, string>( o => o.Width );

			/// <summary>
			/// Gets the height property.
			/// </summary>
			public static readonly PropertyChangedEventArgs Height = PropertyHelper.CreateEventArg<WVFolderComponent, string>( o => o.Height );

			/// <summary>
			/// Gets the background color property.
			/// </summary>
			public static readonly PropertyChangedEventArgs BackgroundColor = PropertyHelper.CreateEventArg<WVFolderComponent, string>( o => o.BackgroundColor );

			/// <summary>
			/// Gets the css class property.
			/// </summary>
			public static readonly PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg<WVFolderComponent, string>( o => o.CSSClass );

			/// <summary>
			/// Gets the show label flag property.
			/// </summary>
			public static readonly PropertyChangedEventArgs ShowLabel = PropertyHelper.CreateEventArg<WVFolderComponent, bool>( o => o.ShowLabel );

			/// <summary>
			/// Gets the resizable flag property.
			/// </summary>
			public static readonly PropertyChangedEventArgs Resizable = PropertyHelper.CreateEventArg<WVFolderComponent, bool>( o => o.Resizable );

			/// <summary>
			/// Gets the data source type property.
			/// </summary>
			public static readonly PropertyChangedEventArgs DataSourceType = PropertyHelper.CreateEventArg<WVFolderComponent, RepositoryItemType>( o => o.DataSourceType );

			/// <summary>
			/// Gets the data source ID property.
			/// </summary>
			public static readonly PropertyChangedEventArgs DataSourceID = PropertyHelper.CreateEventArg<WVFolderComponent, ItemID>( o => o.DataSourceID );

			/// <summary>
			/// Gets the dislay text property.
			/// </summary>
			public static readonly PropertyChangedEventArgs Label = PropertyHelper.CreateEventArg<WVFolderComponent, string>( o => o.Label );
			#endregion

			#region Constructor

			/// <summary>
			/// Creates a new instance of a <see cref="BindingEventArgs"/> object.
			/// </summary>
			public BindingEventArgs()
				{
				}
			#endregion
			}
		#endregion
		}
	}
