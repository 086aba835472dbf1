using Meldanix.Data;
using System;
using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of the olissession table. Every string field starts at the shared default
    /// string rather than null. Every long field starts at zero, and zero is also what SetMaxnumKey
    /// treats as "no session number yet".
    /// </summary>
    [Serializable]
    public sealed class olissession : DataObject
    {
        #region - Members -
        /// <summary>
        /// Primary key. Zero means unassigned, so a saved row only gets a key from SetMaxnumKey
        /// while this field is still zero.
        /// </summary>
        private long _olissessionnum;

        /// <summary>
        /// Gets or sets olissessionnum.
        /// </summary>
        public long olissessionnum
        {
            get { return _olissessionnum; }
            // Changes go through setFieldIfDifferent, which receives the column name alongside the
            // value. The name passed here must match the column name used in initTableDef and
            // ColumnNames.
            set { this.setFieldIfDifferent(ref _olissessionnum, value, "olissessionnum"); }
        }

        /// <summary>
        /// Starts at the shared default date instead of DateTime.MinValue, so an unset logon time
        /// holds the same value as other unset dates mapped this way.
        /// </summary>
        private DateTime _olislogontime = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Gets or sets olislogontime.
        /// </summary>
        public DateTime olislogontime
        {
            get { return _olislogontime; }
            set { this.setFieldIfDifferent(ref _olislogontime, value, "olislogontime"); }
        }

        /// <summary>
        /// The column is 15 characters wide (see initTableDef). A longer identifier does not fit
        /// the declared column width.
        /// </summary>
        private string _olispractid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets olispractid.
        /// </summary>
        public string olispractid
        {
            get { return _olispractid; }
            set { this.setFieldIfDifferent(ref _olispractid, value, "olispractid"); }
        }

        /// <summary>
        /// The practitioner name parts have fixed column widths: family 30, given 20, middle 20,
        /// suffix 10 and prefix 10 characters.
        /// </summary>
        private string _olispractfamname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets olispractfamname.
        /// </summary>
        public string olispractfamname
        {
            get { return _olispractfamname; }
            set { this.setFieldIfDifferent(ref _olispractfamname, value, "olispractfamname"); }
        }

        private string _olispractgivenname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets olispractgivenname.
        /// </summary>
        public string olispractgivenname
        {
            get { return _olispractgivenname; }
            set { this.setFieldIfDifferent(ref _olispractgivenname, value, "olispractgivenname"); }
        }

        private string _olispractimidname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets olispractimidname.
        /// </summary>
        public string olispractimidname
        {
            get { return _olispractimidname; }
            set { this.setFieldIfDifferent(ref _olispractimidname, value, "olispractimidname"); }
        }

        private string _olispractsuffix = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets olispractsuffix.
        /// </summary>
        public string olispractsuffix
        {
            get { return _olispractsuffix; }
            set { this.setFieldIfDifferent(ref _olispractsuffix, value, "olispractsuffix"); }
        }

        private string _olispractprefix = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets olispractprefix.
        /// </summary>
        public string olispractprefix
        {
            get { return _olispractprefix; }
            set { this.setFieldIfDifferent(ref _olispractprefix, value, "olispractprefix"); }
        }

        /// <summary>
        /// The type code is 5 characters wide in the table definition.
        /// </summary>
        private string _olisipracttypecode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets olisipracttypecode.
        /// </summary>
        public string olisipracttypecode
        {
            get { return _olisipracttypecode; }
            set { this.setFieldIfDifferent(ref _olisipracttypecode, value, "olisipracttypecode"); }
        }

        /// <summary>
        /// The column is only 3 characters wide. The matching descriptive text goes in
        /// olisjurisdictiontext, which allows 20.
        /// </summary>
        private string _olisjurisdictionid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets olisjurisdictionid.
        /// </summary>
        public string olisjurisdictionid
        {
            get { return _olisjurisdictionid; }
            set { this.setFieldIfDifferent(ref _olisjurisdictionid, value, "olisjurisdictionid"); }
        }

        private string _olisjurisdictiontext = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets olisjurisdictiontext.
        /// </summary>
        public string olisjurisdictiontext
        {
            get { return _olisjurisdictiontext; }
            set { this.setFieldIfDifferent(ref _olisjurisdictiontext, value, "olisjurisdictiontext"); }
        }

        /// <summary>
        /// Stored as an integer column. The class itself gives no meaning to particular values; it
        /// starts at zero like every other long here.
        /// </summary>
        private long _status;

        /// <summary>
        /// Gets or sets status.
        /// </summary>
        public long status
        {
            get { return _status; }
            set { this.setFieldIfDifferent(ref _status, value, "status"); }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public static string TableName
        {
            get
            {
                // The name is filled in on first use from the type name, so it always equals
                // "olissession", the name given to the TableDefinition. Two threads racing here
                // both store the same string.
                if (_tableName is null)
                    _tableName = typeof(olissession).Name;

                return _tableName;
            }
        }

        #endregion

        #region - Constructors -
        /// <summary>
        /// Initializes a new instance of the <see cref="olissession"/> class.
        /// </summary>
        public olissession() : base() { }
    

        #endregion
        #region - TableDefinition -
        /// <summary>
        /// A single definition is built once when the type is initialized and shared by every
        /// instance. The nested Columns class reads _tableDef while it is being initialized, so
        /// this field must be set before any column object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This method returns the TableDefinition.
        /// </summary> 
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        /// <summary>
        /// Setup the table column mappings.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each backing field by reference to its column object. Every
            // field listed in initTableDef needs a line here, or that column will never be loaded
            // into or saved from the object.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _olissessionnum, Columns.OLISSESSIONNUM);
                    objectMapper.MapColumn(ref _olislogontime, Columns.OLISLOGONTIME);
                    objectMapper.MapColumn(ref _olispractid, Columns.OLISPRACTID);
                    objectMapper.MapColumn(ref _olispractfamname, Columns.OLISPRACTFAMNAME);
                    objectMapper.MapColumn(ref _olispractgivenname, Columns.OLISPRACTGIVENNAME);
                    objectMapper.MapColumn(ref _olispractimidname, Columns.OLISPRACTIMIDNAME);
                    objectMapper.MapColumn(ref _olispractsuffix, Columns.OLISPRACTSUFFIX);
                    objectMapper.MapColumn(ref _olispractprefix, Columns.OLISPRACTPREFIX);
                    objectMapper.MapColumn(ref _olisipracttypecode, Columns.OLISIPRACTTYPECODE);
                    objectMapper.MapColumn(ref _olisjurisdictionid, Columns.OLISJURISDICTIONID);
                    objectMapper.MapColumn(ref _olisjurisdictiontext, Columns.OLISJURISDICTIONTEXT);
                    objectMapper.MapColumn(ref _status, Columns.STATUS);
                });
        }

        /// <summary>
        /// Assigns a newly generated legacy key to olissessionnum when it has not been set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a caller that already set a session number keeps it.
            // Calling this twice does not draw a second number from the generator.
            if (olissessionnum == 0)
                olissessionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OLISSessionNum);
        }

        /// <summary>
        /// Gets a value indicating whether non standard key generation is used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // False, so keys come from SetMaxnumKey and the legacy generator rather than some
            // other path.
            get { return false; }
        }

        /// <summary>
        /// Contains the column definitions for the database columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column definition for olissessionnum
            /// </summary>
            public static readonly IntegerColumn OLISSESSIONNUM = DatabaseColumn.Create<IntegerColumn>("olissessionnum", _tableDef);

            /// <summary>
            /// Column definition for olislogontime
            /// </summary>
            public static readonly DateTimeColumn OLISLOGONTIME = DatabaseColumn.Create<DateTimeColumn>("olislogontime", _tableDef);

            /// <summary>
            /// Column definition for olispractid
            /// </summary>
            public static readonly CharColumn OLISPRACTID = DatabaseColumn.Create<CharColumn>("olispractid", _tableDef);

            /// <summary>
            /// Column definition for olispractfamname
            /// </summary>
            public static readonly CharColumn OLISPRACTFAMNAME = DatabaseColumn.Create<CharColumn>("olispractfamname", _tableDef);

            /// <summary>
            /// Column definition for olispractgivenname
            /// </summary>
            public static readonly CharColumn OLISPRACTGIVENNAME = DatabaseColumn.Create<CharColumn>("olispractgivenname", _tableDef);

            /// <summary>
            /// Column definition for olispractimidname
            /// </summary>
            public static readonly CharColumn OLISPRACTIMIDNAME = DatabaseColumn.Create<CharColumn>("olispractimidname", _tableDef);

            /// <summary>
            /// Column definition for olispractsuffix
            /// </summary>
            public static readonly CharColumn OLISPRACTSUFFIX = DatabaseColumn.Create<CharColumn>("olispractsuffix", _tableDef);

            /// <summary>
            /// Column definition for olispractprefix
            /// </summary>
            public static readonly CharColumn OLISPRACTPREFIX = DatabaseColumn.Create<CharColumn>("olispractprefix", _tableDef);

            /// <summary>
            /// Column definition for olisipracttypecode
            /// </summary>
            public static readonly CharColumn OLISIPRACTTYPECODE = DatabaseColumn.Create<CharColumn>("olisipracttypecode", _tableDef);

            /// <summary>
            /// Column definition for olisjurisdictionid
            /// </summary>
            public static readonly CharColumn OLISJURISDICTIONID = DatabaseColumn.Create<CharColumn>("olisjurisdictionid", _tableDef);

            /// <summary>
            /// Column definition for olisjurisdictiontext
            /// </summary>
            public static readonly CharColumn OLISJURISDICTIONTEXT = DatabaseColumn.Create<CharColumn>("olisjurisdictiontext", _tableDef);

            /// <summary>
            /// Column definition for status
            /// </summary>
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

            /// <summary>
            /// Definition of all columns
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                OLISSESSIONNUM,OLISLOGONTIME,OLISPRACTID,OLISPRACTFAMNAME,OLISPRACTGIVENNAME,OLISPRACTIMIDNAME,OLISPRACTSUFFIX,OLISPRACTPREFIX,OLISIPRACTTYPECODE,OLISJURISDICTIONID,OLISJURISDICTIONTEXT,STATUS
            });
        }

        /// <summary>
        /// String name for columns
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column definition for olissessionnum
            /// </summary>
            public const string OLISSESSIONNUM = "olissessionnum";
            
            /// <summary>
            /// Column definition for olislogontime
            /// </summary>
            public const string OLISLOGONTIME = "olislogontime";
            
            /// <summary>
            /// Column definition for olispractid
            /// </summary>
            public const string OLISPRACTID = "olispractid";
            
            /// <summary>
            /// Column definition for olispractfamname
            /// </summary>
            public const string OLISPRACTFAMNAME = "olispractfamname";
            
            /// <summary>
            /// Column definition for olispractgivenname
            /// </summary>
            public const string OLISPRACTGIVENNAME = "olispractgivenname";
            
            /// <summary>
            /// Column definition for olispractimidname
            /// </summary>
            public const string OLISPRACTIMIDNAME = "olispractimidname";
            
            /// <summary>
            /// Column definition for olispractsuffix
            /// </summary>
            public const string OLISPRACTSUFFIX = "olispractsuffix";
            
            /// <summary>
            /// Column definition for olispractprefix
            /// </summary>
            public const string OLISPRACTPREFIX = "olispractprefix";
            
            /// <summary>
            /// Column definition for olisipracttypecode
            /// </summary>
            public const string OLISIPRACTTYPECODE = "olisipracttypecode";
            
            /// <summary>
            /// Column definition for olisjurisdictionid
            /// </summary>
            public const string OLISJURISDICTIONID = "olisjurisdictionid";
            
            /// <summary>
            /// Column definition for olisjurisdictiontext
            /// </summary>
            public const string OLISJURISDICTIONTEXT = "olisjurisdictiontext";
            
            /// <summary>
            /// Column definition for status
            /// </summary>
            public const string STATUS = "status";
            
        }

        /// <summary>
        /// Column order here sets the order in the TableDefinition. Each Property string names the
        /// backing field for its column, so renaming a field without changing the matching string
        /// breaks the link between them.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // This is the only column with a nonzero MaxNumKey, which marks it as the generated
            // key. The value pairs with LegacyKeys.OLISSessionNum used in SetMaxnumKey.
            ColumnDefinition OLISSESSIONNUM = new ColumnDefinition("olissessionnum", DataType.Integer) { Property = "_olissessionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 526 };
            ColumnDefinition OLISLOGONTIME = new ColumnDefinition("olislogontime", DataType.DateTime) { Property = "_olislogontime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition OLISPRACTID = new ColumnDefinition("olispractid", DataType.Character, 15) { Property = "_olispractid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition OLISPRACTFAMNAME = new ColumnDefinition("olispractfamname", DataType.Character, 30) { Property = "_olispractfamname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition OLISPRACTGIVENNAME = new ColumnDefinition("olispractgivenname", DataType.Character, 20) { Property = "_olispractgivenname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition OLISPRACTIMIDNAME = new ColumnDefinition("olispractimidname", DataType.Character, 20) { Property = "_olispractimidname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition OLISPRACTSUFFIX = new ColumnDefinition("olispractsuffix", DataType.Character, 10) { Property = "_olispractsuffix", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition OLISPRACTPREFIX = new ColumnDefinition("olispractprefix", DataType.Character, 10) { Property = "_olispractprefix", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition OLISIPRACTTYPECODE = new ColumnDefinition("olisipracttypecode", DataType.Character, 5) { Property = "_olisipracttypecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition OLISJURISDICTIONID = new ColumnDefinition("olisjurisdictionid", DataType.Character, 3) { Property = "_olisjurisdictionid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition OLISJURISDICTIONTEXT = new ColumnDefinition("olisjurisdictiontext", DataType.Character, 20) { Property = "_olisjurisdictiontext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition STATUS = new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // A unique index on the session number alone, placed in the table space. A second row
            // with the same number is rejected at the index.
            IndexDefinition[] indexDefs = new IndexDefinition[1]
            {
                new IndexDefinition("olissession1", new ColumnDefinition[] {OLISSESSIONNUM}, DbSpace.Table) { IsUnique = true },
            };

            // Registered under schema owner "dranerel" in the table space. The column array must list
            // the same twelve columns that are mapped in InitializeColumns.
            return new TableDefinition("olissession", new ColumnDefinition[]{ OLISSESSIONNUM, OLISLOGONTIME, OLISPRACTID, OLISPRACTFAMNAME, OLISPRACTGIVENNAME, OLISPRACTIMIDNAME, OLISPRACTSUFFIX, OLISPRACTPREFIX, OLISIPRACTTYPECODE, OLISJURISDICTIONID, OLISJURISDICTIONTEXT, STATUS }, indexDefs, DbSpace.Table, typeof(olissession), "dranerel");
        }
        #endregion

    }
}
