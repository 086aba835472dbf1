using Meldanix.OnBaseApps.Attributes;
using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Operations
{
    /// <summary>
    /// Configuration class to set a json config value on a flex control object/input
    /// </summary>
    /// <typeparam name="T">Type of value being set on the control's input</typeparam>
    [OperationType("set-flex-control-input")]
    public class SetFlexControlInputOperationConfigurationData<T> : IOperationConfigurationData
    {
        /// <summary>
        /// Details of the data value being set by the operation
        /// </summary>
        [JsonProperty("value")]
        public ValueConfigData<T> Value { get; set; }

        /// <summary>
        /// ID of the control being updated by the operation.
        /// </summary>
        [JsonProperty("controlId")]
        public string ControlID { get; set; }

        /// <summary>
        /// Name of the input being updated on the control.
        /// </summary>
        [JsonProperty("controlInput")]
        public string ControlInput { get; set; }
    }
}
