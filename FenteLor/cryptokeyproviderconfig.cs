/*
 * Maps one row of the cryptokeyproviderconfig table onto a serializable object: twelve columns of
 * integers and fixed- or variable-length text. initTableDef builds the schema once into a static
 * field, which GetTableDefinition returns and the nested Columns objects are created against. The
 * column name strings in initTableDef, Columns, ColumnNames, the setters and the map delegate have
 * to agree, and each Property string has to equal its field's name. SetMaxnumKey fills the primary
 * key cryptkeyprvdrnum from the legacy key generator only while it is 0, and leaves any other
 * value alone.
 */
#region Namespaces

using System;
using System.ComponentModel;    // Do not take this out, even if it is not being used, as we may not know if we need it during a release.
using Meldanix.Data;
using FenteLor.Common;

#endregion

namespace FenteLor
{
    [Serializable()]
    public sealed class cryptokeyproviderconfig: DataObject
    {
    
        #region Attributes

        /// <summary>
        /// Primary key; the value 0 means not yet assigned, and that is the value SetMaxnumKey
        /// tests for.
        /// </summary>
        private long _cryptkeyprvdrnum;
        /// <summary>
        /// The three string fields start at the shared default string constant rather than null,
        /// while the long fields start at 0.
        /// </summary>
        private string _keyprovidername = Default.ONBASE_DEFAULT_STRING;
        private string _keyproviderprefix = Default.ONBASE_DEFAULT_STRING;
        private long _keyprovidernum;
        private long _dynkeytype;
        private long _isdefault;
        private long _keylength;
        private string _keyparams = Default.ONBASE_DEFAULT_STRING;
        private long _keyparamsfmt;
        private long _expirydays;
        private long _flags;
        private long _isolationid;

        /// <summary>
        /// Built when the type is first used. Columns reads this field, so the definition is
        /// complete before any column object is created from it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Cached after the first read of TableName; it holds the class name, which matches the
        /// table name given in initTableDef.
        /// </summary>
        private static string _tableName;

        #endregion

        #region Methods
        
		protected internal override TableDefinition GetTableDefinition()
		{
            return _tableDef;
		}        
    
        #endregion
    
        #region Properties   

        public long cryptkeyprvdrnum
        {
            get { return _cryptkeyprvdrnum; }
            // Setters send the value and the column name to the base class; the name strings match
            // ColumnNames, so changing a column means editing both.
            set { base.setFieldIfDifferent(ref _cryptkeyprvdrnum, value, "cryptkeyprvdrnum"); }
        }

        public string keyprovidername
        {
            get { return _keyprovidername; }
            set { base.setFieldIfDifferent(ref _keyprovidername, value, "keyprovidername"); }
        }

        public string keyproviderprefix
        {
            get { return _keyproviderprefix; }
            set { base.setFieldIfDifferent(ref _keyproviderprefix, value, "keyproviderprefix"); }
        }

        public long keyprovidernum
        {
            get { return _keyprovidernum; }
            set { base.setFieldIfDifferent(ref _keyprovidernum, value, "keyprovidernum"); }
        }

        public long dynkeytype
        {
            get { return _dynkeytype; }
            set { base.setFieldIfDifferent(ref _dynkeytype, value, "dynkeytype"); }
        }

        public long isdefault
        {
            get { return _isdefault; }
            set { base.setFieldIfDifferent(ref _isdefault, value, "isdefault"); }
        }

        public long keylength
        {
            get { return _keylength; }
            set { base.setFieldIfDifferent(ref _keylength, value, "keylength"); }
        }

        public string keyparams
        {
            get { return _keyparams; }
            set { base.setFieldIfDifferent(ref _keyparams, value, "keyparams"); }
        }

        public long keyparamsfmt
        {
            get { return _keyparamsfmt; }
            set { base.setFieldIfDifferent(ref _keyparamsfmt, value, "keyparamsfmt"); }
        }

