using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Provides the data object for obacomponent records.
    /// </summary>
    [Serializable]
    public sealed partial class obacomponent : DataObject
    {
        /// <summary>
        /// The definition is built once per process at type initialization and shared by every
        /// instance and by the Columns handles.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Simple columns for obacomponent.
        /// </summary>
        public static class Columns
        {
            /// <summary>Identifies the column named "obacompnum".</summary>
            public static readonly IntegerColumn OBACOMPNUM = DatabaseColumn.Create<IntegerColumn>("obacompnum", obacomponent._tableDef);
            /// <summary>Identifies the column named "obacompguid".</summary>
            public static readonly CharColumn OBACOMPGUID = DatabaseColumn.Create<CharColumn>("obacompguid", obacomponent._tableDef);
            /// <summary>Identifies the column named "obaname".</summary>
            public static readonly CharColumn OBANAME = DatabaseColumn.Create<CharColumn>("obaname", obacomponent._tableDef);
            /// <summary>Identifies the column named "obacomptype".</summary>
            public static readonly CharColumn OBACOMPTYPE = DatabaseColumn.Create<CharColumn>("obacomptype", obacomponent._tableDef);
            /// <summary>Identifies the column named "parentnum".</summary>
            public static readonly IntegerColumn PARENTNUM = DatabaseColumn.Create<IntegerColumn>("parentnum", obacomponent._tableDef);
            /// <summary>Identifies the column named "primarycompnum".</summary>
            public static readonly IntegerColumn PRIMARYCOMPNUM = DatabaseColumn.Create<IntegerColumn>("primarycompnum", obacomponent._tableDef);
            /// <summary>Identifies the column named "seqnum".</summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", obacomponent._tableDef);
            /// <summary>Identifies the column named "flags".</summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", obacomponent._tableDef);


            /// <summary>Represents all of the columns in the obacomponent table.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OBACOMPNUM, OBACOMPGUID, OBANAME, OBACOMPTYPE, PARENTNUM, PRIMARYCOMPNUM, SEQNUM, FLAGS } );
        }

        /// <summary>
        /// Simple column names for obacomponent.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>Identifies the column named "obacompnum".</summary>
            public const string OBACOMPNUM = "obacompnum";
            /// <summary>Identifies the column named "obacompguid".</summary>
            public const string OBACOMPGUID = "obacompguid";
            /// <summary>Identifies the column named "obaname".</summary>
            public const string OBANAME = "obaname";
            /// <summary>Identifies the column named "obacomptype".</summary>
            public const string OBACOMPTYPE = "obacomptype";
            /// <summary>Identifies the column named "parentnum".</summary>
            public const string PARENTNUM = "parentnum";
            /// <summary>Identifies the column named "primarycompnum".</summary>
            public const string PRIMARYCOMPNUM = "primarycompnum";
            /// <summary>Identifies the column named "seqnum".</summary>
            public const string SEQNUM = "seqnum";
            /// <summary>Identifies the column named "flags".</summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// The numeric fields start at 0, so a component saved without parentnum or primarycompnum
        /// stores 0 in those columns. SetMaxnumKey reads a 0 obacompnum as "no key yet".
        /// </summary>
        private long _obacompnum;
        private string _obacompguid = Default.ONBASE_DEFAULT_STRING;
        private string _obaname = Default.ONBASE_DEFAULT_STRING;
        private string _obacomptype = Default.ONBASE_DEFAULT_STRING;
        private long _parentnum;
        private long _primarycompnum;
        private long _seqnum;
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
        /// Gets or sets the obacompnum field.
        /// </summary>
        public long obacompnum
        {
            get { return _obacompnum; }
            set { setFieldIfDifferent<long>(ref _obacompnum, value, "obacompnum"); }
        }

        /// <summary>
        /// Gets or sets the obacompguid field.
        /// </summary>
        public string obacompguid
        {
            get { return _obacompguid; }
            set { setFieldIfDifferent<string>(ref _obacompguid, value, "obacompguid"); }
        }

        /// <summary>
        /// Gets or sets the obaname field.
        /// </summary>
        public string obaname
        {
            get { return _obaname; }
            set { setFieldIfDifferent<string>(ref _obaname, value, "obaname"); }
        }

        /// <summary>
        /// Gets or sets the obacomptype field.
        /// </summary>
        public string obacomptype
        {
            get { return _obacomptype; }
            set { setFieldIfDifferent<string>(ref _obacomptype, value, "obacomptype"); }
        }

        /// <summary>
        /// Gets or sets the parentnum field.
        /// </summary>
        public long parentnum
        {
            get { return _parentnum; }
            set { setFieldIfDifferent<long>(ref _parentnum, value, "parentnum"); }
        }

        /// <summary>
        /// Gets or sets the primarycompnum field.
        /// </summary>
        public long primarycompnum
        {
            get { return _primarycompnum; }
            set { setFieldIfDifferent<long>(ref _primarycompnum, value, "primarycompnum"); }
        }

        /// <summary>
        /// Gets or sets the seqnum field.
        /// </summary>
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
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
                if ( null == _tableName )
                {
                    _tableName = typeof(obacomponent).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Constructs a new obacomponent.
        /// </summary>
        public obacomponent() {}

        /// <summary>
        /// Method that can be overridden to perform custom column initialization.
        /// </summary>
        /// <param name="builder">DatabaseColumnBuilder to manage creation and mapping of columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                objectMapper =>
                {
						// Mapping binds each column to its private field by reference, so loaded
						// values bypass the change tracking in the property setters.
						objectMapper.MapColumn(ref _obacompnum, obacomponent.Columns.OBACOMPNUM);
						objectMapper.MapColumn(ref _obacompguid, obacomponent.Columns.OBACOMPGUID);
						objectMapper.MapColumn(ref _obaname, obacomponent.Columns.OBANAME);
						objectMapper.MapColumn(ref _obacomptype, obacomponent.Columns.OBACOMPTYPE);
						objectMapper.MapColumn(ref _parentnum, obacomponent.Columns.PARENTNUM);
						objectMapper.MapColumn(ref _primarycompnum, obacomponent.Columns.PRIMARYCOMPNUM);
						objectMapper.MapColumn(ref _seqnum, obacomponent.Columns.SEQNUM);
						objectMapper.MapColumn(ref _flags, obacomponent.Columns.FLAGS);

                });
        }

        /// <summary>
        /// Max value to primary key columns
        /// </summary>
        /// <param name="dataSourceName">names of DataSource Key</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new key is drawn only while obacompnum is 0. Existing or preassigned components
            // keep their number, and repeated calls do not waste sequence values.
            if (obacompnum == 0)
            {
                // The number comes from the ObaCompNum legacy sequence for this data source,
                // because the primary key column is not an identity column.
                obacompnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ObaCompNum);
            }
        }

        /// <summary>
        /// The value which determines whether or not to use custom key generator
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // False keeps this table on the standard key generation path, SetMaxnumKey.
            get { return false; }
        }

        /// <summary>
        /// Initilizes the table definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Create the columns
            ColumnDefinition[] columns = new ColumnDefinition[8];
            columns[0] = new ColumnDefinition("obacompnum", DataType.Integer);
            columns[0].Property = "_obacompnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the primary key column is tied to a legacy key sequence; all other columns keep
            // MaxNumKey at 0.
            columns[0].MaxNumKey = 1421;
            // The width of 36 fits a GUID in its standard hyphenated text form, for example
            // 8-4-4-4-12 hex digits, which is 36 characters. obacomptype uses the same width.
            columns[1] = new ColumnDefinition("obacompguid", DataType.Char, 36);
            columns[1].Property = "_obacompguid";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("obaname", DataType.Char, 100);
            columns[2].Property = "_obaname";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("obacomptype", DataType.Char, 36);
            columns[3].Property = "_obacomptype";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("parentnum", DataType.Integer);
            columns[4].Property = "_parentnum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("primarycompnum", DataType.Integer);
            columns[5].Property = "_primarycompnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("seqnum", DataType.Integer);
            columns[6].Property = "_seqnum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("flags", DataType.Integer);
            columns[7].Property = "_flags";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;

            // Create the indexes
            IndexDefinition[] indices = new IndexDefinition[3];
            indices[0] = new IndexDefinition("obacomponent1", new ColumnDefinition[] { columns[0]}, DbSpace.Dallas2K);
            // obacompnum is unique through this index, and it is also the value that parentnum and
            // primarycompnum hold in other rows.
            indices[0].IsUnique = true;
            // Lookups by obacomptype and by primarycompnum each get their own non-unique index, so
            // many components may share a type or a primary component.
            indices[1] = new IndexDefinition("obacomponent2", new ColumnDefinition[] { columns[3]}, DbSpace.Dallas2K);
            indices[2] = new IndexDefinition("obacomponent3", new ColumnDefinition[] { columns[5]}, DbSpace.Dallas2K);

            // Create the table
            return new TableDefinition("obacomponent", columns, indices, DbSpace.Dallas2K, typeof(obacomponent), "dranerel");
        }
    }
}
