using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Normal Data Objects (SQL Tables) are classes and should end with s extension.
    ///
    ///
    ///
    ///
    /// Numbers at start of each line will indicate the header/ required item if they are missing.
    ///
    ///
    /// 1: This line sets the base class, it can also be something like Lookup if it is a Lookup class (table)
    /// 2: [Serializable] is needed if you you need to serialized the object to pass it arround either to the
    ///     encode_systemdata to be used else were or to be sent from one server to another.
    /// 3: We have a public static class for keeping track of the table name ('this is the class these word')
    ///     *** ALL TABLE NAMES ARE *** Lower cased.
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
    public sealed class identityprovidersecrets : DataObject // 1
    {
        ////The member Variables correspond to the DataColumns and will be used in our Define Table and through out the class.
        ////These MUST start with "_" and be named the SAME as the DataColumn.

        private long _idpsecretnum;
        /// <summary>
        /// Field names must be the column name with a leading underscore, because Property in
        /// initTableDef refers to them by that string.
        /// </summary>
        private long _idpnum;
        private long _obblobnum;
        /// <summary>
        /// The meaning of each bit in flags is not set here; it is stored and read back as a plain
        /// integer.
        /// </summary>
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
            // Every instance returns the one static definition built in initTableDef, so a change
            // to the columns there applies to all rows of this table.
            return _tableDef;
        }

        /////Put in all variables and column names.

        /// <summary>
        /// </summary>
        public long idpsecretnum // 5
        {
            get { return _idpsecretnum; }
            set
            {
                setFieldIfDifferent(ref _idpsecretnum, value, "idpsecretnum");
            }
        }
        /// <summary>
        /// </summary>
        public long idpnum // 5
        {
            get { return _idpnum; }
            set
            {
                setFieldIfDifferent(ref _idpnum, value, "idpnum");
            }
        }
        /// <summary>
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
        /// </summary>
        public long flags // 5
        {
            get { return _flags; }
            set
            {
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
                    // The table name is the class name, so renaming the class also renames the
                    // table that TableName reports; it must stay equal to the name given in
                    // initTableDef.
                    _tableName = typeof(identityprovidersecrets).Name;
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
                    objectMapper.MapColumn(ref _idpsecretnum, Columns.IDPSECRETNUM);

                    // 5
                    objectMapper.MapColumn(ref _idpnum, Columns.IDPNUM);

                    // 5
                    objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);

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
            if (idpsecretnum == 0)
            {
                // A new key is drawn only while idpsecretnum is still 0, so a row given an
                // explicit key keeps it and calling this twice does not draw a second key.
                idpsecretnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IdentityProviderSecretNum);
            }
        }

        /// <summary>
        /// Data Object can have non primary keys that are still legacy keys
        /// </summary>
        public override bool UseNonStandardKeyGeneration // 7
        {
            // Returning false means the primary key comes from SetMaxnumKey and not from any other
            // key rule.
            get { return false; }
        }


        /// <summary>
        /// Do not mess with this.  This makes the table definition.
        /// </summary>
        /// <returns>The created table.</returns>
        internal static TableDefinition initTableDef()
        {
            // The array size must match the number of columns below; adding a column means raising
            // this count and adding it to the mapper, Columns and ColumnNames as well.
            var columns = new ColumnDefinition[4];

            // 5
            columns[0] = new ColumnDefinition("idpsecretnum", DataType.Integer)
            {
                Property = "_idpsecretnum", // 5
                IsPrimary = true, // 5
                IsIdentity = false, // 5
                MaxNumKey = 1163, // 5
            };
            // 5
            columns[1] = new ColumnDefinition("idpnum", DataType.Integer)
            {
                Property = "_idpnum", // 5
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
            columns[3] = new ColumnDefinition("flags", DataType.Integer)
            {
                Property = "_flags", // 5
                IsPrimary = false, // 5
                IsIdentity = false, // 5
                MaxNumKey = 0, // 5
            };

            var indexes = new IndexDefinition[2];

            // The unique index on the primary key column is what stops two secrets sharing one
            // idpsecretnum.
            indexes[0] = new IndexDefinition("identityprovidersecrets1", new[] { columns[0] }, DbSpace.Index)
            {
                IsUnique = true,
            };

            // The non-unique index on idpnum serves lookups of all secrets that belong to one
            // identity provider, and many rows may share a value.
            indexes[1] = new IndexDefinition("identityprovidersecrets2", new[] { columns[1] }, DbSpace.Index);

            // The name passed here must stay the same as the class name, because TableName is read
            // from typeof(identityprovidersecrets).Name while the table is created and searched
            // under this string.
            var definition = new TableDefinition("identityprovidersecrets", columns, indexes, DbSpace.Data, // 4
                    typeof(identityprovidersecrets), // 5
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
        public identityprovidersecrets() { }
        /// <summary> This class holds all of the columns of this object.  These should start with Upper case</summary>
        public static class Columns
        {
            // 5
            public static readonly IntegerColumn IDPSECRETNUM = DatabaseColumn.Create<IntegerColumn>("idpsecretnum", _tableDef);
            // 5
            public static readonly IntegerColumn IDPNUM = DatabaseColumn.Create<IntegerColumn>("idpnum", _tableDef);
            // 5
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            // 5
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            // 5 
            public static readonly AllColumns All = DatabaseColumn.Create(IDPSECRETNUM, IDPNUM, OBBLOBNUM, FLAGS);
        }

        /// <summary> This class holds all of the columns of this object.  These should start with Upper case</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The primary key of the secrets table.
            /// </summary>
            public const string IDPSECRETNUM = "idpsecretnum";
            /// <summary>
            /// The identityproviders table the secret belongs to.
            /// </summary>
            public const string IDPNUM = "idpnum";
            /// <summary>
            /// The number of the record in obblobdata that contains the secret data.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";
            /// <summary>
            /// Flags is used to indicate special states for identity provider secrets.
            /// </summary>
            public const string FLAGS = "flags";
        }
    }
}
