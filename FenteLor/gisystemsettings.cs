/*
 * Maps rows of the gisystemsettings table onto a serializable data object with three integer
 * columns: graphicsitemtypenum, maxsearchresults and flags. The schema built by initTableDef sits
 * in a static field shared by all instances. The nested Columns class reads that schema to create
 * its column objects, and InitializeColumns binds them to the private fields. Unlike the other
 * tables here, this one has no index and is stored in DbSpace.DOCUMENT.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

//T_GISYSTEMSETTINGS
namespace FenteLor
{
    /// <summary class="DataObject" table="GISYSTEMSETTINGS">
    /// Stores the various flags and assorted values for DRANEREL that are not able to be stores in a general format like the Values page does
    /// </summary>
    [Serializable]
    public sealed class gisystemsettings : DataObject 
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _graphicsitemtypenum ;
        public long graphicsitemtypenum
        {
            get
            {
                return _graphicsitemtypenum;
            }
            set
            {
                // The base helper receives the column name alongside the value, rather than the
                // field being assigned directly.
                setFieldIfDifferent(ref _graphicsitemtypenum, value, "graphicsitemtypenum");
            }
        }

        private long _maxsearchresults ;
        public long maxsearchresults
        {
            get
            {
                return _maxsearchresults;
            }
            set
            {
                setFieldIfDifferent(ref _maxsearchresults, value, "maxsearchresults");
            }
        }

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
            public static readonly IntegerColumn GRAPHICSITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("graphicsitemtypenum", _tableDef);
            public static readonly IntegerColumn MAXSEARCHRESULTS = DatabaseColumn.Create<IntegerColumn>("maxsearchresults", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All three columns, in the same order as their definitions.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            { 
                GRAPHICSITEMTYPENUM,MAXSEARCHRESULTS,FLAGS});
        }

        public static class ColumnNames
        {
            public const string GRAPHICSITEMTYPENUM = "graphicsitemtypenum";
            public const string MAXSEARCHRESULTS = "maxsearchresults";
            public const string FLAGS = "flags";
        }
        private static string _tableName;
        /// <summary>
        /// Stores typeof(gisystemsettings).Name on first use, which matches the "gisystemsettings"
        /// table name literal.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(gisystemsettings).Name;
                }
                return _tableName;
            }  
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Gives the mapper refs to the fields, so mapped values bypass the setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _graphicsitemtypenum, Columns.GRAPHICSITEMTYPENUM);
                objectMapper.MapColumn(ref _maxsearchresults, Columns.MAXSEARCHRESULTS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty; none of the three columns is primary or identity, and each has MaxNumKey = 0.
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
            var colDefs = new ColumnDefinition[3] {
                new ColumnDefinition("graphicsitemtypenum", DataType.Integer) { Property = "_graphicsitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("maxsearchresults", DataType.Integer) { Property = "_maxsearchresults", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };
            // Zero indexes, so no column, not even a key, is indexed for this table.
            var indexDefs = new IndexDefinition[0] {
            };


            // Uses DbSpace.DOCUMENT, where the report-side tables in this group use HSX.
            return new TableDefinition("gisystemsettings", colDefs, indexDefs, DbSpace.DOCUMENT, typeof(gisystemsettings), "dranerel");
        }
    } // class gisystemsettings
} // namespace FenteLor
