using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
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
using Microsoft.Extensions.Logging;

using ComponentProperty = Meldanix.WorkView.ComponentProperty;
using ComponentType = Meldanix.WorkView.ComponentType;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// This class represents a WorkView Card component that is displayed on the design surface and can be modified in the Property Window.
    /// </summary>
    public class WVCardComponent : WVComponentBase, IConfigCardComponent, IDesignStyleable, ICSSClass
    {
        /// <summary>
        /// The component type of the top level component.
        /// </summary>
        public const ComponentType TopLevelComponentType = ComponentType.Card;

        /// <summary>
        /// The default name for this component.
        /// </summary>
        public static readonly string DefaultName = Strings.GetString("STR_RC_WVD_CARD");

        /// <summary>
        /// The default text for the card label
        /// </summary>
        public static readonly string DefaultText = Strings.GetString("STR_RC_WVD_CARD");

        #region BindingEventArgs
        /// <inheritdoc />
        public new class BindingEventArgs : WVComponentBase.BindingEventArgs
        {
            /// <summary>
            /// the width binding event
            /// </summary>
            public new static readonly PropertyChangedEventArgs Width = PropertyHelper.CreateEventArg<WVCardComponent, string>(o => o.Width);

            /// <summary>
            /// the height binding event
            /// </summary>
            public new static readonly PropertyChangedEventArgs Height = PropertyHelper.CreateEventArg<WVCardComponent, string>(o => o.Height);

            /// <summary>
            /// the css class binding event
            /// </summary>
            public static readonly PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg<WVCardComponent, string>(o => o.CSSClass);

            /// <summary>
            /// the label text binding event
            /// </summary>
            public static readonly PropertyChangedEventArgs Label = PropertyHelper.CreateEventArg<WVCardComponent, string>(o => o.Label);
        }
        #endregion

        #region CardCreationSettings

        /// <inheritdoc />
        public class CardCreationSettings : IComponentCreator
        {
            /// <inheritdoc />
            public static readonly ComponentType TopLevelComponent = ComponentType.Card;

            /// <summary>
            /// Kept readonly so the dictionary handed out by StyleName2Values is always the one
            /// this instance owns; callers add their styles to it instead of replacing it.
            /// </summary>
            private readonly Dictionary<string, string> _styleName2Values;

            /// <summary>
            /// The name of the card.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// The label of the card.
            /// </summary>
            public string Label { get; set; }

            /// <summary>
            /// The CSS class associated with this card.
            /// </summary>
            public string CSSClass { get; set; }

            /// <summary>
            /// A mapping from the style name to style value.
            /// </summary>
            public Dictionary<string, string> StyleName2Values => _styleName2Values;

            /// <summary>
            /// Creates a new card setting instance
            /// </summary>
            private CardCreationSettings()
            {
                // Starts empty, so a card made from the default settings gets no initial styles
                // unless a caller adds them before creating the card.
                _styleName2Values = new Dictionary<string, string>();
                // Name and Label both start from the same localized string, so a new card's name
                // and label text match until one is edited.
                Name = DefaultName;
                Label = DefaultText;
            }

            /// <summary>
            /// Gets the default creation settings for this card.
            /// </summary>
            /// <returns>The default creation settings.</returns>
            public static async Task<CardCreationSettings> GetDefaultCreationSettingsAsync()
            {
                // Nothing is awaited here, so the method finishes synchronously; the async
                // signature only matches the shape of the other creation paths.
                return new CardCreationSettings();
            }

            /// <summary>
            /// Creates a new card component based on the given creation settings.
            /// </summary>
            /// <param name="repository">The repository to create the component in.</param>
            /// <param name="parentComponent">The parent item this component will be added to</param>
            /// <param name="primaryComponentID">The ID of a component is created. If null, an id will automatically be generated.</param>
            /// <param name="componentGuid">The guid to use for the new component.</param>
            /// <param name="cancellation"><see cref="CancellationToken"/> to respond to a cancellationToken request.</param>
            /// <returns>A new card.</returns>
            public async Task<WVCardComponent> CreateCardComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation = default)
            {
                // Passes this settings object along, so changes made to it after this call have no
                // effect on the card being created.
                return await WVCardComponent.CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
            }

            /// <summary>
            /// Explicit implementation lets the designer create any component through
            /// IComponentCreator, while direct callers keep the typed card result.
            /// </summary>
            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation)
            {
                return await CreateCardComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation).ConfigureAwait(false);
            }
        }
        #endregion

        #region Constructors/Creation
        /// <summary>
        /// Constructor for the <see cref="WVCardComponent"/> class.
        /// </summary>
        /// <param name="repository">The repository this component is associated with.</param>
        /// <param name="itemType">The repository type of this item.</param>
        /// <param name="itemData">The data for this component.</param>
        public WVCardComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData) { }

        /// <inheritdoc/>
        public static async Task<WVCardComponent> CreateAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CardCreationSettings settings, CancellationToken cancellation = default)
        {
            // The style dictionary goes to the base creation step, so the initial styles are in
            // place before the class and label are set below.
            var card = await CreateBaseComponentAsync<WVCardComponent>(repository, parentComponent, primaryComponentID, ComponentType.Card,
                settings.Name, componentGuid, settings.StyleName2Values, cancellation: cancellation).ConfigureAwait(false);
            // An empty or null class is skipped, so no empty class property is written and no
            // class-changed notification is raised for a card that has no class.
            if (!string.IsNullOrEmpty(settings.CSSClass))
            {
                card.CSSClass = settings.CSSClass;
            }

            // The label is always written, even when it is empty or null, unlike the CSS class
            // above.
            card.Label = settings.Label;
            return card;
        }

        #endregion


        #region Properties
        /// <summary>
        /// The text label to be displayed for all Card components.
        /// </summary>
        [Meldanix.Common.Core.WorkView.Attributes.ComponentProperty("label")]
        public string Label
        {
            get
            {
                // The getter is read again on each access, so the value always reflects what is
                // currently stored in the component's properties.
                return GetComponentPropertyAsString(ComponentProperty.Label, true, true);
            }
            set
            {
                // Reads the current Label first so the comparison can tell whether the value
                // really changed; the comparison is culture-sensitive and case-sensitive.
                SetDataObjectProperty(Label, value, StringComparison.CurrentCulture,
                    (v) => AddOrUpdateComponentProperty(ComponentProperty.Label, v), BindingEventArgs.Label);
            }
        }

        /// <summary>
        /// The width of this component. Can be a number or a percentage.
        /// </summary>
        public string Width
        {
            get
            {
                // The width is kept as a style entry rather than a component property, so it shows
                // up in GetStyles and can be removed through RemoveStyle("width").
                return GetStyleValueBase("width", true);
            }
            set
            {
                // Goes through the same style path as AddOrUpdateStyle, so setting Width and
                // calling AddOrUpdateStyle("width", ...) are two routes to one stored value.
                AddOrUpdateStyleBase("width", value, true);
            }
        }

        /// <summary>
        /// The height of this component. Can be a number or a percentage.
        /// </summary>
        public string Height
        {
            get
            {
                return GetStyleValueBase("height", true);
            }
            set
            {
                AddOrUpdateStyleBase("height", value, true);
            }
        }

        /// <summary>
        /// The CSS class for this component. It will be applied with class=&lt;CSSClass&gt; during rendering.
        /// </summary>
        [Meldanix.Common.Core.WorkView.Attributes.ComponentProperty("class")]
        public string CSSClass
        {
            get
            {
                return GetComponentPropertyAsString(ComponentProperty.Class, true, true);
            }
            set
            {
                // OnCSSClassChanged runs only when the setter reports an actual change, so writing
                // the same class again raises no follow-up notification.
                if (SetDataObjectProperty(CSSClass, value, StringComparison.CurrentCulture,
                    (v) => AddOrUpdateComponentProperty(ComponentProperty.Class, v), BindingEventArgs.CSSClass))
                {
                    OnCSSClassChanged();
                }
            }
        }
        #endregion

        #region Style Methods

        /// <inheritdoc />
        public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
        {
            // Passes the same final argument as the Width and Height setters, so styles added by
            // name are stored the same way as those two.
            return AddOrUpdateStyleBase(styleName, styleValue, true);
        }

        /// <inheritdoc />
        public IEnumerable<WVStyleBase> GetStyles()
        {
            return GetStylesBase();
        }

        /// <inheritdoc />
        public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
        {
            return GetStyleValueBase(styleName, returnEmptyIfNull);
        }

        /// <inheritdoc />
        public bool RemoveStyle(string styleName)
        {
            return RemoveStyleBase(styleName);
        }

        /// <summary>
        /// The keys listed here are the style names the Property Window offers for a card; a new
        /// style needs an entry here to get an editor.
        /// </summary>
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // A SortedDictionary keeps the entries ordered by key, so "--card-..." entries sort
            // ahead of "height" and "width" whatever order they are written in.
            var dictionary = new SortedDictionary<string, WVStyleDisplayer>
            {
                { "width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "height", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--card-background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--card-background-image", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--card-background-position", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--card-background-repeat", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--card-border-radius", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--card-label-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
                { "--card-label-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
                { "--card-label-font-weight", new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>
                    {
                        new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Empty), string.Empty),
                        new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Normal))
                    })
                },
            };
            // A new dictionary is built on every call, so callers cannot change the shared set of
            // displayers by editing the result.
            return dictionary;
        }
        #endregion
    }
}
