/*
 * Maps one printsetconfig row to a serializable object whose eleven private fields mirror the
 * eleven columns declared in initTableDef. The table definition is built once when the type
 * initializes, and the nested Columns class creates its column handles from that same definition.
 * InitializeColumns binds each field by ref to its handle. The property setters pass every change
 * to the base class along with the column's name. SetMaxnumKey fills printsetnum from the legacy
 * key generator only while it is zero, and it leaves every other key as it was set.
 */
namespace FenteLor
{
    using Meldanix.ADCU;
    using Meldanix.Data;
    using Meldanix.Types;
    using System;
    using System.Linq;

    /// <summary>
    /// Marked serializable so the runtime can serialize instances; the static table definition
    /// below belongs to the type, not to any instance, so it is never part of an instance's
    /// serialized state.
    /// </summary>
    [Serializable]
    public sealed class printsetconfig : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Returns the one shared TableDefinition built by initTableDef, so every instance reports
        /// the same columns, key and index layout.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key column, where 0 means unassigned; for example, a new object holds 0 until
        /// SetMaxnumKey gives it a generated key, while an object already set to 42 still holds 42
        /// after that call.
        /// </summary>
        private long _printsetnum;

        /// <summary>
        /// Starts from the shared default string rather than null; initTableDef declares the column
        /// as CHAR 60.
        /// </summary>
        private string _printsetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// This and the remaining long fields start at 0 and are never generated; SetMaxnumKey does
        /// not touch them, so they hold only what is assigned or mapped into them.
        /// </summary>
        private long _itemtypenum;

        private long _customerkey;

        private long _accountnumkey;

        private long _namekey;

        private long _fromdatekey;

        private long _todatekey;

        private long _omrmarkerkey;

        private long _postnetkey;

        private long _institutionkey;

        /// <summary>
        /// Leaves every field at its initializer: the longs at 0 and printsetname at the default
        /// string.
        /// </summary>
        public printsetconfig()
        {
        }

