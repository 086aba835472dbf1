/*
 * Describes one display column of a filter's results: its heading, visibility, width, Excel
 * header, type and style, and the filter view attribute ID that identifies it. Several settings
 * are typed object and hold whatever value the filling code assigns.
 */
using System;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView {
    public class FilterColumnModel {
        public string Alias { get; set; }
        public AttributeType AttributeType { get; set; }
        public object DottedAddress { get; set; }
        public string ExcelColumnHeader { get; set; }
        public long ExcelDataType { get; set; }
        public long ExcelStyleType { get; set; }
        /// <summary>
        /// Matches the keys of FilterObjectModelBase.TypesByFilterViewAttributeID and the first
        /// item of each ColumnValue tuple.
        /// </summary>
        public long FilterViewAttributeID { get; set; }
        public object Flags { get; set; }
        public object GroupNumber { get; set; }
        public string Heading { get; set; }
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
        public long Width { get; set; }
        /// <summary>
        /// The column's size; its width is the column's Width.
        /// </summary>
        public ColumnSizeInfo SizeInfo { get { return new ColumnSizeInfo { Width = Width }; } }

        /// <summary>
        /// SizeInfo builds a new instance on every read, so setting its Width changes only that
        /// copy and never the column's Width.
        /// </summary>
        public class ColumnSizeInfo {
            public long Width { get; set; }
        }
    }
}