        public long expirydays
        {
            get { return _expirydays; }
            set { base.setFieldIfDifferent(ref _expirydays, value, "expirydays"); }
        }

        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long isolationid
        {
            get { return _isolationid; }
            set { base.setFieldIfDifferent(ref _isolationid, value, "isolationid"); }
        }
        
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    _tableName = typeof(cryptokeyproviderconfig).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Mapping

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers the delegate without running it; each field goes by ref so the mapper can
            // fill it when a row is loaded or read it when one is written.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
    			objectMapper.MapColumn(ref _cryptkeyprvdrnum, cryptokeyproviderconfig.Columns.CRYPTKEYPRVDRNUM);
    			objectMapper.MapColumn(ref _keyprovidername, cryptokeyproviderconfig.Columns.KEYPROVIDERNAME);
    			objectMapper.MapColumn(ref _keyproviderprefix, cryptokeyproviderconfig.Columns.KEYPROVIDERPREFIX);
    			objectMapper.MapColumn(ref _keyprovidernum, cryptokeyproviderconfig.Columns.KEYPROVIDERNUM);
    			objectMapper.MapColumn(ref _dynkeytype, cryptokeyproviderconfig.Columns.DYNKEYTYPE);
    			objectMapper.MapColumn(ref _isdefault, cryptokeyproviderconfig.Columns.ISDEFAULT);
    			objectMapper.MapColumn(ref _keylength, cryptokeyproviderconfig.Columns.KEYLENGTH);
    			objectMapper.MapColumn(ref _keyparams, cryptokeyproviderconfig.Columns.KEYPARAMS);
    			objectMapper.MapColumn(ref _keyparamsfmt, cryptokeyproviderconfig.Columns.KEYPARAMSFMT);
    			objectMapper.MapColumn(ref _expirydays, cryptokeyproviderconfig.Columns.EXPIRYDAYS);
    			objectMapper.MapColumn(ref _flags, cryptokeyproviderconfig.Columns.FLAGS);
    			objectMapper.MapColumn(ref _isolationid, cryptokeyproviderconfig.Columns.ISOLATIONID);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
			if(cryptkeyprvdrnum == 0)
			{
				// The assignment goes through the property setter, so setFieldIfDifferent sees it
				// like any other change. Example: a new instance with cryptkeyprvdrnum 0 receives
				// the generated value, while one already set to 57 keeps 57.
				cryptkeyprvdrnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CryptKeyPrvdrNum);
			}
        }        
        
        #endregion

        #region Key Generation
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Fixed at false for every instance of this type.
                return false;
            }
        }

        #endregion

        #region Table Definition 

        public static class Columns
        {
    		public static readonly IntegerColumn CRYPTKEYPRVDRNUM = DatabaseColumn.Create<IntegerColumn>("cryptkeyprvdrnum", _tableDef);
    		public static readonly CharColumn KEYPROVIDERNAME = DatabaseColumn.Create<CharColumn>("keyprovidername", _tableDef);
    		public static readonly CharColumn KEYPROVIDERPREFIX = DatabaseColumn.Create<CharColumn>("keyproviderprefix", _tableDef);
    		public static readonly IntegerColumn KEYPROVIDERNUM = DatabaseColumn.Create<IntegerColumn>("keyprovidernum", _tableDef);
    		public static readonly IntegerColumn DYNKEYTYPE = DatabaseColumn.Create<IntegerColumn>("dynkeytype", _tableDef);
    		public static readonly IntegerColumn ISDEFAULT = DatabaseColumn.Create<IntegerColumn>("isdefault", _tableDef);
    		public static readonly IntegerColumn KEYLENGTH = DatabaseColumn.Create<IntegerColumn>("keylength", _tableDef);
    		public static readonly VarcharColumn KEYPARAMS = DatabaseColumn.Create<VarcharColumn>("keyparams", _tableDef);
    		public static readonly IntegerColumn KEYPARAMSFMT = DatabaseColumn.Create<IntegerColumn>("keyparamsfmt", _tableDef);
    		public static readonly IntegerColumn EXPIRYDAYS = DatabaseColumn.Create<IntegerColumn>("expirydays", _tableDef);
    		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    		public static readonly IntegerColumn ISOLATIONID = DatabaseColumn.Create<IntegerColumn>("isolationid", _tableDef);
            /// <summary>
            /// All lists the twelve columns in the same order as the cols array in initTableDef;
            /// adding a column means adding it in both places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(CRYPTKEYPRVDRNUM, KEYPROVIDERNAME, KEYPROVIDERPREFIX, KEYPROVIDERNUM, DYNKEYTYPE, ISDEFAULT, KEYLENGTH, KEYPARAMS, KEYPARAMSFMT, EXPIRYDAYS, FLAGS, ISOLATIONID);
        }

        public static class ColumnNames
        {
			public const string CRYPTKEYPRVDRNUM = "cryptkeyprvdrnum";
			public const string KEYPROVIDERNAME = "keyprovidername";
			public const string KEYPROVIDERPREFIX = "keyproviderprefix";
			public const string KEYPROVIDERNUM = "keyprovidernum";
			public const string DYNKEYTYPE = "dynkeytype";
			public const string ISDEFAULT = "isdefault";
			public const string KEYLENGTH = "keylength";
			public const string KEYPARAMS = "keyparams";
			public const string KEYPARAMSFMT = "keyparamsfmt";
			public const string EXPIRYDAYS = "expirydays";
			public const string FLAGS = "flags";
			public const string ISOLATIONID = "isolationid";
        }

        internal static TableDefinition initTableDef()
        {
            // Only this column is marked IsPrimary and given a MaxNumKey; the other eleven carry
            // just a type, an optional width and their field name.
            ColumnDefinition col0 = new ColumnDefinition("cryptkeyprvdrnum", DataType.Integer);
            col0.IsPrimary = true;
            col0.MaxNumKey = 1420;
            col0.Property = "_cryptkeyprvdrnum";
            // Widths: keyprovidername holds up to 255 and keyproviderprefix up to 10 characters as
            // Char, and keyparams holds up to 64000 as Varchar. The setters above do not check
            // length.
            ColumnDefinition col1 = new ColumnDefinition("keyprovidername", DataType.Char, 255);
            col1.Property = "_keyprovidername";
            ColumnDefinition col2 = new ColumnDefinition("keyproviderprefix", DataType.Char, 10);
            col2.Property = "_keyproviderprefix";
            ColumnDefinition col3 = new ColumnDefinition("keyprovidernum", DataType.Integer);
            col3.Property = "_keyprovidernum";
            ColumnDefinition col4 = new ColumnDefinition("dynkeytype", DataType.Integer);
            col4.Property = "_dynkeytype";
            ColumnDefinition col5 = new ColumnDefinition("isdefault", DataType.Integer);
            col5.Property = "_isdefault";
            ColumnDefinition col6 = new ColumnDefinition("keylength", DataType.Integer);
            col6.Property = "_keylength";
            ColumnDefinition col7 = new ColumnDefinition("keyparams", DataType.Varchar, 64000);
            col7.Property = "_keyparams";
            ColumnDefinition col8 = new ColumnDefinition("keyparamsfmt", DataType.Integer);
            col8.Property = "_keyparamsfmt";
            ColumnDefinition col9 = new ColumnDefinition("expirydays", DataType.Integer);
            col9.Property = "_expirydays";
            ColumnDefinition col10 = new ColumnDefinition("flags", DataType.Integer);
            col10.Property = "_flags";
            ColumnDefinition col11 = new ColumnDefinition("isolationid", DataType.Integer);
            col11.Property = "_isolationid";

            ColumnDefinition[] cols = new ColumnDefinition[] {
                col0,
                col1,
                col2,
                col3,
                col4,
                col5,
                col6,
                col7,
                col8,
                col9,
                col10,
                col11};

            // A single index on the key column alone, marked IsUnique and placed in
            // DbSpace.Primary like the table.
            IndexDefinition[] indxs = new IndexDefinition[] { 
                new IndexDefinition("cryptokeyproviderconfig1", new ColumnDefinition[] { col0}, DbSpace.Primary) { IsUnique = true }
			};

            // The type argument ties the definition back to this class, and the table name matches
            // TableName.
            return new TableDefinition("cryptokeyproviderconfig", cols, indxs, DbSpace.Primary, typeof(cryptokeyproviderconfig), "dranerel");
        }

        #endregion
    }
}
