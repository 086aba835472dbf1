/*
 * Maps one row of the lbimsusers table onto a serializable data object with fourteen columns:
 * customer number, external user id and name, encrypted password with init-vector data and crypto
 * type, flags, login counters, two timestamps and an email address. The static initTableDef builds
 * the column and index schema once into _tableDef. The nested Columns handles bind to that same
 * definition, and InitializeColumns pairs each handle with its backing field for the data layer.
 * Property setters hand changes to the base class's setFieldIfDifferent, and SetMaxnumKey fills
 * the externalusernum key while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using System.Linq;

namespace FenteLor
{
    [Serializable]
    public sealed class lbimsusers : DataObject
    {
        /// <summary>
        /// Integer columns are held in long fields, and with no initializer each of these starts at
        /// 0 on a new object.
        /// </summary>
        private long _customernum;
        private long _flags;
        /// <summary>
        /// Primary key column per initTableDef; it stays 0 until the setter or SetMaxnumKey assigns
        /// it.
        /// </summary>
        private long _externalusernum;
        private long _disablelogin;
        private long _badlogincount;
        private long _status;
        private long _cryptotype;
        /// <summary>
        /// Null until the first read of TableName, which then caches the value here.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Constant declarations for columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is created from a column name and the outer _tableDef, so the names here
            /// must match those given to initTableDef. Reading any member of Columns requires the
            /// outer type's static _tableDef to be built first.
            /// </summary>
            public static readonly IntegerColumn CUSTOMERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("customernum", _tableDef);
            public static readonly CharColumn EXTERNALUSERID = DatabaseColumn.Create<CharColumn>("externaluserid", _tableDef);
            public static readonly CharColumn EXTERNALUSERNAME = DatabaseColumn.Create<CharColumn>("externalusername", _tableDef);
            public static readonly CharColumn ENCRYPTEDPASSWORD = DatabaseColumn.Create<CharColumn>("encryptedpassword", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn EXTERNALUSERNUM = DatabaseColumn.Create<IntegerColumn>("externalusernum", _tableDef);
            public static readonly IntegerColumn DISABLELOGIN = DatabaseColumn.Create<IntegerColumn>("disablelogin", _tableDef);
            public static readonly IntegerColumn BADLOGINCOUNT = DatabaseColumn.Create<IntegerColumn>("badlogincount", _tableDef);
            public static readonly DateTimeColumn LASTPWCHANGE = DatabaseColumn.Create<DateTimeColumn>("lastpwchange", _tableDef);
            public static readonly DateTimeColumn LASTLOGON = DatabaseColumn.Create<DateTimeColumn>("lastlogon", _tableDef);
            public static readonly CharColumn EMAILADDRESS = DatabaseColumn.Create<CharColumn>("emailaddress", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
            /// <summary>
            /// All lists the fourteen handles in the same order as the columns array in
            /// initTableDef and the map action in InitializeColumns. A new column needs an entry in
            /// all three places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                CUSTOMERNUM,
                EXTERNALUSERID,
                EXTERNALUSERNAME,
                ENCRYPTEDPASSWORD,
                FLAGS,
                EXTERNALUSERNUM,
                DISABLELOGIN,
                BADLOGINCOUNT,
                LASTPWCHANGE,
                LASTLOGON,
                EMAILADDRESS,
                STATUS,
                INITVECTORDATA,
                CRYPTOTYPE
            });

        }

        /// <summary>
        /// Plain string constants for the same names, usable where C# requires a compile-time
        /// constant, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string CUSTOMERNUM = "customernum";
            public const string EXTERNALUSERID = "externaluserid";
            public const string EXTERNALUSERNAME = "externalusername";
            public const string ENCRYPTEDPASSWORD = "encryptedpassword";
            public const string FLAGS = "flags";
            public const string EXTERNALUSERNUM = "externalusernum";
            public const string DISABLELOGIN = "disablelogin";
            public const string BADLOGINCOUNT = "badlogincount";
            public const string LASTPWCHANGE = "lastpwchange";
            public const string LASTLOGON = "lastlogon";
            public const string EMAILADDRESS = "emailaddress";
            public const string STATUS = "status";
            public const string INITVECTORDATA = "initvectordata";
            public const string CRYPTOTYPE = "cryptotype";
        }

        /// <summary>
        /// Built once during type initialization and shared by every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Protected method to return the TableDefinition object 
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, not a per-instance copy.
            return _tableDef;
        }

        #region Static Field Declarations

		public long customernum
		{
			get
			{
				return this._customernum;
			}
			set
			{
				// Rather than assigning directly, the setter passes the backing field by
				// reference, together with the property name, to the base class; every other
				// setter in this class follows the same pattern.
				this.setFieldIfDifferent(ref _customernum, value, nameof(customernum));
			}
		}

		public string externaluserid
		{
			get
			{
				return this._externaluserid;
			}
			set
			{
				this.setFieldIfDifferent(ref _externaluserid, value, nameof(externaluserid));
			}
		}

		public string externalusername
		{
			get
			{
				return this._externalusername;
			}
			set
			{
				this.setFieldIfDifferent(ref _externalusername, value, nameof(externalusername));
			}
		}

		public string encryptedpassword
		{
			get
			{
				return this._encryptedpassword;
			}
			set
			{
				this.setFieldIfDifferent(ref _encryptedpassword, value, nameof(encryptedpassword));
			}
		}

		public long flags
		{
			get
			{
				return this._flags;
			}
			set
			{
				this.setFieldIfDifferent(ref _flags, value, nameof(flags));
			}
		}

		/// <summary>
		/// Setting a nonzero value here before SetMaxnumKey runs means that value is kept as the
		/// key.
		/// </summary>
		public long externalusernum
		{
			get
			{
				return this._externalusernum;
			}
			set
			{
				this.setFieldIfDifferent(ref _externalusernum, value, nameof(externalusernum));
			}
		}

		public long disablelogin
		{
			get
			{
				return this._disablelogin;
			}
			set
			{
				this.setFieldIfDifferent(ref _disablelogin, value, nameof(disablelogin));
			}
		}

		public long badlogincount
		{
			get
			{
				return this._badlogincount;
			}
			set
			{
				this.setFieldIfDifferent(ref _badlogincount, value, nameof(badlogincount));
			}
		}

		public DateTime lastpwchange
		{
			get
			{
				return this._lastpwchange;
			}
			set
			{
				this.setFieldIfDifferent(ref _lastpwchange, value, nameof(lastpwchange));
			}
		}

		public DateTime lastlogon
		{
			get
			{
				return this._lastlogon;
			}
			set
			{
				this.setFieldIfDifferent(ref _lastlogon, value, nameof(lastlogon));
			}
		}

		public string emailaddress
		{
			get
			{
				return this._emailaddress;
			}
			set
			{
				this.setFieldIfDifferent(ref _emailaddress, value, nameof(emailaddress));
			}
		}

		public long status
		{
			get
			{
				return this._status;
			}
			set
			{
				this.setFieldIfDifferent(ref _status, value, nameof(status));
			}
		}

		public string initvectordata
		{
			get
			{
				return this._initvectordata;
			}
			set
			{
				this.setFieldIfDifferent(ref _initvectordata, value, nameof(initvectordata));
			}
		}

		public long cryptotype
		{
			get
			{
				return this._cryptotype;
			}
			set
			{
				this.setFieldIfDifferent(ref _cryptotype, value, nameof(cryptotype));
			}
		}

        #endregion

        public static string TableName
        {
            get
            {
                // Lazily caches typeof(lbimsusers).Name, which is "lbimsusers" and matches the
                // table name given to TableDefinition. Two first reads at once would each store
                // the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(lbimsusers).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Tells the data layer what columns we want to fetch from the database when 
        /// selecting into the object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action receives each backing field by reference, not the property, alongside
            // its column handle, in the same order as Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._customernum, Columns.CUSTOMERNUM);
                objectMapper.MapColumn(ref this._externaluserid, Columns.EXTERNALUSERID);
                objectMapper.MapColumn(ref this._externalusername, Columns.EXTERNALUSERNAME);
                objectMapper.MapColumn(ref this._encryptedpassword, Columns.ENCRYPTEDPASSWORD);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._externalusernum, Columns.EXTERNALUSERNUM);
                objectMapper.MapColumn(ref this._disablelogin, Columns.DISABLELOGIN);
                objectMapper.MapColumn(ref this._badlogincount, Columns.BADLOGINCOUNT);
                objectMapper.MapColumn(ref this._lastpwchange, Columns.LASTPWCHANGE);
                objectMapper.MapColumn(ref this._lastlogon, Columns.LASTLOGON);
                objectMapper.MapColumn(ref this._emailaddress, Columns.EMAILADDRESS);
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
                objectMapper.MapColumn(ref this._initvectordata, Columns.INITVECTORDATA);
                objectMapper.MapColumn(ref this._cryptotype, Columns.CRYPTOTYPE);
            });

        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero marks an unassigned key. A new object, whose field defaults to 0, gets the
            // value of KeyGenerator.GenerateLegacyKey for LegacyKeys.ExternalUserNum from the
            // named data source. Any nonzero number, for example 42, is left untouched. The
            // assignment goes through the property setter, not the field.
            if (this.externalusernum == 0) 
            {
                externalusernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExternalUserNum);
            }
        }

        /// <summary>
        /// Returns a constant false for this table.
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
            // Each definition gives the database column name, its data type, a length for Char and
            // Varchar columns, and in Property the exact backing-field name. Renaming a field
            // requires updating this string to match.
            ColumnDefinition columndefinitionCUSTOMERNUM = new ColumnDefinition("customernum", DataType.Integer) { Property = "_customernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // External user id and name are Char columns of length 30. Encrypted password, email
            // address and init-vector data use 255.
            ColumnDefinition columndefinitionEXTERNALUSERID = new ColumnDefinition("externaluserid", DataType.Char, 30) { Property = "_externaluserid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionEXTERNALUSERNAME = new ColumnDefinition("externalusername", DataType.Char, 30) { Property = "_externalusername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionENCRYPTEDPASSWORD = new ColumnDefinition("encryptedpassword", DataType.Char, 255) { Property = "_encryptedpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionFLAGS = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // The only column marked IsPrimary and the only one with a nonzero MaxNumKey;
            // SetMaxnumKey is the method that fills this column.
            ColumnDefinition columndefinitionEXTERNALUSERNUM = new ColumnDefinition("externalusernum", DataType.Integer) { Property = "_externalusernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 269 };

            ColumnDefinition columndefinitionDISABLELOGIN = new ColumnDefinition("disablelogin", DataType.Integer) { Property = "_disablelogin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionBADLOGINCOUNT = new ColumnDefinition("badlogincount", DataType.Integer) { Property = "_badlogincount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionLASTPWCHANGE = new ColumnDefinition("lastpwchange", DataType.DateTime) { Property = "_lastpwchange", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionLASTLOGON = new ColumnDefinition("lastlogon", DataType.DateTime) { Property = "_lastlogon", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionEMAILADDRESS = new ColumnDefinition("emailaddress", DataType.Char, 255) { Property = "_emailaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionSTATUS = new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionINITVECTORDATA = new ColumnDefinition("initvectordata", DataType.Char, 255) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionCRYPTOTYPE = new ColumnDefinition("cryptotype", DataType.Integer) { Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // Three indexes: one on externaluserid alone, one on customernum then status, and one
            // on the externalusernum key column.
            IndexDefinition indexLBIMSUSERS1 = new IndexDefinition("lbimsusers1", new ColumnDefinition[] { columndefinitionEXTERNALUSERID }, DbSpace.Data);

            IndexDefinition indexLBIMSUSERS3 = new IndexDefinition("lbimsusers3", new ColumnDefinition[] { columndefinitionCUSTOMERNUM, columndefinitionSTATUS }, DbSpace.Data);

            IndexDefinition indexLBIMSUSERS4 = new IndexDefinition("lbimsusers4", new ColumnDefinition[] { columndefinitionEXTERNALUSERNUM }, DbSpace.Data);


            // The array order here is the order handed to TableDefinition and matches Columns.All.
            ColumnDefinition[] columns = { columndefinitionCUSTOMERNUM, columndefinitionEXTERNALUSERID, columndefinitionEXTERNALUSERNAME, columndefinitionENCRYPTEDPASSWORD, columndefinitionFLAGS, columndefinitionEXTERNALUSERNUM, columndefinitionDISABLELOGIN, columndefinitionBADLOGINCOUNT, columndefinitionLASTPWCHANGE, columndefinitionLASTLOGON, columndefinitionEMAILADDRESS, columndefinitionSTATUS, columndefinitionINITVECTORDATA, columndefinitionCRYPTOTYPE };

            IndexDefinition[] indexes = { indexLBIMSUSERS1, indexLBIMSUSERS3, indexLBIMSUSERS4 };

            // The table and all three of its indexes are placed in DbSpace.Data. "dranerel" is passed
            // as given.
            return new TableDefinition("lbimsusers", columns, indexes, DbSpace.Data, typeof(lbimsusers), "dranerel");
        }

        #region Constructors

        /// <summary>
        /// Instance field initializers run before the constructor body even though they appear
        /// after it in the source. The string and DateTime fields therefore start at the Default
        /// values instead of the language defaults.
        /// </summary>
        private string _externaluserid = Default.ONBASE_DEFAULT_STRING;
        private string _externalusername = Default.ONBASE_DEFAULT_STRING;
        private string _encryptedpassword = Default.ONBASE_DEFAULT_STRING;
        private DateTime _lastpwchange = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lastlogon = Default.ONBASE_DEFAULT_DATETIME;
        private string _emailaddress = Default.ONBASE_DEFAULT_STRING;
        private string _initvectordata = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Leaves every field at its initializer or its language default. No key is assigned until
        /// SetMaxnumKey runs.
        /// </summary>
        public lbimsusers()
        {
        }
        #endregion

    }
}
