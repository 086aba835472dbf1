/*
 * Data contract describing one attribute of a class, with each serialized name set by its
 * DataMember. Members marked EmitDefaultValue = false are left out of the output when they hold
 * their type's default. So a MaxLength or RelatedClassId of 0, or a null DatasetId or operation,
 * does not appear. The filter and partial attribute models in this namespace build on the main
 * constructor and pass its first ten values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class AttributeModel
    {
        [DataMember(Name = "attributeId")]
        public string AttributeId { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "dataType")]
        public AttributeType DataType { get; set; }

        [DataMember(Name = "readonly")]
        public bool ReadOnly { get; set; }

        [DataMember(Name = "required")]
        public bool Required { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "maxLength")]
        public long MaxLength { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "datasetId")]
        public string DatasetId { get; set; }

        [DataMember(Name = "dottedAddress")]
        public string DottedAddress { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "relatedClassId")]
        public long RelatedClassId { get; set; }

        /// <summary>
        /// The initializer makes every constructed instance start valid, and none of the
        /// constructors here change it.
        /// </summary>
        [DataMember(Name = "isValid")]
        public bool IsValid { get; set; } = true;

        [DataMember(EmitDefaultValue = false, Name = "lookupFilter")]
        public long LookupFilter { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "lookupOperation")]
        public OperationDefinitionModel LookupOperation { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "viewOperation")]
        public OperationDefinitionModel ViewOperation { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "errorMessage")]
        public List<string> ErrorMessage { get; set; }

        /// <summary>
        /// Main constructor. Optional values default to 0 or null, and the EmitDefaultValue members
        /// then drop them from the output.
        /// </summary>
        public AttributeModel(string attributeId, string name, string displayName, AttributeType dataType, bool isReadOnly,
          bool isRequired = false, long maxLength = 0, string datasetId = null, string dottedAddress = null,
          long relatedClassId = 0, long lookupFilter = 0, OperationDefinitionModel lookupOperation = null,
          OperationDefinitionModel viewOperation = null)
        {
            this.AttributeId = attributeId;
            this.Name = name;
            this.DisplayName = displayName;
            this.DataType = dataType;
            this.ReadOnly = isReadOnly;
            this.Required = isRequired;
            this.MaxLength = maxLength;
            this.DatasetId = datasetId;
            this.DottedAddress = dottedAddress;
            this.RelatedClassId = relatedClassId;
            this.LookupFilter = lookupFilter;
            this.LookupOperation = lookupOperation;
            this.ViewOperation = viewOperation;
        }

        /// <summary>
        /// Forwards only the first ten values, so LookupFilter, LookupOperation, ViewOperation and
        /// ErrorMessage keep their defaults and IsValid is true again. It throws
        /// NullReferenceException when attributeModel is null, because it reads its properties.
        /// </summary>
        public AttributeModel(AttributeModel attributeModel) :
          this(attributeModel.AttributeId, attributeModel.Name, attributeModel.DisplayName, attributeModel.DataType,
            attributeModel.ReadOnly, attributeModel.Required, attributeModel.MaxLength, attributeModel.DatasetId,
            attributeModel.DottedAddress, attributeModel.RelatedClassId)
        { }

        /// <summary>
        /// Leaves every member at its default except IsValid, which the initializer sets to true.
        /// </summary>
        public AttributeModel()
        {
        }
    }
}
