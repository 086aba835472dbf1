using Meldanix.OnBaseApps.Enumerations;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Component to store UploadDocument action settings
    /// </summary>
    public class UploadDocumentActionConfiguration : ActionConfigurationBase
    {
        /// <inheritdoc />
        protected override ActionType GetActionType()
        {
            // Each subclass pins its own action type; returning another value here would make
            // upload settings be treated as a different action.
            return ActionType.UploadDocument;
        }

        /// <summary>
        /// Get or sets a list of preselected Document Type IDs
        /// </summary>
        [JsonProperty("predefinedDocTypeIds")]
        public IList<long> PredefinedDocTypeIDs { get; set; } = new List<long>();
    }
}
