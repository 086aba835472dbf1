/*
 * Maps one row of the rsaccount table onto a serializable DataObject with thirteen columns: a
 * numeric key, a name and two code strings, four decimal amounts stored as Money, and five further
 * integer fields. Properties wrap the private fields and pass writes to setFieldIfDifferent, while
 * InitializeColumns binds the same fields by reference to typed column handles for the data layer.
 * initTableDef builds the schema once into the static _tableDef, which GetTableDefinition returns
 * and Columns uses to create its handles. SetMaxnumKey generates rsaccountnum from KeyGenerator
 * only while it is still zero, and the table and both its indexes sit in DbSpace.HotData.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;
namespace FenteLor {
    [Serializable]
    public sealed class rsaccount : DataObject {
        /// <summary>
        /// Returns the single static definition shared by every instance rather than building one
        /// per object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// Primary key; it starts at 0, and SetMaxnumKey treats that zero as "no key yet".
        /// </summary>
        private long _rsaccountnum;
        /// <summary>
        /// The name and both code strings start from Default.ONBASE_DEFAULT_STRING; the decimal and
        /// long fields start at 0.
        /// </summary>
        private string _rsaccountname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The four decimal fields are declared Money in initTableDef and get CurrencyColumn
        /// handles in Columns, so changing the type of one of them means changing the field, its
        /// handle and its ColumnDefinition together.
        /// </summary>
        private decimal _currentppbalance;
        private decimal _minimumppbalance;
        private decimal _currentinvbalance;
        private decimal _notificationlevel;
        private long _defaultpaytype;
        /// <summary>
        /// overdrawallowed and active are held as long and stored as Integer columns; this class
        /// places no range on their values.
        /// </summary>
        private long _overdrawallowed;
        private string _financeacctcode = Default.ONBASE_DEFAULT_STRING;
        private string _treasureracctcode = Default.ONBASE_DEFAULT_STRING;
        private long _accountaddrnum;
        private long _serviceclassnum;
        private long _active;
        /// <summary>
        /// Every property in this class follows one pattern: the getter returns the backing field,
        /// and the setter passes the field by reference, the new value and the column's name to
        /// setFieldIfDifferent. That name is the same text used in ColumnNames and initTableDef, so
        /// a rename has to touch all of them.
        /// </summary>
        public long rsaccountnum {
            get { 
                return _rsaccountnum; 
            } 
            set { 
                setFieldIfDifferent(ref _rsaccountnum, value, "rsaccountnum"); 
            }
        }
        public string rsaccountname {
            get { 
                return _rsaccountname; 
            } 
            set { 
                setFieldIfDifferent(ref _rsaccountname, value, "rsaccountname"); 
            }
        }
        /// <summary>
        /// This class enforces no relation between currentppbalance, minimumppbalance and
        /// notificationlevel; each setter accepts any decimal, including negative values.
        /// </summary>
        public decimal currentppbalance {
            get { 
                return _currentppbalance; 
            } 
            set { 
                setFieldIfDifferent(ref _currentppbalance, value, "currentppbalance"); 
            }
        }
        public decimal minimumppbalance {
            get { 
                return _minimumppbalance; 
            } 
            set { 
                setFieldIfDifferent(ref _minimumppbalance, value, "minimumppbalance"); 
            }
        }
        public decimal currentinvbalance {
            get { 
                return _currentinvbalance; 
            } 
            set { 
                setFieldIfDifferent(ref _currentinvbalance, value, "currentinvbalance"); 
            }
        }
        public decimal notificationlevel {
            get { 
                return _notificationlevel; 
            } 
            set { 
                setFieldIfDifferent(ref _notificationlevel, value, "notificationlevel"); 
            }
        }
        public long defaultpaytype {
            get { 
                return _defaultpaytype; 
            } 
            set { 
                setFieldIfDifferent(ref _defaultpaytype, value, "defaultpaytype"); 
            }
        }
        public long overdrawallowed {
            get { 
                return _overdrawallowed; 
            } 
            set { 
                setFieldIfDifferent(ref _overdrawallowed, value, "overdrawallowed"); 
            }
        }
        public string financeacctcode {
            get { 
                return _financeacctcode; 
            } 
            set { 
                setFieldIfDifferent(ref _financeacctcode, value, "financeacctcode"); 
            }
        }
        public string treasureracctcode {
            get { 
                return _treasureracctcode; 
            } 
            set { 
                setFieldIfDifferent(ref _treasureracctcode, value, "treasureracctcode"); 
            }
        }
        public long accountaddrnum {
            get { 
                return _accountaddrnum; 
            } 
            set { 
                setFieldIfDifferent(ref _accountaddrnum, value, "accountaddrnum"); 
            }
        }
        public long serviceclassnum {
            get { 
                return _serviceclassnum; 
            } 
            set { 
                setFieldIfDifferent(ref _serviceclassnum, value, "serviceclassnum"); 
            }
        }
        public long active {
            get { 
                return _active; 
            } 
            set { 
                setFieldIfDifferent(ref _active, value, "active"); 
            }
        }
        /// <summary>
        /// Typed handles for each column, created against _tableDef. Reading any of them first
        /// makes the runtime finish initializing rsaccount's static fields, so _tableDef is already
        /// built when DatabaseColumn.Create receives it.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn RSACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("rsaccountnum", _tableDef);
            public static readonly CharColumn RSACCOUNTNAME = DatabaseColumn.Create<CharColumn>("rsaccountname", _tableDef);
            /// <summary>
            /// The four amount columns use CurrencyColumn, matching the Money data type they are
            /// given in initTableDef.
            /// </summary>
            public static readonly CurrencyColumn CURRENTPPBALANCE = DatabaseColumn.Create<CurrencyColumn>("currentppbalance", _tableDef);
            public static readonly CurrencyColumn MINIMUMPPBALANCE = DatabaseColumn.Create<CurrencyColumn>("minimumppbalance", _tableDef);
            public static readonly CurrencyColumn CURRENTINVBALANCE = DatabaseColumn.Create<CurrencyColumn>("currentinvbalance", _tableDef);
            public static readonly CurrencyColumn NOTIFICATIONLEVEL = DatabaseColumn.Create<CurrencyColumn>("notificationlevel", _tableDef);
            public static readonly IntegerColumn DEFAULTPAYTYPE = DatabaseColumn.Create<IntegerColumn>("defaultpaytype", _tableDef);
            public static readonly IntegerColumn OVERDRAWALLOWED = DatabaseColumn.Create<IntegerColumn>("overdrawallowed", _tableDef);
            public static readonly CharColumn FINANCEACCTCODE = DatabaseColumn.Create<CharColumn>("financeacctcode", _tableDef);
            public static readonly CharColumn TREASURERACCTCODE = DatabaseColumn.Create<CharColumn>("treasureracctcode", _tableDef);
            public static readonly IntegerColumn ACCOUNTADDRNUM = DatabaseColumn.Create<IntegerColumn>("accountaddrnum", _tableDef);
            public static readonly IntegerColumn SERVICECLASSNUM = DatabaseColumn.Create<IntegerColumn>("serviceclassnum", _tableDef);
            public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
            /// <summary>
            /// All groups the thirteen handles in the same order as the mapping in
            /// InitializeColumns and the columns array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RSACCOUNTNUM, RSACCOUNTNAME, CURRENTPPBALANCE, MINIMUMPPBALANCE, CURRENTINVBALANCE, NOTIFICATIONLEVEL, DEFAULTPAYTYPE, OVERDRAWALLOWED, FINANCEACCTCODE, TREASURERACCTCODE, ACCOUNTADDRNUM, SERVICECLASSNUM, ACTIVE);
        }
        /// <summary>
        /// The same column names as string constants, usable where C# requires a compile-time
        /// constant, such as attribute arguments or switch case labels.
        /// </summary>
        public static class ColumnNames {
            public const string RSACCOUNTNUM = "rsaccountnum";
            public const string RSACCOUNTNAME = "rsaccountname";
            public const string CURRENTPPBALANCE = "currentppbalance";
            public const string MINIMUMPPBALANCE = "minimumppbalance";
            public const string CURRENTINVBALANCE = "currentinvbalance";
            public const string NOTIFICATIONLEVEL = "notificationlevel";
            public const string DEFAULTPAYTYPE = "defaultpaytype";
            public const string OVERDRAWALLOWED = "overdrawallowed";
            public const string FINANCEACCTCODE = "financeacctcode";
            public const string TREASURERACCTCODE = "treasureracctcode";
            public const string ACCOUNTADDRNUM = "accountaddrnum";
            public const string SERVICECLASSNUM = "serviceclassnum";
            public const string ACTIVE = "active";
        }
        /// <summary>
        /// Filled on first read; typeof(rsaccount).Name yields "rsaccount", the same text passed as
        /// the table name in initTableDef. Concurrent first reads would each compute and store that
        /// same string.
        /// </summary>
        private static string _tableName;
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(rsaccount).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Static, so it is built once when the type initializes and is shared by all instances;
        /// Columns reads it, so it must be assigned before any column handle is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The map action pairs each private field, passed by reference, with its column handle, so
        /// the mapper reads and writes the fields directly rather than through the property
        /// setters. Adding a column means adding a field, a property, a handle, a ColumnNames
        /// entry, a line here and a ColumnDefinition.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _rsaccountnum, Columns.RSACCOUNTNUM);
                objectMapper.MapColumn(ref _rsaccountname, Columns.RSACCOUNTNAME);
                objectMapper.MapColumn(ref _currentppbalance, Columns.CURRENTPPBALANCE);
                objectMapper.MapColumn(ref _minimumppbalance, Columns.MINIMUMPPBALANCE);
                objectMapper.MapColumn(ref _currentinvbalance, Columns.CURRENTINVBALANCE);
                objectMapper.MapColumn(ref _notificationlevel, Columns.NOTIFICATIONLEVEL);
                objectMapper.MapColumn(ref _defaultpaytype, Columns.DEFAULTPAYTYPE);
                objectMapper.MapColumn(ref _overdrawallowed, Columns.OVERDRAWALLOWED);
                objectMapper.MapColumn(ref _financeacctcode, Columns.FINANCEACCTCODE);
                objectMapper.MapColumn(ref _treasureracctcode, Columns.TREASURERACCTCODE);
                objectMapper.MapColumn(ref _accountaddrnum, Columns.ACCOUNTADDRNUM);
                objectMapper.MapColumn(ref _serviceclassnum, Columns.SERVICECLASSNUM);
                objectMapper.MapColumn(ref _active, Columns.ACTIVE);
            });
        }
        /// <summary>
        /// Example: a new account whose rsaccountnum is 0 gets a key from GenerateLegacyKey for
        /// dataSourceName and LegacyKeys.RSAccountNum; an account already holding 12 keeps 12, and
        /// once a nonzero key is set, later calls leave it unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (this.rsaccountnum == 0) {
                this.rsaccountnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RSAccountNum);
            }
        }
        /// <summary>
        /// Returns false, so this type does not opt into non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        /// <summary>
        /// Builds the schema column by column: each ColumnDefinition gets a name and data type,
        /// plus a length for the Char columns, and Property holds the backing field's name. None is
        /// marked as an identity column.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition _rsaccountnum_column = new ColumnDefinition("rsaccountnum", DataType.Integer);
            // Property names the backing field as a string, so renaming _rsaccountnum without
            // changing this text leaves them out of step; the same holds for every column below.
            _rsaccountnum_column.Property = "_rsaccountnum";
            _rsaccountnum_column.IsPrimary = true;
            _rsaccountnum_column.IsIdentity = false;
            // Only the primary key gets a nonzero MaxNumKey; every other column below sets it to
            // 0.
            _rsaccountnum_column.MaxNumKey = 423;
            // rsaccountname is a Char column of 100 and is also the first column of the second
            // index.
            ColumnDefinition _rsaccountname_column = new ColumnDefinition("rsaccountname", DataType.Char, 100);
            _rsaccountname_column.Property = "_rsaccountname";
            _rsaccountname_column.IsPrimary = false;
            _rsaccountname_column.IsIdentity = false;
            _rsaccountname_column.MaxNumKey = 0;
            // currentppbalance and the three amounts after it use DataType.Money, which pairs with
            // their decimal fields and CurrencyColumn handles.
            ColumnDefinition _currentppbalance_column = new ColumnDefinition("currentppbalance", DataType.Money);
            _currentppbalance_column.Property = "_currentppbalance";
            _currentppbalance_column.IsPrimary = false;
            _currentppbalance_column.IsIdentity = false;
            _currentppbalance_column.MaxNumKey = 0;
            ColumnDefinition _minimumppbalance_column = new ColumnDefinition("minimumppbalance", DataType.Money);
            _minimumppbalance_column.Property = "_minimumppbalance";
            _minimumppbalance_column.IsPrimary = false;
            _minimumppbalance_column.IsIdentity = false;
            _minimumppbalance_column.MaxNumKey = 0;
            ColumnDefinition _currentinvbalance_column = new ColumnDefinition("currentinvbalance", DataType.Money);
            _currentinvbalance_column.Property = "_currentinvbalance";
            _currentinvbalance_column.IsPrimary = false;
            _currentinvbalance_column.IsIdentity = false;
            _currentinvbalance_column.MaxNumKey = 0;
            ColumnDefinition _notificationlevel_column = new ColumnDefinition("notificationlevel", DataType.Money);
            _notificationlevel_column.Property = "_notificationlevel";
            _notificationlevel_column.IsPrimary = false;
            _notificationlevel_column.IsIdentity = false;
            _notificationlevel_column.MaxNumKey = 0;
            ColumnDefinition _defaultpaytype_column = new ColumnDefinition("defaultpaytype", DataType.Integer);
            _defaultpaytype_column.Property = "_defaultpaytype";
            _defaultpaytype_column.IsPrimary = false;
            _defaultpaytype_column.IsIdentity = false;
            _defaultpaytype_column.MaxNumKey = 0;
            ColumnDefinition _overdrawallowed_column = new ColumnDefinition("overdrawallowed", DataType.Integer);
            _overdrawallowed_column.Property = "_overdrawallowed";
            _overdrawallowed_column.IsPrimary = false;
            _overdrawallowed_column.IsIdentity = false;
            _overdrawallowed_column.MaxNumKey = 0;
            // Both code columns, financeacctcode and treasureracctcode, are Char columns of length
            // 10.
            ColumnDefinition _financeacctcode_column = new ColumnDefinition("financeacctcode", DataType.Char, 10);
            _financeacctcode_column.Property = "_financeacctcode";
            _financeacctcode_column.IsPrimary = false;
            _financeacctcode_column.IsIdentity = false;
            _financeacctcode_column.MaxNumKey = 0;
            ColumnDefinition _treasureracctcode_column = new ColumnDefinition("treasureracctcode", DataType.Char, 10);
            _treasureracctcode_column.Property = "_treasureracctcode";
            _treasureracctcode_column.IsPrimary = false;
            _treasureracctcode_column.IsIdentity = false;
            _treasureracctcode_column.MaxNumKey = 0;
            ColumnDefinition _accountaddrnum_column = new ColumnDefinition("accountaddrnum", DataType.Integer);
            _accountaddrnum_column.Property = "_accountaddrnum";
            _accountaddrnum_column.IsPrimary = false;
            _accountaddrnum_column.IsIdentity = false;
            _accountaddrnum_column.MaxNumKey = 0;
            ColumnDefinition _serviceclassnum_column = new ColumnDefinition("serviceclassnum", DataType.Integer);
            _serviceclassnum_column.Property = "_serviceclassnum";
            _serviceclassnum_column.IsPrimary = false;
            _serviceclassnum_column.IsIdentity = false;
            _serviceclassnum_column.MaxNumKey = 0;
            ColumnDefinition _active_column = new ColumnDefinition("active", DataType.Integer);
            _active_column.Property = "_active";
            _active_column.IsPrimary = false;
            _active_column.IsIdentity = false;
            _active_column.MaxNumKey = 0;
            // The array keeps the same order as the fields, the mapping and Columns.All.
            ColumnDefinition[] columns = new ColumnDefinition[] { _rsaccountnum_column, _rsaccountname_column, _currentppbalance_column, _minimumppbalance_column, _currentinvbalance_column, _notificationlevel_column, _defaultpaytype_column, _overdrawallowed_column, _financeacctcode_column, _treasureracctcode_column, _accountaddrnum_column, _serviceclassnum_column, _active_column };
            // rsaccount1 is a unique index on the primary key alone. rsaccount2 covers
            // rsaccountname, active and defaultpaytype in that order and is not marked unique, so
            // that index does not stop two accounts from sharing those values. Both indexes are
            // placed in DbSpace.HotData.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("rsaccount1", new ColumnDefinition[] { _rsaccountnum_column }, DbSpace.HotData) { IsUnique = true }, new IndexDefinition("rsaccount2", new ColumnDefinition[] { _rsaccountname_column, _active_column, _defaultpaytype_column }, DbSpace.HotData) };
            // The table name literal matches TableName's value; the call also takes the columns,
            // both indexes, the storage space, the mapped type and a further string argument.
            return new TableDefinition("rsaccount", columns, indexes, DbSpace.HotData, typeof(rsaccount), "dranerel");
        }
    }
}
