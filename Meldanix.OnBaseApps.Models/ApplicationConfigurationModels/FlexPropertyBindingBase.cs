using Meldanix.OnBaseApps.Attributes;
using Meldanix.OnBaseApps.Enumerations;
using Newtonsoft.Json;
using System;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    /// <summary>
    /// BindingType is derived from the subclass and is read-only, so it is written out but never
    /// set from JSON.
    /// </summary>
    public abstract class FlexPropertyBindingBase : IFlexPropertyBinding
    {
        /// <summary>
        /// Property to update on the control.
        /// </summary>
        [JsonProperty("toProperty")]
        public string ToProperty { get; set; }

        /// <summary>
        /// Type of binding this op represents.
        /// </summary>
        [JsonProperty("bindingType")]
        public string BindingType => EnumStringValueAttribute.GetEnumStringValue(GetBindingType());

        /// <summary>
        /// Each subclass returns one fixed enum value, which is turned into the "bindingType"
        /// string.
        /// </summary>
        protected abstract PropertyBindingType GetBindingType();
    }
}
