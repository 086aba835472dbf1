/*
 * Maps one row of the xferlocalinfo table onto a serializable DataObject with thirteen columns,
 * all text except the integers commport and itemtypenum. Each column name appears as a string in
 * Columns, ColumnNames and initTableDef, and its backing field is bound to its Columns entry in
 * InitializeColumns, so adding or renaming a column means changing all of them together. The
 * static _tableDef built by initTableDef is shared by every instance and by the Columns fields,
 * which read it when first touched. The table declares no index and no primary key, and
 * SetMaxnumKey does nothing, so no key is generated for these rows.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region Table Class
	[Serializable]
	public sealed class xferlocalinfo : DataObject
	{
		#region Column Definitions
		/// <summary>
		/// Typed column objects bound to _tableDef. Reading any of them first runs this nested
		/// class's static init, which reads xferlocalinfo._tableDef and so forces the outer class
		/// to build it before these fields are created.
		/// </summary>
		public static class Columns
		{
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
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly CharColumn DTURL = DatabaseColumn.Create<CharColumn>("dturl", _tableDef);
			/// <summary>
			/// All lists the same thirteen columns in definition order. A new column must be added
			/// here as well as above, or All will not include it.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				XFERSITENAME, SERVERID, RECCONTACTNAME, PHONENUMBER, ADDRESS1, 
				CITY, STATE, ZIPCODE, COUNTRY, DTIPADDRESS, 
				COMMPORT, ITEMTYPENUM, DTURL});
		}
		// Standard column name constants.
		public static class ColumnNames
		{
			/// <summary>
			/// The setters pass these literals, so each one must match the name used in
			/// initTableDef and in Columns.
			/// </summary>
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
			public const string ITEMTYPENUM = "itemtypenum";
			public const string DTURL = "dturl";
		}
		// Table definition.
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Returns the one shared definition instead of building a new one per instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		#region Static Constructor
		/// <summary>
		/// Runs once, from the static initializer of _tableDef. It uses plain strings rather than
		/// Columns because Columns reads _tableDef, and touching Columns here would hand its fields
		/// a definition that is still null. Char lengths cap each text column, for example zipcode
		/// at 10 and dturl at 255, while integer columns take no length. Each Property string names
		/// the private field below and must be kept in step with it.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Construct columns.
			var columns = new ColumnDefinition[]{
				new ColumnDefinition("xfersitename", DataType.Char, 100) { Property="_xfersitename" },
				new ColumnDefinition("serverid", DataType.Char, 100) { Property="_serverid" },
				new ColumnDefinition("reccontactname", DataType.Char, 50) { Property="_reccontactname" },
				new ColumnDefinition("phonenumber", DataType.Char, 32) { Property="_phonenumber" },
				new ColumnDefinition("address1", DataType.Char, 80) { Property="_address1" },
				new ColumnDefinition("city", DataType.Char, 200) { Property="_city" },
				new ColumnDefinition("state", DataType.Char, 100) { Property="_state" },
				new ColumnDefinition("zipcode", DataType.Char, 10) { Property="_zipcode" },
				new ColumnDefinition("country", DataType.Char, 200) { Property="_country" },
				new ColumnDefinition("dtipaddress", DataType.Char, 40) { Property="_dtipaddress" },
				new ColumnDefinition("commport", DataType.Integer) { Property="_commport" },
				new ColumnDefinition("itemtypenum", DataType.Integer) { Property="_itemtypenum" },
				new ColumnDefinition("dturl", DataType.Char, 255) { Property="_dturl" }};
			
			// Initialize our metadata.
			return new TableDefinition("xferlocalinfo", columns,
				new IndexDefinition[0],
				DbSpace.Current,
				typeof(xferlocalinfo), "dranerel");
		}
		#endregion

		#region Public Members
		
		/// <summary>
		/// Caches the class name on first read. That name equals the table name string given to
		/// TableDefinition, so renaming the class would change what this returns.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(xferlocalinfo).Name;
				}
				return _tableName;
			}
		}
		
		
		#endregion

		#region Field Properties
		/// <summary>
		/// Each setter hands the field by reference, the new value and its ColumnNames constant to
		/// setFieldIfDifferent, which does the actual store.
		/// </summary>
		public string xfersitename
		{
			get { return _xfersitename; }
			set { setFieldIfDifferent(ref _xfersitename, value, ColumnNames.XFERSITENAME); }
		}
		public string serverid
		{
			get { return _serverid; }
			set { setFieldIfDifferent(ref _serverid, value, ColumnNames.SERVERID); }
		}
		public string reccontactname
		{
			get { return _reccontactname; }
			set { setFieldIfDifferent(ref _reccontactname, value, ColumnNames.RECCONTACTNAME); }
		}
		public string phonenumber
		{
			get { return _phonenumber; }
			set { setFieldIfDifferent(ref _phonenumber, value, ColumnNames.PHONENUMBER); }
		}
		public string address1
		{
			get { return _address1; }
			set { setFieldIfDifferent(ref _address1, value, ColumnNames.ADDRESS1); }
		}
		public string city
		{
			get { return _city; }
			set { setFieldIfDifferent(ref _city, value, ColumnNames.CITY); }
		}
		public string state
		{
			get { return _state; }
			set { setFieldIfDifferent(ref _state, value, ColumnNames.STATE); }
		}
		public string zipcode
		{
			get { return _zipcode; }
			set { setFieldIfDifferent(ref _zipcode, value, ColumnNames.ZIPCODE); }
		}
		public string country
		{
			get { return _country; }
			set { setFieldIfDifferent(ref _country, value, ColumnNames.COUNTRY); }
		}
		public string dtipaddress
		{
			get { return _dtipaddress; }
			set { setFieldIfDifferent(ref _dtipaddress, value, ColumnNames.DTIPADDRESS); }
		}
		/// <summary>
		/// Integer columns are held as Int64 here.
		/// </summary>
		public Int64 commport
		{
			get { return _commport; }
			set { setFieldIfDifferent(ref _commport, value, ColumnNames.COMMPORT); }
		}
		public Int64 itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); }
		}
		public string dturl
		{
			get { return _dturl; }
			set { setFieldIfDifferent(ref _dturl, value, ColumnNames.DTURL); }
		}
		
		#endregion
		
		#region Field Variables
		/// <summary>
		/// Text fields start from Common.Default.ONBASE_DEFAULT_STRING rather than null, and the
		/// two integer fields start at 0, so an unset column reads back those defaults.
		/// </summary>
		private string _xfersitename = Common.Default.ONBASE_DEFAULT_STRING;
		private string _serverid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _reccontactname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _phonenumber = Common.Default.ONBASE_DEFAULT_STRING;
		private string _address1 = Common.Default.ONBASE_DEFAULT_STRING;
		private string _city = Common.Default.ONBASE_DEFAULT_STRING;
		private string _state = Common.Default.ONBASE_DEFAULT_STRING;
		private string _zipcode = Common.Default.ONBASE_DEFAULT_STRING;
		private string _country = Common.Default.ONBASE_DEFAULT_STRING;
		private string _dtipaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private Int64 _commport = 0;
		private Int64 _itemtypenum = 0;
		private string _dturl = Common.Default.ONBASE_DEFAULT_STRING;
		#endregion
		
		#region Private Members
		/// <summary>
		/// Filled lazily by TableName. It is declared after _tableDef, so its null initializer runs
		/// after initTableDef, which does not read it.
		/// </summary>
		private static string _tableName = null;
		#endregion
		
		/// <summary>
		/// Registers one map action that binds each private field by reference to its Columns
		/// entry. A field defined in initTableDef but left out here is never passed to the mapper.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) => 
										{objectMapper.MapColumn(ref _xfersitename, Columns.XFERSITENAME); 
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
										objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
										objectMapper.MapColumn(ref _dturl, Columns.DTURL);});
		}
		
		/// <summary>
		/// Left empty because this table has no primary key column to fill.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
	 }
	#endregion
}
