/*
 * Presents a stored template component through the template interface, reading identity,
 * data-source and style values from the component's properties on each access. Its content
 * components are fetched from the component manager by the template's ID, and the first fetch is
 * kept. Later calls get that kept list only when they ask for the same data source name and style
 * setting, and otherwise a fresh, uncached list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.WorkView;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// A class to store api data for a template and its contents 
    /// </summary>
    internal class TemplateComponent : ITemplate
    {
        private IV3Component _component;
        /// <summary>
        /// Content components load once on first call and are then shared with later calls that pass
        /// the same arguments.
        /// </summary>
        private volatile List<IComponent> _contentComponents;
        private string _contentComponentsDataSourceName;
        private bool _contentComponentsIncludeStyles;
        private readonly IComponentManager _componentManager;

        private readonly object _contentComponentsSyncLock = new object();

        public TemplateComponent(IV3Component component, IComponentManager componentManager)
        {
            // A null component throws here, so every property below can read _component without a
            // check.
            Guard.VerifyArgumentNotNull(component, "Component");
            _component = component;
            _componentManager = componentManager;
        }

        public long ID => _component.ID;

        long IComponent.ComponentID => _component.ID;

        string IComponent.Name => _component.Name;

        ComponentType IComponent.ComponentType => _component.ComponentType;

        long? IComponent.ParentID => _component.ParentID;

        long IComponent.Sequence => _component.Sequence;

        /// <summary>
        /// The UUID comes from the UniqueId property; a null or malformed value makes Guid.Parse
        /// throw.
        /// </summary>
        Guid IComponent.ComponentUUID => Guid.Parse(_component.GetPropertyValueAsString(ComponentProperty.UniqueId));

        ComponentDataSourceType IDataSourceContainer.DataSourceType =>
            (ComponentDataSourceType)_component.GetPropertyValueAsLong(ComponentProperty.ClassDefinitionType);

        long IDataSourceContainer.DataSourceID => 
            _component.GetPropertyValueAsLong(ComponentProperty.ClassDefinitionId);

        ComponentTemplateBehaviors ITemplate.Behaviors => 
            (ComponentTemplateBehaviors)_component.GetPropertyValueAsLong(ComponentProperty.Behavior);

        public string CSSClass => _component.GetPropertyValueAsString(ComponentProperty.CssClass);

        /// <summary>
        /// Null when the component has no styles; duplicate style names make ToDictionary throw
        /// ArgumentException.
        /// </summary>
        public IReadOnlyDictionary<string, string> Styles => _component.Styles?.ToDictionary(o => o.Name, o => o.Value);

        public string SlotName => null;

        public IReadOnlyList<IComponent> GetContentComponents(ISession session, bool includeStyles)
        {
            if (_contentComponents == null)
            {
                lock (_contentComponentsSyncLock)
                {
                    if (_contentComponents == null)
                    {
                        List<IComponent> contentComponents = new List<IComponent>();
                        // The list is built fully before it is published, so other threads never
                        // see a partly filled list. Calls with another data source or includeStyles
                        // load their own list.
                        contentComponents.AddRange(_componentManager.GetComponentsByPrimaryComponentID(session.DataSourceName, _component.ID, includeStyles));
                        // The data source name and style setting are written before the volatile
                        // list, so a thread that finds the list non-null also sees the key it was
                        // loaded for.
                        _contentComponentsDataSourceName = session.DataSourceName;
                        _contentComponentsIncludeStyles = includeStyles;
                        _contentComponents = contentComponents;
                    }
                }
            }
            // Example: a first call with data source "A" and includeStyles true fills the cache; a
            // later call with "A" and false skips loading above, fails this check and gets a new
            // list from the manager, leaving the cache untouched.
            if (_contentComponentsIncludeStyles == includeStyles && Equals(_contentComponentsDataSourceName, session.DataSourceName))
                return _contentComponents;
            // Mismatched calls are never cached, so each one goes back to the component manager.
            return new List<IComponent>(_componentManager.GetComponentsByPrimaryComponentID(session.DataSourceName, _component.ID, includeStyles));
        }

        public IEnumerable<(ComponentDataSourceType Type, long Id)> GetReferencedConfigDataForSecurity() => Enumerable.Empty<(ComponentDataSourceType Type, long Id)>();
    }
}
