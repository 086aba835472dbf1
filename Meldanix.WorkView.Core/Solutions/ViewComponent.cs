/*
 * Wraps a stored view component as a view and templated component, reading its identity, names,
 * help text, data source and template from the component's properties on each access. Unlike the
 * screen wrapper, a bad template value never throws: it is logged and replaced by a fixed error
 * GUID. Redirection is fixed to off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Logging;
using Meldanix.Providers;
using Meldanix.WorkView;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// A class to store data for a View and its associated Classes, Participants, and criteria
    /// </summary>
    internal class ViewComponent : IView, ITemplatedComponent
    {
        private IV3Component _component;
        private ILocalizedConfigItemProvider _localizedConfigItemProvider;

        public ViewComponent(IV3Component component, ILocalizedConfigItemProvider localizedConfigItemProvider)
        {
            _component = component;
            _localizedConfigItemProvider = localizedConfigItemProvider;
        }

        /// <summary>
        /// Read from the ComponentId property and can differ from IComponent.ComponentID, the
        /// wrapped component's own ID; both appear in the missing-template message.
        /// </summary>
        public long ID => _component.GetPropertyValueAsLong(ComponentProperty.ComponentId);

        //explicit implementation for Interface use
        long IComponent.ComponentID => _component.ID;

        /// <summary>
        /// The interface name is the DisplayName property, not the component's stored Name.
        /// </summary>
        string IComponent.Name => DisplayName;

        ComponentType IComponent.ComponentType => _component.ComponentType;

        long? IComponent.ParentID => null;

        long IComponent.Sequence => _component.Sequence;

        /// <summary>
        /// Guid.Parse throws when the Guid property is null or not a valid GUID string.
        /// </summary>
        Guid IComponent.ComponentUUID => Guid.Parse(_component.GetPropertyValueAsString(ComponentProperty.Guid));

        public string DisplayName => _component.GetPropertyValueAsString(ComponentProperty.DisplayName);

        public string DisplayNameLocalized
        {
            get
            {
                // The translated name is looked up by data source name, Component item type and
                // the component's own ID; without an entry the untranslated DisplayName is
                // returned.
                ILocalizedConfigItem localizedConfigItem =
                    _localizedConfigItemProvider.GetLocalizedName(_component.DataSourceName, ConfigurationItemType.Component, _component.ID);
                if (localizedConfigItem != null)
                {
                    return localizedConfigItem.TranslatedValue;
                }

                return DisplayName;
            }
        }

        public string HelpText => _component.GetHelpTextPropertyResolved();

        public string HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();

        /// <summary>
        /// The stored number is cast straight to the enum, with no check that it names a member.
        /// </summary>
        public EditorVersion EditorVersion => (EditorVersion)_component.GetPropertyValueAsLong(ComponentProperty.EditorVersion);

        ComponentDataSourceType IDataSourceContainer.DataSourceType =>
            (ComponentDataSourceType)_component.GetPropertyValueAsLong(ComponentProperty.DataSourceType);

        long IDataSourceContainer.DataSourceID => _component.GetPropertyValueAsLong(ComponentProperty.DataSourceID);

        public Guid ContentTemplateUUID
        {
            get
            {
                string templateUUID = _component.GetPropertyValueAsString(ComponentProperty.ContentTemplate);
                Guid templateGuid = default(Guid);

                // Both an empty value and a string that is not a valid GUID take this branch, so
                // callers get GuidConstants.DefaultErrorGuid and a logged message rather than an
                // exception.
                if (StringUtils.IsNullOrEmpty(templateUUID) || !Guid.TryParse(templateUUID, out templateGuid))
                {
                    ErrorViewerWriter.WriteMessage($"Missing template identified for view {DisplayName} ({ID}) - component {_component.ID}");
                    templateGuid = GuidConstants.DefaultErrorGuid;
                }

                return templateGuid;
            }
        }

        public string DisplayNameLocalizedShortCutRemoved { get; set; }

        public bool IsRedirection => false;

        public long RedirectedFromId => 0;

        string IStyledComponent.CSSClass => _component.GetPropertyValueAsString(ComponentProperty.CSSClass);

        /// <summary>
        /// Null when the component has no styles; duplicate style names make ToDictionary throw
        /// ArgumentException.
        /// </summary>
        IReadOnlyDictionary<string, string> IStyledComponent.Styles => _component.Styles?.ToDictionary(o=>o.Name, o=>o.Value);

        public string SlotName => null;

        public IEnumerable<(ComponentDataSourceType Type, long Id)> GetReferencedConfigDataForSecurity() => Enumerable.Empty<(ComponentDataSourceType Type, long Id)>();
    }
}
