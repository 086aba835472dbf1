using Meldanix.OnBaseApps.Components;
using Meldanix.OnBaseApps.Controls;
using Meldanix.OnBaseApps.DataAccess;
using Meldanix.OnBaseApps.Enumerations;
using Meldanix.OnBaseApps.Models.ApplicationConfigurationModels;
using Meldanix.OnBaseApps.Operations;
using Meldanix.OnBaseApps.Rendering.Components;
using Meldanix.OnBaseApps.TemplateWriter.Controls;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Web;
using Meldanix.Common.Core;
namespace Meldanix.OnBaseApps.Rendering.ConfigurationCreator
{
    /// <summary>
    /// Builds the runtime configuration for one application: screens, control definitions, state
    /// store actions, themes and the shell.
    /// </summary>
    interface IApplicationConfigurationCreator
    {
        /// <summary>
        /// Collection of screens that exist on the application.
        /// </summary>
        IList<IScreenConfigurationCreator> Screens { get; }

        /// <summary>
        /// Creates a new <see cref="IScreenConfigurationCreator"/> to be added to the application configuration.
        /// </summary>
        /// <param name="id">Id of the screen.</param>
        /// <param name="systemName">Unique system name to use instead of the id when requesting child configurations.</param>
        /// <returns>A new <see cref="IScreenConfigurationCreator"/>.</returns>
        IScreenConfigurationCreator CreateScreen(string id = null, string systemName = null);

        /// <summary>
        /// Set the provided screen as the bootstrapped screen.
        /// </summary>
        void SetScreenToBootstrap(IScreenConfigurationCreator screen);

        /// <summary>
        /// Adds a control definition to the application configuration.
        /// </summary>
        /// <param name="controlDef">The <see cref="FlexControlConfiguration"/> or <see cref="FlexScreenConfiguration"/> being added bindings</param>
        void AddControlDef(object controlDef);

        /// <summary>
        /// Sets the title and icon of the shell that hosts the application's screens.
        /// </summary>
        void SetShellConfig(string title, string icon);

        /// <summary>
        /// Adds a custom action to the application configuration.
        /// </summary>
        /// <param name="action">Action to perform.</param>
        /// <param name="payload">Payload to send for the action.</param>
        void AddStateStoreAction(string action, IActionPayload payload = null);

        /// <summary>
        /// Adds a theme to the application configuration.
        /// </summary>
        /// <param name="systemName">Unique system name for the theme.</param>
        /// <param name="displayName">The display name to show in the UI.</param>
        /// <param name="config">The theme's configuration.</param>
        void AddTheme(string systemName, string displayName, FlexThemeConfiguration config);

        /// <summary>
        /// Get the Flex configuration object for the application.
        /// </summary>
        /// <param name="minimumLoggingLevel">The minimum logging level for the application.</param>
        /// <returns>The Flex configuration object for the application.</returns>
        FlexRuntimeConfiguration ToConfig(HyLogLevel minimumLoggingLevel = HyLogLevel.Warn);
    }

    /// <summary>
    /// Builds the configuration for one control on a screen, including its template, event
    /// mappings, bindings and child controls.
    /// </summary>
    interface IControlConfigurationCreator<TControl>
    {
        /// <summary>
        /// Id of the control.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// The rendered control template.
        /// </summary>
        IFlexControl Control { get; }

        /// <summary>
        /// Add an event mapping for the control.
        /// </summary>
        /// <param name="eventName">The event to listen for on the control.</param>
        /// <param name="operationList">The operation list to invoke when the event is triggered.</param>
        IEventMappingConfigurationCreator AddEventMapping(string eventName, IOperationListConfigurationCreator operationList);

        /// <summary>
        /// Adds a control as a child of the current control.
        /// </summary>
        void AddChild(IControlConfigurationCreator<TControl> child);

        /// <summary>
        /// Adds a binding to the control configuration.
        /// </summary>
        void AddBindings(IFlexPropertyBinding binding);

        /// <summary>
        /// Configures the control to render stretched vertically and horizontally.
        /// </summary>
        void MakeFill();

        /// <summary>
        /// Converts the control configuration into a <see cref="FlexControlConfiguration"/>.
        /// </summary>
        /// <returns> A <see cref="FlexControlConfiguration"/> definition of the control.</returns>
        FlexControlConfiguration ToConfig();
    }

    /// <summary>
    /// Links a control event to the operation list it invokes; the mapping is produced by the
    /// control that added it.
    /// </summary>
    interface IEventMappingConfigurationCreator
    {
        /// <summary>
        /// Retrieves the flex operation event mapping.
        /// </summary>
        /// <returns>A Flex configuration definition of this event mapping.</returns>
        FlexOperationEventMapping ToConfig();
    }

