/*
 * Maps rows of the ptpwebparthtml table onto a serializable DataObject with two integer columns
 * and one text column of up to 64,000 characters. initTableDef builds the table definition once
 * during type initialization, and GetTableDefinition and the nested Columns class both read that
 * shared instance. InitializeColumns binds each private field by reference to its column, while
 * the property setters send writes through setFieldIfDifferent with the matching column name.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class ptpwebparthtml :
        DataObject
    {
        /// <summary>
        /// Returns the single static definition built at type initialization, shared by every
        /// instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region public properties

        public long ptpwebpartnum
        {
            get { return _ptpwebpartnum; }
            // The name string must equal the column name in initTableDef and ColumnNames, or the
            // setter and the mapped column no longer name the same thing.
            set { setFieldIfDifferent(ref _ptpwebpartnum, value, "ptpwebpartnum"); }
        }

        public long ptplocation
        {
            get { return _ptplocation; }
            set { setFieldIfDifferent(ref _ptplocation, value, "ptplocation"); }
        }

        /// <summary>
        ///Range: from 0 to 64,000
        /// </summary>
        public string ptpwebparthtml_
        {
            get { return _ptpwebparthtml; }
            // The property carries a trailing underscore because C# does not allow a member to
            // share its enclosing type's name; the field and the column keep the plain name.
            set { setFieldIfDifferent(ref _ptpwebparthtml, value, "ptpwebparthtml"); }
        }
        #endregion

        #region public static properties

        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ptpwebparthtml).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region public static class Columns
        public static class Columns
        {
            public static readonly IntegerColumn PTPWEBPARTNUM = DatabaseColumn.Create<IntegerColumn>("ptpwebpartnum", _tableDef);
            public static readonly IntegerColumn PTPLOCATION = DatabaseColumn.Create<IntegerColumn>("ptplocation", _tableDef);
            /// <summary>
            ///Range: from 0 to 64,000
            /// </summary>
            public static readonly VarcharColumn PTPWEBPARTHTML = DatabaseColumn.Create<VarcharColumn>("ptpwebparthtml", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(PTPWEBPARTNUM, PTPLOCATION, PTPWEBPARTHTML);
        }
        #endregion

        #region public static class ColumnNames
        public static class ColumnNames
        {
            public const String PTPWEBPARTNUM = "ptpwebpartnum";
            public const String PTPLOCATION = "ptplocation";
            public const String PTPWEBPARTHTML = "ptpwebparthtml";
        }
        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and passes each backing field by ref, so mapping
            // touches the fields directly rather than going through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _ptpwebpartnum, Columns.PTPWEBPARTNUM);
                objectMapper.MapColumn(ref _ptplocation, Columns.PTPLOCATION);
                objectMapper.MapColumn(ref _ptpwebparthtml, Columns.PTPWEBPARTHTML);
            });
        }

        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("ptpwebpartnum", DataType.Integer) { Property = "_ptpwebpartnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("ptplocation", DataType.Integer) { Property = "_ptplocation", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("ptpwebparthtml", DataType.Varchar, 64000) { Property = "_ptpwebparthtml", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            
            // The indexed column is picked by array position, columns[0] being ptpwebpartnum, so
            // reordering the columns array changes which column is indexed.
            var indexes = new[]
            {
                new IndexDefinition("ptpwebparthtml1", new[] { columns[0] }, DbSpace.Index),
            };

            return new TableDefinition("ptpwebparthtml", columns, indexes, DbSpace.Index, typeof (ptpwebparthtml), "dranerel");
        }
        #region private members - for property values
        private long _ptpwebpartnum;
        private long _ptplocation;
        /// <summary>
        /// Only the string field gets an explicit start value; the long fields begin at 0.
        /// </summary>
        private string _ptpwebparthtml = Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;
        #endregion
    }
}
