/*
 * Maps one row of the xferreceiverinfo configuration table onto a DataObject whose nine fields
 * hold a number, names, a server id, a contact and postal details. One static TableDefinition,
 * built by initTableDef when the type is first used, supplies the column types, Char lengths, the
 * primary key and an index. The Columns class derives typed handles from that same definition, and
 * InitializeColumns gives the mapper references to the private fields so it reads and fills them
 * directly. Property setters send each change through setFieldIfDifferent with its column name.
 * SetMaxnumKey fills the primary key from the legacy key generator only while the key is still
 * zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable]
    public sealed class xferreceiverinfo : DataObject {
        /// <summary>
        /// Returns the single static definition, so every instance describes the same table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// Primary key; it holds 0 until assigned or numbered by SetMaxnumKey, and 0 is exactly the
        /// value that method treats as not yet keyed.
        /// </summary>
        private long _xferreceivernum;
        public long xferreceivernum {
            get { return _xferreceivernum; }
            // Each setter passes the same column name used in Columns, ColumnNames and
            // initTableDef, so renaming a column means changing this string as well.
            set { setFieldIfDifferent(ref _xferreceivernum, value, "xferreceivernum"); }
        }
        
        /// <summary>
        /// String fields start at the shared default string constant rather than null, so an object
        /// whose field is never assigned still carries that constant into the mapper.
        /// </summary>
        private string _receivername = Common.Default.ONBASE_DEFAULT_STRING;
        public string receivername {
            get { return _receivername; }
            set { setFieldIfDifferent(ref _receivername, value, "receivername"); }
        }
        
        private string _serverreceiverid = Common.Default.ONBASE_DEFAULT_STRING;
        public string serverreceiverid {
            get { return _serverreceiverid; }
            set { setFieldIfDifferent(ref _serverreceiverid, value, "serverreceiverid"); }
        }
        
        private string _reccontactname = Common.Default.ONBASE_DEFAULT_STRING;
        public string reccontactname {
            get { return _reccontactname; }
            set { setFieldIfDifferent(ref _reccontactname, value, "reccontactname"); }
        }
        
        private string _phonenumber = Common.Default.ONBASE_DEFAULT_STRING;
        public string phonenumber {
            get { return _phonenumber; }
            set { setFieldIfDifferent(ref _phonenumber, value, "phonenumber"); }
        }
        
        private string _address1 = Common.Default.ONBASE_DEFAULT_STRING;
        public string address1 {
            get { return _address1; }
            set { setFieldIfDifferent(ref _address1, value, "address1"); }
        }
        
        private string _city = Common.Default.ONBASE_DEFAULT_STRING;
        public string city {
            get { return _city; }
            set { setFieldIfDifferent(ref _city, value, "city"); }
        }
        
        private string _state = Common.Default.ONBASE_DEFAULT_STRING;
        public string state {
            get { return _state; }
            set { setFieldIfDifferent(ref _state, value, "state"); }
        }
        
        private string _zipcode = Common.Default.ONBASE_DEFAULT_STRING;
        public string zipcode {
            get { return _zipcode; }
            set { setFieldIfDifferent(ref _zipcode, value, "zipcode"); }
        }
        
        /// <summary>
        /// Each handle is resolved by name against _tableDef; reading _tableDef here runs the outer
        /// type's static initializer first, so the definition exists before any handle is created.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn XFERRECEIVERNUM = DatabaseColumn.Create<IntegerColumn>("xferreceivernum", _tableDef);
            public static readonly CharColumn RECEIVERNAME = DatabaseColumn.Create<CharColumn>("receivername", _tableDef);
            public static readonly CharColumn SERVERRECEIVERID = DatabaseColumn.Create<CharColumn>("serverreceiverid", _tableDef);
            public static readonly CharColumn RECCONTACTNAME = DatabaseColumn.Create<CharColumn>("reccontactname", _tableDef);
            public static readonly CharColumn PHONENUMBER = DatabaseColumn.Create<CharColumn>("phonenumber", _tableDef);
            public static readonly CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>("address1", _tableDef);
            public static readonly CharColumn CITY = DatabaseColumn.Create<CharColumn>("city", _tableDef);
            public static readonly CharColumn STATE = DatabaseColumn.Create<CharColumn>("state", _tableDef);
            public static readonly CharColumn ZIPCODE = DatabaseColumn.Create<CharColumn>("zipcode", _tableDef);
            /// <summary>
            /// All lists the nine handles in the same order as the column definitions in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create(
                    XFERRECEIVERNUM, RECEIVERNAME, SERVERRECEIVERID, RECCONTACTNAME, PHONENUMBER, ADDRESS1, CITY, STATE,
                    ZIPCODE);
        }

        /// <summary>
        /// The same names as compile-time constants, usable where a readonly handle cannot go, such
        /// as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames {
            public const string XFERRECEIVERNUM = "xferreceivernum";
            public const string RECEIVERNAME = "receivername";
            public const string SERVERRECEIVERID = "serverreceiverid";
            public const string RECCONTACTNAME = "reccontactname";
            public const string PHONENUMBER = "phonenumber";
            public const string ADDRESS1 = "address1";
            public const string CITY = "city";
            public const string STATE = "state";
            public const string ZIPCODE = "zipcode";
        }
            
        private static string _tableName;
        /// <summary>
        /// Computed on first read from the type name, giving "xferreceiverinfo", the same text
        /// passed to TableDefinition below; renaming the class would change this value but not that
        /// literal.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(xferreceiverinfo).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Provides all columns for the object.
        /// </summary>
        /// <param name="builder">Builder to use in creating validation columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The map action works on field references rather than properties, so values the
            // mapper writes do not pass through setFieldIfDifferent.
            builder.SetMapAction(
                objectMapper => {
                    // Each ref binds the mapper to this instance's field and pairs it with the
                    // Columns handle of the same name.
                    objectMapper.MapColumn(ref _xferreceivernum, Columns.XFERRECEIVERNUM);
                    objectMapper.MapColumn(ref _receivername, Columns.RECEIVERNAME);
                    objectMapper.MapColumn(ref _serverreceiverid, Columns.SERVERRECEIVERID);
                    objectMapper.MapColumn(ref _reccontactname, Columns.RECCONTACTNAME);
                    objectMapper.MapColumn(ref _phonenumber, Columns.PHONENUMBER);
                    objectMapper.MapColumn(ref _address1, Columns.ADDRESS1);
                    objectMapper.MapColumn(ref _city, Columns.CITY);
                    objectMapper.MapColumn(ref _state, Columns.STATE);
                    objectMapper.MapColumn(ref _zipcode, Columns.ZIPCODE);
                });
        }
        
        public override void SetMaxnumKey(string dataSourceName) {
            // Zero means not yet numbered; for example, a new receiver with xferreceivernum 0 gets
            // a key for dataSourceName, while one already holding 42 keeps 42 and the generator is
            // not called.
            if (xferreceivernum == 0) {
                // Assigning through the property rather than the field sends the new key through
                // setFieldIfDifferent like any other edit.
                xferreceivernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.XFERReceiverNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        
        [NonSerialized]
        private static TableDefinition _tableDef = xferreceiverinfo.initTableDef();

        internal static TableDefinition initTableDef() {
            // Entry order matters because the index below picks columns by array position, so the
            // key must stay at columns[0]; Char lengths run from 10 for zipcode to 200 for city.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new ColumnDefinition("xferreceivernum", DataType.Integer )
                    {
                        // Property names the private backing field, not the public property; only
                        // this key column carries a nonzero MaxNumKey, 299, while every other
                        // column has 0.
                        Property = "_xferreceivernum",
                        IsPrimary = true,
                        IsIdentity = false,
                    MaxNumKey = 299
                    },
                    new ColumnDefinition("receivername", DataType.Char, 100 )
                    {
                        Property = "_receivername",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
                    new ColumnDefinition("serverreceiverid", DataType.Char, 100 )
                    {
                        Property = "_serverreceiverid",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
                    new ColumnDefinition("reccontactname", DataType.Char, 50 )
                    {
                        Property = "_reccontactname",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
                    new ColumnDefinition("phonenumber", DataType.Char, 32 )
                    {
                        Property = "_phonenumber",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
                    new ColumnDefinition("address1", DataType.Char, 80 )
                    {
                        Property = "_address1",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
                    new ColumnDefinition("city", DataType.Char, 200 )
                    {
                        Property = "_city",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
                    new ColumnDefinition("state", DataType.Char, 100 )
                    {
                        Property = "_state",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
                    new ColumnDefinition("zipcode", DataType.Char, 10 )
                    {
                        Property = "_zipcode",
                        IsPrimary = false,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
            };
    
            // A single index, xferreceiverinfo1, covers only the primary key column and sits in
            // the same configuration space as the table.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("xferreceiverinfo1", new ColumnDefinition[] { columns[0] }, DbSpace.Configuration)
            };

            //Set table name with no prefix, since prefix will be applied at run-time.
            // The returned definition still lacks the run-time prefix noted above.
            return new TableDefinition("xferreceiverinfo", columns, indexes, DbSpace.Configuration, typeof(xferreceiverinfo), "dranerel");
        }
            
        #region Constructors
        /// <summary>
        /// Leaves the key at 0 and the strings at the default constant, which is the state
        /// SetMaxnumKey checks for before numbering.
        /// </summary>
        public xferreceiverinfo() {
            
        }
        #endregion
    }
}
