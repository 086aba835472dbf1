#pragma warning disable 618
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// exteventurlconfig data object that represents a row in the exteventurlconfig table.
    /// </summary>
    [Serializable]
    public sealed class exteventurlconfig : DataObject
    {
        /// <summary>
        /// Returns the single definition shared by every URL configuration row.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Gets or sets the exteventurlnum.
        /// </summary>
        /// <value>long</value>
        public long exteventurlnum
        {
            get { return _exteventurlnum; }
            set { setFieldIfDifferent(ref _exteventurlnum, value, "exteventurlnum"); }
        }

        /// <summary>
        /// Gets or sets the exteventurlname.
        /// </summary>
        /// <value>string</value>
        public string exteventurlname
        {
            get { return _exteventurlname; }
            set { setFieldIfDifferent(ref _exteventurlname, value, "exteventurlname"); }
        }

        /// <summary>
        /// Gets or sets the exteventurl.
        /// </summary>
        /// <value>string</value>
        public string exteventurl
        {
            get { return _exteventurl; }
            set { setFieldIfDifferent(ref _exteventurl, value, "exteventurl"); }
        }

        /// <summary>
        /// Gets or sets the redelivercount.
        /// </summary>
        /// <value>long</value>
        public long redelivercount
        {
            get { return _redelivercount; }
            // redelivercount holds the number of redelivery attempts for this address; the record
            // stores the number but does not enforce any limit on it.
            set { setFieldIfDifferent(ref _redelivercount, value, "redelivercount"); }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>long</value>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Gets or sets the extsystemnum.
        /// </summary>
        /// <value>long</value>
        public long extsystemnum
        {
            get { return _extsystemnum; }
            // extsystemnum links this address to a row in externalsystem, but no foreign key is
            // declared here, so that link is not checked by the table definition.
            set { setFieldIfDifferent(ref _extsystemnum, value, "extsystemnum"); }
        }


        #region Private Variables

        private long _exteventurlnum;
        /// <summary>
        /// Both text fields start at the shared default string so that saving a new row never
        /// writes null.
        /// </summary>
        private string _exteventurlname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _exteventurl = Common.Default.ONBASE_DEFAULT_STRING;
        private long _redelivercount;
        private long _flags;
        private long _extsystemnum;


        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public exteventurlconfig()
        {
        }
        #endregion

        #region Defaults

        #endregion

        #region TableDefinition

        static string _tableName = null;

        /// <summary>
        /// Not serialized; the definition is rebuilt in each process.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Defines the representation of a database table.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EXTEVENTURLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTEVENTURLNUM, _tableDef);
            public static readonly CharColumn EXTEVENTURLNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTEVENTURLNAME, _tableDef);
            public static readonly CharColumn EXTEVENTURL = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTEVENTURL, _tableDef);
            public static readonly IntegerColumn REDELIVERCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REDELIVERCOUNT, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn EXTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTSYSTEMNUM, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXTEVENTURLNUM, EXTEVENTURLNAME, EXTEVENTURL, REDELIVERCOUNT, FLAGS, EXTSYSTEMNUM });
        }
        /// <summary>
        /// Defines the columns in a database table.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTEVENTURLNUM = "exteventurlnum";
            public const string EXTEVENTURLNAME = "exteventurlname";
            public const string EXTEVENTURL = "exteventurl";
            public const string REDELIVERCOUNT = "redelivercount";
            public const string FLAGS = "flags";
            public const string EXTSYSTEMNUM = "extsystemnum";
        }
        
        public static string TableName
        {
            get { 
                if(_tableName == null)
                {
                    _tableName = typeof(exteventurlconfig).Name;
                }
                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are bound by reference, and the order matches the Columns.All list and
            // initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _exteventurlnum, Columns.EXTEVENTURLNUM);
                objectMapper.MapColumn(ref _exteventurlname, Columns.EXTEVENTURLNAME);
                objectMapper.MapColumn(ref _exteventurl, Columns.EXTEVENTURL);
                objectMapper.MapColumn(ref _redelivercount, Columns.REDELIVERCOUNT);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _extsystemnum, Columns.EXTSYSTEMNUM);
            });
        }

        /// <summary>
        ///  Sets the MaxnumKey for this external event URL config if its value is 0.
        /// </summary>
        /// <param name="dataSourceName">The DataSource Name.</param>
        /// <exception cref="InvalidOperationException">Thrown if attempting to generate
        /// a key when a transaction is in progress.<see cref="KeyGenerator.GenerateLegacyKey"/>
        ///</exception>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a new address with key zero draws a key from the counter, so saving an existing
            // row again leaves its number unchanged.
            if (exteventurlnum == 0)
            {
                exteventurlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExtEventUrlNum);
            }
        }

        /// <summary>
		/// Indicates whether to use non-standard key generation,
		/// such as rsvat, rsseq. If this is set to true, this class must
		/// override the SetMaxnumKey(string dataSourceName) method
		/// to provide the non-standard logic. 
		/// </summary>
        /// <value>
		/// True if to use non-standard key generation.
        /// </value>
		/// <returns>bool</returns>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnArray = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.EXTEVENTURLNUM, DataType.Integer)
					{Property = "_exteventurlnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 385},
				new ColumnDefinition(ColumnNames.EXTEVENTURLNAME, DataType.StringFixed, 50)
					{Property = "_exteventurlname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.EXTEVENTURL, DataType.StringFixed, 100)
					{Property = "_exteventurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.REDELIVERCOUNT, DataType.Integer)
					{Property = "_redelivercount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
					{Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.EXTSYSTEMNUM, DataType.Integer)
					{Property = "_extsystemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};
            // A unique index on the key stops two addresses from sharing a number.
            IndexDefinition[] indexArray = new IndexDefinition[] {
				new IndexDefinition("exteventurlconfig1", new ColumnDefinition[] { columnArray[0] }, DbSpace.Base) {IsUnique = true}
			};

            return new TableDefinition("exteventurlconfig", columnArray, indexArray, DbSpace.Base, typeof(exteventurlconfig), "dranerel");
        }
        #endregion
    }
}
