/*
 * Attribute model used in filters. It adds no members and only routes construction through
 * AttributeModel.
 */
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class FilterAttributeModel : AttributeModel
    {
        /// <summary>
        /// Copies the first ten values of attributeModel, but takes the dotted address from
        /// entryAttr.NumericDottedAddress when entryAttr is given. With a null entryAttr it keeps
        /// attributeModel.DottedAddress. Lookup settings are not carried over.
        /// </summary>
        public FilterAttributeModel(AttributeModel attributeModel, IDottedAddress entryAttr) : 
            base(attributeModel.AttributeId, attributeModel.Name,
                attributeModel.DisplayName, attributeModel.DataType, attributeModel.ReadOnly, attributeModel.Required,
                attributeModel.MaxLength, attributeModel.DatasetId,
                entryAttr == null ? attributeModel.DottedAddress : entryAttr.NumericDottedAddress, attributeModel.RelatedClassId)
        { }

        public FilterAttributeModel(string id, string name, string displayName, AttributeType dataType, bool isReadOnly,
                                    bool isRequired, long maxLength=0, string datasetId=null, string dottedAddress=null, long relatedClassId = 0)
            : base(id, name, displayName, dataType, isReadOnly, isRequired, maxLength, datasetId, dottedAddress, relatedClassId)
        { }
        public FilterAttributeModel()
        { }
    }
}
