using System;

namespace Meldanix.Common.Core.WorkView {
    public class FilterColumnModel {
        public string Alias { get; set; }
        public object AttributeType { get; set; }
        public object DottedAddress { get; set; }
        public object ExcelColumnHeader { get; set; }
        public long ExcelDataType { get; set; }
        public long ExcelStyleType { get; set; }
        public long FilterViewAttributeID { get; set; }
        public object Flags { get; set; }
        public object GroupNumber { get; set; }
        public object Heading { get; set; }
        public object HorizontalAlignment { get; set; }
        public bool IsImageThumbnail { get; set; }
        public bool IsVisible { get; set; }
        public object MaxLength { get; set; }
        public string Name { get; set; }
        public object NamedDottedAddress { get; set; }
        public object Sequence { get; set; }
        public object SortNumber { get; set; }
        public object SpecifyFloatPrecision { get; set; }
        public bool UseTextWrapping { get; set; }
        public int Width { get; set; }
    }
}
