/*
 * Serializable partial class definition: a class id, an optional data address, attribute models
 * keyed by string and operations keyed by string. FilterDefinitionModel extends it, and
 * ObjectModel holds one as its object definition.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class PartialDefinitionModel
    {
        [DataMember(Name = "classId")]
        public string ClassId { get; internal set; }

        [DataMember(EmitDefaultValue = false, Name = "dataAddress")]
        public string DataAddress { get; internal set; }

        [DataMember(EmitDefaultValue = false, Name = "attributes")]
        public IDictionary<string, PartialAttributeModel> Attributes { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "operations")]
        public IDictionary<string, OperationDefinitionModel> Operations { get; set; }

        public PartialDefinitionModel(string classId, string dataAddress,
          IDictionary<string, PartialAttributeModel> attributes, IDictionary<string, OperationDefinitionModel> operations)
        {
            this.ClassId = classId;
            this.DataAddress = dataAddress;

            // A null attributes argument becomes an empty dictionary. Attributes is therefore
            // always set after this constructor, and "attributes" is written as an empty object
            // rather than left out.
            if (attributes != null)
            {
                this.Attributes = attributes;
            }
            else
            {
                this.Attributes = new Dictionary<string, PartialAttributeModel>();
            }

            // Kept as given, so a null value leaves operations out of the output.
            this.Operations = operations;
        }

        /// <summary>
        /// Leaves Attributes null, unlike the other constructor.
        /// </summary>
        public PartialDefinitionModel()
        {
        }
    }
}
