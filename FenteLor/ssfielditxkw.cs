/*
 * Maps a seven-column table of integer keys and a name onto one serializable row object. A static
 * table definition, built once by initTableDef, supplies the column metadata and the single index.
 * The Columns holders are created against that definition, and InitializeColumns binds each
 * private backing field to its column, so rows can be read and written without going through the
 * property setters. Public properties send changes to the base class along with the column name.
 * SetMaxnumKey fills the primary key from the legacy key generator only when none has been set.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable()]
    public sealed class ssfielditxkw : DataObject
    {
        #region Database Table Definition
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Each typed column is created against _tableDef by its literal name, so these strings
        /// must match those in initTableDef and ColumnNames.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SSFIELDNUM = DatabaseColumn.Create<IntegerColumn>("ssfieldnum", _tableDef);
            public static readonly IntegerColumn SSRULEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("ssrulegroupnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn SSFIELDFLAGS = DatabaseColumn.Create<IntegerColumn>("ssfieldflags", _tableDef);
            public static readonly IntegerColumn SSFIELDID = DatabaseColumn.Create<IntegerColumn>("ssfieldid", _tableDef);
            public static readonly CharColumn SSFIELDNAME = DatabaseColumn.Create<CharColumn>("ssfieldname", _tableDef);
            /// <summary>
            /// All lists the same seven columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                SSFIELDNUM, 
                SSRULEGROUPNUM, 
                ITEMTYPENUM, 
                KEYTYPENUM, 
                SSFIELDFLAGS, 
                SSFIELDID, 
                SSFIELDNAME);
        }
        /// <summary>
        /// Plain string copies of the column names, for places that need a constant. They are not
        /// derived from Columns and must be edited alongside it.
        /// </summary>
        public static class ColumnNames
        {
            public const string SSFIELDNUM = "ssfieldnum";
            public const string SSRULEGROUPNUM = "ssrulegroupnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string SSFIELDFLAGS = "ssfieldflags";
            public const string SSFIELDID = "ssfieldid";
            public const string SSFIELDNAME = "ssfieldname";
        }
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        /// <summary>
        /// These backing fields are handed by reference both to the base class setter and to the
        /// mapper in InitializeColumns.
        /// </summary>
        private long _ssfieldnum;
        private long _ssrulegroupnum;
        private long _itemtypenum;
        private long _keytypenum;
        private long _ssfieldflags;
        private long _ssfieldid;
        private static string _tableName;

        public long ssfieldnum
        {
            get
            {
                return _ssfieldnum;
            }
            set
            {
                // Passes the field by reference with its column name, so the base class can
                // compare and update it in one call. Every other setter here follows the same
                // pattern.
                base.setFieldIfDifferent(ref _ssfieldnum, value, "ssfieldnum");
            }
        }
        
        public long ssrulegroupnum
        {
            get
            {
                return _ssrulegroupnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _ssrulegroupnum, value, "ssrulegroupnum");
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
                base.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }
        
        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }
        
        public long ssfieldflags
        {
            get
            {
                return _ssfieldflags;
            }
            set
            {
                base.setFieldIfDifferent(ref _ssfieldflags, value, "ssfieldflags");
            }
        }
        
        public long ssfieldid
        {
            get
            {
                return _ssfieldid;
            }
            set
            {
                base.setFieldIfDifferent(ref _ssfieldid, value, "ssfieldid");
            }
        }
        
        /// <summary>
        /// Starts from the shared default string constant rather than the type default of null.
        /// </summary>
        private string _ssfieldname = Common.Default.ONBASE_DEFAULT_STRING;
        public string ssfieldname
        {
            get
            {
                return _ssfieldname;
            }
            set
            {
                base.setFieldIfDifferent(ref _ssfieldname, value, "ssfieldname");
            }
        }

        /// <summary>
        /// Leaves every field at its initializer value: the integers at zero, which lets
        /// SetMaxnumKey assign a key, and the name at the shared default.
        /// </summary>
        public ssfielditxkw()
        {
        }

        /// <summary>
        /// Computed once and cached from the type name, which gives "ssfielditxkw", the same name
        /// passed to the TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ssfielditxkw).Name;
                }
                return _tableName;
            }

        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate is stored and run later by the mapper. It binds the fields directly, so
            // loading a row does not pass through setFieldIfDifferent.
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {   
                    objectMapper.MapColumn(ref _ssfieldnum, Columns.SSFIELDNUM);
                    objectMapper.MapColumn(ref _ssrulegroupnum, Columns.SSRULEGROUPNUM);
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref _ssfieldflags, Columns.SSFIELDFLAGS);
                    objectMapper.MapColumn(ref _ssfieldid, Columns.SSFIELDID);
                    objectMapper.MapColumn(ref _ssfieldname, Columns.SSFIELDNAME);
                });
        }
        /// <summary>
        /// A zero primary key means no key has been assigned yet. For example, a new row with
        /// ssfieldnum 0 receives a generated SSField key, while a row already holding 57 keeps it,
        /// so repeated calls draw at most one key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (ssfieldnum == 0)
            {
                this.ssfieldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SSField);
            }
        }
        /// <summary>
        /// Fixed at false for every instance of this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        internal static TableDefinition initTableDef()
        {
           ColumnDefinition[] columns = new ColumnDefinition[] 
           {
               new ColumnDefinition("ssfieldnum", DataType.Integer) {
                    // Property holds the backing field name as text, which a rename of the field
                    // will not update. Only this primary column has a nonzero MaxNumKey.
                    Property = "_ssfieldnum",
                    IsPrimary = true, 
                    IsIdentity = false, 
                    MaxNumKey = 148
                },
               new ColumnDefinition("ssrulegroupnum", DataType.Integer) {
                    Property = "_ssrulegroupnum",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                },
               new ColumnDefinition("itemtypenum", DataType.Integer) {
                    Property = "_itemtypenum",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                },
               new ColumnDefinition("keytypenum", DataType.Integer) {
                    Property = "_keytypenum",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                },
               new ColumnDefinition("ssfieldflags", DataType.Integer) {
                    Property = "_ssfieldflags",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                },
               new ColumnDefinition("ssfieldid", DataType.Integer) {
                    Property = "_ssfieldid",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                },
               new ColumnDefinition("ssfieldname", (DataType.Char), 100) {
                    Property = "_ssfieldname",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                }
           };
           // The index refers to columns by array position, so columns[1] is ssrulegroupnum.
           // Reordering the array above would silently index a different column.
           IndexDefinition[] indices = new IndexDefinition[] 
           {
               new IndexDefinition("ssfielditxkw1", new ColumnDefinition[] {
                   columns[1]
               }, DbSpace.Table)
           };
           // The string "dranerel" passed here, together with the table name, is the same for every
           // table in this schema.
           TableDefinition tableDef = new TableDefinition("ssfielditxkw", columns, indices, DbSpace.Table, typeof(ssfielditxkw), "dranerel"); ;
           // The finished definition is returned without being stored here; the static _tableDef
           // initializer is what keeps the single shared copy.
           return tableDef;
        }
    }
}
