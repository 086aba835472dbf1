using Meldanix.OnBaseApps.Attributes;
using Meldanix.OnBaseApps.Enumerations;
using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Component to store OpenURL action settings
    /// </summary>
    public class OpenUrlActionConfiguration : ActionConfigurationBase
    {
        /// <summary>
        /// The Url of the route with any variables in the path pre-populated
        /// </summary>
        [JsonProperty("route")]
        public string Route { get; set; }

        /// <inheritdoc />
        protected override ActionType GetActionType()
        {
            // The action type is fixed per subclass, so OpenUrl settings always report OpenUrl
            // regardless of the serialized data.
            return ActionType.OpenUrl;
        }
    }
}
