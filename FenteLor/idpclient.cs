using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// This table contains the information about the identity provider clients.
    ///
    ///
    ///
    /// Numbers at start of each line will indicate the header/ required item if they are missing.
    ///
    ///
    /// 1: This line sets the base class, it can also be something like Lookup if it is a Lookup class (table)
    /// 2: [Serializable] is needed if you you need to serialized the object to pass it arround either to the
    ///     encode_systemdata to be used else were or to be sent from one server to another.
    /// 3: We have a public static class for keeping track of the table name (the name of the table in sql)
    ///     *** ALL TABLE NAMES ARE *** lower cased, with no spaces or special characters.
    /// 4: This is required it determines the parameters used to create the table.
    /// 5: public static class Columns, holds all the properties of this object.  The word here is used
    ///     when you need to search or use this table.
    ///            example DataAccess.Search<DocName>.Where(k=>k.Columns.NAME,docname);
    /// ***Property*** these are needed for getting starting values and setting new ones, you will see SET code if
    ///         the values must not be left empty.
    /// 6: This is optional and should not be here unless it is needed.
    ///         This sets a MaxNum Primary Key for a Non Standard Primary key (anything but auto generated numbers)
    /// 7: This says this table uses Non Standard Keys.
    ///
    /// </summary>
    [Serializable] // 2
    public sealed class idpclient : DataObject // 1
    {
        ////The member Variables correspond to the DataColumns and will be used in our Define Table and through out the class.
        ////These MUST start with "_" and be named the SAME as the DataColumn.
        private long _idpclientnum;
        /// <summary>
        /// The id text starts at the shared default string rather than null, and the date at the
        /// shared default date, so a fresh object has values that can be saved before they are set.
        /// </summary>
        private string _idpclientid = Default.ONBASE_DEFAULT_STRING;
        private long _obblobnum;
        /// <summary>
        /// lastmodified is not set automatically anywhere here; callers must assign it when they
        /// change the row.
        /// </summary>
        private DateTime _lastmodified = Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;

        // 3
        private static string _tableName;

        /// <summary>
        /// This class DEFINES the table.  It is called upon whenever a column is acted on.
        /// (Query Created, Query Read, Save, etc)
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition() // 4
        {
            // Every instance returns the same static definition built once in initTableDef.
            return _tableDef;
        }

        /////Put in all variables and column names.

        /// <summary>
        /// The primary key of the clients table.
        /// </summary>
        public long idpclientnum // 5
        {
            get { return _idpclientnum; }
            set
            {
                setFieldIfDifferent(ref _idpclientnum, value, "idpclientnum");
            }
        }
        /// <summary>
        /// The identifier in the calling system.
        /// </summary>
        public string idpclientid // 5
        {
            // 5
            get { return _idpclientid; }
            set
            {
                setFieldIfDifferent(ref _idpclientid, value, "idpclientid");
            }
        }
        /// <summary>
        /// The identifier for the general-purpose data storage record.
        /// </summary>
        public long obblobnum // 5
        {
            get { return _obblobnum; }
            set
            {
                setFieldIfDifferent(ref _obblobnum, value, "obblobnum");
            }
        }
        /// <summary>
        /// The date this record was last modified.
        /// </summary>
        public DateTime lastmodified // 5
        {
            get { return _lastmodified; }
            set
            {
                setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
            }
        }
        /// <summary>
        /// Flags is used to indicate special states for identity provider clients. DEPRECATED.
        /// </summary>
        public long flags // 5
        {
            get { return _flags; }
            set
            {
                // flags is still read and written like every other column, so dropping it needs
                // the definition, mapper and column lists changed together.
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// This should not have to be change as this is auto-generated.  If you HAVE to change it please make sure it has this
        /// 'this is the class these words'
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The table name is the class name, so TableName and the "idpclient" string in
                    // initTableDef must change together.
                    _tableName = typeof(idpclient).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// This is our constructor of the table.
        /// There are three(3) important parts to it.
        /// COLUMNS    (public static class Columns)
        /// PROPERTIES ( anything that is public bool XXXXX)
        /// METHOD     (the mapper)
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) // 5
        {
            // 5
            builder.SetMapAction(
                objectMapper =>
                {
                    // 5
                    objectMapper.MapColumn(ref _idpclientnum, Columns.IDPCLIENTNUM);

                    // 5
                    objectMapper.MapColumn(ref _idpclientid, Columns.IDPCLIENTID);

                    // 5
                    objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);

                    // 5
                    objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);

                    // 5
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);

                }
            );
        }

        /// <summary>
        /// This allows the setting of a new value for newly inserted segment is a primary key is set, and the key is 0.
        /// </summary>
        /// <param name="dataSourceName">data source name value to utilize </param>
        public override void SetMaxnumKey(string dataSourceName)  // 6
        {
            // Expected format: {PrimaryKey} for legacy keys. This will throw if {PrimaryKey} isn't specified
            if (idpclientnum == 0)
            {
                // A new key is generated only when idpclientnum is 0, so an existing or explicitly
                // set key is never replaced.
                idpclientnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IdentityProviderClientNum);
            }
        }

        /// <summary>
        /// Data Object can have non primary keys that are still legacy keys
        /// </summary>
        public override bool UseNonStandardKeyGeneration // 7
        {
            // False means SetMaxnumKey is always the source of the primary key.
            get { return false; }
        }


        /// <summary>
        /// Do not mess with this.  This makes the table definition.
        /// </summary>
        /// <returns>The created table.</returns>
        internal static TableDefinition initTableDef()
        {
            // The array length must equal the number of columns; adding one means updating this
            // count, the mapper, Columns.All and ColumnNames too.
            var columns = new ColumnDefinition[5];

            // 5
            columns[0] = new ColumnDefinition("idpclientnum", DataType.Integer)
            {
                Property = "_idpclientnum", // 5
                IsPrimary = true, // 5
                IsIdentity = false, // 5
                MaxNumKey = 1165, // 5
            };
            // 5
            columns[1] = new ColumnDefinition("idpclientid", DataType.Char, 100)
            {
                Property = "_idpclientid", // 5
                IsPrimary = false, // 5
                IsIdentity = false, // 5
                MaxNumKey = 0, // 5
            };
            // 5
            columns[2] = new ColumnDefinition("obblobnum", DataType.Integer)
            {
                Property = "_obblobnum", // 5
                IsPrimary = false, // 5
                IsIdentity = false, // 5
                MaxNumKey = 0, // 5
            };
            // 5
            columns[3] = new ColumnDefinition("lastmodified", DataType.DateTime)
            {
                Property = "_lastmodified", // 5
                IsPrimary = false, // 5
                IsIdentity = false, // 5
                MaxNumKey = 0, // 5
            };
            // 5
            columns[4] = new ColumnDefinition("flags", DataType.Integer)
            {
                Property = "_flags", // 5
                IsPrimary = false, // 5
                IsIdentity = false, // 5
                MaxNumKey = 0, // 5
            };

            var indexes = new IndexDefinition[2];

            // The unique index on idpclientnum prevents duplicate client keys.
            indexes[0] = new IndexDefinition("idpclient1", new[] { columns[0] }, DbSpace.Index)
            {
                IsUnique = true,
            };

            // The index on idpclientid is not unique, so it speeds lookups by the calling system's
            // identifier but does not stop two rows holding the same id.
            indexes[1] = new IndexDefinition("idpclient2", new[] { columns[1] }, DbSpace.Index);

            // The name here must stay equal to the class name, since TableName is derived from the
            // type.
            var definition = new TableDefinition("idpclient", columns, indexes, DbSpace.Data, // 4
                    typeof(idpclient), // 5
                    "dranerel") // 4 (encode_systemdata)
                    ;

            return definition;
        }

        /// <summary>
        /// The table definition shared by all instances of this object.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef(); // 4
        /// <summary> Do not remove. </summary>
        public idpclient() { }
        /// <summary> This class holds all of the columns of this object.  These should start with Upper case</summary>
        public static class Columns
        {
            // 5
            public static readonly IntegerColumn IDPCLIENTNUM = DatabaseColumn.Create<IntegerColumn>("idpclientnum", _tableDef);
            // 5
            public static readonly CharColumn IDPCLIENTID = DatabaseColumn.Create<CharColumn>("idpclientid", _tableDef);
            // 5
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            // 5
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
            // 5
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            // 5 dont remove
            public static readonly AllColumns All = DatabaseColumn.Create(IDPCLIENTNUM, IDPCLIENTID, OBBLOBNUM, LASTMODIFIED, FLAGS);
        }

        /// <summary> This class holds all of the columns of this object.  These should start with Upper case</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The primary key of the clients table.
            /// </summary>
            public const string IDPCLIENTNUM = "idpclientnum";
            /// <summary>
            /// The identifier in the calling system.
            /// </summary>
            public const string IDPCLIENTID = "idpclientid";
            /// <summary>
            /// The number of the record in obblobdata that contains the client data.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";
            /// <summary>
            /// The date this record was last modified.
            /// </summary>
            public const string LASTMODIFIED = "lastmodified";
            /// <summary>
            /// Flags is used to indicate special states for identity provider clients. DEPRECATED.
            /// </summary>
            public const string FLAGS = "flags";
        }

    }
}