        /// <summary>
        /// Each property below reads its field directly and writes through setFieldIfDifferent,
        /// passing the field by ref and the column name as a literal; that literal has to stay
        /// identical to the ColumnNames constant and the name in initTableDef.
        /// </summary>
        public long printsetnum
        {
            get
            {
                return _printsetnum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _printsetnum, value, "printsetnum");
            }
        }

        public string printsetname
        {
            get
            {
                return _printsetname;
            }

            set
            {
                // String and string are the same type; the generic argument matches the field type
                // so the field can be passed by ref.
                base.setFieldIfDifferent<String>(ref _printsetname, value, "printsetname");
            }
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public long customerkey
        {
            get
            {
                return _customerkey;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _customerkey, value, "customerkey");
            }
        }

        public long accountnumkey
        {
            get
            {
                return _accountnumkey;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _accountnumkey, value, "accountnumkey");
            }
        }

        public long namekey
        {
            get
            {
                return _namekey;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _namekey, value, "namekey");
            }
        }

        public long fromdatekey
        {
            get
            {
                return _fromdatekey;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _fromdatekey, value, "fromdatekey");
            }
        }

        public long todatekey
        {
            get
            {
                return _todatekey;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _todatekey, value, "todatekey");
            }
        }

        public long omrmarkerkey
        {
            get
            {
                return _omrmarkerkey;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _omrmarkerkey, value, "omrmarkerkey");
            }
        }

        public long postnetkey
        {
            get
            {
                return _postnetkey;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _postnetkey, value, "postnetkey");
            }
        }

        public long institutionkey
        {
            get
            {
                return _institutionkey;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _institutionkey, value, "institutionkey");
            }
        }

        /// <summary>
        /// Built once during type initialization; the Columns handles and GetTableDefinition both
        /// read this same instance, so a change to a column definition affects both.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the name of this printsetconfig's table in the database.
        /// </summary>
        public static string TableName
        {
            // Computed lazily from the CLR type name, so for this class it yields
            // "printsetconfig", the same text as the literal passed to TableDefinition; renaming
            // the class would change this value but not that literal.
            get
            {
                if (_tableName == null) _tableName = typeof(printsetconfig).Name;
                return _tableName;
            }
        }

        private static string _tableName;

        /// <summary>
        /// Typed column handles used by InitializeColumns; each Create call receives a column name
        /// together with _tableDef, so the first access to any handle forces the outer type's
        /// static initializer to run first.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The integer columns get IntegerColumn handles, and printsetname, the only CHAR
            /// column, gets a CharColumn; the handle type follows the DataType chosen in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn PRINTSETNUM = DatabaseColumn.Create<IntegerColumn>("printsetnum", _tableDef);
            public static readonly CharColumn PRINTSETNAME = DatabaseColumn.Create<CharColumn>("printsetname", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn CUSTOMERKEY = DatabaseColumn.Create<IntegerColumn>("customerkey", _tableDef);
            public static readonly IntegerColumn ACCOUNTNUMKEY = DatabaseColumn.Create<IntegerColumn>("accountnumkey", _tableDef);
            public static readonly IntegerColumn NAMEKEY = DatabaseColumn.Create<IntegerColumn>("namekey", _tableDef);
            public static readonly IntegerColumn FROMDATEKEY = DatabaseColumn.Create<IntegerColumn>("fromdatekey", _tableDef);
            public static readonly IntegerColumn TODATEKEY = DatabaseColumn.Create<IntegerColumn>("todatekey", _tableDef);
            public static readonly IntegerColumn OMRMARKERKEY = DatabaseColumn.Create<IntegerColumn>("omrmarkerkey", _tableDef);
            public static readonly IntegerColumn POSTNETKEY = DatabaseColumn.Create<IntegerColumn>("postnetkey", _tableDef);
            public static readonly IntegerColumn INSTITUTIONKEY = DatabaseColumn.Create<IntegerColumn>("institutionkey", _tableDef);

            /// <summary>
            /// All lists the eleven handles in the same order as the columns in initTableDef; when
            /// adding or removing a column, keep this array, the handles above, the map action and
            /// initTableDef in step.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { 
                    PRINTSETNUM,
                    PRINTSETNAME,
                    ITEMTYPENUM,
                    CUSTOMERKEY,
                    ACCOUNTNUMKEY,
                    NAMEKEY,
                    FROMDATEKEY,
                    TODATEKEY,
                    OMRMARKERKEY,
                    POSTNETKEY,
                    INSTITUTIONKEY});
        }
        /// <summary>
        /// Plain const strings with the same names as the Columns handles, usable wherever a
        /// compile-time constant is required; they are not connected to _tableDef, so nothing
        /// checks them against it.
        /// </summary>
        public static class ColumnNames
        {
            public const string PRINTSETNUM = "printsetnum";
            public const string PRINTSETNAME = "printsetname";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string CUSTOMERKEY = "customerkey";
            public const string ACCOUNTNUMKEY = "accountnumkey";
            public const string NAMEKEY = "namekey";
            public const string FROMDATEKEY = "fromdatekey";
            public const string TODATEKEY = "todatekey";
            public const string OMRMARKERKEY = "omrmarkerkey";
            public const string POSTNETKEY = "postnetkey";
            public const string INSTITUTIONKEY = "institutionkey";
        }

        /// <summary>
        /// Initializes the mapping used by the DataObjectManager to retrieve, insert, update, and delete this
        /// printsetconfig from/to the database.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda given to SetMapAction pairs each private field with its column handle;
            // because fields are passed by ref, the mapper reaches the field itself and does not
            // go through setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _printsetnum, printsetconfig.Columns.PRINTSETNUM);
                objectMapper.MapColumn(ref _printsetname, printsetconfig.Columns.PRINTSETNAME);
                objectMapper.MapColumn(ref _itemtypenum, printsetconfig.Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _customerkey, printsetconfig.Columns.CUSTOMERKEY);
                objectMapper.MapColumn(ref _accountnumkey, printsetconfig.Columns.ACCOUNTNUMKEY);
                objectMapper.MapColumn(ref _namekey, printsetconfig.Columns.NAMEKEY);
                objectMapper.MapColumn(ref _fromdatekey, printsetconfig.Columns.FROMDATEKEY);
                objectMapper.MapColumn(ref _todatekey, printsetconfig.Columns.TODATEKEY);
                objectMapper.MapColumn(ref _omrmarkerkey, printsetconfig.Columns.OMRMARKERKEY);
                objectMapper.MapColumn(ref _postnetkey, printsetconfig.Columns.POSTNETKEY);
                objectMapper.MapColumn(ref _institutionkey, printsetconfig.Columns.INSTITUTIONKEY);
            });
        }
        /// <summary>
        /// Set KEY (# KEY) types, max num, etc on this object
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Set KEY types if field not populated
            if (this.printsetnum == 0)
            {
                // Zero means "not yet assigned": an explicitly set nonzero key is kept, and only
                // new rows draw the next legacy key for this table.
                // Goes through the property, so the new key is recorded as a change by
                // setFieldIfDifferent.
                this.printsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PrintSetConfig);
            }
        }

        /// <summary>
        /// Reports false for every instance, so this type declares standard key generation; within
        /// this class the key is assigned in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the schema for the type: eleven columns, no indexes, and the table
        /// "printsetconfig" in the user table space. Only printsetnum is primary, and no column is
        /// an identity column, so keys are not left to the database to assign.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cs = {
                new ColumnDefinition("printsetnum", DataType.INTEGER) {
                    // Of the eleven columns, only this primary key column has a nonzero MaxNumKey;
                    // every other column carries 0.
                    Property = "_printsetnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 105 },
                new ColumnDefinition("printsetname", DataType.CHAR, 60) {
                    Property = "_printsetname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("itemtypenum", DataType.INTEGER) {
                    Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("customerkey", DataType.INTEGER) {
                    Property = "_customerkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("accountnumkey", DataType.INTEGER) {
                    Property = "_accountnumkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("namekey", DataType.INTEGER) {
                    Property = "_namekey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("fromdatekey", DataType.INTEGER) {
                    Property = "_fromdatekey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("todatekey", DataType.INTEGER) {
                    Property = "_todatekey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("omrmarkerkey", DataType.INTEGER) {
                    Property = "_omrmarkerkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("postnetkey", DataType.INTEGER) {
                    Property = "_postnetkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("institutionkey", DataType.INTEGER) {
                    Property = "_institutionkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // Empty, so unlike processclass and processclassxit this table declares no index
            // definitions.
            IndexDefinition[] idxs = {
            };
            // The literal table name and the "dranerel" owner are what the database sees; TableName
            // above is derived separately.
            return new TableDefinition("printsetconfig", cs, idxs, DbSpace.USERTABLE, typeof(printsetconfig), "dranerel");
        }

    }
}
