/*
 * Maps one row of the scanqueuelevel table onto a DataObject. The row has scanqueuenum, two more
 * integer values, an email string and a last-update time. initTableDef builds one static
 * TableDefinition holding the columns, the single index and the storage space. GetTableDefinition
 * and the nested Columns class both read that same instance. InitializeColumns ties each backing
 * field to its Columns entry. A new column therefore has to be added in five places at once: the
 * field and property, the map action, the definition array, Columns and ColumnNames.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class scanqueuelevel : DataObject
    {
        /// <summary>
        /// Filled on the first read of TableName and then kept for the life of the process.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Hands back the shared static definition instead of building one, so every instance
        /// reports the same columns and index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Primary/Foreign Keys
        private long _scanqueuenum;
        public long scanqueuenum
        {
            get { return _scanqueuenum; }
            // The setter writes through setFieldIfDifferent with the property name rather than
            // assigning the field, as every property in this class does.
            set { setFieldIfDifferent(ref _scanqueuenum, value, nameof(scanqueuenum)); }
        }
        #endregion
        #region Data members
        private long _batchstatus;
        public long batchstatus
        {
            get { return _batchstatus; }
            set { setFieldIfDifferent(ref _batchstatus, value, nameof(batchstatus)); }
        }
        private long _highwatermark;
        public long highwatermark
        {
            get { return _highwatermark; }
            set { setFieldIfDifferent(ref _highwatermark, value, nameof(highwatermark)); }
        }
        /// <summary>
        /// String and date fields start from the shared Common.Default values, while the long
        /// fields start at 0.
        /// </summary>
        private string _emailaddress = Common.Default.ONBASE_DEFAULT_STRING;
        public string emailaddress
        {
            get { return _emailaddress; }
            set { setFieldIfDifferent(ref _emailaddress, value, nameof(emailaddress)); }
        }
        private DateTime _lastupdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime lastupdate
        {
            get { return _lastupdate; }
            set { setFieldIfDifferent(ref _lastupdate, value, nameof(lastupdate)); }
        }
        #endregion

        public scanqueuelevel()
        { }

        /// <summary>
        /// Gets the name of the table
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is taken from the class name, so it matches the literal
                // "scanqueuelevel" given to TableDefinition only while the class keeps that name.
                if (_tableName is null)
                    _tableName = typeof(scanqueuelevel).Name;
                return _tableName;
            }
        }

        #region Table Definition
        /// <summary>
        /// Set by a static initializer when the type is first used, before Columns reads it.
        /// initTableDef must not touch Columns, or Columns would be initialized while this field is
        /// still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Defines which properties represents columns in the table
        /// </summary>
        /// <param name="builder">Builder to create columns from</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field goes to the mapper by reference, so the mapper can both read and assign
            // it. The order follows the column array in initTableDef.
            builder.SetMapAction(objectMapper => {                
                objectMapper.MapColumn(ref _scanqueuenum, Columns.SCANQUEUENUM);
                objectMapper.MapColumn(ref _batchstatus, Columns.BATCHSTATUS);
                objectMapper.MapColumn(ref _highwatermark, Columns.HIGHWATERMARK);
                objectMapper.MapColumn(ref _emailaddress, Columns.EMAILADDRESS);
                objectMapper.MapColumn(ref _lastupdate, Columns.LASTUPDATE);
            });
        }

        /// <summary>
        /// Copies the MaxNumKey in the instance's definition into the Database's copy of metadata.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source to set MaxnumKey in (optional).</param>
        public override void SetMaxnumKey(string dataSourceName)
        { }

    /// <summary>
    /// Returns whether the instance is using non-standard key generation
    /// </summary>
    public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


        /// <summary>
        /// Initializes the instance's table definition
        /// </summary>
        /// <returns>Instance's table definition.</returns>
        internal static TableDefinition initTableDef()
        {
            // No column is marked primary or identity, and every MaxNumKey is 0, in line with
            // SetMaxnumKey doing nothing. emailaddress is the only sized column, at 255.
            var columns = new ColumnDefinition[] 
            {
                new ColumnDefinition("scanqueuenum", DataType.INTEGER)
                { Property = "_scanqueuenum" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("batchstatus", DataType.INTEGER)
                { Property = "_batchstatus" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("highwatermark", DataType.INTEGER)
                { Property = "_highwatermark" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("emailaddress", DataType.CHAR, 255)
                { Property = "_emailaddress" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("lastupdate", DataType.DATETIME)
                { Property = "_lastupdate" ,IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            }; 
            // The only index, scanqueuelevel1, covers columns[0], the scanqueuenum column. Index
            // and table both go in DbSpace.Users.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition( "scanqueuelevel1", new ColumnDefinition[] { columns[0] }, DbSpace.Users )
            };
            return new TableDefinition("scanqueuelevel", columns, indexes, DbSpace.Users, typeof(scanqueuelevel), "dranerel");
        }

        /// <summary>
        /// Provides strongly-typed columns for scanqueuelevel
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SCANQUEUENUM = DatabaseColumn.Create<IntegerColumn>("scanqueuenum", _tableDef);
            public static readonly IntegerColumn BATCHSTATUS = DatabaseColumn.Create<IntegerColumn>("batchstatus", _tableDef);
            public static readonly IntegerColumn HIGHWATERMARK = DatabaseColumn.Create<IntegerColumn>("highwatermark", _tableDef);
            public static readonly CharColumn EMAILADDRESS = DatabaseColumn.Create<CharColumn>("emailaddress", _tableDef);
            public static readonly DateTimeColumn LASTUPDATE = DatabaseColumn.Create<DateTimeColumn>("lastupdate", _tableDef);
            /// <summary>
            /// All repeats the five columns in declaration order, so one value stands for the whole
            /// row.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SCANQUEUENUM, BATCHSTATUS, HIGHWATERMARK, EMAILADDRESS, LASTUPDATE });
        }

        /// <summary>
        /// Provides string constants for scanqueuelevel's column names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants with the same names as the Columns entries, usable wherever a
            /// string constant is needed instead of a column object.
            /// </summary>
            public const string SCANQUEUENUM = "scanqueuenum";
            public const string BATCHSTATUS = "batchstatus";
            public const string HIGHWATERMARK = "highwatermark";
            public const string EMAILADDRESS = "emailaddress";
            public const string LASTUPDATE = "lastupdate";
        }
        #endregion
    }
}
