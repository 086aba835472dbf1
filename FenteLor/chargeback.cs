/*
 * Maps the chargeback table onto a serializable DataObject that holds one row in private fields.
 * It has fourteen columns, and chargebacknum is the primary key. initTableDef builds one static
 * TableDefinition with the column types, sizes and one index on chargedate and chargebackcust, and
 * GetTableDefinition hands that shared object to the base class. The nested Columns class builds
 * typed column objects from the same definition, and InitializeColumns binds each field to its
 * column object through the mapper. Setters pass changes to setFieldIfDifferent along with the
 * column name, and SetMaxnumKey fills the primary key from KeyGenerator only while it is still
 * zero.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    /// <summary>
    /// Serialization covers the instance fields only, so the static table definition and cached
    /// table name are never part of a serialized row.
    /// </summary>
    [Serializable]
    public sealed class chargeback : DataObject
    {
        /// <summary>
        /// Starts at 0 by language default, and SetMaxnumKey reads 0 as a key that has not been
        /// assigned yet.
        /// </summary>
        private long _chargebacknum;
        /// <summary>
        /// Each CHAR column's field starts from the shared ONBASE_DEFAULT_STRING constant, so a new
        /// row already holds a value in every string column before any setter runs.
        /// </summary>
        private string _chargetype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _partnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Declared long even though the property docs say INTEGER, and it starts at 0 like the
        /// other numeric fields.
        /// </summary>
        private long _chargequantity;
        /// <summary>
        /// Starts from the shared ONBASE_DEFAULT_DATETIME constant rather than DateTime's own
        /// default.
        /// </summary>
        private System.DateTime _chargedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _chargebackcust = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ponumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// A decimal field that initTableDef describes as a Currency column.
        /// </summary>
        private decimal _chargeamount;
        private string _chargedesc1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _chargedesc2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _usernum;
        private long _registernum;
        private long _sessionid;
        private long _itemnum;
        /// <summary>
        /// A cache filled on first read of TableName; it is static, so every instance shares it.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Every instance returns the same static definition that initTableDef built, so changing
        /// that object affects all chargeback rows.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// INTEGER NOT NULL
        /// </summary>
        public long chargebacknum
        {
            get
            {
                return this._chargebacknum;
            }
            set
            {
                // The field goes by ref with the literal column name. That string must match the
                // name given in initTableDef and ColumnNames so every path names the same column,
                // and the other setters follow the same pattern.
                base.setFieldIfDifferent(ref _chargebacknum, value, "chargebacknum");
            }
        }

        /// <summary>
        /// CHAR(60)
        /// </summary>
        public string chargetype
        {
            get
            {
                return this._chargetype;
            }
            set
            {
                base.setFieldIfDifferent(ref _chargetype, value, "chargetype");
            }
        }

        /// <summary>
        /// CHAR(60)
        /// </summary>
        public string partnumber
        {
            get
            {
                return this._partnumber;
            }
            set
            {
                base.setFieldIfDifferent(ref _partnumber, value, "partnumber");
            }
        }

        /// <summary>
        /// INTEGER NOT NULL
        /// </summary>
        public long chargequantity
        {
            get
            {
                return this._chargequantity;
            }
            set
            {
                base.setFieldIfDifferent(ref _chargequantity, value, "chargequantity");
            }
        }

        /// <summary>
        /// DATETIME NOT NULL
        /// </summary>
        public System.DateTime chargedate
        {
            get
            {
                return this._chargedate;
            }
            set
            {
                // chargedate is the first key column of index chargeback1.
                base.setFieldIfDifferent(ref _chargedate, value, "chargedate");
            }
        }

        /// <summary>
        /// CHAR(100)
        /// </summary>
        public string chargebackcust
        {
            get
            {
                return this._chargebackcust;
            }
            set
            {
                // chargebackcust is the second key column of index chargeback1, after chargedate.
                base.setFieldIfDifferent(ref _chargebackcust, value, "chargebackcust");
            }
        }

        /// <summary>
        /// CHAR(30)
        /// </summary>
        public string ponumber
        {
            get
            {
                return this._ponumber;
            }
            set
            {
                base.setFieldIfDifferent(ref _ponumber, value, "ponumber");
            }
        }

        /// <summary>
        /// MONEY NOT NULL
        /// </summary>
        public decimal chargeamount
        {
            get
            {
                return this._chargeamount;
            }
            set
            {
                // The value is a decimal here, and the definition maps it to DataType.Currency.
                base.setFieldIfDifferent(ref _chargeamount, value, "chargeamount");
            }
        }

        /// <summary>
        /// CHAR(150)
        /// </summary>
        public string chargedesc1
        {
            get
            {
                return this._chargedesc1;
            }
            set
            {
                base.setFieldIfDifferent(ref _chargedesc1, value, "chargedesc1");
            }
        }

        /// <summary>
        /// CHAR(150)
        /// </summary>
        public string chargedesc2
        {
            get
            {
                return this._chargedesc2;
            }
            set
            {
                base.setFieldIfDifferent(ref _chargedesc2, value, "chargedesc2");
            }
        }

        /// <summary>
        /// INTEGER NOT NULL
        /// </summary>
        public long usernum
        {
            get
            {
                return this._usernum;
            }
            set
            {
                base.setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        /// <summary>
        /// INTEGER NOT NULL
        /// </summary>
        public long registernum
        {
            get
            {
                return this._registernum;
            }
            set
            {
                base.setFieldIfDifferent(ref _registernum, value, "registernum");
            }
        }

        /// <summary>
        /// INTEGER NOT NULL
        /// </summary>
        public long sessionid
        {
            get
            {
                return this._sessionid;
            }
            set
            {
                base.setFieldIfDifferent(ref _sessionid, value, "sessionid");
            }
        }

        /// <summary>
        /// INTEGER NOT NULL
        /// </summary>
        public long itemnum
        {
            get
            {
                return this._itemnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        /// <summary>
        /// Database table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // typeof(chargeback).Name gives "chargeback", the same literal passed to
                // TableDefinition. Renaming the class would change this value but not that
                // literal. Two threads racing here would both store the same string.
                if (_tableName == null) {
                    _tableName = typeof(chargeback).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Method called from the generated constructors to initialize column objects.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this and passes each field by ref, so the mapper can read and
            // write this instance's fields directly. The entries follow the column order of
            // initTableDef, and a new column needs a matching line here.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._chargebacknum, Columns.CHARGEBACKNUM);
                objectMapper.MapColumn(ref this._chargetype, Columns.CHARGETYPE);
                objectMapper.MapColumn(ref this._partnumber, Columns.PARTNUMBER);
                objectMapper.MapColumn(ref this._chargequantity, Columns.CHARGEQUANTITY);
                objectMapper.MapColumn(ref this._chargedate, Columns.CHARGEDATE);
                objectMapper.MapColumn(ref this._chargebackcust, Columns.CHARGEBACKCUST);
                objectMapper.MapColumn(ref this._ponumber, Columns.PONUMBER);
                objectMapper.MapColumn(ref this._chargeamount, Columns.CHARGEAMOUNT);
                objectMapper.MapColumn(ref this._chargedesc1, Columns.CHARGEDESC1);
                objectMapper.MapColumn(ref this._chargedesc2, Columns.CHARGEDESC2);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref this._sessionid, Columns.SESSIONID);
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
            });
        }

        /// <summary>
        /// Method to determine and set the next MAXNUM-key value into a new row.
        /// </summary>
        /// <param name="dataSourceName">
        /// Name of the data source to be used for database operations.
        /// </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new row with chargebacknum 0 gets a key from KeyGenerator, while a row already
            // holding 57 keeps 57. Once the key is nonzero, calling this again leaves it alone.
            if ((chargebacknum == 0)) {
                // The key comes from the ChargeBackNum legacy key for the given data source, not
                // from a database identity, which agrees with IsIdentity being false on this
                // column.
                chargebacknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChargeBackNum);
            }
        }

        /// <summary>
        /// Indicates whether or not this object uses a non-standard key generation method
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returning false means this class does not claim a non-standard way of generating
                // keys; the key comes from SetMaxnumKey.
                return false;
            }
        }

        /// <summary>
        /// Defines how this object's table and events.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array length must equal the number of columns filled below, which is fourteen,
            // or an index past the end throws at type initialization.
            ColumnDefinition[] columns = new ColumnDefinition[14];
            columns[0] = new ColumnDefinition("chargebacknum", DataType.Integer);
            columns[0].Property = "_chargebacknum";
            // chargebacknum is the only primary column and the only one with a nonzero MaxNumKey;
            // the other thirteen use 0.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 239;
            // Char columns take a length as the third argument, here 60, which matches the
            // CHAR(60) in the property docs.
            columns[1] = new ColumnDefinition("chargetype", DataType.Char, 60L);
            columns[1].Property = "_chargetype";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("partnumber", DataType.Char, 60L);
            columns[2].Property = "_partnumber";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("chargequantity", DataType.Integer);
            columns[3].Property = "_chargequantity";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("chargedate", DataType.DateTime);
            columns[4].Property = "_chargedate";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("chargebackcust", DataType.Char, 100L);
            columns[5].Property = "_chargebackcust";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("ponumber", DataType.Char, 30L);
            columns[6].Property = "_ponumber";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            // chargeamount is the only Currency column in the table.
            columns[7] = new ColumnDefinition("chargeamount", DataType.Currency);
            columns[7].Property = "_chargeamount";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("chargedesc1", DataType.Char, 150L);
            columns[8].Property = "_chargedesc1";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("chargedesc2", DataType.Char, 150L);
            columns[9].Property = "_chargedesc2";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition("usernum", DataType.Integer);
            columns[10].Property = "_usernum";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition("registernum", DataType.Integer);
            columns[11].Property = "_registernum";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition("sessionid", DataType.Integer);
            columns[12].Property = "_sessionid";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new ColumnDefinition("itemnum", DataType.Integer);
            columns[13].Property = "_itemnum";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The index takes its columns by array position, columns[4] then columns[5], which is
            // chargedate then chargebackcust. Reordering the columns array means updating these
            // references.
            indexes[0] = new IndexDefinition("chargeback1", new ColumnDefinition[] {
                        columns[4],
                        columns[5]}, DbSpace.Scratch);
            // The table lives in the Scratch space under the "dranerel" owner. The name string must
            // match TableName and the Columns lookups.
            return new TableDefinition("chargeback", columns, indexes, DbSpace.Scratch, typeof(chargeback), "dranerel");
        }

        /// <summary>
        /// The body is empty; the field initializers above supply every starting value.
        /// </summary>
        public chargeback()
        {
        }

        /// <summary>
        /// Static table definition object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Column holder classes.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading chargeback._tableDef here runs chargeback's static initializer first.
            /// initTableDef never touches Columns, so building these objects has no circular wait.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CHARGEBACKNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("chargebacknum", chargeback._tableDef);
            public static readonly Meldanix.Data.CharColumn CHARGETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("chargetype", chargeback._tableDef);
            public static readonly Meldanix.Data.CharColumn PARTNUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("partnumber", chargeback._tableDef);
            public static readonly Meldanix.Data.IntegerColumn CHARGEQUANTITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("chargequantity", chargeback._tableDef);
            public static readonly Meldanix.Data.DateTimeColumn CHARGEDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("chargedate", chargeback._tableDef);
            public static readonly Meldanix.Data.CharColumn CHARGEBACKCUST = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("chargebackcust", chargeback._tableDef);
            public static readonly Meldanix.Data.CharColumn PONUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ponumber", chargeback._tableDef);
            public static readonly Meldanix.Data.CurrencyColumn CHARGEAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("chargeamount", chargeback._tableDef);
            public static readonly Meldanix.Data.CharColumn CHARGEDESC1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("chargedesc1", chargeback._tableDef);
            public static readonly Meldanix.Data.CharColumn CHARGEDESC2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("chargedesc2", chargeback._tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", chargeback._tableDef);
            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("registernum", chargeback._tableDef);
            public static readonly Meldanix.Data.IntegerColumn SESSIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sessionid", chargeback._tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", chargeback._tableDef);
            /// <summary>
            /// All lists every column object in table order, so a new column must be added here as
            /// well as above.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    CHARGEBACKNUM,
                    CHARGETYPE,
                    PARTNUMBER,
                    CHARGEQUANTITY,
                    CHARGEDATE,
                    CHARGEBACKCUST,
                    PONUMBER,
                    CHARGEAMOUNT,
                    CHARGEDESC1,
                    CHARGEDESC2,
                    USERNUM,
                    REGISTERNUM,
                    SESSIONID,
                    ITEMNUM});
        }

        /// <summary>
        /// Column holder name constants.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants holding the same strings used in initTableDef and the
            /// setters, for code that needs a column name rather than a column object.
            /// </summary>
            public const string CHARGEBACKNUM = "chargebacknum";
            public const string CHARGETYPE = "chargetype";
            public const string PARTNUMBER = "partnumber";
            public const string CHARGEQUANTITY = "chargequantity";
            public const string CHARGEDATE = "chargedate";
            public const string CHARGEBACKCUST = "chargebackcust";
            public const string PONUMBER = "ponumber";
            public const string CHARGEAMOUNT = "chargeamount";
            public const string CHARGEDESC1 = "chargedesc1";
            public const string CHARGEDESC2 = "chargedesc2";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string SESSIONID = "sessionid";
            public const string ITEMNUM = "itemnum";
        }
    }
}
