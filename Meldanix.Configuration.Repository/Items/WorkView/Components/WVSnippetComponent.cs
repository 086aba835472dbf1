using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// Wrapper around a snippet component and provides functionality to easily create a new, valid snippet component.
    /// </summary>
    public class WVSnippetComponent : WVComponentBase, IConfigSnippetComponent
    {
        /// <summary>
        /// Top level component type of this component
        /// </summary>
        public const ComponentType TopLevelComponentType = ComponentType.Snippet;

        /// <summary>
        /// Default name of the WVSnippetComponent.
        /// </summary>
        public static readonly string DefaultName = Strings.GetString("STR_RC_WVD_SNIPPET");

        /// <summary>
        /// Default template of the WVSnippetComponent's WVResource
        /// </summary>
        public static string DefaultTemplate = Strings.GetString("STR_WVD_SNIPPET_TEMPLATE");


        /// <summary>
        /// Constructor used when cast from a <see cref="RepositoryItem"/> of 
        /// <see cref="RepositoryItemType.WorkViewComponent"/>
        /// </summary>
        public WVSnippetComponent(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData) :
            base(repository, itemType, itemData)
        {
        }

        #region properties

        /// <summary>
        /// Gets and sets the width property of this component
        /// </summary>
        public string Width
        {
            get
            {
                // Width and height are plain styles, and they are also listed with text-field
                // editors in the style map below.
                return GetStyleValueBase(Utility.STYLE_WIDTH);
            }
            set
            {
                AddOrUpdateStyleBase(Utility.STYLE_WIDTH, value);
            }
        }
        /// <summary>
        /// Gets and sets the height property of this component
        /// </summary>
        public string Height
        {
            get
            {
                return GetStyleValueBase(Utility.STYLE_HEIGHT);
            }
            set
            {
                AddOrUpdateStyleBase(Utility.STYLE_HEIGHT, value);
            }
        }
        /// <summary>
        /// Gets and sets the Snippet's CSS Class used within the HTML and CSS
        /// </summary>
        [ComponentProperty("class")]
        public string CSSClass
        {
            get
            {
                return GetComponentPropertyAsString(ComponentProperty.cpPublicPropertySet);
            }
            set
            {
                // As with the separator, the class is written and announced only when the value
                // differs by current-culture comparison.
                if (SetDataObjectProperty(
                    CSSClass,
                    value,
                    StringComparison.CurrentCulture,
                    v => AddOrUpdateComponentProperty(ComponentProperty.cpPublicPropertySet, v),
                    BindingEventArgs.CSSClass))
                {
                    OnCSSClassChanged();
                }
            }
        }


        /// <summary>
        /// The WorkView resource identifier that the snippet component is linked to.
        /// </summary>
        public ItemID ResourceID
        {
            // The resource is kept as an item name property and read back as an ID of the WorkView
            // resource item type.
            get => GetComponentPropertyAsItemID(ComponentProperty.cpResourceItemName, RepositoryItemType.WorkViewResource);
            // The current ID is converted to its 64-bit property value before the comparison, so
            // the resource property changes and notifies only when the stored number differs.
            set => SetDataObjectProperty(
                Utility.GetItemIDAsInt64PropertyValue(ResourceID),
                value,
                v => AddOrUpdateComponentProperty(
                    ComponentProperty.cpResourceItemName,
                    v),
                BindingEventArgs.ResourceID);
        }

        #endregion

        #region static methods

        /// <summary>
        /// Creates a new snippet component based on the data provided and attaches
        /// the repository item to the provide repository
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="parentComponent">>WorkView component's parent component</param>
        /// <param name="primaryComponentID">Primary component's item id</param>
        /// <param name="componentGuid">Unique identifier</param>
        /// <param name="settings">Creation settings that specify what to store on the component</param>
        /// <param name="cancellation">The cancellation token to cancel the operation</param>
        /// <returns></returns>
        public static async Task<WVSnippetComponent> CreateAsync(
            Repository repository,
            WVComponentBase parentComponent,
            ItemID primaryComponentID,
            Guid componentGuid,
            SnippetCreationSettings settings,
            CancellationToken cancellation = default)
        {
            // The initial styles from the settings are written at creation time, so they appear
            // before the class and resource are set.
            WVSnippetComponent newComponent = await CreateBaseComponentAsync<WVSnippetComponent>
                (
                    repository,
                    parentComponent,
                    primaryComponentID,
                    TopLevelComponentType,
                    settings.Name,
                    componentGuid,
                    settings.StyleName2Values,
                    default,
                    cancellation).ConfigureAwait(false);

            // The CSS class is assigned even when it is null or empty, unlike the separator, so
            // the setter's comparison decides whether a change event fires.
            newComponent.CSSClass = settings.CSSClass;

            // Each new snippet creates its own resource from the settings' template, so two
            // snippets made from one settings object still get separate resources.
            WVResource r = await WVResource.CreateAsync(
                    repository,
                    settings.ResourceCreationSettings,
                    cancellation)
                .ConfigureAwait(false);
            // The link to the resource is stored last, so if resource creation fails or is
            // cancelled the component already exists without a linked resource.
            newComponent.ResourceID = r.ID;

            return newComponent;
        }
        #endregion

        /// <summary>
        /// Returns all the styles on this component
        /// </summary>
        /// <returns>Styles attached to this component</returns>
        public IEnumerable<WVStyleBase> GetStyles() => GetStylesBase();

        /// <summary>
        /// Gets the style value for the specified style name if it exists in this design style based <see cref="WorkViewComponent"/>,
        /// returns an empty string otherwise
        /// </summary>
        /// <param name="styleName">Style name</param>
        /// <param name="returnEmptyIfNull">Whether the function should return <see cref="string.Empty"/> if the style wasn't found</param>
        /// <returns>The style value</returns>
        public string GetStyleValue(string styleName, bool returnEmptyIfNull = true) =>
            GetStyleValueBase(styleName, returnEmptyIfNull);

        /// <summary>
        /// Returns the style that was added.
        /// If a style with the specified name already exists, then the style value
        /// is overwritten
        /// </summary>
        /// <param name="styleName">Style name</param>
        /// <param name="styleValue">Style value</param>
        /// <returns>The added style</returns>
        public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue) =>
            AddOrUpdateStyleBase(styleName, styleValue);

        /// <summary>
        /// Removes the style with the specified name if it exists
        /// </summary>
        /// <param name="styleName">Style name</param>
        /// <returns>True if the style is removed, false otherwise</returns>
        public bool RemoveStyle(string styleName) => RemoveStyleBase(styleName);

        #region protected methods

        /// <summary>
        /// This method gets the supported style name 2 style displayer for a snippet component.
        /// </summary>
        /// <returns>Mapping of style name to a style display</returns>
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // Each call builds a new map, and the sorted dictionary orders style names by key,
            // which sets the order the designer lists them in.
            return new SortedDictionary<string, WVStyleDisplayer>
            {
               { Utility.STYLE_WIDTH, new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
               { Utility.STYLE_HEIGHT, new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
               { Utility.STYLE_BORDER_COLOR, new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
               { Utility.STYLE_BORDER_WIDTH, new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
               { Utility.STYLE_BORDER_STYLE, new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
                {
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsNoBorder), string.Empty),
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsSolid)),
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsGroove)),
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsDashed)),
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsDotted)),
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsDouble)),
                })},
               { Utility.STYLE_SNIPPET_FONT_SIZE, new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
               { Utility.STYLE_SNIPPET_FONT_COLOR, new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
               { Utility.STYLE_SNIPPET_FONT_WEIGHT, new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
                {
                    new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.cfwNone), string.Empty),
                    new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.cfwBold)),
                })},
               { Utility.STYLE_SNIPPET_FONT_FAMILY, new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
               { Utility.STYLE_SNIPPET_BORDER_COLOR, new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
               { Utility.STYLE_SNIPPET_BORDER_WIDTH, new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
               { Utility.STYLE_SNIPPET_BORDER_RADIUS, new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
               { Utility.STYLE_SNIPPET_BORDER_STYLE, new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
                {
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsNoBorder), string.Empty),
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsSolid)),
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsGroove)),
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsDashed)),
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsDotted)),
                    new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.cbsDouble)),
                })},
            };
        }
        #endregion

        /// <summary>
        /// Gets the WVResource of the snippet. Primarily used for setting the HTML and CSS
        /// </summary>
        /// <param name="cancellation">The cancellation token to cancel the operation</param>
        /// <returns></returns>
        public Task<WVResource> GetResourceAsync(CancellationToken cancellation = default)
        {
            // The resource is looked up from the stored ResourceID each time, so a changed link is
            // picked up on the next call.
            return WVResource.FromIDAsync(Repository, ResourceID, cancellation);
        }

        #region helper classes
        /// <summary>
        /// Contains all the settings to create a snippet component
        /// </summary>
        public class SnippetCreationSettings : IComponentCreator
        {
            /// <summary>
            /// Top level component type of the Snippet Component.
            /// </summary>
            public static readonly ComponentType TopLevelComponent = ComponentType.Snippet;

            private readonly Dictionary<string, string> _styleName2Values;
            private readonly WVResource.ResourceCreationSettings _resourceCreationSettings;

            /// <summary>
            /// Gets and sets the name of the WVSnippetComponent.
            /// </summary>
            public string Name
            {
                get; set;
            }
            /// <summary>
            /// Gets and sets the WVSnippetComponent's CSSClass.
            /// </summary>
            public string CSSClass
            {
                get; set;
            }

            /// <summary>
            /// Gets the style name 2 values
            /// </summary>
            public Dictionary<string, string> StyleName2Values => _styleName2Values;
            /// <summary>
            /// Gets the resource creation settings
            /// </summary>
            public WVResource.ResourceCreationSettings ResourceCreationSettings => _resourceCreationSettings;

            #region constructors

            /// <summary>
            /// The constructor is private, so settings come only from
            /// GetDefaultCreationSettingsAsync, with a default name, template and an empty style
            /// set.
            /// </summary>
            private SnippetCreationSettings() : base()
            {
                // The style dictionary is assigned twice in this constructor, and the second,
                // empty dictionary is the one kept.
                _styleName2Values = new Dictionary<string, string>();
                Name = DefaultName;
                // The resource defaults to the localized snippet name and the localized snippet
                // template, stored as a base64-encoded extended template.
                _resourceCreationSettings = new WVResource.ResourceCreationSettings(
                            DefaultName,
                            ResourceType.rtExtendedTemplate,
                            DefaultTemplate,
                            DatabaseEncodingOption.deoBase64Encoded,
                            true,
                            false);
                _styleName2Values = new Dictionary<string, string>();
            }
            #endregion

            #region methods
            /// <summary>
            /// Gets creation settings with a default name, template, and set of styles
            /// </summary>
            /// <param name="cancellation">The cancellation token to cancel the operation</param>
            /// <returns></returns>
            public static Task<SnippetCreationSettings> GetDefaultCreationSettingsAsync(
                CancellationToken cancellation = default)
            {
                // The token is not used; a fresh settings object is returned as an already
                // completed task, so callers may change its styles before creating.
                return Task.FromResult(new SnippetCreationSettings());
            }

            /// <summary>
            /// Create a new snippet component in the repository and set its configuration
            /// depending on the creation settings
            /// </summary>
            /// <param name="repository">Repository where the component will be stored</param>
            /// <param name="parentComponent">WorkView component's parent component</param>
            /// <param name="primaryComponentID">Primary component's item id</param>
            /// <param name="componentGuid">New snippet's GUID</param>
            /// <param name="cancellation">The cancellation token to cancel the operation</param>
            /// <returns></returns>
            public Task<WVSnippetComponent> CreateButtonComponentAsync(
                Repository repository,
                WVComponentBase parentComponent,
                ItemID primaryComponentID,
                Guid componentGuid,
                CancellationToken cancellation = default) =>
                CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);

            /// <summary>
            /// This explicit implementation lets generic creation code create a snippet through the
            /// common creator interface.
            /// </summary>
            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(
                Repository repository,
                WVComponentBase parentComponent,
                ItemID primaryComponentID,
                Guid componentGuid,
                CancellationToken cancellation) => await CreateButtonComponentAsync(
                    repository,
                    parentComponent,
                    primaryComponentID,
                    componentGuid,
                    cancellation).ConfigureAwait(false);
            #endregion
        }
        /// <summary>
        /// Contains the notify property changed event args for the SnippetComponent class
        /// </summary>
        public class BindingEventArgs :
            WVComponentBase.BindingEventArgs
        {
            /// <summary>
            /// Property changed event args for the <see cref="WVSnippetComponent.Width"/> property
            /// </summary>
            public static readonly PropertyChangedEventArgs Width =
                    PropertyHelper.CreateEventArg<WVSnippetComponent, string>(o => o.Width);

            /// <summary>
            /// Property changed event args for the <see cref="WVSnippetComponent.Height"/> property
            /// </summary>
            public static readonly PropertyChangedEventArgs Height =
                    PropertyHelper.CreateEventArg<WVSnippetComponent, string>(o => o.Height);

            /// <summary>
            /// Property changed event args for the <see cref="WVSnippetComponent.CSSClass"/> property
            /// </summary>
            public static readonly PropertyChangedEventArgs CSSClass =
                    PropertyHelper.CreateEventArg<WVSnippetComponent, string>(o => o.CSSClass);

            /// <summary>
            /// Property changed event args for the <see cref="WVSnippetComponent.ResourceID"/> property
            /// </summary>
            public static readonly PropertyChangedEventArgs ResourceID =
                PropertyHelper.CreateEventArg<WVSnippetComponent, ItemID>(o => o.ResourceID);

            /// <summary>
            /// Constructor for the <see cref="BindingEventArgs"/> class.
            /// </summary>
            public BindingEventArgs()
                : base()
            {
            }
        }
        #endregion
    }
}
