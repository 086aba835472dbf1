/*
 * Turns a component definition into a runtime component object by switching on its component type
 * and building the matching class, handing each one only the shared services it needs. The
 * constructor stores the injected providers and utilities, and GetComponent reads them on every
 * call, creating a new object each time without caching. Data-presenter definitions are split
 * further by a behavior flag. Any type without a case ends in a NotSupportedException.
 */
using System;
using Meldanix.Common;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Core.Solutions.TemplateComponents;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions
{
    using IProviderAccess = Meldanix.WorkView.IProviderAccess;

    internal class ComponentFactory : IComponentFactory
    {
        /// <summary>
        /// The service access is stored rather than its component service, because that service is
        /// only needed for Screen components and is looked up through the ComponentService property
        /// at that point.
        /// </summary>
        private readonly IServiceAccessPrivate _serviceAccess;
        /// <summary>
        /// The Core-abstraction localized provider goes to most components that carry text, such as
        /// buttons, cards, labels, fields, images and hyperlinks.
        /// </summary>
        private readonly ICoreAbsLocalizedConfigItemProvider _absLocalizedConfigItemProvider;
        /// <summary>
        /// This second localized provider, from another namespace, is passed only to ViewComponent.
        /// </summary>
        private readonly Meldanix.Providers.ILocalizedConfigItemProvider _localizedConfigItemProvider;
        /// <summary>
        /// The legacy work view is used only when building Hyperlink and IFrame components.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;
        /// <summary>
        /// The component manager is used only for Template components.
        /// </summary>
        private readonly IComponentManager _componentManager;
        /// <summary>
        /// The resource provider is used only when building Hyperlink and IFrame components.
        /// </summary>
        private readonly IResourceProvider _resourceProvider;
        /// <summary>
        /// The work view utility goes to nearly every component type; Template, Screen and View are
        /// built without it.
        /// </summary>
        private readonly IWorkViewUtility _workViewUtility;
        /// <summary>
        /// Only the AttributeProvider of this access object is read, and only for Field components.
        /// </summary>
        private readonly IProviderAccess _providerAccess;

        /// <summary>
        /// The parameter order differs from the field order, so each value is assigned by name. The
        /// constructor does nothing beyond storing the references.
        /// </summary>
        public ComponentFactory(
            IServiceAccessPrivate serviceAccess,
            ICoreAbsLocalizedConfigItemProvider absLocalizedConfigItemProvider,
            Meldanix.Providers.ILocalizedConfigItemProvider localizedConfigItemProvider,
            IProviderAccess providerAccess,
            IComponentManager componentManager,
            IResourceProvider resourceProvider,
            IWorkViewUtility workViewUtility,
            ILegacyWorkView legacyWorkView)
        {
            _serviceAccess = serviceAccess;
            _absLocalizedConfigItemProvider = absLocalizedConfigItemProvider;
            _localizedConfigItemProvider = localizedConfigItemProvider;
            _providerAccess = providerAccess;
            _legacyWorkView = legacyWorkView;
            _componentManager = componentManager;
            _resourceProvider = resourceProvider;
            _workViewUtility = workViewUtility;
        }

        #region Properties

        /// <summary>
        /// Being expression-bodied, the property reads the service from the service access each
        /// time it is evaluated instead of holding it in a field.
        /// </summary>
        private IComponentServicePrivate ComponentService => _serviceAccess.ComponentServicePrivate;

        #endregion

        /// <summary>
        /// Because this is an explicit interface implementation, callers can reach it only through
        /// an IComponentFactory reference.
        /// </summary>
        IComponent IComponentFactory.GetComponent(IV3Component component)
        {
            // The argument is checked before ComponentType is read from it.
            Guard.VerifyArgumentNotNull(component, "Component");
            var componentType = component.ComponentType;
            switch (componentType)
            {
                case ComponentType.Panel:
                    return new PanelComponent(component, _workViewUtility);
                case ComponentType.Button:
                    return new ButtonComponent(component, _absLocalizedConfigItemProvider, _workViewUtility);
                case ComponentType.Card:
                    return new CardComponent(component, _absLocalizedConfigItemProvider, _workViewUtility);
                case ComponentType.Label:
                    return new LabelComponent(component, _absLocalizedConfigItemProvider, _workViewUtility);
                case ComponentType.Template:
                    return new TemplateComponent(component, _componentManager);
                case ComponentType.Screen:
                    return new ScreenComponent(component, ComponentService, _absLocalizedConfigItemProvider);
                case ComponentType.View:
                    return new ViewComponent(component, _localizedConfigItemProvider);
                case ComponentType.Field:
                    return new FieldComponent(component, _absLocalizedConfigItemProvider, _providerAccess.AttributeProvider, _workViewUtility);
                case ComponentType.Image:
                    return new ImageComponent(component, _absLocalizedConfigItemProvider, _workViewUtility);
                case ComponentType.Separator:
                    return new SeparatorComponent(component, _workViewUtility);
                case ComponentType.Line_Break:
                    return new LineBreakComponent(component, _workViewUtility);
                case ComponentType.Hyperlink:
                    return new HyperlinkComponent(component, _absLocalizedConfigItemProvider,
                        _resourceProvider, _legacyWorkView, _workViewUtility);
                case ComponentType.IFrame:
                    return new IFrameComponent(component, _absLocalizedConfigItemProvider,
                        _resourceProvider, _legacyWorkView, _workViewUtility);
                case ComponentType.Toolbar:
                    return new ToolbarComponent(component, _workViewUtility);
                case ComponentType.Table:
                    return new TableComponent(component, _workViewUtility);
                case ComponentType.Table_Row_Collection:
                    return new TableRowCollectionComponent(component, _workViewUtility);
                case ComponentType.Table_Column_Collection:
                    return new TableColumnCollectionComponent(component, _workViewUtility);
                case ComponentType.Table_Row:
                    return new TableRowComponent(component, _workViewUtility);
                case ComponentType.Table_Column:
                    return new TableColumnComponent(component, _workViewUtility);
                case ComponentType.Table_Cell:
                    return new TableCellComponent(component, _workViewUtility);
                case ComponentType.DataPresenter:
                    // A DataPresenter definition whose behaviors include the List flag becomes a
                    // ListDataPresenterComponent. Without that flag it falls through to a plain
                    // DataPresenterComponent.
                    if (component.GetComponentBehaviorsFlagIsSet(ComponentDataPresenterBehaviors.List))
                    {
                        return new ListDataPresenterComponent(component, _absLocalizedConfigItemProvider, _workViewUtility);
                    }
                    return new DataPresenterComponent(component, _absLocalizedConfigItemProvider, _workViewUtility);
                case ComponentType.Datagrid_Column_Collection:
                    return new DatagridColumnCollectionComponent(component, _workViewUtility);
                case ComponentType.Datagrid_Column:
                    return new DatagridColumnComponent(component, _workViewUtility);
                case ComponentType.DocumentViewer:
                    return new DocumentViewerComponent(component, _workViewUtility);
                case ComponentType.Snippet:
                    return new SnippetComponent(component, _workViewUtility);
                case ComponentType.ImageButton:
                    return new ImageButtonComponent(component, _absLocalizedConfigItemProvider, _workViewUtility);
                default:
                    // A new ComponentType value needs its own case above. Until one is added, the
                    // value lands here and the message names it, in the form "X is not currently
                    // supported."
                    throw new NotSupportedException($"{component.ComponentType} is not currently supported.");
            }
        }
    }
}
