using System.Linq;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>
    /// One column of a medical records list: a chart metadata field, or a keyword type when
    /// IsKeyword is set, with its caption, position, width and sort state.
    /// </summary>
    public class DisplayColumn
    {
        private long _width;

        /// <summary>The chart metadata field shown; 0 for a keyword column.</summary>
        public ChartMetaDataType Type { get; private set; }

        /// <summary>The keyword type shown; 0 for a chart metadata column.</summary>
        public long KeywordTypeID { get; private set; }

        public bool IsKeyword
        {
            get { return KeywordTypeID != 0; }
        }

        /// <summary>
        /// The number a saved user column stores: the keyword type ID for a keyword column, the
        /// chart metadata type otherwise.
        /// </summary>
        public long FieldNum
        {
            get { return IsKeyword ? KeywordTypeID : (long)Type; }
        }

        public string Caption { get; set; }

        public int DisplayOrder { get; set; }

        public long Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    IsWidthDirty = true;
                }
            }
        }

        /// <summary>True once the width was changed after the saved width was applied.</summary>
        public bool IsWidthDirty { get; set; }

        /// <summary>The column's place in the sort order, 1 sorting first; 0 when it does not sort.</summary>
        public int SortKey { get; set; }

        public bool IsSortAscending { get; set; }

        public static DisplayColumn FromChartMetaDataType(ChartMetaDataType type, string caption)
        {
            return new DisplayColumn { Type = type, Caption = caption };
        }

        private static readonly IQuery _keywordTypeQuery = Select.From<keytypetable>()
            .Where.Column(keytypetable.Columns.KEYTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>A keyword column, captioned with the keyword type's name (empty when the type is gone).</summary>
        public static DisplayColumn FromKeywordType(string dataSourceName, long keywordTypeID)
        {
            AggregateDataObject row = new DatabaseContext(dataSourceName).Execute(_keywordTypeQuery, keywordTypeID).FirstOrDefault();
            return new DisplayColumn
            {
                KeywordTypeID = keywordTypeID,
                Caption = row == null ? string.Empty : row.GetDataObject<keytypetable>().keytype
            };
        }

        /// <summary>Takes a saved width without marking it as changed.</summary>
        internal void InitializeWidth(long width)
        {
            _width = width;
            IsWidthDirty = false;
        }

        internal bool Matches(long fieldNum, bool isKeyword)
        {
            return FieldNum == fieldNum && IsKeyword == isKeyword;
        }

        internal bool Matches(SortColumn sortColumn)
        {
            return sortColumn.IsKeyword ? KeywordTypeID == sortColumn.KeywordTypeID : !IsKeyword && Type == sortColumn.Field;
        }
    }
}
