using Meldanix.OnBaseApps.Models.ApplicationConfigurationModels;
using Meldanix.OnBaseApps.Operations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// Flex Runtime Configuration used when launching a Flex application.
    /// </summary>
    public class FlexRuntimeConfiguration
    {
        /// <summary>
        /// Application configuration node name
        /// </summary>
        [JsonProperty("systemName")]
        public string SystemName { get; set; }

        /// <summary>
        /// Application configuration
        /// </summary>
        [JsonProperty("config")]
        public FlexApplicationConfiguration Config { get; set; }

        /// <summary>
        /// Gets or sets the extra environment data
        /// </summary>
        [JsonProperty("envData")]
        public dynamic EnvironmentData { get; set; }

        /// <summary>
        /// Logging level
        /// </summary>
        [JsonProperty("minimumLoggingLevel")]
        public int MinimumLoggingLevel { get; set; }

        /// <summary>
        /// Shell configuration for client FLEX
        /// </summary>
        [JsonProperty("shellConfig")]
        public FlexShellConfiguration ShellConfig { get; set; }

        /// <summary>
        /// Actions to be dispatched at startup
        /// </summary>
        [JsonProperty("stateActions")]
        public IEnumerable<StateAction> StateActions { get; set; }
    }

    /// <summary>
    /// Flex Application Configuration
    /// </summary>
    public class FlexApplicationConfiguration
    {
        /// <summary>
        /// Used to designate the Application that should be loaded by default, accessed via BootstrapScreen.
        /// </summary>
        [JsonProperty("bootstrapScreen")]
        public string BootstrapScreen { get; set; }

        /// <summary>
        /// Any configured control definitions.
        /// </summary>
        [JsonProperty("controlDefinitions")]
        public IEnumerable<dynamic> ControlDefinitions { get; set; }

        /// <summary>
        /// The route for this screen
        /// </summary>
        [JsonProperty("route")]
        public string Route { get; set; }

        /// <summary>
        /// The screens that belong to this application
        /// </summary>
        [JsonProperty("screens")]
        public IEnumerable<FlexScreenConfiguration> Screens { get; set; }
    }

    /// <summary>
    /// Flex Screen Configuration
    /// </summary>
    public class FlexScreenConfiguration
    {
        /// <summary>
        /// Unique GUID ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// System name for this screen, such as App01Grid
        /// </summary>
        [JsonProperty("systemName")]
        public string SystemName { get; set; }

        /// <summary>
        /// One FLEX Template name that defines what UI will be used for the entire screen.
        /// </summary>
        [JsonProperty("htmlContentTemplate")]
        public string HTMLContentTemplate { get; set; }

        /// <summary>
        /// Defines lifecycle hook operations that can run when this screen is open
        /// e.g. OnMount, OnUnmount
        /// </summary>
        [JsonProperty("hooks")]
        public IEnumerable<FlexLifecycleHook> Hooks { get; set; }

        /// <summary>
        /// Defines one or more lists for operations that can be referenced by control events
        /// </summary>
        [JsonProperty("operationLists")]
        public IEnumerable<FlexOperationConfigurationList> OperationLists { get; set;}

        /// <summary>
        /// Configurations of the controls on this screen
        /// </summary>
        [JsonProperty("controlConfigurations")]
        public IEnumerable<FlexControlConfiguration> ControlConfigurations { get; set; }

        /// <summary>
        /// Routes defined for this screen
        /// </summary>
        [JsonProperty("routes")]
        public IEnumerable<FlexRoute> Routes { get; set; }
    }

    /// <summary>
    /// Flex Control Configuration
    /// </summary>
    public class FlexControlConfiguration
    {
        /// <summary>
        /// GUID ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Unity control selector
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Data for the control
        /// </summary>
        [JsonProperty("data")]
        public IControlConfigurationData Data { get; set; }

        /// <summary>
        /// Defines event listeners on this control that are to run an operation list
        /// </summary>
        [JsonProperty("eventMappings")]
        public IEnumerable<dynamic> EventMappings { get; set; }

        /// <summary>
        /// Defines how the "properties" of this control are to be "bound" to values in order for them to be updated.
        /// </summary>
        [JsonProperty("bindings")]
        public IEnumerable<dynamic> Bindings { get; set; }

        /// <summary>
        /// Defines whether the control should be full-width in its layout cell
        /// </summary>
        [JsonProperty("shouldFill")]
        public bool ShouldFill { get; set; }

        /// <summary>
        /// CSS style properties to be applied to the component within the layout.
        /// </summary>
        [JsonProperty("styles")]
        public Dictionary<string, string> Styles { get; set; }
    }

    /// <summary>
    /// Flex Shell Configuration
    /// </summary>
    public class FlexShellConfiguration
    {
        /// <summary>
        /// Icon used on startup screens
        /// </summary>
        [JsonProperty("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Display title
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// System name of the theme that should be applied by default
        /// </summary>
        [JsonProperty("defaultTheme")]
        public string DefaultTheme { get; set; }

        /// <summary>
        /// Themes supported by this deployment
        /// </summary>
        [JsonProperty("themes")]
        public IEnumerable<FlexTheme> Themes { get; set; }
    }

    /// <summary>
    /// FLEX representation of an OnBase theme
    /// </summary>
    public class FlexTheme
    {
        /// <summary>
        /// System name
        /// </summary>
        [JsonProperty("systemName")]
        public string SystemName { get; set; }

        /// <summary>
        /// Display name
        /// </summary>
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Theme Configuration.
        /// </summary>
        [JsonProperty("config")]
        public FlexThemeConfiguration Config { get; set; }
    }

    /// <summary>
    /// FLEX representation of an OnBase theme's configuration
    /// </summary>
    public class FlexThemeConfiguration
    {
        /// <summary>
        /// CSS variables defined for this theme
        /// </summary>
        [JsonProperty("cssVariables")]
        public IEnumerable<CSSVariable> CSSVariables { get; set; }
    }

    /// <summary>
    /// Defines a CSS variable and its value
    /// </summary>
    public class CSSVariable
    {
        /// <summary>
        /// The variable name
        /// </summary>
        [JsonProperty("key")]
        public string Key { get; set; }

        /// <summary>
        /// The variable value
        /// </summary>
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Action to be dispatched on startup
    /// </summary>
    public class StateAction
    {
        /// <summary>
        /// Action type to be dispatched
        /// </summary>
        [JsonProperty("action")]
        public string Action { get; set; }

        /// <summary>
        /// Action payload to be applied
        /// </summary>
        [JsonProperty("payload")]
        public IActionPayload Payload { get; set; }
    }

    /// <summary>
    /// Payload containing sources to be loaded on startup
    /// </summary>
    public class AddSourcesToStoreAction : IActionPayload
    {
        /// <summary>
        /// Type literal used to define the action
        /// </summary>
        public const string ADD_SOURCES_TO_STORE = "[Sources] Add sources to store";
        /// <summary>
        /// Sources to be loaded into sources state store
        /// </summary>
        [JsonProperty("sources")]
        public IEnumerable<Controls.SourceDef> Sources;
    }

    /// <summary>
    /// Payload resetting sources to their initial state
    /// </summary>
    public class ResetSourcesToInitialState : IActionPayload
    {
        /// <summary>
        /// Type literal used to define the action
        /// </summary>
        public const string RESET_TO_INITIAL_STATE = "[Sources] Reset initial state";

    }
}