    /// <summary>
    /// Links a screen lifecycle event to the operation list it invokes.
    /// </summary>
    interface IHooksConfigurationCreator
    {
        /// <summary>
        /// Gets the lifecycle hook configuration.
        /// </summary>
        /// <returns>A Flex configuration definition of the lifecycle hook.</returns>
        FlexLifecycleHook ToConfig();
    }

    /// <summary>
    /// Builds the configuration for one operation inside an operation list; the type parameter
    /// names the configuration data that defines the operation.
    /// </summary>
    interface IOperationConfigurationCreator<TOperationType>
    {
        /// <summary>
        /// Id of the operation.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Retrieves the flex operation configuration.
        /// </summary>
        /// <returns>A Flex configuration definition of this operation.</returns>
        FlexOperationConfiguration ToConfig();
    }

    /// <summary>
    /// Builds an ordered list of operations that an event mapping or lifecycle hook can invoke by
    /// its ID.
    /// </summary>
    interface IOperationListConfigurationCreator
    {
        /// <summary>
        /// Id of the operation list.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Adds an operation to this operation list.
        /// </summary>
        /// <param name="configData">Operation configuration data to create the inner operation. Defines the type of operation.</param>
        /// <param name="id">Operation id.</param>
        /// <param name="systemName">Unique system name for this operation to use instead of an id when building workflows.</param>
        IOperationConfigurationCreator<IOperationConfigurationData> AddOperation(IOperationConfigurationData configData, string id = null, string systemName = null);

        /// <summary>
        /// Retrieves the flex operation configuration list.
        /// </summary>
        /// <returns>A Flex configuration definition of this operation list.</returns>
        FlexOperationConfigurationList ToConfig();
    }

    /// <summary>
    /// Builds the configuration for one screen, including its route, controls, operation lists,
    /// hooks and the child routes nested below it.
    /// </summary>
    interface IScreenConfigurationCreator
    {
        /// <summary>
        /// Id of the screen.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Route that the screen will reside on.
        /// </summary>
        string Route { get; }

        /// <summary>
        /// The display name of the screen.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// If this is the top level screen.
        /// </summary>
        bool IsTopLevel { get; }

        /// <summary>
        /// Set the display name for the screen.
        /// </summary>
        /// <param name="displayName">Display name to show.</param>
        void SetDisplayName(string displayName);

        /// <summary>
        /// Set the path that the screen will exist on.
        /// </summary>
        /// <param name="route">The route to set.</param>
        void SetRoute(string route);

        /// <summary>
        /// Marks the screen as the top level screen.
        /// </summary>
        void SetAsTopLevelScreen();

        /// <summary>
        /// Adds a control to the screen configuration.
        /// </summary>
        /// <param name="id">Id to give the control.</param>
        /// <returns>A control configuration creator to build out the control configuration.</returns>
        IControlConfigurationCreator<IControlConfigurationData> AddControlConfiguration(IControlConfigurationData configData, string id = null);

        /// <summary>
        /// Inserts the operation list into the screen configuration.
        /// </summary>
        /// <param name="id">Id of the operation list.</param>
        /// <param name="systemName">Unique system name for this operation list to use instead of an id when building workflows.</param>
        IOperationListConfigurationCreator AddOperationList(string id = null, string systemName = null);

        /// <summary>
        /// Adds a lifecycle hook.
        /// </summary>
        /// <param name="type">The lifecycle hook event to trigger.</param>
        /// <param name="operationList">The operation list to invoke when the event is triggered.</param>
        IHooksConfigurationCreator AddHook(LifecycleEvent type, IOperationListConfigurationCreator operationList);

        /// <summary>
        /// Sets the HTML template. Top level only.
        /// </summary>
        /// <param name="htmlTemplate">The HTML to use for the shell.</param>
        /// <returns>This screen configuration creator.</returns>
        IScreenConfigurationCreator SetHTMLTemplate(string htmlTemplate);

        /// <summary>
        /// Adds a component's route to the screen's route tree.
        /// </summary>
        /// <param name="routerOutlet">Control to output the view to.</param>
        /// <param name="screen">Screen/control tree to add to the current screen.</param>
        /// <param name="path">Route path that the placeholder should be rendered at.</param>
        void AddRouteToScreen(IControlConfigurationCreator<IControlConfigurationData> routerOutlet, IScreenConfigurationCreator screen, string path = "");

        /// <summary>
        /// Retrieves the flex configuration definition.
        /// </summary>
        FlexScreenConfiguration ToConfig();
    }

}
