/*
 * Maps one row of the licensetable table onto a serializable DataObject. initTableDef builds a
 * static TableDefinition once, when the type is first initialized, and it lists 24 columns. The
 * nested Columns class turns each of those columns into a typed column object bound to that same
 * definition, and ColumnNames repeats the raw names as constants. Each instance holds one private
 * field per column, and each field has a property whose setter passes the field by reference to
 * the base class's setFieldIfDifferent. InitializeColumns registers a map action that pairs every
 * field with its Columns entry. The definition, the fields, Columns, ColumnNames and the map
 * action are all hand-listed in one column order with one set of names, so adding or renaming a
 * column touches each of them.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;


	[System.Serializable()]
	public sealed class licensetable : DataObject
	{
		/// <summary>
		/// Builds the schema for the static _tableDef initializer from the table name, 24 column
		/// definitions in a fixed order, an empty index array, DbSpace.DataDictionary and this
		/// type. Each Char column carries its length as a third argument, for example installid 50,
		/// dbversion 8 and serialnum 25, while Integer and Timestamp columns take none.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			// installid is the only column with IsPrimary set, and no column is an identity or has
			// a nonzero MaxNumKey, so nothing here asks for a generated key and a row's key is
			// whatever installid holds. Each Property string spells one of this class's private
			// field names exactly.
			TableDefinition _tempTableDef = new TableDefinition("licensetable", new ColumnDefinition[]{
				new ColumnDefinition("installid", DataType.Char, 50) { Property = "_installid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("address", DataType.Char, 200) { Property = "_address", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("city", DataType.Char, 200) { Property = "_city", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("companyname", DataType.Char, 200) { Property = "_companyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("country", DataType.Char, 200) { Property = "_country", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("customername", DataType.Char, 200) { Property = "_customername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("customernumber", DataType.Char, 100) { Property = "_customernumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dbpatchctrl", DataType.Integer) { Property = "_dbpatchctrl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dbusespaces", DataType.Integer) { Property = "_dbusespaces", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dbversion", DataType.Char, 8) { Property = "_dbversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dealername", DataType.Char, 200) { Property = "_dealername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dealernum", DataType.Char, 100) { Property = "_dealernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("exepatchctrl", DataType.Integer) { Property = "_exepatchctrl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("installdate", DataType.Timestamp) { Property = "_installdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("licenseflag", DataType.Integer) { Property = "_licenseflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("maxpasswordlen", DataType.Integer) { Property = "_maxpasswordlen", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("maxrefresh", DataType.Integer) { Property = "_maxrefresh", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("minpasswordlen", DataType.Integer) { Property = "_minpasswordlen", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("minrefresh", DataType.Integer) { Property = "_minrefresh", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("serialnum", DataType.Char, 25) { Property = "_serialnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("state", DataType.Char, 100) { Property = "_state", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("zip", DataType.Char, 50) { Property = "_zip", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("initvectordata", DataType.Char, 255) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("cryptotype", DataType.Integer) { Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			}, new IndexDefinition[]{}, DbSpace.DataDictionary, typeof(FenteLor.licensetable), "dranerel"); 
			return _tempTableDef;
		}

		#region Private Variables
		/// <summary>
		/// Set by initTableDef during the type's static initialization and shared by every instance
		/// and by the nested Columns class. As a static field it is not part of any instance's
		/// serialized state.
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Cache for the TableName getter; it stays null until that getter first runs.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Every Char-backed field starts at the shared default string from Common.Default, so a
		/// new row whose strings are never assigned carries that default value.
		/// </summary>
		private string _installid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _address = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _city = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _companyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _country = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _customername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _customernumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Columns declared DataType.Integer are held in long fields and start at 0.
		/// </summary>
		private long _dbpatchctrl = 0;
		private long _dbusespaces = 0;
		private string _dbversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _dealername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _dealernum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _exepatchctrl = 0;
		/// <summary>
		/// installdate starts at the shared default DateTime from Common.Default rather than at
		/// DateTime's own default value.
		/// </summary>
		private System.DateTime _installdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _licenseflag = 0;
		private long _maxpasswordlen = 0;
		private long _maxrefresh = 0;
		private long _minpasswordlen = 0;
		private long _minrefresh = 0;
		private string _serialnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _state = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _zip = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _cryptotype = 0;

		/// <summary>
		/// Returns the single static definition, so every instance reports the same schema object
		/// to the base class.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return (_tableDef);
		}
		#endregion Private Variables
		#region Public Properties

		/// <summary>
		/// Every property below follows this pattern. The getter returns the field, and the setter
		/// passes the field by reference, the new value and the lower-case column name to
		/// setFieldIfDifferent. That name string is spelled the same as the column name in
		/// initTableDef and ColumnNames.
		/// </summary>
		public string installid
		{
			get { return _installid; }
			set { base.setFieldIfDifferent(ref _installid, value, "installid"); }
		}

		public string address
		{
			get { return _address; }
			set { base.setFieldIfDifferent(ref _address, value, "address"); }
		}

		public string city
		{
			get { return _city; }
			set { base.setFieldIfDifferent(ref _city, value, "city"); }
		}

		public string companyname
		{
			get { return _companyname; }
			set { base.setFieldIfDifferent(ref _companyname, value, "companyname"); }
		}

		public string country
		{
			get { return _country; }
			set { base.setFieldIfDifferent(ref _country, value, "country"); }
		}

		public string customername
		{
			get { return _customername; }
			set { base.setFieldIfDifferent(ref _customername, value, "customername"); }
		}

		public string customernumber
		{
			get { return _customernumber; }
			set { base.setFieldIfDifferent(ref _customernumber, value, "customernumber"); }
		}

		/// <summary>
		/// dbpatchctrl is a long here although initTableDef declares it DataType.Integer, as with
		/// every Integer column in this class.
		/// </summary>
		public long dbpatchctrl
		{
			get { return _dbpatchctrl; }
			set { base.setFieldIfDifferent(ref _dbpatchctrl, value, "dbpatchctrl"); }
		}

		public long dbusespaces
		{
			get { return _dbusespaces; }
			set { base.setFieldIfDifferent(ref _dbusespaces, value, "dbusespaces"); }
		}

		public string dbversion
		{
			get { return _dbversion; }
			set { base.setFieldIfDifferent(ref _dbversion, value, "dbversion"); }
		}

		public string dealername
		{
			get { return _dealername; }
			set { base.setFieldIfDifferent(ref _dealername, value, "dealername"); }
		}

		public string dealernum
		{
			get { return _dealernum; }
			set { base.setFieldIfDifferent(ref _dealernum, value, "dealernum"); }
		}

		public long exepatchctrl
		{
			get { return _exepatchctrl; }
			set { base.setFieldIfDifferent(ref _exepatchctrl, value, "exepatchctrl"); }
		}

		/// <summary>
		/// installdate is the only DateTime property, matching the single Timestamp column in the
		/// definition.
		/// </summary>
		public System.DateTime installdate
		{
			get { return _installdate; }
			set { base.setFieldIfDifferent(ref _installdate, value, "installdate"); }
		}

		public long licenseflag
		{
			get { return _licenseflag; }
			set { base.setFieldIfDifferent(ref _licenseflag, value, "licenseflag"); }
		}

		public long maxpasswordlen
		{
			get { return _maxpasswordlen; }
			set { base.setFieldIfDifferent(ref _maxpasswordlen, value, "maxpasswordlen"); }
		}

		public long maxrefresh
		{
			get { return _maxrefresh; }
			set { base.setFieldIfDifferent(ref _maxrefresh, value, "maxrefresh"); }
		}

		public long minpasswordlen
		{
			get { return _minpasswordlen; }
			set { base.setFieldIfDifferent(ref _minpasswordlen, value, "minpasswordlen"); }
		}

		public long minrefresh
		{
			get { return _minrefresh; }
			set { base.setFieldIfDifferent(ref _minrefresh, value, "minrefresh"); }
		}

		public string serialnum
		{
			get { return _serialnum; }
			set { base.setFieldIfDifferent(ref _serialnum, value, "serialnum"); }
		}

		public string state
		{
			get { return _state; }
			set { base.setFieldIfDifferent(ref _state, value, "state"); }
		}

		public string zip
		{
			get { return _zip; }
			set { base.setFieldIfDifferent(ref _zip, value, "zip"); }
		}

		/// <summary>
		/// initvectordata (Char 255) and cryptotype (Integer) come after zip in every list: the
		/// definition, the fields, Columns.All and the map action.
		/// </summary>
		public string initvectordata
		{
			get { return _initvectordata; }
			set { base.setFieldIfDifferent(ref _initvectordata, value, "initvectordata"); }
		}

		public long cryptotype
		{
			get { return _cryptotype; }
			set { base.setFieldIfDifferent(ref _cryptotype, value, "cryptotype"); }
		}

		#endregion Public Properties
		#region Database Columns
		/// <summary>
		/// The static fields initialize in textual order when the class is first used, so All,
		/// declared last, sees all 24 columns already created. Moving All above any of them would
		/// put a null into its array.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef here forces the outer type's static initialization first, so the
			/// definition is built before any column object is created from it.
			/// </summary>
			public static readonly CharColumn INSTALLID = DatabaseColumn.Create<CharColumn>("installid", _tableDef);

			public static readonly CharColumn ADDRESS = DatabaseColumn.Create<CharColumn>("address", _tableDef);

			public static readonly CharColumn CITY = DatabaseColumn.Create<CharColumn>("city", _tableDef);

			public static readonly CharColumn COMPANYNAME = DatabaseColumn.Create<CharColumn>("companyname", _tableDef);

			public static readonly CharColumn COUNTRY = DatabaseColumn.Create<CharColumn>("country", _tableDef);

			public static readonly CharColumn CUSTOMERNAME = DatabaseColumn.Create<CharColumn>("customername", _tableDef);

			public static readonly CharColumn CUSTOMERNUMBER = DatabaseColumn.Create<CharColumn>("customernumber", _tableDef);

			public static readonly IntegerColumn DBPATCHCTRL = DatabaseColumn.Create<IntegerColumn>("dbpatchctrl", _tableDef);

			public static readonly IntegerColumn DBUSESPACES = DatabaseColumn.Create<IntegerColumn>("dbusespaces", _tableDef);

			public static readonly CharColumn DBVERSION = DatabaseColumn.Create<CharColumn>("dbversion", _tableDef);

			public static readonly CharColumn DEALERNAME = DatabaseColumn.Create<CharColumn>("dealername", _tableDef);

			public static readonly CharColumn DEALERNUM = DatabaseColumn.Create<CharColumn>("dealernum", _tableDef);

			public static readonly IntegerColumn EXEPATCHCTRL = DatabaseColumn.Create<IntegerColumn>("exepatchctrl", _tableDef);

			public static readonly DateTimeColumn INSTALLDATE = DatabaseColumn.Create<DateTimeColumn>("installdate", _tableDef);

			public static readonly IntegerColumn LICENSEFLAG = DatabaseColumn.Create<IntegerColumn>("licenseflag", _tableDef);

			public static readonly IntegerColumn MAXPASSWORDLEN = DatabaseColumn.Create<IntegerColumn>("maxpasswordlen", _tableDef);

			public static readonly IntegerColumn MAXREFRESH = DatabaseColumn.Create<IntegerColumn>("maxrefresh", _tableDef);

			public static readonly IntegerColumn MINPASSWORDLEN = DatabaseColumn.Create<IntegerColumn>("minpasswordlen", _tableDef);

			public static readonly IntegerColumn MINREFRESH = DatabaseColumn.Create<IntegerColumn>("minrefresh", _tableDef);

			public static readonly CharColumn SERIALNUM = DatabaseColumn.Create<CharColumn>("serialnum", _tableDef);

			public static readonly CharColumn STATE = DatabaseColumn.Create<CharColumn>("state", _tableDef);

			public static readonly CharColumn ZIP = DatabaseColumn.Create<CharColumn>("zip", _tableDef);

			public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);

			public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);

			/// <summary>
			/// Lists the 24 columns in the same order as initTableDef, from INSTALLID through
			/// CRYPTOTYPE.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{INSTALLID, ADDRESS, CITY, COMPANYNAME, COUNTRY, CUSTOMERNAME, CUSTOMERNUMBER, DBPATCHCTRL, DBUSESPACES, DBVERSION, DEALERNAME, DEALERNUM, EXEPATCHCTRL, INSTALLDATE, LICENSEFLAG, MAXPASSWORDLEN, MAXREFRESH, MINPASSWORDLEN, MINREFRESH, SERIALNUM, STATE, ZIP, INITVECTORDATA, CRYPTOTYPE});
		} // End Columns class
		/// <summary>
		/// These are compile-time constants with the same spellings as the column names, for code
		/// that needs a plain string instead of a typed column. Because they are const, their
		/// values are copied into calling assemblies at compile time, so changing one here needs
		/// those callers rebuilt.
		/// </summary>
		public static class ColumnNames
		{
			public const string INSTALLID = "installid";

			public const string ADDRESS = "address";

			public const string CITY = "city";

			public const string COMPANYNAME = "companyname";

			public const string COUNTRY = "country";

			public const string CUSTOMERNAME = "customername";

			public const string CUSTOMERNUMBER = "customernumber";

			public const string DBPATCHCTRL = "dbpatchctrl";

			public const string DBUSESPACES = "dbusespaces";

			public const string DBVERSION = "dbversion";

			public const string DEALERNAME = "dealername";

			public const string DEALERNUM = "dealernum";

			public const string EXEPATCHCTRL = "exepatchctrl";

			public const string INSTALLDATE = "installdate";

			public const string LICENSEFLAG = "licenseflag";

			public const string MAXPASSWORDLEN = "maxpasswordlen";

			public const string MAXREFRESH = "maxrefresh";

			public const string MINPASSWORDLEN = "minpasswordlen";

			public const string MINREFRESH = "minrefresh";

			public const string SERIALNUM = "serialnum";

			public const string STATE = "state";

			public const string ZIP = "zip";

			public const string INITVECTORDATA = "initvectordata";

			public const string CRYPTOTYPE = "cryptotype";

		} // End ColumnNames class

		#endregion Database Columns

		/// <summary>
		/// Registers a lambda with the builder instead of mapping right away. The lambda captures
		/// this instance, so whenever the builder invokes it, MapColumn receives each private field
		/// by reference, paired with its Columns entry, in initTableDef order.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// Reading Columns inside the action initializes that nested class on first use if
				// nothing else has done so yet.
				objectMapper.MapColumn(ref this._installid, Columns.INSTALLID);
				objectMapper.MapColumn(ref this._address, Columns.ADDRESS);
				objectMapper.MapColumn(ref this._city, Columns.CITY);
				objectMapper.MapColumn(ref this._companyname, Columns.COMPANYNAME);
				objectMapper.MapColumn(ref this._country, Columns.COUNTRY);
				objectMapper.MapColumn(ref this._customername, Columns.CUSTOMERNAME);
				objectMapper.MapColumn(ref this._customernumber, Columns.CUSTOMERNUMBER);
				objectMapper.MapColumn(ref this._dbpatchctrl, Columns.DBPATCHCTRL);
				objectMapper.MapColumn(ref this._dbusespaces, Columns.DBUSESPACES);
				objectMapper.MapColumn(ref this._dbversion, Columns.DBVERSION);
				objectMapper.MapColumn(ref this._dealername, Columns.DEALERNAME);
				objectMapper.MapColumn(ref this._dealernum, Columns.DEALERNUM);
				objectMapper.MapColumn(ref this._exepatchctrl, Columns.EXEPATCHCTRL);
				objectMapper.MapColumn(ref this._installdate, Columns.INSTALLDATE);
				objectMapper.MapColumn(ref this._licenseflag, Columns.LICENSEFLAG);
				objectMapper.MapColumn(ref this._maxpasswordlen, Columns.MAXPASSWORDLEN);
				objectMapper.MapColumn(ref this._maxrefresh, Columns.MAXREFRESH);
				objectMapper.MapColumn(ref this._minpasswordlen, Columns.MINPASSWORDLEN);
				objectMapper.MapColumn(ref this._minrefresh, Columns.MINREFRESH);
				objectMapper.MapColumn(ref this._serialnum, Columns.SERIALNUM);
				objectMapper.MapColumn(ref this._state, Columns.STATE);
				objectMapper.MapColumn(ref this._zip, Columns.ZIP);
				objectMapper.MapColumn(ref this._initvectordata, Columns.INITVECTORDATA);
				objectMapper.MapColumn(ref this._cryptotype, Columns.CRYPTOTYPE);
			});
		}

		#region Static Methods
		/// <summary>
		/// Lazily caches typeof(licensetable).Name, which is "licensetable", the same text
		/// initTableDef passes as the table name. The value comes from the class name, so renaming
		/// the class would change it while the definition string stays the same.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(licensetable).Name;
				}
				return _tableName;
			}
		}

		#endregion Static Methods
		#region Methods
		/// <summary>
		/// Leaves every field at its initializer value; the base constructor runs before this empty
		/// body.
		/// </summary>
		public licensetable()
		{

		}

		/// <summary>
		/// Does nothing for this table, consistent with every column having MaxNumKey 0 and none
		/// being an identity.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Always false here, so this table reports standard key generation to the base class.
		/// </summary>
		public override System.Boolean UseNonStandardKeyGeneration
		{
			get
			{
				return (false);
			}
		}

		#endregion Methods
	} // End of licensetable class
}
