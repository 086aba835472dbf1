/*
 * Maps one row of the xfersiteinfo table onto a serializable DataObject with sixteen columns,
 * keyed by xfersitenum, the same column name that xfersendqueue rows carry. A single static
 * TableDefinition from initTableDef is shared by every instance and handed to each typed column in
 * Columns. InitializeColumns binds the backing fields to those columns by reference, and each
 * public setter sends its change through setFieldIfDifferent with the column name. SetMaxnumKey
 * fills the primary key from KeyGenerator only while it is still 0.
 */
using System;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// You can access the database values through the class's properties.
    /// </summary>
    [Serializable]
    public sealed class xfersiteinfo : DataObject
    {
        /// <summary>
        /// Created by the static initializer and shared by all instances. The Columns initializers
        /// read this field, so initTableDef must not touch Columns, or those columns would be built
        /// while this field is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Every instance returns this one shared definition instead of building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        /// <summary>
        /// Typed column handles, all built against the shared _tableDef. Their names match the
        /// ColumnDefinition names in initTableDef and the constants in ColumnNames one for one.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn XFERSITENUM = DatabaseColumn.Create<IntegerColumn>("xfersitenum", _tableDef);
            public static readonly CharColumn XFERSITENAME = DatabaseColumn.Create<CharColumn>("xfersitename", _tableDef);
            public static readonly CharColumn SERVERID = DatabaseColumn.Create<CharColumn>("serverid", _tableDef);
            public static readonly CharColumn RECCONTACTNAME = DatabaseColumn.Create<CharColumn>("reccontactname", _tableDef);
            public static readonly CharColumn PHONENUMBER = DatabaseColumn.Create<CharColumn>("phonenumber", _tableDef);
            public static readonly CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>("address1", _tableDef);
            public static readonly CharColumn CITY = DatabaseColumn.Create<CharColumn>("city", _tableDef);
            public static readonly CharColumn STATE = DatabaseColumn.Create<CharColumn>("state", _tableDef);
            public static readonly CharColumn ZIPCODE = DatabaseColumn.Create<CharColumn>("zipcode", _tableDef);
            public static readonly CharColumn COUNTRY = DatabaseColumn.Create<CharColumn>("country", _tableDef);
            public static readonly CharColumn DTIPADDRESS = DatabaseColumn.Create<CharColumn>("dtipaddress", _tableDef);
            public static readonly IntegerColumn COMMPORT = DatabaseColumn.Create<IntegerColumn>("commport", _tableDef);
            public static readonly IntegerColumn ISSENDER = DatabaseColumn.Create<IntegerColumn>("issender", _tableDef);
            public static readonly IntegerColumn ISRECEIVER = DatabaseColumn.Create<IntegerColumn>("isreceiver", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn DTURL = DatabaseColumn.Create<CharColumn>("dturl", _tableDef);

            /// <summary>
            /// Lists the sixteen columns in the same order as initTableDef's columns array and the
            /// MapColumn calls. A new column therefore needs an entry in all three places, plus a
            /// constant in ColumnNames.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                XFERSITENUM,
                XFERSITENAME,
                SERVERID,
                RECCONTACTNAME,
                PHONENUMBER,
                ADDRESS1,
                CITY,
                STATE,
                ZIPCODE,
                COUNTRY,
                DTIPADDRESS,
                COMMPORT,
                ISSENDER,
                ISRECEIVER,
                FLAGS,
                DTURL});
        }

        /// <summary>
        /// Compile-time string constants for the sixteen column names, for places such as switch
        /// labels or attribute arguments where the readonly fields in Columns cannot be used.
        /// </summary>
        public static class ColumnNames
        {
            public const string XFERSITENUM = "xfersitenum";
            public const string XFERSITENAME = "xfersitename";
            public const string SERVERID = "serverid";
            public const string RECCONTACTNAME = "reccontactname";
            public const string PHONENUMBER = "phonenumber";
            public const string ADDRESS1 = "address1";
            public const string CITY = "city";
            public const string STATE = "state";
            public const string ZIPCODE = "zipcode";
            public const string COUNTRY = "country";
            public const string DTIPADDRESS = "dtipaddress";
            public const string COMMPORT = "commport";
            public const string ISSENDER = "issender";
            public const string ISRECEIVER = "isreceiver";
            public const string FLAGS = "flags";
            public const string DTURL = "dturl";
        }

        /// <summary>
        /// Primary key. It starts at the Common.Default integer default and is replaced by
        /// SetMaxnumKey only when it equals 0.
        /// </summary>
        private long _xfersitenum = Common.Default.ONBASE_DEFAULT_INT;
        public long xfersitenum
        {
            get { return _xfersitenum; }
            // Like every setter in this class, this passes the field by reference, the new value
            // and the column name to setFieldIfDifferent instead of assigning directly, so the
            // base class gets the column name with each change.
            set { this.setFieldIfDifferent(ref _xfersitenum, value, "xfersitenum"); }
        }

        /// <summary>
        /// String fields start from the Common.Default string default. In the database they are
        /// fixed-length columns with the lengths set in initTableDef, for example 100 for
        /// xfersitename and 10 for zipcode.
        /// </summary>
        private string _xfersitename = Common.Default.ONBASE_DEFAULT_STRING;
        public string xfersitename
        {
            get { return _xfersitename; }
            set { this.setFieldIfDifferent(ref _xfersitename, value, "xfersitename"); }
        }

        private string _serverid = Common.Default.ONBASE_DEFAULT_STRING;
        public string serverid
        {
            get { return _serverid; }
            set { this.setFieldIfDifferent(ref _serverid, value, "serverid"); }
        }

        private string _reccontactname = Common.Default.ONBASE_DEFAULT_STRING;
        public string reccontactname
        {
            get { return _reccontactname; }
            set { this.setFieldIfDifferent(ref _reccontactname, value, "reccontactname"); }
        }

        private string _phonenumber = Common.Default.ONBASE_DEFAULT_STRING;
        public string phonenumber
        {
            get { return _phonenumber; }
            set { this.setFieldIfDifferent(ref _phonenumber, value, "phonenumber"); }
        }

        private string _address1 = Common.Default.ONBASE_DEFAULT_STRING;
        public string address1
        {
            get { return _address1; }
            set { this.setFieldIfDifferent(ref _address1, value, "address1"); }
        }

        private string _city = Common.Default.ONBASE_DEFAULT_STRING;
        public string city
        {
            get { return _city; }
            set { this.setFieldIfDifferent(ref _city, value, "city"); }
        }

        private string _state = Common.Default.ONBASE_DEFAULT_STRING;
        public string state
        {
            get { return _state; }
            set { this.setFieldIfDifferent(ref _state, value, "state"); }
        }

        private string _zipcode = Common.Default.ONBASE_DEFAULT_STRING;
        public string zipcode
        {
            get { return _zipcode; }
            set { this.setFieldIfDifferent(ref _zipcode, value, "zipcode"); }
        }

        private string _country = Common.Default.ONBASE_DEFAULT_STRING;
        public string country
        {
            get { return _country; }
            set { this.setFieldIfDifferent(ref _country, value, "country"); }
        }

        private string _dtipaddress = Common.Default.ONBASE_DEFAULT_STRING;
        public string dtipaddress
        {
            get { return _dtipaddress; }
            set { this.setFieldIfDifferent(ref _dtipaddress, value, "dtipaddress"); }
        }

        private long _commport = Common.Default.ONBASE_DEFAULT_INT;
        public long commport
        {
            get { return _commport; }
            set { this.setFieldIfDifferent(ref _commport, value, "commport"); }
        }

        /// <summary>
        /// issender, isreceiver and flags are held as plain long values; this class gives them no
        /// boolean or bit meaning and checks no range on them.
        /// </summary>
        private long _issender = Common.Default.ONBASE_DEFAULT_INT;
        public long issender
        {
            get { return _issender; }
            set { this.setFieldIfDifferent(ref _issender, value, "issender"); }
        }

        private long _isreceiver = Common.Default.ONBASE_DEFAULT_INT;
        public long isreceiver
        {
            get { return _isreceiver; }
            set { this.setFieldIfDifferent(ref _isreceiver, value, "isreceiver"); }
        }

        private long _flags = Common.Default.ONBASE_DEFAULT_INT;
        public long flags
        {
            get { return _flags; }
            set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private string _dturl = Common.Default.ONBASE_DEFAULT_STRING;
        public string dturl
        {
            get { return _dturl; }
            set { this.setFieldIfDifferent(ref _dturl, value, "dturl"); }
        }

        /// <summary>
        /// Cache for TableName, empty until the first read.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Fills the cache from the class name, giving "xfersiteinfo", the same text passed
                // to the TableDefinition. Without a lock, concurrent first reads each compute an
                // equal string, so the last write leaves the same value.
                if (_tableName == null)
                {
                    _tableName = typeof(xfersiteinfo).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action instead of mapping at once; the action captures this instance's
        /// fields and runs whenever the framework calls it.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call receives the field by ref, so mapped values reach the fields
            // directly rather than through the property setters. The calls follow the order of
            // Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _xfersitenum, Columns.XFERSITENUM);
                objectMapper.MapColumn(ref _xfersitename, Columns.XFERSITENAME);
                objectMapper.MapColumn(ref _serverid, Columns.SERVERID);
                objectMapper.MapColumn(ref _reccontactname, Columns.RECCONTACTNAME);
                objectMapper.MapColumn(ref _phonenumber, Columns.PHONENUMBER);
                objectMapper.MapColumn(ref _address1, Columns.ADDRESS1);
                objectMapper.MapColumn(ref _city, Columns.CITY);
                objectMapper.MapColumn(ref _state, Columns.STATE);
                objectMapper.MapColumn(ref _zipcode, Columns.ZIPCODE);
                objectMapper.MapColumn(ref _country, Columns.COUNTRY);
                objectMapper.MapColumn(ref _dtipaddress, Columns.DTIPADDRESS);
                objectMapper.MapColumn(ref _commport, Columns.COMMPORT);
                objectMapper.MapColumn(ref _issender, Columns.ISSENDER);
                objectMapper.MapColumn(ref _isreceiver, Columns.ISRECEIVER);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _dturl, Columns.DTURL);
            });
        }

        /// <summary>
        /// Assigns the primary key from KeyGenerator for the named data source, using the
        /// LegacyKeys.XferSiteNum entry.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) 
        {
            // Any nonzero key is kept, so repeated calls give the row one key. For example, a row
            // with xfersitenum 7 returns here unchanged, while a row with 0 gets a generated key.
            if (xfersitenum != default(long)) return;

            // Assigns through the property, so the generated key passes through
            // setFieldIfDifferent like any other change.
            xfersitenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.XferSiteNum);
        }

        /// <summary>
        /// Fixed to false for this type.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Builds the schema once: sixteen ColumnDefinitions, two indexes, then the table. Int32
        /// columns are paired with long fields and fixed-length string columns with string fields,
        /// each linked to its field by the Property text.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new[] {
                new ColumnDefinition("xfersitenum", DataType.Int32)
                {
                    // The Property text is kept identical to the backing field name declared
                    // above. xfersitenum is the only primary column, is not an identity column,
                    // and is the only column with a nonzero MaxNumKey.
                    Property = "_xfersitenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 490
                },
                new ColumnDefinition("xfersitename", DataType.StringFixedLength, 100)
                {
                    Property = "_xfersitename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("serverid", DataType.StringFixedLength, 100)
                {
                    Property = "_serverid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("reccontactname", DataType.StringFixedLength, 50)
                {
                    Property = "_reccontactname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("phonenumber", DataType.StringFixedLength, 32)
                {
                    Property = "_phonenumber",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("address1", DataType.StringFixedLength, 80)
                {
                    Property = "_address1",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("city", DataType.StringFixedLength, 200)
                {
                    Property = "_city",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("state", DataType.StringFixedLength, 100)
                {
                    Property = "_state",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("zipcode", DataType.StringFixedLength, 10)
                {
                    Property = "_zipcode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("country", DataType.StringFixedLength, 200)
                {
                    Property = "_country",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dtipaddress", DataType.StringFixedLength, 40)
                {
                    Property = "_dtipaddress",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("commport", DataType.Int32)
                {
                    Property = "_commport",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("issender", DataType.Int32)
                {
                    Property = "_issender",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("isreceiver", DataType.Int32)
                {
                    Property = "_isreceiver",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Int32)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dturl", DataType.StringFixedLength, 255)
                {
                    Property = "_dturl",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }};

            // Indexes pick columns by array position: columns[0] is xfersitenum for the unique key
            // index, and columns[2] is serverid for the second index. Inserting a column before
            // serverid would make columns[2] point to the new column and silently move that index.
            var indexes = new[] {
                new IndexDefinition("xfersiteinfo1", new[] { columns[0] }, DbSpace.Index)
                {
                    // Only the key index is unique; xfersiteinfo2 lets several rows share one
                    // serverid.
                    IsUnique = true
                },
                new IndexDefinition("xfersiteinfo2", new[] { columns[2] }, DbSpace.Index)
            };

            // The table is created in the index space and tagged with the "dranerel" owner name.
            return new TableDefinition("xfersiteinfo", columns, indexes, DbSpace.Index, typeof(xfersiteinfo), "dranerel");
        }
    }
}
