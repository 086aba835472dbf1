using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Provides the data object for oaserver records.
    /// </summary>
    [Serializable]
    public sealed partial class oaserver : DataObject
    {
        /// <summary>
        /// The table definition is built once when the class is first used, before the Columns
        /// nested class reads it, so every column handle below is bound to this single shared
        /// definition. It is excluded from serialization, so a deserialized instance relies on the
        /// static already in place rather than on a copied definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Simple columns for oaserver.
        /// </summary>
        public static class Columns
        {
            /// <summary>Identifies the column named "oaservernum".</summary>
            public static readonly IntegerColumn OASERVERNUM = DatabaseColumn.Create<IntegerColumn>("oaservernum", oaserver._tableDef);
            /// <summary>Identifies the column named "oboaservername".</summary>
            public static readonly CharColumn OBOASERVERNAME = DatabaseColumn.Create<CharColumn>("oboaservername", oaserver._tableDef);
            /// <summary>Identifies the column named "oaservername".</summary>
            public static readonly CharColumn OASERVERNAME = DatabaseColumn.Create<CharColumn>("oaservername", oaserver._tableDef);
            /// <summary>Identifies the column named "oavolumelistname".</summary>
            public static readonly CharColumn OAVOLUMELISTNAME = DatabaseColumn.Create<CharColumn>("oavolumelistname", oaserver._tableDef);
            /// <summary>Identifies the column named "oaport".</summary>
            public static readonly IntegerColumn OAPORT = DatabaseColumn.Create<IntegerColumn>("oaport", oaserver._tableDef);
            /// <summary>Identifies the column named "oausername".</summary>
            public static readonly CharColumn OAUSERNAME = DatabaseColumn.Create<CharColumn>("oausername", oaserver._tableDef);
            /// <summary>Identifies the column named "oapassword".</summary>
            public static readonly CharColumn OAPASSWORD = DatabaseColumn.Create<CharColumn>("oapassword", oaserver._tableDef);
            /// <summary>Identifies the column named "diskgroupnum".</summary>
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", oaserver._tableDef);
            /// <summary>Identifies the column named "physicalplatternum".</summary>
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", oaserver._tableDef);
            /// <summary>Identifies the column named "idletimeout".</summary>
            public static readonly IntegerColumn IDLETIMEOUT = DatabaseColumn.Create<IntegerColumn>("idletimeout", oaserver._tableDef);
            /// <summary>Identifies the column named "flags".</summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", oaserver._tableDef);


            /// <summary>Represents all of the columns in the oaserver table.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OASERVERNUM, OBOASERVERNAME, OASERVERNAME, OAVOLUMELISTNAME, OAPORT, OAUSERNAME, OAPASSWORD, DISKGROUPNUM, PHYSICALPLATTERNUM, IDLETIMEOUT, FLAGS } );
        }

        /// <summary>
        /// Simple column names for oaserver.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>Identifies the column named "oaservernum".</summary>
            public const string OASERVERNUM = "oaservernum";
            /// <summary>Identifies the column named "oboaservername".</summary>
            public const string OBOASERVERNAME = "oboaservername";
            /// <summary>Identifies the column named "oaservername".</summary>
            public const string OASERVERNAME = "oaservername";
            /// <summary>Identifies the column named "oavolumelistname".</summary>
            public const string OAVOLUMELISTNAME = "oavolumelistname";
            /// <summary>Identifies the column named "oaport".</summary>
            public const string OAPORT = "oaport";
            /// <summary>Identifies the column named "oausername".</summary>
            public const string OAUSERNAME = "oausername";
            /// <summary>Identifies the column named "oapassword".</summary>
            public const string OAPASSWORD = "oapassword";
            /// <summary>Identifies the column named "diskgroupnum".</summary>
            public const string DISKGROUPNUM = "diskgroupnum";
            /// <summary>Identifies the column named "physicalplatternum".</summary>
            public const string PHYSICALPLATTERNUM = "physicalplatternum";
            /// <summary>Identifies the column named "idletimeout".</summary>
            public const string IDLETIMEOUT = "idletimeout";
            /// <summary>Identifies the column named "flags".</summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Numeric fields start at 0, and a 0 key is what SetMaxnumKey treats as "not yet
        /// assigned". String fields start at the shared default string instead of null.
        /// </summary>
        private long _oaservernum;
        private string _oboaservername = Default.ONBASE_DEFAULT_STRING;
        private string _oaservername = Default.ONBASE_DEFAULT_STRING;
        private string _oavolumelistname = Default.ONBASE_DEFAULT_STRING;
        private long _oaport;
        private string _oausername = Default.ONBASE_DEFAULT_STRING;
        private string _oapassword = Default.ONBASE_DEFAULT_STRING;
        private long _diskgroupnum;
        private long _physicalplatternum;
        private long _idletimeout;
        private long _flags;
	    private static string _tableName;

        /// <summary>
        /// Gets this table's <see cref="TableDefinition"/>.
        /// </summary>
        /// <returns>A <see cref="TableDefinition"/>.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the oaservernum field.
        /// </summary>
        public long oaservernum
        {
            get { return _oaservernum; }
            // The change is recorded only when the new value differs from the current one, so
            // assigning the same value leaves the object unchanged.
            set { setFieldIfDifferent<long>(ref _oaservernum, value, "oaservernum"); }
        }

        /// <summary>
        /// Gets or sets the oboaservername field.
        /// </summary>
        public string oboaservername
        {
            get { return _oboaservername; }
            set { setFieldIfDifferent<string>(ref _oboaservername, value, "oboaservername"); }
        }

        /// <summary>
        /// Gets or sets the oaservername field.
        /// </summary>
        public string oaservername
        {
            get { return _oaservername; }
            set { setFieldIfDifferent<string>(ref _oaservername, value, "oaservername"); }
        }

        /// <summary>
        /// Gets or sets the oavolumelistname field.
        /// </summary>
        public string oavolumelistname
        {
            get { return _oavolumelistname; }
            set { setFieldIfDifferent<string>(ref _oavolumelistname, value, "oavolumelistname"); }
        }

        /// <summary>
        /// Gets or sets the oaport field.
        /// </summary>
        public long oaport
        {
            get { return _oaport; }
            set { setFieldIfDifferent<long>(ref _oaport, value, "oaport"); }
        }

        /// <summary>
        /// Gets or sets the oausername field.
        /// </summary>
        public string oausername
        {
            get { return _oausername; }
            set { setFieldIfDifferent<string>(ref _oausername, value, "oausername"); }
        }

        /// <summary>
        /// Gets or sets the oapassword field.
        /// </summary>
        public string oapassword
        {
            get { return _oapassword; }
            set { setFieldIfDifferent<string>(ref _oapassword, value, "oapassword"); }
        }

        /// <summary>
        /// Gets or sets the diskgroupnum field.
        /// </summary>
        public long diskgroupnum
        {
            get { return _diskgroupnum; }
            set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
        }

        /// <summary>
        /// Gets or sets the physicalplatternum field.
        /// </summary>
        public long physicalplatternum
        {
            get { return _physicalplatternum; }
            set { setFieldIfDifferent<long>(ref _physicalplatternum, value, "physicalplatternum"); }
        }

        /// <summary>
        /// Gets or sets the idletimeout field.
        /// </summary>
        public long idletimeout
        {
            get { return _idletimeout; }
            set { setFieldIfDifferent<long>(ref _idletimeout, value, "idletimeout"); }
        }

        /// <summary>
        /// Gets or sets the flags field.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Get the table name for this DataObject definition
        /// </summary>
        public static new string TableName
        {
            get
            {
                // The name is taken from the class name the first time it is asked for and then
                // cached. Two threads racing here both compute the same string, so the race is
                // harmless.
                if ( null == _tableName )
                {
                    _tableName = typeof(oaserver).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Constructs a new oaserver.
        /// </summary>
        public oaserver() {}

        /// <summary>
        /// Method that can be overridden to perform custom column initialization.
        /// </summary>
        /// <param name="builder">DatabaseColumnBuilder to manage creation and mapping of columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                objectMapper =>
                {
						// Each field is bound to its column by reference, so the mapper reads and
						// writes the private fields directly and bypasses setFieldIfDifferent.
						// Loading a row therefore does not mark fields as changed. The order here
						// follows the Columns list; a new column needs an entry in Columns,
						// ColumnNames, initTableDef and this block.
						objectMapper.MapColumn(ref _oaservernum, oaserver.Columns.OASERVERNUM);
						objectMapper.MapColumn(ref _oboaservername, oaserver.Columns.OBOASERVERNAME);
						objectMapper.MapColumn(ref _oaservername, oaserver.Columns.OASERVERNAME);
						objectMapper.MapColumn(ref _oavolumelistname, oaserver.Columns.OAVOLUMELISTNAME);
						objectMapper.MapColumn(ref _oaport, oaserver.Columns.OAPORT);
						objectMapper.MapColumn(ref _oausername, oaserver.Columns.OAUSERNAME);
						objectMapper.MapColumn(ref _oapassword, oaserver.Columns.OAPASSWORD);
						objectMapper.MapColumn(ref _diskgroupnum, oaserver.Columns.DISKGROUPNUM);
						objectMapper.MapColumn(ref _physicalplatternum, oaserver.Columns.PHYSICALPLATTERNUM);
						objectMapper.MapColumn(ref _idletimeout, oaserver.Columns.IDLETIMEOUT);
						objectMapper.MapColumn(ref _flags, oaserver.Columns.FLAGS);

                });
        }

        /// <summary>
        /// Max value to primary key columns
        /// </summary>
        /// <param name="dataSourceName">names of DataSource Key</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is drawn only when oaservernum is still 0, the default of a new object. A row
            // read from the database or given an explicit number keeps its key, so calling this
            // twice does not consume a second legacy key.
            if (oaservernum == 0)
            {
                // The number comes from the legacy sequence named OAServerNum for the given data
                // source and not from a database identity. This matches IsIdentity being false on
                // the primary key column, so the row must have its key set before it is inserted.
                oaservernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OAServerNum);
            }
        }

        /// <summary>
        /// The value which determines whether or not to use custom key generator
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returning false keeps this table on the standard key path, which runs through
            // SetMaxnumKey.
            get { return false; }
        }

        /// <summary>
        /// Initilizes the table definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Create the columns
            ColumnDefinition[] columns = new ColumnDefinition[11];
            columns[0] = new ColumnDefinition("oaservernum", DataType.Integer);
            columns[0].Property = "_oaservernum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // MaxNumKey is set only on the primary key column; every other column leaves it at 0,
            // which ties this column, and no other, to the legacy key sequence.
            columns[0].MaxNumKey = 91;
            columns[1] = new ColumnDefinition("oboaservername", DataType.Char, 50);
            columns[1].Property = "_oboaservername";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("oaservername", DataType.Char, 255);
            columns[2].Property = "_oaservername";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("oavolumelistname", DataType.Char, 255);
            columns[3].Property = "_oavolumelistname";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("oaport", DataType.Integer);
            columns[4].Property = "_oaport";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // Char lengths here cap what the column stores, for example 32 characters for the user
            // name and 100 for the password. Longer values may be cut off or rejected by the
            // database.
            columns[5] = new ColumnDefinition("oausername", DataType.Char, 32);
            columns[5].Property = "_oausername";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("oapassword", DataType.Char, 100);
            columns[6].Property = "_oapassword";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("diskgroupnum", DataType.Integer);
            columns[7].Property = "_diskgroupnum";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("physicalplatternum", DataType.Integer);
            columns[8].Property = "_physicalplatternum";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("idletimeout", DataType.Integer);
            columns[9].Property = "_idletimeout";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition("flags", DataType.Integer);
            columns[10].Property = "_flags";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;

            // Create the indexes
            IndexDefinition[] indices = new IndexDefinition[2];
            // This unique index on the primary key column repeats the rule that oaservernum
            // identifies a single row.
            indices[0] = new IndexDefinition("oaserver1", new ColumnDefinition[] { columns[0]}, DbSpace.Dallas2K);
            indices[0].IsUnique = true;
            // This index is unique across the pair diskgroupnum and physicalplatternum. Two
            // servers may share a disk group or a platter number, but not both. A second row with
            // the same pair is rejected when the index is enforced.
            indices[1] = new IndexDefinition("oaserver2", new ColumnDefinition[] { columns[7], columns[8]}, DbSpace.Dallas2K);
            indices[1].IsUnique = true;

            // Create the table
            return new TableDefinition("oaserver", columns, indices, DbSpace.Dallas2K, typeof(oaserver), "dranerel");
        }
    }
}
