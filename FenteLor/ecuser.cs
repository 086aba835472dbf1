/*
 * Maps one row of the ecuser table onto an object: nineteen private fields, each exposed through a
 * property whose setter hands the new value and the column name to the inherited
 * setFieldIfDifferent. The static initTableDef builds one shared table definition holding column
 * types, text lengths, the primary key and five indexes. The nested Columns class creates typed
 * column objects against that definition. InitializeColumns gives the base class a delegate that
 * binds each private field by reference to its column. SetMaxnumKey fills the primary key from the
 * key generator only while the key is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;

namespace FenteLor
{
     /// <summary>
     /// This class is for Meldanix use only.  It supports table ecuser.
     /// </summary>
     [Serializable]
    public sealed class ecuser : DataObject
    {
		#region 

		/// <summary>
		/// Returns the single static definition built by initTableDef, so every ecuser instance
		/// reports the same object rather than building its own.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        /// <summary>
        ///  MaxNum = 478
        ///  
        /// Row Identifier (sysname 'num')
        /// </summary>
		private Int64 _ecusernum;

        /// <summary>
        /// primary key property:
        ///  MaxNum = 478
        ///  
        /// Row Identifier (sysname 'num')
        /// </summary>
		public Int64 ecusernum
		{
			get 
			{
				return _ecusernum;
			}
			set
			{
			    // Every setter in this class follows this pattern: the value is not stored
			    // directly but passed, with a column name string, to the inherited
			    // setFieldIfDifferent; that string is the same text as the matching ColumnNames
			    // constant and column definition.
			    setFieldIfDifferent(ref this._ecusernum, value, "ecusernum");
			}
		}
		/// <summary>
		/// String fields start at the shared default string constant rather than null, while the
		/// Int64 fields start at 0, so a new object carries these defaults until a value is set or
		/// a row is mapped in.
		/// </summary>
		private String _ecusername = Common.Default.ONBASE_DEFAULT_STRING;

		public String ecusername
		{
			get 
			{
				return _ecusername;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecusername, value, "ecusername");
			}
		}
		private String _ecuserpassword = Common.Default.ONBASE_DEFAULT_STRING;

		public String ecuserpassword
		{
			get 
			{
				return _ecuserpassword;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecuserpassword, value, "ecuserpassword");
			}
		}
		private String _ecuserpasswordsalt = Common.Default.ONBASE_DEFAULT_STRING;

		public String ecuserpasswordsalt
		{
			get 
			{
				return _ecuserpasswordsalt;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecuserpasswordsalt, value, "ecuserpasswordsalt");
			}
		}
		private Int64 _ecauthversion;

		public Int64 ecauthversion
		{
			get 
			{
				return _ecauthversion;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecauthversion, value, "ecauthversion");
			}
		}
		private String _ecresetpassword = Common.Default.ONBASE_DEFAULT_STRING;

		public String ecresetpassword
		{
			get 
			{
				return _ecresetpassword;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecresetpassword, value, "ecresetpassword");
			}
		}
		private Int64 _ecuserstatus;

		public Int64 ecuserstatus
		{
			get 
			{
				return _ecuserstatus;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecuserstatus, value, "ecuserstatus");
			}
		}
		private String _ecemail = Common.Default.ONBASE_DEFAULT_STRING;

		public String ecemail
		{
			get 
			{
				return _ecemail;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecemail, value, "ecemail");
			}
		}
		private String _ecsecurityhint = Common.Default.ONBASE_DEFAULT_STRING;

		public String ecsecurityhint
		{
			get 
			{
				return _ecsecurityhint;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecsecurityhint, value, "ecsecurityhint");
			}
		}
		/// <summary>
		/// isadmin is held as an Int64 and defined as an Integer column like the other numeric
		/// fields; no flag type is used.
		/// </summary>
		private Int64 _isadmin;

		public Int64 isadmin
		{
			get 
			{
				return _isadmin;
			}
			set
			{
			    setFieldIfDifferent(ref this._isadmin, value, "isadmin");
			}
		}
		/// <summary>
		/// createdate starts at the shared default DateTime constant instead of the language
		/// default for DateTime, matching how the string fields use a shared default.
		/// </summary>
		private DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime createdate
		{
			get 
			{
				return _createdate;
			}
			set
			{
			    setFieldIfDifferent(ref this._createdate, value, "createdate");
			}
		}
		private Int64 _ecdefaultaccountnum;

		public Int64 ecdefaultaccountnum
		{
			get 
			{
				return _ecdefaultaccountnum;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecdefaultaccountnum, value, "ecdefaultaccountnum");
			}
		}
		private Int64 _ectimezone;

		public Int64 ectimezone
		{
			get 
			{
				return _ectimezone;
			}
			set
			{
			    setFieldIfDifferent(ref this._ectimezone, value, "ectimezone");
			}
		}
		private String _ecnamedisplay = Common.Default.ONBASE_DEFAULT_STRING;

		public String ecnamedisplay
		{
			get 
			{
				return _ecnamedisplay;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecnamedisplay, value, "ecnamedisplay");
			}
		}
		private String _ecemaildisplay = Common.Default.ONBASE_DEFAULT_STRING;

		public String ecemaildisplay
		{
			get 
			{
				return _ecemaildisplay;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecemaildisplay, value, "ecemaildisplay");
			}
		}
		private Int64 _deleteditem;

		public Int64 deleteditem
		{
			get 
			{
				return _deleteditem;
			}
			set
			{
			    setFieldIfDifferent(ref this._deleteditem, value, "deleteditem");
			}
		}
		private Int64 _ecuserapp;

		public Int64 ecuserapp
		{
			get 
			{
				return _ecuserapp;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecuserapp, value, "ecuserapp");
			}
		}
		private Int64 _ecextsrc;

		public Int64 ecextsrc
		{
			get 
			{
				return _ecextsrc;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecextsrc, value, "ecextsrc");
			}
		}
		private String _ecextname = Common.Default.ONBASE_DEFAULT_STRING;

		public String ecextname
		{
			get 
			{
				return _ecextname;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecextname, value, "ecextname");
			}
		}

		#endregion // properties
		#region

		/// <summary>
		/// Cache for TableName; stays null until the property is first read.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Table name in string format
		/// </summary>
		public static string TableName
		{
			get 
			{
				// Filled on first read from the CLR type name, which yields "ecuser", the same
				// text initTableDef passes as the table name; renaming the class would change this
				// value but not the name in the definition.
				if (_tableName == null)
				{
					_tableName = typeof(ecuser).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#region 
        
        /// <summary> 
        /// All Database Columns 
        /// </summary> 
		public static class Columns 
		{ 
			/// <summary>
			/// Each column object is created against _tableDef; reading that static field of ecuser
			/// runs ecuser's static initializer first, so the definition already exists when these
			/// fields are created. Integer fields get IntegerColumn, strings CharColumn and
			/// createdate DateTimeColumn.
			/// </summary>
			public static readonly IntegerColumn ECUSERNUM = DatabaseColumn.Create<IntegerColumn>("ecusernum", _tableDef);

			public static readonly CharColumn ECUSERNAME = DatabaseColumn.Create<CharColumn>("ecusername", _tableDef);

			public static readonly CharColumn ECUSERPASSWORD = DatabaseColumn.Create<CharColumn>("ecuserpassword", _tableDef);

			public static readonly CharColumn ECUSERPASSWORDSALT = DatabaseColumn.Create<CharColumn>("ecuserpasswordsalt", _tableDef);

			public static readonly IntegerColumn ECAUTHVERSION = DatabaseColumn.Create<IntegerColumn>("ecauthversion", _tableDef);

			public static readonly CharColumn ECRESETPASSWORD = DatabaseColumn.Create<CharColumn>("ecresetpassword", _tableDef);

			public static readonly IntegerColumn ECUSERSTATUS = DatabaseColumn.Create<IntegerColumn>("ecuserstatus", _tableDef);

			public static readonly CharColumn ECEMAIL = DatabaseColumn.Create<CharColumn>("ecemail", _tableDef);

			public static readonly CharColumn ECSECURITYHINT = DatabaseColumn.Create<CharColumn>("ecsecurityhint", _tableDef);

			public static readonly IntegerColumn ISADMIN = DatabaseColumn.Create<IntegerColumn>("isadmin", _tableDef);

			public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);

			public static readonly IntegerColumn ECDEFAULTACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("ecdefaultaccountnum", _tableDef);

			public static readonly IntegerColumn ECTIMEZONE = DatabaseColumn.Create<IntegerColumn>("ectimezone", _tableDef);

			public static readonly CharColumn ECNAMEDISPLAY = DatabaseColumn.Create<CharColumn>("ecnamedisplay", _tableDef);

			public static readonly CharColumn ECEMAILDISPLAY = DatabaseColumn.Create<CharColumn>("ecemaildisplay", _tableDef);

			public static readonly IntegerColumn DELETEDITEM = DatabaseColumn.Create<IntegerColumn>("deleteditem", _tableDef);

			public static readonly IntegerColumn ECUSERAPP = DatabaseColumn.Create<IntegerColumn>("ecuserapp", _tableDef);

			public static readonly IntegerColumn ECEXTSRC = DatabaseColumn.Create<IntegerColumn>("ecextsrc", _tableDef);

			public static readonly CharColumn ECEXTNAME = DatabaseColumn.Create<CharColumn>("ecextname", _tableDef);

			/// <summary> 
			/// All Columns
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ECUSERNUM,ECUSERNAME,ECUSERPASSWORD,ECUSERPASSWORDSALT,ECAUTHVERSION,ECRESETPASSWORD,ECUSERSTATUS,ECEMAIL,ECSECURITYHINT,ISADMIN,CREATEDATE,ECDEFAULTACCOUNTNUM,ECTIMEZONE,ECNAMEDISPLAY,ECEMAILDISPLAY,DELETEDITEM,ECUSERAPP,ECEXTSRC,ECEXTNAME});
		} 

		/// <summary> 
		/// String names for each column.
		/// </summary> 
		public static class ColumnNames 
		{ 

			/// <summary>
			/// These constants repeat the column names used by Columns, the property setters and
			/// initTableDef; changing the text in one place without the others makes them disagree.
			/// </summary>
			public const string ECUSERNUM = "ecusernum";

			public const string ECUSERNAME = "ecusername";

			public const string ECUSERPASSWORD = "ecuserpassword";

			public const string ECUSERPASSWORDSALT = "ecuserpasswordsalt";

			public const string ECAUTHVERSION = "ecauthversion";

			public const string ECRESETPASSWORD = "ecresetpassword";

			public const string ECUSERSTATUS = "ecuserstatus";

			public const string ECEMAIL = "ecemail";

			public const string ECSECURITYHINT = "ecsecurityhint";

			public const string ISADMIN = "isadmin";

			public const string CREATEDATE = "createdate";

			public const string ECDEFAULTACCOUNTNUM = "ecdefaultaccountnum";

			public const string ECTIMEZONE = "ectimezone";

			public const string ECNAMEDISPLAY = "ecnamedisplay";

			public const string ECEMAILDISPLAY = "ecemaildisplay";

			public const string DELETEDITEM = "deleteditem";

			public const string ECUSERAPP = "ecuserapp";

			public const string ECEXTSRC = "ecextsrc";

			public const string ECEXTNAME = "ecextname";
		} 
 
		/// <summary> 
		/// Method to initialize columns
		/// </summary> 
		/// <param name="builder"> 
		/// DatabaseColumnBuilder 
		/// </param> 
		protected override void InitializeColumns(DatabaseColumnBuilder builder) 
		{ 
			// The anonymous delegate captures this, so each ref reaches this instance's own field;
			// creating it runs no mapping, it is only stored with the builder below.
			Action<IDataObjectMapper> action = delegate (IDataObjectMapper objectMapper) 
			{        
				// Mappings follow the same order as initTableDef's column array and Columns.All,
				// from the key ecusernum at position 0 to ecextname at position 18.
				objectMapper.MapColumn(ref this._ecusernum, Columns.ECUSERNUM);
				objectMapper.MapColumn(ref this._ecusername, Columns.ECUSERNAME);
				objectMapper.MapColumn(ref this._ecuserpassword, Columns.ECUSERPASSWORD);
				objectMapper.MapColumn(ref this._ecuserpasswordsalt, Columns.ECUSERPASSWORDSALT);
				objectMapper.MapColumn(ref this._ecauthversion, Columns.ECAUTHVERSION);
				objectMapper.MapColumn(ref this._ecresetpassword, Columns.ECRESETPASSWORD);
				objectMapper.MapColumn(ref this._ecuserstatus, Columns.ECUSERSTATUS);
				objectMapper.MapColumn(ref this._ecemail, Columns.ECEMAIL);
				objectMapper.MapColumn(ref this._ecsecurityhint, Columns.ECSECURITYHINT);
				objectMapper.MapColumn(ref this._isadmin, Columns.ISADMIN);
				objectMapper.MapColumn(ref this._createdate, Columns.CREATEDATE);
				objectMapper.MapColumn(ref this._ecdefaultaccountnum, Columns.ECDEFAULTACCOUNTNUM);
				objectMapper.MapColumn(ref this._ectimezone, Columns.ECTIMEZONE);
				objectMapper.MapColumn(ref this._ecnamedisplay, Columns.ECNAMEDISPLAY);
				objectMapper.MapColumn(ref this._ecemaildisplay, Columns.ECEMAILDISPLAY);
				objectMapper.MapColumn(ref this._deleteditem, Columns.DELETEDITEM);
				objectMapper.MapColumn(ref this._ecuserapp, Columns.ECUSERAPP);
				objectMapper.MapColumn(ref this._ecextsrc, Columns.ECEXTSRC);
				objectMapper.MapColumn(ref this._ecextname, Columns.ECEXTNAME);
			}; 
			 
			// Registers the delegate with the builder; this is the only place in the class where
			// the private fields are tied to their column objects.
			builder.SetMapAction(action);
		} 

		#endregion
		#region Key Handling

		/// <summary>  
		/// Sets the data objects next key value 
		/// </summary> 
		public override void SetMaxnumKey(string dataSourceName) 
		{         

			// Only a zero key is replaced: a new object, whose key field starts at 0, gets a
			// generated value, while an object already holding, say, 12 keeps 12 and the generator
			// is not called.
			if (ecusernum == 0) 
			{ 
				// Assigning through the property rather than the field sends the generated key
				// through setFieldIfDifferent like any other change; the data source name and the
				// ECUserNum legacy key are passed on unchanged.
				ecusernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECUserNum);
			} 
		} 

		/// <summary> 
		/// Uses Non-Standard Key Generation.
		/// </summary> 
		public override bool UseNonStandardKeyGeneration 
		{ 
			// Returns false for every ecuser instance; nothing in this class changes it.
			get { return false; } 
		} 
		#endregion
		#region constructor

        /// <summary>
        /// Built once by initTableDef when the type is initialized, then shared by every instance,
        /// by GetTableDefinition and by all the Columns fields.
        /// </summary>
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary> 
		/// Table Definition for ecuser
		/// </summary> 
		internal static TableDefinition initTableDef() 
		{ 
			// The size 19 equals the number of columns filled below at indexes 0 through 18;
			// adding a column means raising this size and adding the field, property, Columns
			// entry, ColumnNames constant and mapping line in step.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[19];
			ColumnDefinition ecusernum = new ColumnDefinition("ecusernum", DataType.Integer);
			columnDefinitions[0] = ecusernum;
			// Property holds the private field's name as text, here "_ecusernum", so a field
			// rename leaves this string stale unless it is changed too.
			ecusernum.Property = "_ecusernum";
			// ecusernum is the only column marked primary and is not an identity column; its
			// MaxNumKey of 478 is the value repeated in the property's summary, while every other
			// column sets 0.
			ecusernum.IsPrimary = true;
			ecusernum.IsIdentity=false;
			ecusernum.MaxNumKey = 478;
			// Char columns carry a length as the third argument: 65 here and for the password,
			// salt and ecextname columns, 80 for ecresetpassword, 100 for both e-mail columns, 250
			// for the hint and 50 for ecnamedisplay.
			ColumnDefinition ecusername = new ColumnDefinition("ecusername", DataType.Char, 65);
			columnDefinitions[1] = ecusername;
			ecusername.Property = "_ecusername";
			ecusername.IsPrimary = false;
			ecusername.IsIdentity=false;
			ecusername.MaxNumKey = 0;
			ColumnDefinition ecuserpassword = new ColumnDefinition("ecuserpassword", DataType.Char, 65);
			columnDefinitions[2] = ecuserpassword;
			ecuserpassword.Property = "_ecuserpassword";
			ecuserpassword.IsPrimary = false;
			ecuserpassword.IsIdentity=false;
			ecuserpassword.MaxNumKey = 0;
			ColumnDefinition ecuserpasswordsalt = new ColumnDefinition("ecuserpasswordsalt", DataType.Char, 65);
			columnDefinitions[3] = ecuserpasswordsalt;
			ecuserpasswordsalt.Property = "_ecuserpasswordsalt";
			ecuserpasswordsalt.IsPrimary = false;
			ecuserpasswordsalt.IsIdentity=false;
			ecuserpasswordsalt.MaxNumKey = 0;
			ColumnDefinition ecauthversion = new ColumnDefinition("ecauthversion", DataType.Integer);
			columnDefinitions[4] = ecauthversion;
			ecauthversion.Property = "_ecauthversion";
			ecauthversion.IsPrimary = false;
			ecauthversion.IsIdentity=false;
			ecauthversion.MaxNumKey = 0;
			ColumnDefinition ecresetpassword = new ColumnDefinition("ecresetpassword", DataType.Char, 80);
			columnDefinitions[5] = ecresetpassword;
			ecresetpassword.Property = "_ecresetpassword";
			ecresetpassword.IsPrimary = false;
			ecresetpassword.IsIdentity=false;
			ecresetpassword.MaxNumKey = 0;
			ColumnDefinition ecuserstatus = new ColumnDefinition("ecuserstatus", DataType.Integer);
			columnDefinitions[6] = ecuserstatus;
			ecuserstatus.Property = "_ecuserstatus";
			ecuserstatus.IsPrimary = false;
			ecuserstatus.IsIdentity=false;
			ecuserstatus.MaxNumKey = 0;
			ColumnDefinition ecemail = new ColumnDefinition("ecemail", DataType.Char, 100);
			columnDefinitions[7] = ecemail;
			ecemail.Property = "_ecemail";
			ecemail.IsPrimary = false;
			ecemail.IsIdentity=false;
			ecemail.MaxNumKey = 0;
			ColumnDefinition ecsecurityhint = new ColumnDefinition("ecsecurityhint", DataType.Char, 250);
			columnDefinitions[8] = ecsecurityhint;
			ecsecurityhint.Property = "_ecsecurityhint";
			ecsecurityhint.IsPrimary = false;
			ecsecurityhint.IsIdentity=false;
			ecsecurityhint.MaxNumKey = 0;
			ColumnDefinition isadmin = new ColumnDefinition("isadmin", DataType.Integer);
			columnDefinitions[9] = isadmin;
			isadmin.Property = "_isadmin";
			isadmin.IsPrimary = false;
			isadmin.IsIdentity=false;
			isadmin.MaxNumKey = 0;
			ColumnDefinition createdate = new ColumnDefinition("createdate", DataType.DateTime);
			columnDefinitions[10] = createdate;
			createdate.Property = "_createdate";
			createdate.IsPrimary = false;
			createdate.IsIdentity=false;
			createdate.MaxNumKey = 0;
			ColumnDefinition ecdefaultaccountnum = new ColumnDefinition("ecdefaultaccountnum", DataType.Integer);
			columnDefinitions[11] = ecdefaultaccountnum;
			ecdefaultaccountnum.Property = "_ecdefaultaccountnum";
			ecdefaultaccountnum.IsPrimary = false;
			ecdefaultaccountnum.IsIdentity=false;
			ecdefaultaccountnum.MaxNumKey = 0;
			ColumnDefinition ectimezone = new ColumnDefinition("ectimezone", DataType.Integer);
			columnDefinitions[12] = ectimezone;
			ectimezone.Property = "_ectimezone";
			ectimezone.IsPrimary = false;
			ectimezone.IsIdentity=false;
			ectimezone.MaxNumKey = 0;
			ColumnDefinition ecnamedisplay = new ColumnDefinition("ecnamedisplay", DataType.Char, 50);
			columnDefinitions[13] = ecnamedisplay;
			ecnamedisplay.Property = "_ecnamedisplay";
			ecnamedisplay.IsPrimary = false;
			ecnamedisplay.IsIdentity=false;
			ecnamedisplay.MaxNumKey = 0;
			ColumnDefinition ecemaildisplay = new ColumnDefinition("ecemaildisplay", DataType.Char, 100);
			columnDefinitions[14] = ecemaildisplay;
			ecemaildisplay.Property = "_ecemaildisplay";
			ecemaildisplay.IsPrimary = false;
			ecemaildisplay.IsIdentity=false;
			ecemaildisplay.MaxNumKey = 0;
			ColumnDefinition deleteditem = new ColumnDefinition("deleteditem", DataType.Integer);
			columnDefinitions[15] = deleteditem;
			deleteditem.Property = "_deleteditem";
			deleteditem.IsPrimary = false;
			deleteditem.IsIdentity=false;
			deleteditem.MaxNumKey = 0;
			ColumnDefinition ecuserapp = new ColumnDefinition("ecuserapp", DataType.Integer);
			columnDefinitions[16] = ecuserapp;
			ecuserapp.Property = "_ecuserapp";
			ecuserapp.IsPrimary = false;
			ecuserapp.IsIdentity=false;
			ecuserapp.MaxNumKey = 0;
			ColumnDefinition ecextsrc = new ColumnDefinition("ecextsrc", DataType.Integer);
			columnDefinitions[17] = ecextsrc;
			ecextsrc.Property = "_ecextsrc";
			ecextsrc.IsPrimary = false;
			ecextsrc.IsIdentity=false;
			ecextsrc.MaxNumKey = 0;
			ColumnDefinition ecextname = new ColumnDefinition("ecextname", DataType.Char, 65);
			columnDefinitions[18] = ecextname;
			ecextname.Property = "_ecextname";
			ecextname.IsPrimary = false;
			ecextname.IsIdentity=false;
			ecextname.MaxNumKey = 0;
			// Five index definitions, filled at positions 0 to 4, all placed in DbSpace.Security
			// like the table itself.
			IndexDefinition[] indexDefinitions = new IndexDefinition[5]; 
			 
			// ecuser1 covers the primary key column and is the only index whose IsUnique is set to
			// true.
			IndexDefinition ecuser1 = new IndexDefinition("ecuser1", new ColumnDefinition[] {ecusernum}, DbSpace.Security);
			indexDefinitions[0] = ecuser1;
			ecuser1.IsUnique = true; 
 
			// ecuser2 through ecuser5 each cover a single column (name, e-mail, reset value,
			// external name) and leave IsUnique untouched.
			IndexDefinition ecuser2 = new IndexDefinition("ecuser2", new ColumnDefinition[] {ecusername}, DbSpace.Security);
			indexDefinitions[1] = ecuser2;
			IndexDefinition ecuser3 = new IndexDefinition("ecuser3", new ColumnDefinition[] {ecemail}, DbSpace.Security);
			indexDefinitions[2] = ecuser3;
			IndexDefinition ecuser4 = new IndexDefinition("ecuser4", new ColumnDefinition[] {ecresetpassword}, DbSpace.Security);
			indexDefinitions[3] = ecuser4;
			IndexDefinition ecuser5 = new IndexDefinition("ecuser5", new ColumnDefinition[] {ecextname}, DbSpace.Security);
			indexDefinitions[4] = ecuser5;
            // The table name, the column and index arrays, the DbSpace, the mapped type and a
            // fixed string are combined into the definition object that _tableDef keeps.
            return new TableDefinition("ecuser",columnDefinitions ,indexDefinitions, DbSpace.Security, typeof(ecuser), "dranerel");
		}

		
		/// <summary>  
		///  Default Constructor of class
		/// </summary>  
		public ecuser()
		{} 

		#endregion		
	}
}
