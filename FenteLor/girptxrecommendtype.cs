/*
 * Maps rows of the girptxrecommendtype table onto a serializable data object with three integer
 * columns: gireportnum, girectypenum and flags. initTableDef builds the schema once into a static
 * field that every instance returns from GetTableDefinition. The nested Columns class creates
 * typed column objects from that schema. InitializeColumns binds those column objects to the
 * private fields behind the properties.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

//T_GIRPTXRECOMMENDTYPE
namespace FenteLor
{
    /// <summary class="DataObject" table="GIRPTXRECOMMENDTYPE">
    /// Table to store follow-up recommendation types.
    /// </summary>
    [Serializable]
    public sealed class girptxrecommendtype : DataObject 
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
                // Passes the column name along with the new value to the base helper, instead of
                // setting the field directly.
                setFieldIfDifferent(ref _gireportnum, value, "gireportnum");
            }
        }

        /// Surrogate key to identify a follow-up recommendation type.
        private long _girectypenum ;
        public long girectypenum
        {
            get
            {
                return _girectypenum;
            }
            set
            {
                setFieldIfDifferent(ref _girectypenum, value, "girectypenum");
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
            public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
            public static readonly IntegerColumn GIRECTYPENUM = DatabaseColumn.Create<IntegerColumn>("girectypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Holds the three columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            { 
                GIREPORTNUM,GIRECTYPENUM,FLAGS});
        }

        public static class ColumnNames
        {
            public const string GIREPORTNUM = "gireportnum";
            public const string GIRECTYPENUM = "girectypenum";
            public const string FLAGS = "flags";
        }
        private static string _tableName;
        /// <summary>
        /// Caches the type name on first read; typeof(girptxrecommendtype).Name equals the table
        /// name literal used in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(girptxrecommendtype).Name;
                }
                return _tableName;
            }  
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Supplies refs to the private fields, so values the mapper assigns skip the property
            // setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                objectMapper.MapColumn(ref _girectypenum, Columns.GIRECTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty; no column definition here has a MaxNumKey other than 0, and none is primary or
        /// identity.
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
                new ColumnDefinition("gireportnum", DataType.Integer) { Property = "_gireportnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("girectypenum", DataType.Integer) { Property = "_girectypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };
            // Indexes gireportnum alone (colDefs[0]); girectypenum is not indexed.
            var indexDefs = new IndexDefinition[1] {
                new IndexDefinition("girptxrecommendtype1", new ColumnDefinition[] { colDefs[0] } , DbSpace.HSX)
            };


            // Builds the definition in DbSpace.HSX for this type.
            return new TableDefinition("girptxrecommendtype", colDefs, indexDefs, DbSpace.HSX, typeof(girptxrecommendtype), "dranerel");
        }
    } // class girptxrecommendtype
} // namespace FenteLor
