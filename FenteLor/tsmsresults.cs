/*
 * Maps rows of the tsmsresults table onto a serializable DataObject of five integer columns. Its
 * definition differs from the neighbouring table classes in two ways: the index array is empty and
 * the table is placed in DbSpace.Document rather than DbSpace.Index. As elsewhere, the static
 * definition is built once and shared through GetTableDefinition and Columns, and
 * InitializeColumns binds the five long fields to their columns by reference.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class tsmsresults :
        DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region public properties

        public long tstestinstancenum
        {
            get { return _tstestinstancenum; }
            // Like every setter here, the name argument must match ColumnNames.TSTESTINSTANCENUM
            // so that the setter and the mapped column agree.
            set { setFieldIfDifferent(ref _tstestinstancenum, value, "tstestinstancenum"); }
        }

        public long tsquestionnum
        {
            get { return _tsquestionnum; }
            set { setFieldIfDifferent(ref _tsquestionnum, value, "tsquestionnum"); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            // seqnum and displayseqnum are separate columns; setting one does not change the
            // other.
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        public long displayseqnum
        {
            get { return _displayseqnum; }
            set { setFieldIfDifferent(ref _displayseqnum, value, "displayseqnum"); }
        }

        public long tsselected
        {
            get { return _tsselected; }
            // tsselected is a long like the others, so this class enforces no range beyond the
            // integer column type.
            set { setFieldIfDifferent(ref _tsselected, value, "tsselected"); }
        }
        #endregion

        #region public static properties

        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    // The type name equals the table name passed to TableDefinition; renaming the
                    // class would change TableName but not the table name in initTableDef.
                    _tableName = typeof(tsmsresults).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region public static class Columns
        public static class Columns
        {
            public static readonly IntegerColumn TSTESTINSTANCENUM = DatabaseColumn.Create<IntegerColumn>("tstestinstancenum", _tableDef);
            public static readonly IntegerColumn TSQUESTIONNUM = DatabaseColumn.Create<IntegerColumn>("tsquestionnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn DISPLAYSEQNUM = DatabaseColumn.Create<IntegerColumn>("displayseqnum", _tableDef);
            public static readonly IntegerColumn TSSELECTED = DatabaseColumn.Create<IntegerColumn>("tsselected", _tableDef);
            /// <summary>
            /// All includes every column in columns-array order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(TSTESTINSTANCENUM, TSQUESTIONNUM, SEQNUM, DISPLAYSEQNUM, TSSELECTED);
        }
        #endregion

        #region public static class ColumnNames
        public static class ColumnNames
        {
            public const String TSTESTINSTANCENUM = "tstestinstancenum";
            public const String TSQUESTIONNUM = "tsquestionnum";
            public const String SEQNUM = "seqnum";
            public const String DISPLAYSEQNUM = "displayseqnum";
            public const String TSSELECTED = "tsselected";
        }
        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn pairs a field with its Columns entry; adding a column needs a field,
            // a property, a ColumnDefinition, a Columns entry, a ColumnNames constant and a line
            // here.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _tstestinstancenum, Columns.TSTESTINSTANCENUM);
                objectMapper.MapColumn(ref _tsquestionnum, Columns.TSQUESTIONNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _displayseqnum, Columns.DISPLAYSEQNUM);
                objectMapper.MapColumn(ref _tsselected, Columns.TSSELECTED);
            });
        }

        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            // Returns false alongside the empty SetMaxnumKey; no column is primary or identity.
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("tstestinstancenum", DataType.Integer) { Property = "_tstestinstancenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("tsquestionnum", DataType.Integer) { Property = "_tsquestionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("displayseqnum", DataType.Integer) { Property = "_displayseqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("tsselected", DataType.Integer) { Property = "_tsselected", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            
            // Empty array: this definition declares no index, including none over
            // tstestinstancenum or tsquestionnum.
            var indexes = new IndexDefinition[]
            {
            };

            // DbSpace.Document is passed as the table space, unlike the other table classes here,
            // which use DbSpace.Index.
            return new TableDefinition("tsmsresults", columns, indexes, DbSpace.Document, typeof (tsmsresults), "dranerel");
        }
        #region private members - for property values
        private long _tstestinstancenum;
        private long _tsquestionnum;
        private long _seqnum;
        private long _displayseqnum;
        private long _tsselected;

        /// <summary>
        /// Null until TableName first runs.
        /// </summary>
        private static string _tableName;
        #endregion
    }
}
