/*
 * Models the hyperlink component of a WorkView form. Its label, CSS class, tab index, link
 * resource and two permission flags are bindable properties stored through the base component's
 * property and flag helpers, and its styles go through the base style helpers. A new hyperlink is
 * built by HyperlinkCreationSettings calling CreateAsync, which creates the base component,
 * applies the class and label, then creates a separate text resource holding the link source and
 * stores that resource's ID. Most setters go through SetDataObjectProperty, passing the current
 * value, the new value, a writer delegate and a matching event argument from the nested
 * BindingEventArgs. Validation checks only the tab index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    public class WVHyperlinkComponent : WVComponentBase, IConfigHyperlinkComponent
    {
        public const ComponentType TopLevelComponentType = ComponentType.Hyperlink;
        public static readonly string DefaultName = Strings.GetString("STR_RC_WVD_HYPERLINK");

        /// <summary>
        /// Stays null until AllowAdvancedSettings is first read or set. The first read seeds it
        /// from DisableNoOpener, and after that the setter writes it only to this field.
        /// </summary>
        private bool? _allowAdvancedSettings;
        /// <summary>
        /// Holds the name, label, source URL and optional CSS class used to build a new hyperlink.
        /// The constructor is private, so instances come from GetDefaultCreationSettingsAsync, and
        /// CSSClass stays null unless the caller assigns it afterward.
        /// </summary>
        public class HyperlinkCreationSettings : IComponentCreator
        {
            public const string DefaultSource = "https://";
            public static readonly ComponentType TopLevelComponent = ComponentType.Hyperlink;
            public static readonly string DefaultLabel = Strings.GetString("STR_RC_WVD_HYPERLINK");

            public string Name { get; set; }
            public string CSSClass { get; set; }
            public string Label { get; set; }
            public string Source { get; set; }

            private HyperlinkCreationSettings(string name, string label, string source)
            {
                Name = name;
                Label = label;
                Source = source;
            }

            /// <summary>
            /// Wraps the new settings in an already completed task and does not check any of the
            /// arguments.
            /// </summary>
            public static Task<HyperlinkCreationSettings> GetDefaultCreationSettingsAsync(string name, string label, string source)
            {
                return Task.FromResult(new HyperlinkCreationSettings(name, label, source));
            }

            public Task<WVHyperlinkComponent> CreateHyperlinkComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID,
                Guid componentGuid, CancellationToken cancellation = default(CancellationToken))
            {
                return CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
            }

            /// <summary>
            /// Explicit interface implementation, so code that only knows IComponentCreator can
            /// build a hyperlink. It awaits the typed creation call and returns the result as the
            /// base type.
            /// </summary>
            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid,
                CancellationToken cancellation)
            {
                return await CreateHyperlinkComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation).ConfigureAwait(false);
            }
        }

        public WVHyperlinkComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }

        [ComponentProperty("label")]
        public string Label
        {
            get { return GetComponentPropertyAsString(ComponentProperty.Label); }
            set
            {
                // The old and new labels are compared with current-culture rules, and the writer
                // delegate stores the value as the Label component property.
                SetDataObjectProperty(Label, value, StringComparison.CurrentCulture, v => AddOrUpdateComponentProperty(ComponentProperty.Label, v),
                    BindingEventArgs.Label);
            }
        }

        /// <summary>
        /// Width, Height, BackgroundColor and TextAlignment read and write inline style entries
        /// directly rather than through SetDataObjectProperty. The reads pass true for the flag
        /// that GetStyleValue exposes as returnEmptyIfNull.
        /// </summary>
        public string Width
        {
            get { return GetStyleValueBase("width", true); }
            set { AddOrUpdateStyleBase("width", value, true); }
        }

        public string Height
        {
            get { return GetStyleValueBase("height", true); }
            set { AddOrUpdateStyleBase("height", value, true); }
        }

        public string BackgroundColor
        {
            get { return GetStyleValueBase("background-color", true); }
            set { AddOrUpdateStyleBase("background-color", value, true); }
        }

        public string TextAlignment
        {
            get { return GetStyleValueBase("text-align", true); }
            set { AddOrUpdateStyleBase("text-align", value, true); }
        }

        public WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer()
        {
            // The cast matches GetStyleName2StyleDisplayer below, which registers "text-align"
            // with a WVComboboxStyleDisplayer.
            return (WVComboboxStyleDisplayer)ValidLowercaseStyleName2StyleDisplayer["text-align"];
        }

        [ComponentProperty("class")]
        public string CSSClass
        {
            get { return GetComponentPropertyAsString(ComponentProperty.Class); }
            set
            {
                // OnCSSClassChanged runs only when SetDataObjectProperty returns true. If it
                // returns false, no class-change handling happens.
                if (SetDataObjectProperty(CSSClass, value, StringComparison.CurrentCulture,
                    v => AddOrUpdateComponentProperty(ComponentProperty.Class, v), BindingEventArgs.CSSClass)) OnCSSClassChanged();
            }
        }

        public ItemID ResourceID
        {
            // The LinkResourceId property is read as an ItemID of the Resource item type.
            // CreateAsync fills it with the source-URL resource.
            get { return GetComponentPropertyAsItemID(ComponentProperty.LinkResourceId, RepositoryItemType.Resource); }
            set
            {
                // The current ID is converted with GetItemIDAsInt64PropertyValue before being
                // passed as the old value, so the comparison works on the stored numeric form.
                SetDataObjectProperty(ResourceID.GetItemIDAsInt64PropertyValue(), value, v => AddOrUpdateComponentProperty(ComponentProperty.LinkResourceId, v), BindingEventArgs.ResourceID);
            }
        }

        /// <summary>
        /// ValidateOverrideAsync checks this value with ComponentHelper.ValidateTabIndex.
        /// </summary>
        public long TabIndex
        {
            get { return GetComponentPropertyAsLong(ComponentProperty.TabIndex); }
            set
            {
                SetDataObjectProperty(TabIndex, value, v => AddOrUpdateComponentProperty(ComponentProperty.TabIndex, v),
                    BindingEventArgs.TabIndex);
            }
        }

        public bool AllowAdvancedSettings
        {
            get
            {
                // On the first read, advanced settings count as allowed exactly when the
                // DisableNoOpener flag is set, so a component saved with that flag shows them as
                // enabled.
                if (!_allowAdvancedSettings.HasValue)
                {
                    _allowAdvancedSettings = DisableNoOpener;
                }
                return _allowAdvancedSettings.Value;
            }
            set
            {
                // Turning advanced settings off also clears DisableNoOpener through its own
                // setter, which raises its own change event. Example: the cache holds true and
                // DisableNoOpener is true. Setting this to false stores false in the cache and
                // assigns false to DisableNoOpener, which clears the permission flag. The next
                // read returns false from the cache.
                SetDataObjectProperty(AllowAdvancedSettings, value,
                    v =>
                    {
                        _allowAdvancedSettings = value;
                        if (!value)
                        {
                            DisableNoOpener = false;
                        }
                    },
                    BindingEventArgs.AllowAdvancedSettings);
            }
        }

        public bool DisableNoOpener
        {
            get
            {
                // Reads the DisableNoOpener permission flag directly. No value is cached here,
                // unlike AllowAdvancedSettings.
                return GetComponentPermissionFlagValue(ComponentPermissionFlags.DisableNoOpener);
            }
            set
            {
                SetDataObjectProperty(DisableNoOpener, value,
                    v =>
                    {
                        AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.DisableNoOpener, v);
                    },
                    BindingEventArgs.DisableNoOpener);
            }
        }

        public bool EnableUrlEncoding
        {
            get
            {
                // The stored flag has the opposite sense. This returns true whenever
                // DisableURLEncoding reads false, and the setter writes the negated value, so
                // enabling encoding clears the flag.
                return !GetComponentPermissionFlagValue(ComponentPermissionFlags.DisableURLEncoding);
            }
            set
            {
                SetDataObjectProperty(EnableUrlEncoding, value,
                    v =>
                    {
                        AddOrUpdateComponentPermissionFlag(ComponentPermissionFlags.DisableURLEncoding, !v);
                    },
                    BindingEventArgs.EnableUrlEncoding);
            }
        }

        /// <summary>
        /// The steps run in order: create the base component, set the class and label, create the
        /// text resource holding the source, then store that resource's ID. If resource creation
        /// throws, the exception propagates after the base component has already been created.
        /// </summary>
        public static async Task<WVHyperlinkComponent> CreateAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, HyperlinkCreationSettings settings, CancellationToken cancellation = default(CancellationToken))
        {
            var newComponent = await CreateBaseComponentAsync<WVHyperlinkComponent>(repository, parentComponent, primaryComponentID, HyperlinkCreationSettings.TopLevelComponent,
                settings.Name, componentGuid, cancellation: cancellation).ConfigureAwait(false);

            // A null or empty class is skipped, so the base component's class is left as it was.
            if (!string.IsNullOrEmpty(settings.CSSClass)) newComponent.CSSClass = settings.CSSClass;
            // The label is assigned even when it is null or empty.
            newComponent.Label = settings.Label;

            // The source string becomes a UTF-8 text resource named "hyperlinksourceurl".
            // GetResourceAsync later loads it back by the stored ID.
            var creationSettings = new WVResource.ResourceCreationSettings("hyperlinksourceurl", ResourceType.Text,
                settings.Source, DatabaseEncodingOption.UTF8, true, false);
            var resourceComponent = await WVResource.CreateAsync(repository, creationSettings, cancellation).ConfigureAwait(false);
            newComponent.ResourceID = resourceComponent.ID;

            return newComponent;
        }

        public IEnumerable<WVStyleBase> GetStyles()
        {
            return GetStylesBase();
        }

        /// <summary>
        /// Forwards to the base style lookup. The flag defaults to true, the same value the named
        /// style properties pass.
        /// </summary>
        public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
        {
            return GetStyleValueBase(styleName, returnEmptyIfNull);
        }

        public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
        {
            // Always passes true as the third argument, the same as the named style setters.
            return AddOrUpdateStyleBase(styleName, styleValue, true);
        }

        public bool RemoveStyle(string styleName)
        {
            return RemoveStyleBase(styleName);
        }

        public Task<WVResource> GetResourceAsync(CancellationToken cancellation = default(CancellationToken))
        {
            // Looks up the resource whose ID is currently stored in ResourceID. The returned task
            // is passed through without awaiting.
            return Repository.TryGetRepositoryItemAsync<WVResource>(ResourceID, cancellation);
        }

        /// <summary>
        /// Lists the style names this component can edit and the editor used for each, kept sorted
        /// by key with the default string comparer. Each combobox list starts with a blank entry
        /// paired with an empty string, so a style can be left unset. Names starting with "--" are
        /// CSS custom properties rather than standard properties.
        /// </summary>
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            return new SortedDictionary<string, WVStyleDisplayer>()
            {
                {"width", new WVTextFieldStyleDisplayer()},
                {"height", new WVTextFieldStyleDisplayer()},
                {"background-color", new WVColorSelectorStyleDisplayer()},
                {"text-align", new WVComboboxStyleDisplayer(
                    new List<NameDisplayObjectPair>()
                    {
                        new NameDisplayObjectPair(CSSTextAlign.Blank.GetTextAlignValue(), string.Empty), // BLANK
                        new NameDisplayObjectPair(CSSTextAlign.Left.GetTextAlignValue()),
                        new NameDisplayObjectPair(CSSTextAlign.Right.GetTextAlignValue()),
                        new NameDisplayObjectPair(CSSTextAlign.Center.GetTextAlignValue()),
                        new NameDisplayObjectPair(CSSTextAlign.Justify.GetTextAlignValue())
                    })},
                {"font-size", new WVTextFieldStyleDisplayer()},
                {"border-color", new WVColorSelectorStyleDisplayer()},
                {"border-width", new WVTextFieldStyleDisplayer()},
                {"border-style", new WVComboboxStyleDisplayer(
                    new List<NameDisplayObjectPair>()
                    {
                        new NameDisplayObjectPair(CSSBorderStyle.Blank.GetBorderStyleValue(), string.Empty), // BLANK
                        new NameDisplayObjectPair(CSSBorderStyle.Solid.GetBorderStyleValue()),
                        new NameDisplayObjectPair(CSSBorderStyle.Dotted.GetBorderStyleValue()),
                        new NameDisplayObjectPair(CSSBorderStyle.Dashed.GetBorderStyleValue()),
                        new NameDisplayObjectPair(CSSBorderStyle.Double.GetBorderStyleValue()),
                        new NameDisplayObjectPair(CSSBorderStyle.None.GetBorderStyleValue())
                    })},
                {"--hyperlink-font-size", new WVTextFieldStyleDisplayer() }, // no css spec valid value
                {"--hyperlink-font-color", new WVColorSelectorStyleDisplayer() }, // no css spec valid value
                {"--hyperlink-font-weight", new WVComboboxStyleDisplayer(
                    new List<NameDisplayObjectPair>()
                    {
                        new NameDisplayObjectPair(CSSFontWeight.Blank.GetFontWeightValue(), string.Empty), // BLANK
                        new NameDisplayObjectPair(CSSFontWeight.Plain.GetFontWeightValue())
                    }) },
                {"--hyperlink-font-family", new WVTextFieldStyleDisplayer()}, // no css spec valid value
                {"--hyperlink-visited-font-color", new WVColorSelectorStyleDisplayer() }, // no css spec valid value
            };
        }

        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            // Starts with an empty result. The only issue that can be added is the tab-index
            // issue, and only when ValidateTabIndex returns a non-null value.
            var result = new ValidationResultImpl();

            var tabIndexIssue = ComponentHelper.ValidateTabIndex(TabIndex);
            if (tabIndexIssue != null) result.AddIssue(tabIndexIssue);

            return Task.FromResult<IValidationResult>(result);
        }

        /// <summary>
        /// Each argument is built from a property expression on this class, and setters pass the
        /// one that matches the property they change.
        /// </summary>
        public class BindingEventArgs : WVComponentBase.BindingEventArgs
        {
            public static readonly PropertyChangedEventArgs Width = PropertyHelper.CreateEventArg<WVHyperlinkComponent, string>(o => o.Width);
            public static readonly PropertyChangedEventArgs Height = PropertyHelper.CreateEventArg<WVHyperlinkComponent, string>(o => o.Height);
            public static readonly PropertyChangedEventArgs BackgroundColor = PropertyHelper.CreateEventArg<WVHyperlinkComponent, string>(o => o.BackgroundColor);
            public static readonly PropertyChangedEventArgs TextAlignment = PropertyHelper.CreateEventArg<WVHyperlinkComponent, string>(o => o.TextAlignment);
            public static readonly PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg<WVHyperlinkComponent, string>(o => o.CSSClass);
            public static readonly PropertyChangedEventArgs ResourceID = PropertyHelper.CreateEventArg<WVHyperlinkComponent, ItemID>(o => o.ResourceID);
            public static readonly PropertyChangedEventArgs Label = PropertyHelper.CreateEventArg<WVHyperlinkComponent, string>(o => o.Label);
            public static readonly PropertyChangedEventArgs TabIndex = PropertyHelper.CreateEventArg<WVHyperlinkComponent, long>(o => o.TabIndex);
            public static readonly PropertyChangedEventArgs AllowAdvancedSettings = PropertyHelper.CreateEventArg<WVHyperlinkComponent, bool>(o => o.AllowAdvancedSettings);
            public static readonly PropertyChangedEventArgs DisableNoOpener = PropertyHelper.CreateEventArg<WVHyperlinkComponent, bool>(o => o.DisableNoOpener);
            public static readonly PropertyChangedEventArgs EnableUrlEncoding = PropertyHelper.CreateEventArg<WVHyperlinkComponent, bool>(o => o.EnableUrlEncoding);
        }
    }
}
