using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items.Helpers;
using static Meldanix.Common.Guard;
using Meldanix.WorkView;
using Meldanix.Configuration.Repository.Items.Interfaces;
using StringComparison = System.StringComparison;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
	/// <summary>
	/// Representation of a components.iframe database record that defines an iFrame.
	/// </summary>
	public class WVIFrameComponent : WVComponentBase, IConfigIFrameComponent
	{
		/// <summary>
		/// Null means the value has not been decided yet. The getter derives it from the sandbox
		/// flags and caches it, and any set of AllowAdvancedSettings replaces the cached value.
		/// </summary>
		private bool? _allowAdvancedSettings;

		/// <summary>
		/// The component type of the component that this class represents.
		/// </summary>
		public const ComponentType TopLevelComponentType = ComponentType.IFrame;

		/// <summary>
		/// The default name of this component
		/// </summary>
		public static readonly string DefaultName = Strings.GetString("STR_RC_WVD_IFRAME");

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
		public WVIFrameComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
		{
		}
		#endregion

		/// <summary>
		/// A HTML compatible CSS value that represents the intended width of this iFrame.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		public string Width
		{
			// Width, Height and BackgroundColor live in the style collection, not in the component
			// properties. They use the same style names that the developer console displayers
			// list.
			get => GetStyleValueBase("width");
			set => AddOrUpdateStyleBase("width", value);
		}

		/// <summary>
		/// A HTML compatible CSS value that represents the intended height of this iFrame.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		public string Height
		{
			get => GetStyleValueBase("height");
			set => AddOrUpdateStyleBase("height", value);
		}

		/// <summary>
		/// A HTML compatible CSS color value that represents the intended background color of this iFrame element.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		public string BackgroundColor
		{
			get => GetStyleValueBase("background-color");
			set => AddOrUpdateStyleBase("background-color", value);
		}

		/// <summary>
		/// Text used for the labeling of this component.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		[ComponentProperty("label")]
		public string Label
		{
			get => GetComponentPropertyAsString(ComponentProperty.Label);
			set
			{
				// Compared with current-culture rules. Only a value that differs is stored and
				// raises the Label notification.
				SetDataObjectProperty(Label, value, StringComparison.CurrentCulture, v =>
				{
					AddOrUpdateComponentProperty(ComponentProperty.Label, v);
				}, BindingEventArgs.Label);
			}
		}

		/// <summary>
		/// The ItemID of the resource that this iFrame points to.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		public ItemID ResourceID
		{
			get => GetComponentPropertyAsItemID(ComponentProperty.ResourceID, RepositoryItemType.WVResource);
			set
			{
				// The current resource is compared in its Int64 property form, so assigning the
				// same resource again is not stored and does not mark the item modified.
				SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(ResourceID), value, v =>
				{
					AddOrUpdateComponentProperty(ComponentProperty.ResourceID, v);
				}, BindingEventArgs.ResourceID);
			}
		}

		/// <summary>
		/// A value indicating if the component label will be shown.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		[ComponentProperty("show-label", true)]
		public bool ShowLabel
		{
			// ShowLabel and Seamless are UI flag bits, while the sandbox, refresh, fullscreen and
			// URL-encoding values are permission flag bits. A new flag property must use the
			// matching getter and setter pair.
			get => GetComponentFlagValue(ComponentUIFlags.ShowLabel);
			set
			{
				SetDataObjectProperty(ShowLabel, value, v =>
				{
					AddOrUpdateComponentFlag(ComponentUIFlags.ShowLabel, v);
				}, BindingEventArgs.ShowLabel);
			}
		}

		/// <summary>
		/// A value indicating if any visible border surrounding the iFrame element is displayed.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		[ComponentProperty("seamless", true)]
		public bool Seamless
		{
			get => GetComponentFlagValue(ComponentUIFlags.Seamless);
			set
			{
				SetDataObjectProperty(Seamless, value, v =>
				{
					AddOrUpdateComponentFlag(ComponentUIFlags.Seamless, v);
				}, BindingEventArgs.Seamless);
			}
		}

		/// <summary>
		/// A value indicating if any advanced sandbox flags are set
		/// </summary>
		public bool AllowAdvancedSettings
		{
			get
			{
				// If the _allowAdvancedSettings flag is not set, then this is set dynamically
				// Meaning if any sandbox flag is set, we want to load the expand with them shown.
				if (!_allowAdvancedSettings.HasValue)
				{
					// Computed only once. If any of the five sandbox flags is true, the result is
					// true; for example, a record that allows only scripts opens with advanced
					// settings shown. If all five are false, the result is false. The value is
					// then cached, so later changes to the flags do not recompute it.
					_allowAdvancedSettings = SandboxAllowScripts
									|| SandboxAllowForms
									|| SandboxAllowTopNavigation
									|| SandboxAllowSameOrigin
									|| SandboxAllowPresentation;
				}
				return _allowAdvancedSettings.Value;
			}
			set
			{
				// The old value is read through the getter, so if nothing is cached yet, the
				// sandbox flags are evaluated and cached before the comparison.
				SetDataObjectProperty(AllowAdvancedSettings, value, v =>
				{
					// This deviates from the other default sets because we always want this field to modify
					_allowAdvancedSettings = value;
					// Turning advanced settings off clears all five sandbox flags. Each one goes
					// through its own setter, so each flag that changes marks the item modified
					// and raises its own notification. Turning it on leaves the flags as they are.
					if (!value)
					{
						// Reset all sandbox settings to false.
						SandboxAllowScripts = false;
						SandboxAllowForms = false;
						SandboxAllowTopNavigation = false;
						SandboxAllowSameOrigin = false;
						SandboxAllowPresentation = false;
					}
				}, BindingEventArgs.AllowAdvancedSettings);
			}
		}

		/// <summary>
		/// A value indicating if the iFrame is allowed to run scripts.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		public bool SandboxAllowScripts
		{
			get => GetComponentPermissionFlagValue(ComponentPermissionFlags.SandboxAllowScripts);
			set
			{
				SetDataObjectProperty(SandboxAllowScripts, value, v =>
				{
					AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.SandboxAllowScripts, v);
				}, BindingEventArgs.SandboxAllowScripts);
			}
		}

		/// <summary>
		/// A value indicating if the iFrame is allowed to submit forms.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		public bool SandboxAllowForms
		{
			get => GetComponentPermissionFlagValue(ComponentPermissionFlags.SandboxAllowForms);
			set
			{
				SetDataObjectProperty(SandboxAllowForms, value, v =>
				{
					AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.SandboxAllowForms, v);
				}, BindingEventArgs.SandboxAllowForms);
			}
		}

		/// <summary>
		/// A value indicating if the iFrame is allowed to navigate to top-level browsing contexts (e.g. by setting the window.location attribute of window.top) through a regular link or by calling window.open() with a _top target.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		public bool SandboxAllowTopNavigation
		{
			get => GetComponentPermissionFlagValue(ComponentPermissionFlags.SandboxAllowTopNavigation);
			set
			{
				SetDataObjectProperty(SandboxAllowTopNavigation, value, v =>
				{
					AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.SandboxAllowTopNavigation, v);
				}, BindingEventArgs.SandboxAllowTopNavigation);
			}
		}

		/// <summary>
		/// A value indicating if the iFrame is allowed to retain the same origin (e.g. continue to be able to access its parent documents).
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		public bool SandboxAllowSameOrigin
		{
			get => GetComponentPermissionFlagValue(ComponentPermissionFlags.SandboxAllowSameOrigin);
			set
			{
				SetDataObjectProperty(SandboxAllowSameOrigin, value, v =>
				{
					AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.SandboxAllowSameOrigin, v);
				}, BindingEventArgs.SandboxAllowSameOrigin);
			}
		}

		/// <summary>
		/// A value indicating if the iFrame is allowed to start a presentation session
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		public bool SandboxAllowPresentation
		{
			get => GetComponentPermissionFlagValue(ComponentPermissionFlags.SandboxAllowPresentation);
			set
			{
				SetDataObjectProperty(SandboxAllowPresentation, value, v =>
				{
					AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.SandboxAllowPresentation, v);
				}, BindingEventArgs.SandboxAllowPresentation);
			}
		}

		/// <summary>
		/// A value that determines if the destination URL from resource that this iFrame represents should be URL encoded before rendering in Web Access.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		public bool EnableUrlEncoding
		{
			// The record stores a disable flag, so this property is its inverse: an unset flag
			// reads as encoding enabled.
			get => !GetComponentPermissionFlagValue(ComponentPermissionFlags.DisableUrlEncodingUsingIFrames);

			set
			{
				SetDataObjectProperty(EnableUrlEncoding, value, v =>
				{
					// Write the negation, so that the stored disable flag stays the inverse of
					// this property.
					AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.DisableUrlEncodingUsingIFrames, !v);
				}, BindingEventArgs.EnableUrlEncoding);
			}
		}

		/// <summary>
		/// A value indicating if a users should be allowed to refresh the content that's being displayed by this iFrame.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		[ComponentProperty("allow-refresh", true)]
		public bool AllowRefresh
		{
			get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowRefreshUsingIFrames);
			set
			{
				SetDataObjectProperty(AllowRefresh, value, v =>
				{
					AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowRefreshUsingIFrames, v);
				}, BindingEventArgs.AllowRefresh);
			}
		}

		/// <summary>
		/// A value indicating if a users should be allowed to go full screen with the content displayed in this iFrame.
		/// </summary>
		/// <remarks>Successful sets of this property will trigger the <see cref="RepositoryItem.IsModified"/> property to true.</remarks>
		[ComponentProperty("allow-fullscreen", true)]
		public bool AllowFullscreen
		{
			get => GetComponentPermissionFlagValue(ComponentPermissionFlags.AllowFullscreenUsingIFrames);
			set
			{
				SetDataObjectProperty(AllowFullscreen, value, v =>
				{
					AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.AllowFullscreenUsingIFrames, v);
				}, BindingEventArgs.AllowFullscreen);
			}
		}

		/// <summary>
		/// The value of the 'class' property used by any css an angular to style and provide custom logic for the component.
		/// </summary>
		/// <returns>The value of the class property. By default would return 'null'</returns>
		[ComponentProperty("class")]
		public string CSSClass
		{
			get => GetComponentPropertyAsString(ComponentProperty.CssClass);
			set
			{
				// OnCSSClassChanged runs only when the set actually changed the stored class
				// value.
				if (SetDataObjectProperty(CSSClass, value, StringComparison.CurrentCulture, v =>
				{
					AddOrUpdateComponentProperty(ComponentProperty.CssClass, v);
				}, BindingEventArgs.CSSClass))
				{
					OnCSSClassChanged();
				}
			}
		}

		/// <summary>
		/// Creates a new <see cref="WVIFrameComponent"/> object using the passed parameters.
		/// </summary>
		/// <param name="repository">An already initialized repository instance.</param>
		/// <param name="parentComponent">The parent component the new component will reside in.</param>
		/// <param name="primaryComponentID">The root non-subordinate top-level component that this component will reside in.</param>
		/// <param name="componentGuid">The GUID of the non-subordinate top-level component that this component will reside in.</param>
		/// <param name="settings">The configurations to use for the newly created component</param>
		/// <param name="cancellation">A cancellation token to cancel the task.</param>
		/// <exception cref="ArgumentNullException">Thrown if any argument is null.</exception>
		public static async Task<WVIFrameComponent> CreateAsync(Repository repository,
			WVComponentBase parentComponent,
			ItemID primaryComponentID,
			Guid componentGuid,
			IFrameCreationSettings settings,
			CancellationToken cancellation = default)
		{
			// The base component is created first with its name and starting styles. The
			// properties below are then set on that instance, and each one goes through its setter
			// and change notification.
			var newComponent = await CreateBaseComponentAsync<WVIFrameComponent>(repository,
				parentComponent,
				primaryComponentID,
				TopLevelComponentType,
				settings.Name,
				componentGuid,
				settings.StyleName2Values,
				cancellation: cancellation).ConfigureAwait(false);

			// A null or empty class is not written, so the class property stays unset instead of
			// being stored empty.
			if (!string.IsNullOrEmpty(settings.CSSClass))
			{
				newComponent.CSSClass = settings.CSSClass;
			}
			newComponent.Label = settings.Label;
			newComponent.ShowLabel = settings.ShowLabel;
			// Each new iFrame gets its own newly created URL resource that holds the source; the
			// component keeps only the resource's ID.
			var resourceCreationSettings = new WVResource.ResourceCreationSettings("iframesourceurl", ResourceType.URL, settings.Source, DatabaseEncodingOption.Always, true, false);
			var src = await WVResource.CreateAsync(repository, resourceCreationSettings, cancellation).ConfigureAwait(false);
			// This is assigned after the resource has been created, so ResourceID always names an
			// item that creation produced.
			newComponent.ResourceID = src.ID;

			return newComponent;
		}

		/// <summary>
		/// Get all of the styles that are applicable to the component.
		/// </summary>
		public IEnumerable<WVStyleBase> GetStyles()
		{
			return GetStylesBase();
		}

		/// <summary>
		/// Get the Style Value required for the Style Name requested
		/// </summary>
		/// <param name="styleName">Name of the Style being looked for.</param>
		/// <param name="returnEmptyIfNull">Boolean indicating whether the method will return empty rather than null. Default it true.</param>
		/// <exception cref="ArgumentNullOrEmptyException">Thrown if a null or an empty string is passed</exception>
		public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
		{
			return GetStyleValueBase(styleName, returnEmptyIfNull);
		}

		/// <summary>
		/// Add or Update a Style in the Style collection, depending on the existance as determined by style Name.
		/// If no style is Found, adds the style. If one is found, it is updated. Any change set the Modified
		/// state of this record to true.
		/// </summary>
		/// <param name="styleName">Name of the Style to be added or updated</param>
		/// <param name="styleValue">Value of the Style to be added or updated</param>
		/// <returns>The newly added WVStyle or one being updated</returns>
		public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
		{
			return AddOrUpdateStyleBase(styleName, styleValue);
		}

		/// <summary>
		/// Remove an existing Component Style from Styles.
		/// Sets modified to true.
		/// </summary>
		/// <param name="styleName">Required. The Name of the Style to be removed.</param>
		/// <exception cref="ArgumentNullOrEmptyException">Thrown if a null or an empty string is passed</exception>
		/// <returns>Value indicating if the style or class was removed successfully.
		/// Will only return false if style passed does not exist.</returns>
		public bool RemoveStyle(string styleName)
		{
			return RemoveStyleBase(styleName);
		}

		/// <summary>
		/// Returns the <see cref="WVResource"/> object referenced by the <see cref="ResourceID"/> property of this iFrame component.
		/// </summary>
		/// <param name="cancellation">An optional cancellation token.</param>
		/// <returns>The <see cref="WVResource"/> object if it exists; otherwise null.</returns>
		/// <exception cref="ObjectDisposedException">Thrown if the repository's client instance has already been disposed.</exception>
		public Task<WVResource> GetResourceAsync(CancellationToken cancellation = default)
		{
			// This returns a null result rather than failing when ResourceID names no existing
			// resource.
			return Repository.TryGetRepositoryItemAsync<WVResource>(ResourceID, cancellation);
		}

		/// <summary>
		/// Gets the Style Display Controls for use in the Developer Console.
		/// </summary>
		/// <returns></returns>
		protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
		{
			// A new dictionary is built on every call. The first three keys must match the style
			// names used by Width, Height and BackgroundColor.
			return new SortedDictionary<string, WVStyleDisplayer>()
			{
				{ "width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "height", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
				{ "--data-presenter-header-font-weight",  new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>
				{
					new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.NotSet), String.Empty),
					new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Bold))
				})},
				{ "--data-presenter-header-background-color",  new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
				{ "--data-presenter-header-font-color",  new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
				{ "--data-presenter-header-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "--data-presenter-header-font-family", new WVStyleDisplayer.WVTextFieldStyleDisplayer() }
			};
		}

		/// <summary>
		/// Creation settings for a IFrame component.
		/// </summary>
		public class IFrameCreationSettings : IComponentCreator
		{
			/// <summary>
			/// The default source for a new iFrame.
			/// </summary>
			public const string DefaultSource = "https://";
			/// <summary>
			/// The component type of the component that this class represents.
			/// </summary>
			public static readonly ComponentType TopLevelComponent = ComponentType.IFrame;

			/// <summary>
			/// The default label for new iFrame components.
			/// </summary>
			public static readonly string DefaultLabel = Strings.GetString("STR_RC_WVD_IFRAME");

			/// <summary>
			/// The name of the new component being created.
			/// </summary>
			public string Name { get; set; }
			/// <summary>
			/// The CSS class name value you want to use for the 'class' property of the final ang file.
			/// </summary>
			public string CSSClass { get; set; }
			/// <summary>
			/// The label that will be displayed on the view for the new component.
			/// </summary>
			public string Label { get; set; }
			/// <summary>
			/// The source url.
			/// </summary>
			public string Source { get; set; }
			/// <summary>
			/// A value indicating if the label should be displayed for the new component.
			/// </summary>
			public bool ShowLabel { get; set; }

			private Dictionary<string, string> _styleName2Values;
			/// <summary>
			/// The dictionary of style values that will be applied to the new component.
			/// </summary>
			public Dictionary<string, string> StyleName2Values => _styleName2Values;

			/// <summary>
			/// The constructor is private, so instances come only from
			/// GetDefaultCreationSettingsAsync. ShowLabel starts as true, and CSSClass starts as
			/// null, which CreateAsync skips.
			/// </summary>
			private IFrameCreationSettings(string name, string label, string source)
			{
				_styleName2Values = new Dictionary<string, string>();
				// New iFrames start at full width and 250 pixels tall. A caller can change this
				// dictionary before creation, because it is exposed directly.
				_styleName2Values.Add("width", "100%");
				_styleName2Values.Add("height", "250px");

				Name = name;
				Label = label;
				Source = source;
				ShowLabel = true;
			}

			/// <summary>
			/// Generates settings that can be used to create a new <see cref="WVIFrameComponent"/>.
			/// </summary>
			/// <param name="name">The name of the new component.</param>
			/// <param name="label">The label of the new component.</param>
			/// <param name="source">The source url of the iFrame.</param>
			/// <returns>An <see cref="IFrameCreationSettings"/> object that can be used to create a new iFrame.</returns>
			public static Task<IFrameCreationSettings> GetDefaultCreationSettingsAsync(string name, string label, string source)
			{
				// This completes synchronously; the Task return type only matches the shape of the
				// other creation-settings factories.
				return Task.FromResult(new IFrameCreationSettings(name, label, source));
			}

			/// <summary>
			/// Creates a new <see cref="WVIFrameComponent"/> component using the values in this settings object  
			/// </summary>
			/// <param name="repository">An already initialized repository instance.</param>
			/// <param name="parentComponent">The parent component the new component will reside in.</param>
			/// <param name="primaryComponentID">The root non-subordinate top-level component that this component will reside in.</param>
			/// <param name="componentGuid">The GUID of the non-subordinate top-level component that this component will reside in.</param>
			/// <param name="cancellation">Optional cancellation token.</param>
			/// <returns>The newly created <see cref="WVIFrameComponent"/>.</returns>
			public Task<WVIFrameComponent> CreateIFrameComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation = default)
			{
				return WVIFrameComponent.CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
			}
			async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository,
				WVComponentBase parentComponent,
				ItemID primaryComponentID,
				Guid componentGuid,
				CancellationToken cancellation)
			{
				// This explicit interface member lets generic creation code build an iFrame
				// without knowing the concrete settings type.
				return await CreateIFrameComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation).ConfigureAwait(false);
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
			/// Event argument identifying the <see cref="WVIFrameComponent.Label"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs Label = PropertyHelper.CreateEventArg<WVIFrameComponent, string>(o => o.Label);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.ResourceID"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs ResourceID = PropertyHelper.CreateEventArg<WVIFrameComponent, ItemID>(o => o.ResourceID);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.SandboxAllowSameOrigin"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs SandboxAllowSameOrigin = PropertyHelper.CreateEventArg<WVIFrameComponent, bool>(o => o.SandboxAllowSameOrigin);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.SandboxAllowTopNavigation"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs SandboxAllowTopNavigation = PropertyHelper.CreateEventArg<WVIFrameComponent, bool>(o => o.SandboxAllowTopNavigation);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.SandboxAllowForms"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs SandboxAllowForms = PropertyHelper.CreateEventArg<WVIFrameComponent, bool>(o => o.SandboxAllowForms);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.SandboxAllowScripts"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs SandboxAllowScripts = PropertyHelper.CreateEventArg<WVIFrameComponent, bool>(o => o.SandboxAllowScripts);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.SandboxAllowPresentation"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs SandboxAllowPresentation = PropertyHelper.CreateEventArg<WVIFrameComponent, bool>(o => o.SandboxAllowPresentation);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.Seamless"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs Seamless = PropertyHelper.CreateEventArg<WVIFrameComponent, bool>(o => o.Seamless);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.ShowLabel"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs ShowLabel = PropertyHelper.CreateEventArg<WVIFrameComponent, bool>(o => o.ShowLabel);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.CSSClass"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg<WVIFrameComponent, string>(o => o.CSSClass);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.AllowRefresh"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs AllowRefresh = PropertyHelper.CreateEventArg<WVIFrameComponent, bool>(o => o.AllowRefresh);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.AllowFullscreen"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs AllowFullscreen = PropertyHelper.CreateEventArg<WVIFrameComponent, bool>(o => o.AllowFullscreen);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.AllowAdvancedSettings"/> property.
			/// </summary>
			public static new readonly PropertyChangedEventArgs AllowAdvancedSettings = PropertyHelper.CreateEventArg<WVIFrameComponent, bool>(o => o.AllowAdvancedSettings);
			/// <summary>
			/// Event argument identifying the <see cref="WVIFrameComponent.EnableUrlEncoding"/> property.
			/// </summary>
			public new static readonly PropertyChangedEventArgs EnableUrlEncoding = PropertyHelper.CreateEventArg<WVIFrameComponent, bool>(o => o.EnableUrlEncoding);
		}
		#endregion
	}
}
