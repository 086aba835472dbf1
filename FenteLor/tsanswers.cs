/*
 * Maps rows of the tsanswers table onto a serializable DataObject of four integer columns and two
 * text columns, one variable-length up to 64,000 and one fixed Char of 250. The shared static
 * definition from initTableDef backs GetTableDefinition and the Columns fields, InitializeColumns
 * binds fields to columns for the mapper, and each property setter goes through
 * setFieldIfDifferent with its column name. The one index marks the pair of question number and
 * sequence number as unique.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class tsanswers :
        DataObject
    {
        /// <summary>
        /// Hands back the static _tableDef, so every tsanswers instance reports the same definition
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region public properties

        public long tsquestionnum
        {
            get { return _tsquestionnum; }
            // tsquestionnum is the first half of the unique index declared in initTableDef, so
            // changing it on a stored row can collide with an existing pair.
            set { setFieldIfDifferent(ref _tsquestionnum, value, "tsquestionnum"); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            // seqnum pairs with tsquestionnum in that index; for question 7, seqnum 1 and 2 can
            // coexist, but a second row with 7 and 1 breaks the uniqueness the definition
            // declares.
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        /// <summary>
        ///Range: from 0 to 64,000
        /// </summary>
        public string tsanswertext
        {
            get { return _tsanswertext; }
            set { setFieldIfDifferent(ref _tsanswertext, value, "tsanswertext"); }
        }

        public long tsanswertype
        {
            get { return _tsanswertype; }
            set { setFieldIfDifferent(ref _tsanswertype, value, "tsanswertype"); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        /// <summary>
        ///Range: from 0 to 250
        /// </summary>
        public string tsanswerurl
        {
            get { return _tsanswerurl; }
            // Backed by a Char column of length 250, unlike the Varchar tsanswertext; the property
            // type is string in both cases.
            set { setFieldIfDifferent(ref _tsanswerurl, value, "tsanswerurl"); }
        }
        #endregion

        #region public static properties

        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(tsanswers).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region public static class Columns
        public static class Columns
        {
            public static readonly IntegerColumn TSQUESTIONNUM = DatabaseColumn.Create<IntegerColumn>("tsquestionnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            ///Range: from 0 to 64,000
            /// </summary>
            public static readonly VarcharColumn TSANSWERTEXT = DatabaseColumn.Create<VarcharColumn>("tsanswertext", _tableDef);
            public static readonly IntegerColumn TSANSWERTYPE = DatabaseColumn.Create<IntegerColumn>("tsanswertype", _tableDef);
            /// <summary>
            /// Each column class matches the DataType in initTableDef: IntegerColumn for Integer,
            /// VarcharColumn for tsanswertext, CharColumn for tsanswerurl; a type change has to be
            /// made in both places.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            /// <summary>
            ///Range: from 0 to 250
            /// </summary>
            public static readonly CharColumn TSANSWERURL = DatabaseColumn.Create<CharColumn>("tsanswerurl", _tableDef);
            /// <summary>
            /// All holds the six columns in the same order as the columns array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(TSQUESTIONNUM, SEQNUM, TSANSWERTEXT, TSANSWERTYPE, ITEMNUM, TSANSWERURL);
        }
        #endregion

        #region public static class ColumnNames
        public static class ColumnNames
        {
            public const String TSQUESTIONNUM = "tsquestionnum";
            public const String SEQNUM = "seqnum";
            public const String TSANSWERTEXT = "tsanswertext";
            public const String TSANSWERTYPE = "tsanswertype";
            public const String ITEMNUM = "itemnum";
            public const String TSANSWERURL = "tsanswerurl";
        }
        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Mapping follows the order of the columns array; each MapColumn ties a backing field
            // by ref to the Columns entry of the same name.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _tsquestionnum, Columns.TSQUESTIONNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _tsanswertext, Columns.TSANSWERTEXT);
                objectMapper.MapColumn(ref _tsanswertype, Columns.TSANSWERTYPE);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _tsanswerurl, Columns.TSANSWERURL);
            });
        }

        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            // Paired with the empty SetMaxnumKey: no column here is primary or identity, and each
            // has MaxNumKey 0.
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("tsquestionnum", DataType.Integer) { Property = "_tsquestionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("tsanswertext", DataType.Varchar, 64000) { Property = "_tsanswertext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("tsanswertype", DataType.Integer) { Property = "_tsanswertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("tsanswerurl", DataType.Char, 250) { Property = "_tsanswerurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            
            // The index names columns[0] and columns[1] by position and sets IsUnique, so the
            // composite key is tsquestionnum plus seqnum; reordering the columns array would
            // change that key.
            var indexes = new[]
            {
                new IndexDefinition("tsanswers1", new[] { columns[0], columns[1] }, DbSpace.Index) { IsUnique = true },
            };

            return new TableDefinition("tsanswers", columns, indexes, DbSpace.Index, typeof (tsanswers), "dranerel");
        }
        #region private members - for property values
        private long _tsquestionnum;
        private long _seqnum;
        /// <summary>
        ///Range: from 0 to 64,000
        /// </summary>
        private string _tsanswertext = Default.ONBASE_DEFAULT_STRING;
        private long _tsanswertype;
        private long _itemnum;
        /// <summary>
        ///Range: from 0 to 250
        /// </summary>
        private string _tsanswerurl = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Cache for TableName, null until the first read.
        /// </summary>
        private static string _tableName;
        #endregion
    }
}
