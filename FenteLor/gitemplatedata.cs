/*
 * Maps rows of the gitemplatedata table onto a serializable data object holding two integer
 * columns, obblobnum and seqnum, plus a long text column, obblobdata. initTableDef builds the
 * schema once and keeps it in a static field for every instance. The nested Columns class creates
 * typed columns from that schema, with a VarcharColumn for obblobdata. InitializeColumns binds
 * those columns to the private fields. The table and its index live in DbSpace.DOCUMENT.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

//T_GITEMPLATEDATA
namespace FenteLor
{
    /// <summary class="DataObject" table="GITEMPLATEDATA">
    /// Table that holds template LOB data for report text and GI Template master images.
    /// </summary>
    [Serializable]
    public sealed class gitemplatedata : DataObject 
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _obblobnum ;
        public long obblobnum
        {
            get
            {
                return _obblobnum;
            }
            set
            {
                // Writes go through the base helper with the column name string, not by direct
                // assignment.
                setFieldIfDifferent(ref _obblobnum, value, "obblobnum");
            }
        }

        /// Sequence number
        private long _seqnum ;
        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }

        /// Stores raw template data for report text and GI Template master images.
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
        public string obblobdata
        {
            get
            {
                return _obblobdata;
            }
            set
            {
                setFieldIfDifferent(ref _obblobdata, value, "obblobdata");
            }
        }
        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            /// Sequence number
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// Stores raw template data for report text and GI Template master images.
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
            /// <summary>
            /// Lists the columns in definition order, the text column last.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            { 
                OBBLOBNUM,SEQNUM,OBBLOBDATA});
        }

        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";
            /// Sequence number
            public const string SEQNUM = "seqnum";
            /// Stores raw template data for report text and GI Template master images.
            public const string OBBLOBDATA = "obblobdata";
        }
        private static string _tableName;
        /// <summary>
        /// Caches typeof(gitemplatedata).Name, which equals the table name literal in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(gitemplatedata).Name;
                }
                return _tableName;
            }  
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Passes field refs to the mapper, so obblobdata and the numbers are filled without
            // going through the setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

        /// <summary>
        /// Empty; no column is primary or identity, and every MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Only obblobdata is given a size: DataType.String with a length of 64000.
            var colDefs = new ColumnDefinition[3] {
                new ColumnDefinition("obblobnum", DataType.Integer) { Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("obblobdata", DataType.String, 64000) { Property = "_obblobdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };
            // Indexes obblobnum (colDefs[0]) by itself in DbSpace.DOCUMENT; seqnum is not part of
            // the index.
            var indexDefs = new IndexDefinition[1] {
                new IndexDefinition("gitemplatedata1", new ColumnDefinition[] { colDefs[0] } , DbSpace.DOCUMENT)
            };


            return new TableDefinition("gitemplatedata", colDefs, indexDefs, DbSpace.DOCUMENT, typeof(gitemplatedata), "dranerel");
        }
    } // class gitemplatedata
} // namespace FenteLor
