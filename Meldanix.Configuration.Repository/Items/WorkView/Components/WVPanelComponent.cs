using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// A WVM Panel.
    /// </summary>
    public class WVPanelComponent : WVComponentBase, IConfigPanelComponent
    {
        /// <summary>
        /// The default name used for new panels.
        /// </summary>
        public static readonly string DefaultName = Strings.GetString("STR_RC_OS_WVM_PANEL");

        /// <summary>
        /// The component type.
        /// </summary>
        public static readonly ComponentType ComponentType = MeldanixComponentType.Panel;

        /// <summary>
        /// constructor
        /// </summary>
        public WVPanelComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData) { }

        /// <summary>
        /// Gets or sets the width of the panel, as a CSS property.
        /// </summary>
        public string Width
        {
            get => GetStyleValueBase(WVStyle.PropertyNames.Width);
            set => AddOrUpdateStyleBase(WVStyle.PropertyNames.Width, value);
        }

        /// <summary>
        /// Gets or sets the height of the panel, as a CSS property.
        /// </summary>
        public string Height
        {
            get => GetStyleValueBase(WVStyle.PropertyNames.Height);
            set => AddOrUpdateStyleBase(WVStyle.PropertyNames.Height, value);
        }

        /// <summary>
        /// Gets or sets the background color of the panel, as a CSS property.
        /// </summary>
        public string BackgroundColor
        {
            get => GetStyleValueBase(WVStyle.PropertyNames.BackgroundColor);
            set => AddOrUpdateStyleBase(WVStyle.PropertyNames.BackgroundColor, value);
        }

        /// <summary>
        /// Gets or sets the text alignment, as a CSS property.
        /// </summary>
        public string TextAlignment
        {
            get => GetStyleValueBase(WVStyle.PropertyNames.TextAlign);
            set => AddOrUpdateStyleBase(WVStyle.PropertyNames.TextAlign, value);
        }

        /// <summary>
        /// Gets or sets the CSS class property of this panel.
        /// When set to a valid Meldanix default panel style lists will be loaded to offer helpers to style this panel.
        /// </summary>
        [ComponentProperty("class")]
        public string CSSClass
        {
            get => GetComponentPropertyAsString((ComponentProperty)ItemProperty.CSSClass);
            set
            {
                // The setter runs and OnCSSClassChanged fires only when SetDataObjectProperty
                // reports a change under a current-culture comparison, so assigning the same class
                // again raises no change event.
                if (SetDataObjectProperty(CSSClass, value, StringComparison.CurrentCulture, v =>
                {
                    AddOrUpdateComponentProperty((ComponentProperty)ItemProperty.CSSClass, v);
                }, BindingEventArgs.CSSClass))
                {
                    // Runs only after the new class is stored, so anything it rebuilds from
                    // GetStyleName2StyleDisplayer sees the new CSSClass and its extra style
                    // options.
                    OnCSSClassChanged();
                }
            }
        }
        
        /// <summary>
        /// Creates a new WVPanelComponent in the repository.
        /// </summary>
        /// <param name="repository">The repository in which to create the panel.</param>
        /// <param name="parentComponent">The parent component in which the panel will be added to.</param>
        /// <param name="primaryComponentID">The primary component ID of the newly created panel.</param>
        /// <param name="componentGuid">The guid to be used by the panel.</param>
        /// <param name="settings">Presentation settings for the panel.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The newly created panel component.</returns>
        public static async Task<WVPanelComponent> CreateAsync(Repository repository, WVComponentBase parentComponent,
            ItemID primaryComponentID, Guid componentGuid, PanelCreationSettings settings, CancellationToken cancellation = default)
        {
            // The panel and its initial styles are created first, so the class and the children
            // below have an existing component to attach to.
            var newPanel = await CreateBaseComponentAsync<WVPanelComponent>(repository, parentComponent, primaryComponentID,
                ComponentType, settings.Name, componentGuid, settings.StyleName2Values, null, cancellation).ConfigureAwait(false);

            // A null, empty or whitespace-only class is skipped, so the new panel keeps the class
            // it was created with instead of getting a blank one.
            if (!string.IsNullOrWhiteSpace(settings.CSSClass))
            {
                newPanel.CSSClass = settings.CSSClass;
            }

            // Content is created in list order, each child with a fresh Guid under the new panel
            // and the same primary component ID. A failure part-way leaves the panel and any
            // children already made in place.
            if (settings.Content != null)
            {
                foreach (IComponentCreator c in settings.Content)
                {
                    // Children are awaited one at a time so their creation order, and so their
                    // order in the panel, follows the list.
                    await c.CreateComponentAsync(repository, newPanel, primaryComponentID, Guid.NewGuid(), cancellation).ConfigureAwait(false);
                }
            }

            return newPanel;
        }

        /// <summary>
        /// Gets all styles on this panel.
        /// </summary>
        /// <returns>All styles on the panel.</returns>
        public IEnumerable<WVStyleBase> GetStyles()
        {
            return GetStylesBase();
        }

        /// <summary>
        /// Gets the style value of the specific style group and name.
        /// </summary>
        /// <param name="styleName">The style name to get.</param>
        /// <param name="returnEmptyIfNull">If true, returns the empty string if a value cannot be found. Otherwise, returns null.</param>
        /// <returns>
        /// The value of the style.
        /// If <paramref name="returnEmptyIfNull"/> was false and no style value is found, returns null.
        /// </returns>
        public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
        {
            return GetStyleValueBase(styleName, returnEmptyIfNull);
        }

        /// <summary>
        /// Adds or updates a style to this panel.
        /// </summary>
        /// <param name="styleName">The style name.</param>
        /// <param name="styleValue">The style value.</param>
        /// <returns>The style that was added or updated.</returns>
        public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
        {
            return AddOrUpdateStyleBase(styleName, styleValue);
        }

        /// <summary>
        /// Removes a style from this panel.
        /// </summary>
        /// <param name="styleName">The style name of the style to remove.</param>
        /// <returns>True if a style was removed, false if not.</returns>
        public bool RemoveStyle(string styleName)
        {
            return RemoveStyleBase(styleName);
        }

        /// <summary>
        /// Gets the text alignment <see cref="WVStyleDisplayer"/> by default on the control.
        /// </summary>
        /// <returns>The default text alignment style.</returns>
        public WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer()
        {
            // Casting to the combobox displayer holds because GetStyleName2StyleDisplayer always
            // registers TextAlign with a WVComboboxStyleDisplayer.
            return (WVComboboxStyleDisplayer)ValidLowercaseStyleName2StyleDisplayer[WVStyle.PropertyNames.TextAlign];
        }

        /// <summary>
        /// Gets a <see cref="SortedDictionary{TKey, TValue}"/> of all valid style names and their display and default values.
        /// </summary>
        /// <returns>A dictionary of styles.</returns>
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // Text-align and border-style lists put an empty-string second argument on the first
            // entry, Left and None. Each is the one entry that takes that argument.
            SortedDictionary<string, WVStyleDisplayer> retVal = new SortedDictionary<string, WVStyleDisplayer>()
            {
                { WVStyle.PropertyNames.Width, new WVTextFieldStyleDisplayer() },
                { WVStyle.PropertyNames.Height, new WVTextFieldStyleDisplayer() },
                {
                    WVStyle.PropertyNames.TextAlign, new WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
                    {
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Left), String.Empty),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Right)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Justified)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Center)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Start)),
                    })
                },
                { WVStyle.PropertyNames.BackgroundColor, new WVColorSelectorStyleDisplayer() },
                { WVStyle.PropertyNames.BorderColor, new WVColorSelectorStyleDisplayer() },
                { WVStyle.PropertyNames.BorderWidth, new WVTextFieldStyleDisplayer() },
                {
                    WVStyle.PropertyNames.BorderStyle, new WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
                    {
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.None), String.Empty),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dashed)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dotted)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Solid)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Groove)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Ridge)),
                    })
                },
            };

            //if the class is a headered container export additional styles
            if (CSSClass.Contains("dranerel_wv_headered_container"))
            {
                // Extra custom-property styles are offered only while CSSClass holds this marker.
                // The checks use substring matching, so a class list such as "a
                // dranerel_wv_headered_container" also qualifies. Each block adds keys no other block
                // uses, so Add does not throw on a duplicate key.
                retVal.Add("--header-container-content-background-color", new WVColorSelectorStyleDisplayer());
                retVal.Add("--header-container-header-background-image", new WVTextFieldStyleDisplayer());
                retVal.Add("--header-container-header-background-color", new WVColorSelectorStyleDisplayer());
                retVal.Add("--header-container-header-background-repeat", new WVTextFieldStyleDisplayer());
                retVal.Add("--header-container-header-background-position", new WVTextFieldStyleDisplayer());
                retVal.Add("--header-container-border-color", new WVColorSelectorStyleDisplayer());
                retVal.Add("--header-container-border-radius", new WVTextFieldStyleDisplayer());
                retVal.Add("--header-container-border-width", new WVTextFieldStyleDisplayer());
                retVal.Add(
                    "--header-container-border-style",
                    new WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
                    {
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.None), String.Empty),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dashed)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dotted)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Solid)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Groove)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Ridge)),
                    })
                );
            }

            //if the class is a labeled section
            if (CSSClass.Contains("dranerel_wv_labeled_section"))
            {
                // These section styles are offered alongside any others, since a panel whose class
                // holds several markers gets every matching set.
                retVal.Add("--section-container-background-color", new WVColorSelectorStyleDisplayer());
                retVal.Add("--section-container-border-color", new WVColorSelectorStyleDisplayer());
                retVal.Add("--section-container-border-radius", new WVTextFieldStyleDisplayer());
                retVal.Add("--section-container-border-width", new WVTextFieldStyleDisplayer());
                retVal.Add(
                    "--section-container-border-style",
                    new WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
                    {
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.None), String.Empty),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dashed)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dotted)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Solid)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Groove)),
                        new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Ridge)),
                    })
                );
            }

            //if the class is a card
            if (CSSClass.Contains("dranerel-card"))
            {
                // Card styles come only with the "dranerel-card" marker, the one class listed by
                // GetAvailableSystemCSSClassStylesAsync. Font weight offers only Normal, with the
                // empty-string argument, and Bold.
                retVal.Add("--card-background-color", new WVColorSelectorStyleDisplayer());
                retVal.Add("--card-background-image", new WVTextFieldStyleDisplayer());
                retVal.Add("--card-background-position", new WVTextFieldStyleDisplayer());
                retVal.Add("--card-background-repeat", new WVTextFieldStyleDisplayer());
                retVal.Add("--card-border-radius", new WVTextFieldStyleDisplayer());
                retVal.Add("--card-label-font-color", new WVColorSelectorStyleDisplayer());
                retVal.Add("--card-label-font-size", new WVTextFieldStyleDisplayer());
                retVal.Add(
                    "--card-label-font-weight",
                    new WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>()
                    {
                        new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Normal), String.Empty),
                        new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Bold))
                    })
                );
            }

            return retVal;
        }
        
        /// <summary>
        /// Gets the list of available designer CSS Class defaults to display to the designer.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>List of CSS classes based on designer default panel types.</returns>
        public Task<IEnumerable<string>> GetAvailableSystemCSSClassStylesAsync(CancellationToken cancellationToken)
        {
            // Only the card class is offered to the designer, even though headered containers and
            // labeled sections also get extra styles when their class is typed in.
            return Task.FromResult(new List<string>()
            {
                "dranerel-card"
            }.AsEnumerable());
        }

        /// <summary>
        /// The manual data object used for panel creation.
        /// </summary>
        public class PanelCreationSettings : IComponentCreator
        {
            /// <summary>
            /// Top-level components can pass null for parents and default to this value.
            /// </summary>
            public static readonly ComponentType TopLevelComponentType = ComponentType;

            /// <summary>
            /// The Name of the panel. Mimics the Name property on a WVPanel.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Read-only reference: callers change the default styles by editing this dictionary,
            /// not by replacing it.
            /// </summary>
            private readonly Dictionary<string, string> _styleName2Values;
            /// <summary>
            /// A dictionary of style names and values to be applied to the panel. 
            /// </summary>
            public Dictionary<string, string> StyleName2Values
            {
                get
                {
                    return _styleName2Values;
                }
            }

            /// <summary>
            /// The CSSClass of the panel to be created.
            /// </summary>
            public string CSSClass { get; set; }

            /// <summary>
            /// The content of the panel.
            /// </summary>
            public IList<IComponentCreator> Content { get; private set; }     

            private PanelCreationSettings()
            {
                // Defaults for a new panel: the localized default name, a width of 100% and no
                // content.
                Name = DefaultName;
                _styleName2Values = new Dictionary<string, string>();
                _styleName2Values.Add(WVStyle.PropertyNames.Width, "100%");
                Content = new List<IComponentCreator>();
            }

            /// <summary>
            /// Gets an instance of settings for panel creation with default settings.
            /// </summary>
            /// <param name="cancellation">The cancellation token.</param>
            /// <returns>PanelCreationSettings setup with defaults.</returns>
            public static Task<PanelCreationSettings> GetDefaultCreationSettingsAsync(CancellationToken cancellation = default)
            {
                // Instances come only from this factory because the constructor is private.
                return Task.FromResult(new PanelCreationSettings());
            }

            /// <summary>
            /// This method is a duplicate of PanelComponent's static CreateAsync() but also returns PanelComponent instead of WVComponentBase.
            /// It is useful since PanelCreationSettings is the IComponentCreator instance and also knows how to create itself.
            /// </summary>
            /// <param name="repository">The repository.</param>
            /// <param name="parentComponent">The parent component.</param>
            /// <param name="primaryComponentID">The primary component identifier.</param>
            /// <param name="componentGuid">Identifier for the component.  If you don't want a specific one make this Guid.Empty</param>
            /// <param name="cancellation">The cancellation token.</param>
            /// <returns>The newly created component.</returns>
            public Task<WVPanelComponent> CreatePanelComponentAsync(Repository repository, WVComponentBase parentComponent,
                ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation = default)
            {
                // This settings object is passed as the settings argument, so its name, styles,
                // class and content all apply to the new panel.
                return CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
            }

            /// <inheritdoc/>
            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation)
            {
                return await CreatePanelComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// WVPanelComponent BindingEventArgs
        /// </summary>
        public class BindingEventArgs : WVComponentBase.BindingEventArgs
        {
            public static readonly System.ComponentModel.PropertyChangedEventArgs CSSClass
                = Helpers.PropertyHelper.CreateEventArg<WVPanelComponent, string>(o => o.CSSClass);
        }
    }
}
