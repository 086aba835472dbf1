/*
 * Carries one attribute value as an untyped object, plus an optional binary value that is left out
 * of the output while it is null.
 */
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class AttributeValueModel
    {
        [DataMember(Name = "value")]
        public object Value { get; set; }

        [DataMember(Name = "binaryValue", EmitDefaultValue = false)]
        public object BinaryValue { get; set; }

        public AttributeValueModel(object value, object binaryValue)
        {
            this.Value = value;
            this.BinaryValue = binaryValue;
        }

        /// <summary>
        /// Leaves BinaryValue null, so only "value" is written.
        /// </summary>
        public AttributeValueModel(object value)
        {
            this.Value = value;
        }

        public AttributeValueModel()
        {
        }
    }
}
