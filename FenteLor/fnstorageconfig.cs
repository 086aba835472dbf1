/*
 * Maps a row of the fnstorageconfig table holding an integer dayofweek, a timeofday DateTime and
 * an integer endminutes. initTableDef builds one static TableDefinition that declares no indexes.
 * The nested Columns objects are built against that definition, and InitializeColumns binds the
 * three private fields to them by reference. Setters route changes through setFieldIfDifferent
 * with the column name.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class fnstorageconfig : DataObject
    {
        private long _dayofweek;
        /// <summary>
        /// DateTime cannot be null, so a new row starts from the shared default date constant
        /// instead.
        /// </summary>
        private DateTime _timeofday = Default.ONBASE_DEFAULT_DATETIME;
        private long _endminutes;

        private static string _tableName;
        
        /// <summary>
        /// Returns the static definition shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long dayofweek
        {
            get
            {
                return _dayofweek;
            }
            set
            {
                this.setFieldIfDifferent(ref _dayofweek, value, "dayofweek");
            }
        }
        
        public DateTime timeofday
        {
            get
            {
                return _timeofday;
            }
            set
            {
                // The DateTime setter goes through the same base helper as the integer ones.
                this.setFieldIfDifferent(ref _timeofday, value, "timeofday");
            }
        }
        
        public long endminutes
        {
            get
            {
                return _endminutes;
            }
            set
            {
                this.setFieldIfDifferent(ref _endminutes, value, "endminutes");
            }
        }
        
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Yields "fnstorageconfig", equal to the table name literal in initTableDef.
                    _tableName = typeof(fnstorageconfig).Name;
                }
                
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _dayofweek, Columns.DAYOFWEEK);
                // timeofday binds to a DateTimeColumn, unlike the integer columns on either side.
                objectMapper.MapColumn(ref _timeofday, Columns.TIMEOFDAY);
                objectMapper.MapColumn(ref _endminutes, Columns.ENDMINUTES);
            });
        }
        
        /// <summary>
        /// Left empty because no column is primary or identity and each MaxNumKey is 0.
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

        public static class Columns
        {
            public static readonly IntegerColumn DAYOFWEEK = DatabaseColumn.Create<IntegerColumn>("dayofweek", _tableDef);
            /// <summary>
            /// Reading _tableDef here runs the outer static initializer first, so the definition
            /// exists.
            /// </summary>
            public static readonly DateTimeColumn TIMEOFDAY = DatabaseColumn.Create<DateTimeColumn>("timeofday", _tableDef);
            public static readonly IntegerColumn ENDMINUTES = DatabaseColumn.Create<IntegerColumn>("endminutes", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {DAYOFWEEK, TIMEOFDAY, ENDMINUTES});
        }
        
        public static class ColumnNames
        {
            public const string DAYOFWEEK = "dayofweek";
            public const string TIMEOFDAY = "timeofday";
            public const string ENDMINUTES = "endminutes";
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[3];
            colDefs[0] = new ColumnDefinition("dayofweek", DataType.Integer);
            colDefs[0].Property = "_dayofweek";
            colDefs[0].IsPrimary = false;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 0;

            // Datetime takes no width argument, unlike the Char columns in the other tables.
            colDefs[1] = new ColumnDefinition("timeofday", DataType.Datetime);
            colDefs[1].Property = "_timeofday";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;

            colDefs[2] = new ColumnDefinition("endminutes", DataType.Integer);
            colDefs[2].Property = "_endminutes";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;


            // A zero-length array rather than null, so the table is declared with no indexes at
            // all.
            IndexDefinition[] indexDefs = new IndexDefinition[0];




            // Table name and data space match the pattern of the other row classes.
            return new TableDefinition("fnstorageconfig", colDefs, indexDefs, DbSpace.LargeRow, typeof(fnstorageconfig), "dranerel");
        }

        public fnstorageconfig() : base()
        {}
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
    }
}
