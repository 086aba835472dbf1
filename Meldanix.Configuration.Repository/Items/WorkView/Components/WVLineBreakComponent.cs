/*
 * A line-break work view component whose width, height, background colour and text alignment are
 * stored as named style entries through the base class style helpers, while its CSS class is
 * stored as a component property. New instances come from the nested settings class: the default
 * settings carry the localized default name, and CreateAsync builds the base component and then
 * applies the CSS class only when one is set. The IDesignStyleable members forward straight to the
 * base style methods, and BindingEventArgs holds one property-change argument per property.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using System.ComponentModel;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    public class WVLineBreakComponent : WVComponentBase, IConfigLineBreakComponent, IDesignStyleable
    {
        public const ComponentType TopLevelComponentType = ComponentType.LineBreak;

        public static readonly string DefaultName = Strings.GetString("STR_RC_WVD_LINEBREAK");

        public WVLineBreakComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {

        }

        /// <summary>
        /// Reads and writes the "width" style entry; this setter itself makes no comparison and
        /// calls no change handler, unlike CSSClass. Height, BackgroundColor and TextAlignment
        /// follow the same pattern with their own style names.
        /// </summary>
        public string Width
        {
            get
            {
                return GetStyleValueBase("width");
            }
            set
            {
                AddOrUpdateStyleBase("width", value);
            }
        }

        public string Height
        {
            get
            {
                return GetStyleValueBase("height");
            }
            set
            {
                AddOrUpdateStyleBase("height", value);
            }
        }

        public string BackgroundColor
        {
            get
            {
                return GetStyleValueBase("background-color");
            }
            set
            {
                AddOrUpdateStyleBase("background-color", value);
            }
        }

        public string TextAlignment
        {
            get
            {
                return GetStyleValueBase("text-align");
            }
            set
            {
                AddOrUpdateStyleBase("text-align", value);
            }
        }

        /// <summary>
        /// The attribute ties this property to the component property named "class".
        /// </summary>
        [ComponentProperty("class")]
        public string CSSClass
        {
            get
            {
                return GetComponentPropertyAsString(ComponentProperty.CSSClass);
            }
            set
            {
                // SetDataObjectProperty receives the current value, the new value, a
                // current-culture comparison, a delegate that writes the value and the CSSClass
                // binding argument; OnCSSClassChanged runs only when it returns true.
                if (SetDataObjectProperty(
                    CSSClass,
                    value,
                    StringComparison.CurrentCulture,
                    (v) => AddOrUpdateComponentProperty(ComponentProperty.CSSClass, v),
                    WVLineBreakComponent.BindingEventArgs.CSSClass))
                {
                    OnCSSClassChanged();
                }
            }
        }

        public class LineBreakCreationSettings : IComponentCreator
        {
            public string Name { get; set; }
            public string CSSClass { get; set; }

            public static readonly ComponentType TopLevelComponentType = ComponentType.LineBreak;

            /// <summary>
            /// Only code inside the containing types can construct settings, so outside callers get
            /// an instance from GetDefaultCreationSettingsAsync, which starts with the localized
            /// default name and a null CSS class.
            /// </summary>
            private LineBreakCreationSettings()
            {
                Name = DefaultName;
            }

            /// <summary>
            /// Returns an already completed task, and the cancellation token is not used.
            /// </summary>
            public static Task<LineBreakCreationSettings> GetDefaultCreationSettingsAsync(CancellationToken cancellation = default)
            {
                return Task.FromResult(new LineBreakCreationSettings());
            }

            public Task<WVLineBreakComponent> CreateLineBreak(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation = default)
            {
                return WVLineBreakComponent.CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
            }

            /// <summary>
            /// This explicit implementation lets code that holds only an IComponentCreator build a
            /// line break; awaiting the typed task hands the result back as WVComponentBase.
            /// </summary>
            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation)
            {
                return await CreateLineBreak(repository, parentComponent, primaryComponentID, componentGuid, cancellation).ConfigureAwait(false);
            }
        }

        public static async Task<WVLineBreakComponent> CreateAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, LineBreakCreationSettings settings, CancellationToken cancellation = default)
        {
            // The base component is created with the line-break component type and the name from
            // the settings before any line-break-specific property is applied.
            WVLineBreakComponent c = await CreateBaseComponentAsync<WVLineBreakComponent>(repository, parentComponent, primaryComponentID, WVLineBreakComponent.LineBreakCreationSettings.TopLevelComponentType,
                settings.Name, componentGuid, null, null, cancellation).ConfigureAwait(false);

            // A null or empty CSS class leaves the property untouched, so creating from default
            // settings never runs the CSSClass setter or its change handler.
            if (!string.IsNullOrEmpty(settings.CSSClass))
            {
                c.CSSClass = settings.CSSClass;
            }
            return c;
        }

        /// <summary>
        /// Returns an empty map, so this component adds no style displayers of its own.
        /// </summary>
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            var result = new SortedDictionary<string, WVStyleDisplayer>();
            //no specific styles
            return result;
        }

        /// <summary>
        /// These explicit IDesignStyleable members are only reachable through the interface and
        /// pass every argument unchanged to the matching base style method.
        /// </summary>
        IEnumerable<WVStyleBase> IDesignStyleable.GetStyles()
        {
            return GetStylesBase();
        }

        string IDesignStyleable.GetStyleValue(string styleName, bool returnEmptyIfNull)
        {
            return GetStyleValueBase(styleName, returnEmptyIfNull);
        }

        WVStyleBase IDesignStyleable.AddOrUpdateStyle(string styleName, string styleValue)
        {
            return AddOrUpdateStyleBase(styleName, styleValue);
        }

        bool IDesignStyleable.RemoveStyle(string styleName)
        {
            return RemoveStyleBase(styleName);
        }

        public class BindingEventArgs : WVComponentBase.BindingEventArgs
        {
            public BindingEventArgs() : base() { }

            /// <summary>
            /// Each argument is built once from a property expression, so every notification for a
            /// property reuses the same instance; CSSClass is the one passed by the CSSClass
            /// setter.
            /// </summary>
            public static readonly PropertyChangedEventArgs Width = PropertyHelper.CreateEventArg<WVLineBreakComponent, string>(o => o.Width);
            public static readonly PropertyChangedEventArgs Height = PropertyHelper.CreateEventArg<WVLineBreakComponent, string>(o => o.Height);
            public static readonly PropertyChangedEventArgs BackgroundColor = PropertyHelper.CreateEventArg<WVLineBreakComponent, string>(o => o.BackgroundColor);
            public static readonly PropertyChangedEventArgs TextAlignment = PropertyHelper.CreateEventArg<WVLineBreakComponent, string>(o => o.TextAlignment);
            public static readonly PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg<WVLineBreakComponent, string>(o => o.CSSClass);
        }
    }
}
