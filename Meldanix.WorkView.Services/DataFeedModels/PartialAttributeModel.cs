/*
 * Attribute model that can nest, because Attributes maps string keys to child partial attributes
 * and so forms a tree. The map is left out of the output while null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class PartialAttributeModel : AttributeModel
    {
        [DataMember(EmitDefaultValue = false, Name = "attributes")]
        public IDictionary<string, PartialAttributeModel> Attributes { get; set; }

        /// <summary>
        /// Copies the first ten values of attributeModel but sets MaxLength to 0 for DateTime and
        /// Boolean types, so maxLength is then left out of the output. For example, a Boolean
        /// attribute with MaxLength 5 gets 0, while any other type keeps 5. Lookup settings are not
        /// copied.
        /// </summary>
        public PartialAttributeModel(AttributeModel attributeModel, IDictionary<string, PartialAttributeModel> attributes = null) :
            base(attributeModel.AttributeId, attributeModel.Name, attributeModel.DisplayName, attributeModel.DataType,
                attributeModel.ReadOnly, attributeModel.Required, (attributeModel.DataType != AttributeType.DateTime &&
                attributeModel.DataType != AttributeType.Boolean ? attributeModel.MaxLength : 0), attributeModel.DatasetId,
                attributeModel.DottedAddress, attributeModel.RelatedClassId)
        {
            this.Attributes = attributes;
        }

        /// <summary>
        /// Unlike the copying constructor, this one forwards the lookup filter and the lookup and
        /// view operations to the base. It also keeps maxLength as given for every type.
        /// </summary>
        public PartialAttributeModel(string id, string name, string displayName, AttributeType dataType, bool isReadOnly,
                                        bool isRequired, long maxLength=0, string datasetId=null, string dottedAddress=null,
                                        long relatedClassId = 0, IDictionary<string, PartialAttributeModel> attributes=null,
                                        long lookupFilter = 0, OperationDefinitionModel lookupOperation = null,
                                        OperationDefinitionModel viewOperation = null)
          : base (id, name, displayName, dataType, isReadOnly, isRequired, maxLength, datasetId, dottedAddress, relatedClassId, lookupFilter, lookupOperation, viewOperation)
        {
            this.Attributes = attributes;
        }

    }
}
