using System;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// A display column for the compressed JSON serializer, carrying what the client needs to edit
    /// the column's attribute in place: its class, type, length, mask and data set.
    /// </summary>
    public class EditableFilterColumnModel : FilterColumnModel {
        public long AttributeClassID { get; set; }
        public bool AttributeIsStockAttribute { get; set; }
        public long AttributeLength { get; set; }
        public long AttributeMaskID { get; set; }
        public string AttributeName { get; set; }
        public long AttributeDataID { get; set; }
        public long DatasetId { get; set; }
        public long ParentDatasetId { get; set; }
        public long DisplayColumnID { get; set; }
        public string DisplayText { get; set; }
        public string Mask { get; set; }
        public string MaskPlaceholder { get; set; }
        public bool OverrideApplied { get; set; }
        public bool ReadOnly { get; set; }
        public bool Required { get; set; }
        public long RelatedFilterId { get; set; }
        public AttributeType RelatedDisplayDataType { get; set; }
    }
}
