using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// Collection of OnBase FLEX applications
    /// </summary>
    public class OnBaseApplicationCollection
    {
        /// <summary>
        /// FLEX applications
        /// </summary>
        [JsonProperty("items")]
        public IEnumerable<OnBaseApplication> Items { get; set; }
    }

    /// <summary>
    /// An OnBase FLEX application
    /// </summary>
    public class OnBaseApplication
    {
        /// <summary>
        /// Application ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Application unique name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// Application friendly name
        /// </summary>
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Application description
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// URL route
        /// </summary>
        [JsonProperty("route")]
        public string Route { get; set; }

        /// <summary>
        /// Default screen for application to start
        /// </summary>
        [JsonProperty("bootstrapScreen")]
        public string BootstrapScreen { get; set; }

        /// <summary>
        /// User groups with access
        /// </summary>
        [JsonProperty("userGroups")]
        public IEnumerable<long> UserGroups { get; set; }
        /// <summary>
        /// Screens linked to the app
        /// </summary>
        [JsonProperty("screens")]
        public IEnumerable<OnBaseApplicationScreen> Screens { get; set; }
    }
    /// <summary>
    /// A FLEX application screen
    /// </summary>
    public class OnBaseApplicationScreen
    {
        /// <summary>
        /// Unique ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }
        /// <summary>
        /// Unique system name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// Friendly display name for the screen.
        /// </summary>
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }
        /// <summary>
        /// Description of this screen
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }
        /// <summary>
        /// URL route to this page
        /// </summary>
        [JsonProperty("route")]
        public string Route { get; set; }
        /// <summary>
        /// Whether this is a top level screen
        /// </summary>
        [JsonProperty("isTopLevel")]
        public bool IsTopLevel { get; set; }
        /// <summary>
        /// User groups with access
        /// </summary>
        [JsonProperty("userGroups")]
        public IEnumerable<long> UserGroups { get; set; }
        /// <summary>
        /// Layout configuration determining the high-level shape of the content on this page.
        /// </summary>
        [JsonProperty("layout")]
        public OnBaseApplicationLayout Layout { get; set; }
    }
    /// <summary>
    /// Defines a FLEX application Layout configuration
    /// </summary>
    public class OnBaseApplicationLayout
    {
        /// <summary>
        /// Type of template applied to the current "page".
        /// </summary>
        [JsonProperty("type")]
        public LayoutType Type { get; set; }

        /// <summary>
        /// Layout configuration specific to the layout type.
        /// </summary>
        [JsonProperty("config")]
        public dynamic Config { get; set; }
    }
}
