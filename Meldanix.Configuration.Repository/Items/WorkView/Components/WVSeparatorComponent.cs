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
    /// Wrapper around a separator component
    /// </summary>
    public class WVSeparatorComponent : WVComponentBase, IConfigSeparatorComponent, IDesignStyleable
    {
        #region constants
        public const ComponentType TopLevelComponentType = ComponentType.Separator;
        /// <summary>
        /// This value is not applied anywhere in this class, so a new separator gets no height
        /// style from it.
        /// </summary>
        public const string DefaultHeight = "15px";
        #endregion
        #region fields
        /// <summary>
        /// Default name used if a name isn't provided
        /// </summary>
        public static readonly string DefaultName = Strings.GetString("STR_RC_WVD_SEPARATOR");
        #endregion

        #region constructors

        /// <summary>
        /// Constructor used when cast from a <see cref="RepositoryItem"/> of 
        /// <see cref="RepositoryItemType.WorkViewComponent"/>
        /// </summary>
        public WVSeparatorComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }
        #endregion
        #region properties

        /// <summary>
        /// Width of the separator component
        /// </summary>
        public string Width
        {
            get
            {
                // Width, height, colour and alignment are stored as styles, so these properties
                // read and write the same entries as GetStyleValue and AddOrUpdateStyle.
                return GetStyleValueBase(Utility.STYLE_WIDTH);
            }
            set
            {
                // Setting a style goes straight to the style store and raises none of the
                // BindingEventArgs notifications declared below.
                AddOrUpdateStyleBase(Utility.STYLE_WIDTH, value);
            }
        }

        /// <summary>
        /// Height of the separator component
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
        /// Background color of the separator component
        /// </summary>
        public string BackgroundColor
        {
            get
            {
                return GetStyleValueBase(Utility.STYLE_BACKGROUND_COLOR);
            }
            set
            {
                AddOrUpdateStyleBase(Utility.STYLE_BACKGROUND_COLOR, value);
            }
        }

        /// <summary>
        /// Alignment option for the separator component
        /// </summary>
        public string TextAlignment
        {
            get
            {
                return GetStyleValueBase(Utility.STYLE_TEXT_ALIGN);
            }
            set
            {
                AddOrUpdateStyleBase(Utility.STYLE_TEXT_ALIGN, value);
            }
        }

        /// <summary>
        /// CSS class of the separator component
        /// </summary>
        [ComponentProperty("class")]
        public string CSSClass
        {
            get
            {
                // The CSS class is kept in the public property set component property rather than
                // as a style, so it is not listed by the style accessors.
                return GetComponentPropertyAsString(ComponentProperty.cpPublicPropertySet);
            }
            set
            {
                // The setter compares the new value with the current one using current-culture
                // rules and only writes the property and raises the CSSClass change notification
                // when they differ.
                if (SetDataObjectProperty(
                    CSSClass,
                    value,
                    StringComparison.CurrentCulture,
                    v => AddOrUpdateComponentProperty(ComponentProperty.cpPublicPropertySet, v),
                    BindingEventArgs.CSSClass))
                {
                    // This extra hook runs only after a real change has been stored, so setting
                    // the same class twice raises nothing.
                    OnCSSClassChanged();
                }
            }
        }
        #endregion
        #region static methods

        /// <summary>
        /// Creates a new separator component based on the data provided and attaches
        /// the repository item to the provide repository
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="parentComponent">WorkView component's parent component</param>
        /// <param name="primaryComponentID">Primary component's item id</param>
        /// <param name="componentGuid">Unique identifier</param>
        /// <param name="settings">Creation settings that specify what to store on the component</param>
        /// <param name="cancellation">The cancellation token to cancel the operation</param>
        /// <returns></returns>
        public static async Task<WVSeparatorComponent> CreateAsync(
            Repository repository,
            WVComponentBase parentComponent,
            ItemID primaryComponentID,
            Guid componentGuid,
            SeparatorCreationSettings settings,
            CancellationToken cancellation = default)
        {
            // The separator passes no initial styles, so a newly created one has only its name
            // and, optionally, its CSS class.
            WVSeparatorComponent c = await CreateBaseComponentAsync<WVSeparatorComponent>
                (
                    repository,
                    parentComponent,
                    primaryComponentID,
                    TopLevelComponentType,
                    settings.Name,
                    componentGuid,
                    default,
                    default,
                    cancellation);
            // A null or empty class is skipped, so the component keeps whatever class property the
            // base creation left, and no change event fires for it.
            if (!string.IsNullOrEmpty(settings.CSSClass))
            {
                c.CSSClass = settings.CSSClass;
            }
            // The returned component has already been attached to the repository by the base
            // creation call.
            return c;
        }
        #endregion
        #region protected methods

        /// <summary>
        /// This method gets the supported style name 2 style displayer for a separator component.
        /// </summary>
        /// <returns>Mapping of style name to a style display</returns>
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // The separator offers no styles to the designer's style editor, even though Width,
            // Height, BackgroundColor and TextAlignment can still be set in code.
            return new SortedDictionary<string, WVStyleDisplayer>
            {
            };
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns all the styles on this component
        /// </summary>
        /// <returns>Styles attached to this component</returns>
        IEnumerable<WVStyleBase> IDesignStyleable.GetStyles() => GetStylesBase();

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
        WVStyleBase IDesignStyleable.AddOrUpdateStyle(string styleName, string styleValue) =>
            AddOrUpdateStyleBase(styleName, styleValue);

        /// <summary>
        /// Removes the style with the specified name if it exists
        /// </summary>
        /// <param name="styleName">Style name</param>
        /// <returns>True if the style is removed, false otherwise</returns>
        bool IDesignStyleable.RemoveStyle(string styleName) => RemoveStyleBase(styleName);
        #endregion

        #region helper classes
        /// <summary>
        /// Contains all the settings to create a separator component
        /// </summary>
        public class SeparatorCreationSettings :
            IComponentCreator
        {
            /// <summary>
            /// WorkView Separator Component type
            /// </summary>
            public static readonly ComponentType TopLevelComponent = ComponentType.Separator;
            #region properties
            /// <summary>
            /// Component name
            /// </summary>
            public string Name
            {
                get;
                set;
            }
            /// <summary>
            /// CSS Class
            /// </summary>
            public string CSSClass
            {
                get;
                set;
            }
            #endregion
            #region constructors

            /// <summary>
            /// The constructor is private so callers must go through
            /// GetDefaultCreationSettingsAsync, which sets the default name.
            /// </summary>
            private SeparatorCreationSettings() :
                base()
            {
                // The name defaults to the localized separator name, and the CSS class stays null,
                // which CreateAsync treats as no class.
                Name = DefaultName;
            }
            #endregion
            #region methods

            /// <summary>
            /// Gets default settings to create a separator component
            /// </summary>
            /// <param name="cancellation">The cancellation token to cancel the operation</param>
            /// <returns></returns>
            public static Task<SeparatorCreationSettings> GetDefaultCreationSettingsAsync(
                CancellationToken cancellation = default)
            {
                // Nothing here awaits or uses the token; the task is returned already completed.
                return Task.FromResult(new SeparatorCreationSettings());
            }

            /// <summary>
            /// Creates a new separator component based on the data provided and attaches
            /// the repository item to the provide repository
            /// </summary>
            /// <param name="repository"></param>
            /// <param name="parentComponent">WorkView component's parent component</param>
            /// <param name="primaryComponentID">Primary component's item id</param>
            /// <param name="componentGuid">Unique identifier</param>
            /// <param name="cancellation">The cancellation token to cancel the operation</param>
            /// <returns></returns>
            public Task<WVSeparatorComponent> CreateSeparatorAsync(
                Repository repository,
                WVComponentBase parentComponent,
                ItemID primaryComponentID,
                Guid componentGuid,
                CancellationToken cancellation = default) =>
                CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);

            /// <summary>
            /// This explicit implementation lets generic creation code build a separator without
            /// knowing its concrete settings type.
            /// </summary>
            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(
                Repository repository,
                WVComponentBase parentComponent,
                ItemID primaryComponentID,
                Guid componentGuid,
                CancellationToken cancellation) => await CreateSeparatorAsync(
                    repository,
                    parentComponent,
                    primaryComponentID,
                    componentGuid,
                    cancellation).ConfigureAwait(false);
            #endregion
        }

        /// <summary>
        /// Contains the notify property changed event args for the SeparatorComponent class
        /// </summary>
        public class BindingEventArgs :
            WVComponentBase.BindingEventArgs
        {
            #region static readonly fields

            /// <summary>
            /// Property changed event args for the <see cref="WVSeparatorComponent.Width"/> property
            /// </summary>
            public static readonly PropertyChangedEventArgs Width =
                    PropertyHelper.CreateEventArg<WVSeparatorComponent, string>(o => o.Width);

            /// <summary>
            /// Property changed event args for the <see cref="WVSeparatorComponent.Height"/> property
            /// </summary>
            public static readonly PropertyChangedEventArgs Height =
                    PropertyHelper.CreateEventArg<WVSeparatorComponent, string>(o => o.Height);

            /// <summary>
            /// Property changed event args for the <see cref="WVSeparatorComponent.BackgroundColor"/> property
            /// </summary>
            public static readonly PropertyChangedEventArgs BackgroundColor =
                    PropertyHelper.CreateEventArg<WVSeparatorComponent, string>(o => o.BackgroundColor);

            /// <summary>
            /// Property changed event args for the <see cref="WVSeparatorComponent.TextAlignment"/> property
            /// </summary>
            public static readonly PropertyChangedEventArgs TextAlignment =
                    PropertyHelper.CreateEventArg<WVSeparatorComponent, string>(o => o.TextAlignment);

            /// <summary>
            /// Property changed event args for the <see cref="WVSeparatorComponent.CSSClass"/> property
            /// </summary>
            public static readonly PropertyChangedEventArgs CSSClass =
                    PropertyHelper.CreateEventArg<WVSeparatorComponent, string>(o => o.CSSClass);

            #endregion
            #region constructor

            /// <summary>
            /// Constructor for the <see cref="BindingEventArgs"/> class.
            /// </summary>
            public BindingEventArgs()
                : base()
            {
            }
            #endregion
        }
        #endregion
    }
}
