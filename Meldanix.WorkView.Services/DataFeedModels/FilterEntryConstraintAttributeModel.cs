/*
 * Filter attribute that also carries a user-entered value and a wvOperator.
 */
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class FilterEntryConstraintAttributeModel : FilterAttributeModel
    {
        /// <summary>
        /// Starts as an empty string, not null, so "value" serializes as "" until it is set.
        /// </summary>
        [DataMember(Name = "value")]
        public string Value { get; set; } = "";

        [DataMember(Name = "operator")]
        public wvOperator Operator { get; set; }

        /// <summary>
        /// entryAttr is optional. When given, it replaces the dotted address as described in
        /// FilterAttributeModel.
        /// </summary>
        public FilterEntryConstraintAttributeModel(AttributeModel attributeModel, IDottedAddress entryAttr = null) : 
            base(attributeModel, entryAttr)
        { }

        public FilterEntryConstraintAttributeModel()
        { }
    }
}
