/*
 * Maps rows of the girptxmedproc table onto a serializable data object holding four integer
 * columns: gireportnum, medprocnum, seqnum and flags. initTableDef builds the schema once into a
 * static field. GetTableDefinition hands that field to the base class, and the nested Columns
 * class reads it to create its typed column objects. The property setters and the map action in
 * InitializeColumns work on the same private fields. Adding a column means changing the field,
 * property, Columns, ColumnNames, map action and column definition together.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

//T_GIRPTXMEDPROC
namespace FenteLor
{
    /// <summary class="DataObject" table="GIRPTXMEDPROC">
    /// Associates report data to medical procedures
    /// </summary>
    [Serializable]
    public sealed class girptxmedproc : DataObject 
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// Surrogate key to identify a report in ONBASESQL.
        private long _gireportnum ;
        public long gireportnum
        {
            get
            {
                return _gireportnum;
            }
            set
            {
                // Writes go through the base helper rather than straight to the field, tagged with
                // the same column name string used in ColumnNames and initTableDef.
                setFieldIfDifferent(ref _gireportnum, value, "gireportnum");
            }
        }

        /// Indicates the procedure associated with the report
        private long _medprocnum ;
        public long medprocnum
        {
            get
            {
                return _medprocnum;
            }
            set
            {
                setFieldIfDifferent(ref _medprocnum, value, "medprocnum");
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

        /// Various other procedure data as a flag.
        private long _flags ;
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        public static class Columns
        {
            /// Surrogate key to identify a report in ONBASESQL.
            public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
            /// Indicates the procedure associated with the report
            public static readonly IntegerColumn MEDPROCNUM = DatabaseColumn.Create<IntegerColumn>("medprocnum", _tableDef);
            /// Sequence number
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// Various other procedure data as a flag.
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists the columns in the same order as the column definitions and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            { 
                GIREPORTNUM,MEDPROCNUM,SEQNUM,FLAGS});
        }

        public static class ColumnNames
        {
            /// Surrogate key to identify a report in ONBASESQL.
            public const string GIREPORTNUM = "gireportnum";
            /// Indicates the procedure associated with the report
            public const string MEDPROCNUM = "medprocnum";
            /// Sequence number
            public const string SEQNUM = "seqnum";
            /// Various other procedure data as a flag.
            public const string FLAGS = "flags";
        }
        private static string _tableName;
        /// <summary>
        /// Caches the class name on first use; typeof(girptxmedproc).Name gives "girptxmedproc",
        /// the same text initTableDef passes as the table name, but renaming the class would change
        /// only this value.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(girptxmedproc).Name;
                }
                return _tableName;
            }  
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper is given refs to the private fields themselves, so anything it assigns
            // bypasses the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                objectMapper.MapColumn(ref _medprocnum, Columns.MEDPROCNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Does nothing; every column definition here has MaxNumKey = 0 and neither IsPrimary nor
        /// IsIdentity set.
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
            var colDefs = new ColumnDefinition[4] {
                new ColumnDefinition("gireportnum", DataType.Integer) { Property = "_gireportnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("medprocnum", DataType.Integer) { Property = "_medprocnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };
            // The one index covers colDefs[0], which is gireportnum; the array position picks the
            // column, so reordering colDefs would move the index onto another column.
            var indexDefs = new IndexDefinition[1] {
                new IndexDefinition("girptxmedproc1", new ColumnDefinition[] { colDefs[0] } , DbSpace.HSX)
            };


            return new TableDefinition("girptxmedproc", colDefs, indexDefs, DbSpace.HSX, typeof(girptxmedproc), "dranerel");
        }
    } // class girptxmedproc
} // namespace FenteLor
