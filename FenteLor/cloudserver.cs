/*
 * Describes one row of the cloudserver table as a serializable data object. Eight private backing
 * fields hold the row, and public properties expose them while routing every write through the
 * inherited setFieldIfDifferent together with that column's name. A single static TableDefinition
 * is built once by initTableDef when the type initializes, and every instance and the Columns
 * handles share it. InitializeColumns binds the same fields by reference for the inherited mapping
 * code. SetMaxnumKey fills the primary key from KeyGenerator only when none has been set.
 */
#pragma warning disable 1591 // Missing XML Comment
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

    /// <summary>
    /// Instance fields carry the row values, while the table metadata lives in static fields shared
    /// by all instances.
    /// </summary>
    [Serializable]
    public sealed class cloudserver : DataObject {

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        /// <summary>
        /// Primary key of the row; zero means no key has been assigned yet, which is the condition
        /// SetMaxnumKey checks.
        /// </summary>
        private long _cloudservernum;
        /// <summary>
        /// String and DateTime fields start at the shared defaults from Default rather than null,
        /// so a new object holds those values until it is assigned or mapped.
        /// </summary>
        private string _cloudservername = Default.ONBASE_DEFAULT_STRING;
        private long _cloudservertype;
        private string _cloudserverurl = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private string _clouduser = Default.ONBASE_DEFAULT_STRING;
        private string _cloudpassword = Default.ONBASE_DEFAULT_STRING;
        private DateTime _lastheartbeat = Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Cached by TableName on first read; null means it has not been computed yet.
        /// </summary>
        private static string _tableName;

        /// <summary> Encapsulates the schema definition for the cloudserver table </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each handle is created against cloudserver._tableDef, and reading that static field
        /// makes the outer type's static initializer run first, so the table definition exists
        /// before any handle is built. The name strings here must match those given in
        /// initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn CLOUDSERVERNUM = DatabaseColumn.Create<IntegerColumn>("cloudservernum", cloudserver._tableDef);
            public static readonly CharColumn CLOUDSERVERNAME = DatabaseColumn.Create<CharColumn>("cloudservername", cloudserver._tableDef);
            public static readonly IntegerColumn CLOUDSERVERTYPE = DatabaseColumn.Create<IntegerColumn>("cloudservertype", cloudserver._tableDef);
            public static readonly CharColumn CLOUDSERVERURL = DatabaseColumn.Create<CharColumn>("cloudserverurl", cloudserver._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", cloudserver._tableDef);
            public static readonly CharColumn CLOUDUSER = DatabaseColumn.Create<CharColumn>("clouduser", cloudserver._tableDef);
            public static readonly CharColumn CLOUDPASSWORD = DatabaseColumn.Create<CharColumn>("cloudpassword", cloudserver._tableDef);
            public static readonly DateTimeColumn LASTHEARTBEAT = DatabaseColumn.Create<DateTimeColumn>("lastheartbeat", cloudserver._tableDef);
            /// <summary>
            /// All lists the eight handles in the same order as the column definitions and the map
            /// action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CLOUDSERVERNUM, CLOUDSERVERNAME, CLOUDSERVERTYPE, CLOUDSERVERURL, FLAGS, CLOUDUSER, CLOUDPASSWORD, LASTHEARTBEAT });
        }

        /// <summary>
        /// Plain constants for the same names that the property setters pass, so a rename must be
        /// made here, in Columns and in initTableDef together.
        /// </summary>
        public static class ColumnNames {
            public const string CLOUDSERVERNUM = "cloudservernum";
            public const string CLOUDSERVERNAME = "cloudservername";
            public const string CLOUDSERVERTYPE = "cloudservertype";
            public const string CLOUDSERVERURL = "cloudserverurl";
            public const string FLAGS = "flags";
            public const string CLOUDUSER = "clouduser";
            public const string CLOUDPASSWORD = "cloudpassword";
            public const string LASTHEARTBEAT = "lastheartbeat";
        }

        public cloudserver() {
        }

        /// <summary>
        /// Every setter hands its backing field by reference to setFieldIfDifferent with its column
        /// name rather than assigning directly; keep that pattern when adding a column.
        /// </summary>
        public long cloudservernum {
            get { return _cloudservernum; }
            set { setFieldIfDifferent(ref _cloudservernum, value, ColumnNames.CLOUDSERVERNUM); }
        }

        public string cloudservername {
            get { return _cloudservername; }
            set { setFieldIfDifferent(ref _cloudservername, value, ColumnNames.CLOUDSERVERNAME); }
        }

        public long cloudservertype {
            get { return _cloudservertype; }
            set { setFieldIfDifferent(ref _cloudservertype, value, ColumnNames.CLOUDSERVERTYPE); }
        }

        public string cloudserverurl {
            get { return _cloudserverurl; }
            set { setFieldIfDifferent(ref _cloudserverurl, value, ColumnNames.CLOUDSERVERURL); }
        }

        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        public string clouduser {
            get { return _clouduser; }
            set { setFieldIfDifferent(ref _clouduser, value, ColumnNames.CLOUDUSER); }
        }

        public string cloudpassword {
            get { return _cloudpassword; }
            set { setFieldIfDifferent(ref _cloudpassword, value, ColumnNames.CLOUDPASSWORD); }
        }

        public DateTime lastheartbeat {
            get { return _lastheartbeat; }
            set { setFieldIfDifferent(ref _lastheartbeat, value, ColumnNames.LASTHEARTBEAT); }
        }

        /// <summary> Gets the name of the cloudserver table </summary>
        /// <returns> Table name </returns>
        /// <remarks>
        /// <para> Provide access to the name of the cloudserver table </para>
        /// </remarks>
        public static string TableName {
            get {
                // Computed lazily from the type's name, which gives "cloudserver", the same text
                // passed to the TableDefinition constructor in initTableDef.
                if (_tableName == null) {
                    _tableName = typeof(cloudserver).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// The map action receives the backing fields by ref, so values the mapper writes land
        /// directly in the fields without passing through the property setters. Each field is
        /// paired with the handle for its own column, so a new column needs a line here as well.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _cloudservernum, Columns.CLOUDSERVERNUM);
                objectMapper.MapColumn(ref _cloudservername, Columns.CLOUDSERVERNAME);
                objectMapper.MapColumn(ref _cloudservertype, Columns.CLOUDSERVERTYPE);
                objectMapper.MapColumn(ref _cloudserverurl, Columns.CLOUDSERVERURL);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _clouduser, Columns.CLOUDUSER);
                objectMapper.MapColumn(ref _cloudpassword, Columns.CLOUDPASSWORD);
                objectMapper.MapColumn(ref _lastheartbeat, Columns.LASTHEARTBEAT);
            });
        }

        public override void SetMaxnumKey(string dataSourceName) {
            // Only a key of zero is replaced. A new object gets a value from KeyGenerator for the
            // CloudServerNum legacy key on the given data source. An object whose key was already
            // set, say to 42, keeps it, and a second call after generation does nothing.
            if (cloudservernum == 0) {
                // Assigned through the property so the new key goes through setFieldIfDifferent
                // like any other write.
                cloudservernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CloudServerNum );
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false;} }

        /// <summary>
        /// Builds the schema once, from the static initializer of _tableDef. Each ColumnDefinition
        /// names the database column and its data type, plus a width for fixed-length strings (100,
        /// 250, 60 and 200 here). Property holds the backing field's name as a string, so renaming
        /// a field requires changing it too.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columnDefs = new ColumnDefinition[8];
            // Only the key column is marked primary, and it is the only one with a non-zero
            // MaxNumKey.
            columnDefs[0] = new ColumnDefinition("cloudservernum", DataType.Key) {
                Property = "_cloudservernum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 1024
            };
            columnDefs[1] = new ColumnDefinition("cloudservername", DataType.StringFixedLength, 100) {
                Property = "_cloudservername",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // cloudservertype and flags also use DataType.Key, matching their long fields and
            // IntegerColumn handles.
            columnDefs[2] = new ColumnDefinition("cloudservertype", DataType.Key) {
                Property = "_cloudservertype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columnDefs[3] = new ColumnDefinition("cloudserverurl", DataType.StringFixedLength, 250) {
                Property = "_cloudserverurl",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columnDefs[4] = new ColumnDefinition("flags", DataType.Key) {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columnDefs[5] = new ColumnDefinition("clouduser", DataType.StringFixedLength, 60) {
                Property = "_clouduser",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columnDefs[6] = new ColumnDefinition("cloudpassword", DataType.StringFixedLength, 200) {
                Property = "_cloudpassword",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // lastheartbeat is the only DateTime column.
            columnDefs[7] = new ColumnDefinition("lastheartbeat", DataType.DateTime) {
                Property = "_lastheartbeat",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            IndexDefinition[] indexDefs = new IndexDefinition[1];
            // A single unique index, cloudserver1, covers just columnDefs[0], the primary key;
            // reordering the array above would silently change which column this index uses.
            indexDefs[0] = new IndexDefinition("cloudserver1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Indexspace) {
                IsUnique = true
            };
            // Combines the table name, columns, indexes, storage space and the mapped type into
            // the one definition shared through _tableDef.
            return new TableDefinition("cloudserver", columnDefs, indexDefs, DbSpace.Indexspace, typeof (cloudserver), "dranerel");
        }
    }
}
#pragma warning restore 1591 // Missing XML Comment
