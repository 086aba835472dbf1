/*
 * Maps one row of the xferlocalrecinfo table: nine text columns holding receiver, contact, phone,
 * address and fax details, and one integer browsebyall column. initTableDef declares each text
 * column with its own maximum length, and no column is primary or indexed. The static definition
 * is built once, when the class is first used, and both GetTableDefinition and the nested Columns
 * handles read it. InitializeColumns binds each private field to its handle in the same order as
 * the column array. Each property setter passes its value to setFieldIfDifferent with the column
 * name, which is the same text used in initTableDef, Columns and ColumnNames.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
	[Serializable]
	public sealed class xferlocalrecinfo : DataObject
	{
		/// <summary>
		/// All nine string fields start at Default.ONBASE_DEFAULT_STRING instead of null. Only
		/// _browsebyall, the single long field, starts at 0.
		/// </summary>
		string _receivername = Default.ONBASE_DEFAULT_STRING;
		string _serverreceiverid = Default.ONBASE_DEFAULT_STRING;
		string _reccontactname = Default.ONBASE_DEFAULT_STRING;
		string _phonenumber = Default.ONBASE_DEFAULT_STRING;
		string _address1 = Default.ONBASE_DEFAULT_STRING;
		string _city = Default.ONBASE_DEFAULT_STRING;
		string _state = Default.ONBASE_DEFAULT_STRING;
		string _zipcode = Default.ONBASE_DEFAULT_STRING;
		string _faxnum = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The only integer column in the table; this class assigns no meaning to its values.
		/// </summary>
		long _browsebyall;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		public string receivername
		{
			get {return _receivername;}
			set {setFieldIfDifferent(ref _receivername, value, "receivername");}
		}
		public string serverreceiverid
		{
			get {return _serverreceiverid;}
			set {setFieldIfDifferent(ref _serverreceiverid, value, "serverreceiverid");}
		}
		public string reccontactname
		{
			get {return _reccontactname;}
			set {setFieldIfDifferent(ref _reccontactname, value, "reccontactname");}
		}
		public string phonenumber
		{
			get {return _phonenumber;}
			set {setFieldIfDifferent(ref _phonenumber, value, "phonenumber");}
		}
		public string address1
		{
			get {return _address1;}
			set {setFieldIfDifferent(ref _address1, value, "address1");}
		}
		public string city
		{
			get {return _city;}
			set {setFieldIfDifferent(ref _city, value, "city");}
		}
		public string state
		{
			get {return _state;}
			set {setFieldIfDifferent(ref _state, value, "state");}
		}
		public string zipcode
		{
			get {return _zipcode;}
			set {setFieldIfDifferent(ref _zipcode, value, "zipcode");}
		}
		public string faxnum
		{
			get {return _faxnum;}
			set {setFieldIfDifferent(ref _faxnum, value, "faxnum");}
		}
		public long browsebyall
		{
			get {return _browsebyall;}
			set {setFieldIfDifferent(ref _browsebyall, value, "browsebyall");}
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// typeof(xferlocalrecinfo).Name gives "xferlocalrecinfo", the same text
					// initTableDef passes as the table name.
					_tableName = typeof(xferlocalrecinfo).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The order of the MapColumn calls follows the column array and Columns.All. Adding a
			// field means extending the map action, the array and All consistently.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _receivername, Columns.RECEIVERNAME);
				objectMapper.MapColumn(ref _serverreceiverid, Columns.SERVERRECEIVERID);
				objectMapper.MapColumn(ref _reccontactname, Columns.RECCONTACTNAME);
				objectMapper.MapColumn(ref _phonenumber, Columns.PHONENUMBER);
				objectMapper.MapColumn(ref _address1, Columns.ADDRESS1);
				objectMapper.MapColumn(ref _city, Columns.CITY);
				objectMapper.MapColumn(ref _state, Columns.STATE);
				objectMapper.MapColumn(ref _zipcode, Columns.ZIPCODE);
				objectMapper.MapColumn(ref _faxnum, Columns.FAXNUM);
				objectMapper.MapColumn(ref _browsebyall, Columns.BROWSEBYALL);
			});
		}

		/// <summary>
		/// Does nothing here; all ten column definitions have MaxNumKey 0 and IsIdentity false, and
		/// none is primary.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();
		
		internal static TableDefinition initTableDef()
		{
		   // Ten slots, one per column. The size is fixed here, so adding an eleventh column means
		   // raising it, or the new assignment falls outside the array.
		   ColumnDefinition[] columns = new ColumnDefinition[10];
		   // receivername and serverreceiverid both allow up to 100 characters. reccontactname,
		   // two entries below, allows only 50.
		   columns[0] = new ColumnDefinition("receivername", Meldanix.Data.DataType.VarChar, 100)
			{
				Property = "_receivername",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[1] = new ColumnDefinition("serverreceiverid", Meldanix.Data.DataType.VarChar, 100)
			{
				Property = "_serverreceiverid",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[2] = new ColumnDefinition("reccontactname", Meldanix.Data.DataType.VarChar, 50)
			{
				Property = "_reccontactname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   // phonenumber allows 32 characters, while faxnum further down allows 30, so the two
		   // number columns do not share one limit.
		   columns[3] = new ColumnDefinition("phonenumber", Meldanix.Data.DataType.VarChar, 32)
			{
				Property = "_phonenumber",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[4] = new ColumnDefinition("address1", Meldanix.Data.DataType.VarChar, 80)
			{
				Property = "_address1",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   // city allows 200 characters, the widest text column in this table, while address1
		   // above allows 80.
		   columns[5] = new ColumnDefinition("city", Meldanix.Data.DataType.VarChar, 200)
			{
				Property = "_city",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[6] = new ColumnDefinition("state", Meldanix.Data.DataType.VarChar, 100)
			{
				Property = "_state",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   // zipcode allows 10 characters: a nine-digit code written with a hyphen, such as
		   // 12345-6789, uses exactly 10, and any longer value exceeds the declared length.
		   columns[7] = new ColumnDefinition("zipcode", Meldanix.Data.DataType.VarChar, 10)
			{
				Property = "_zipcode",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   columns[8] = new ColumnDefinition("faxnum", Meldanix.Data.DataType.VarChar, 30)
			{
				Property = "_faxnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
		   // Stored as Integer and mapped through an IntegerColumn handle, unlike the nine VarChar
		   // columns before it, which use CharColumn handles.
		   columns[9] = new ColumnDefinition("browsebyall", Meldanix.Data.DataType.Integer)
			{
				Property = "_browsebyall",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};


		   // No index and no primary column are declared, so this definition describes no key for
		   // locating a single row.
		   var indices = new IndexDefinition[]
		   {
		   };

		   return new TableDefinition("xferlocalrecinfo", columns, indices, DbSpace.Dranerel, typeof(xferlocalrecinfo), "dranerel");
		}

		public static class Columns
		{
			public static readonly CharColumn RECEIVERNAME = DatabaseColumn.Create<CharColumn>("receivername", _tableDef);
			public static readonly CharColumn SERVERRECEIVERID = DatabaseColumn.Create<CharColumn>("serverreceiverid", _tableDef);
			public static readonly CharColumn RECCONTACTNAME = DatabaseColumn.Create<CharColumn>("reccontactname", _tableDef);
			public static readonly CharColumn PHONENUMBER = DatabaseColumn.Create<CharColumn>("phonenumber", _tableDef);
			public static readonly CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>("address1", _tableDef);
			public static readonly CharColumn CITY = DatabaseColumn.Create<CharColumn>("city", _tableDef);
			public static readonly CharColumn STATE = DatabaseColumn.Create<CharColumn>("state", _tableDef);
			public static readonly CharColumn ZIPCODE = DatabaseColumn.Create<CharColumn>("zipcode", _tableDef);
			public static readonly CharColumn FAXNUM = DatabaseColumn.Create<CharColumn>("faxnum", _tableDef);
			public static readonly IntegerColumn BROWSEBYALL = DatabaseColumn.Create<IntegerColumn>("browsebyall", _tableDef);

			/// <summary>
			/// All lists the ten handles in array order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {RECEIVERNAME, SERVERRECEIVERID, RECCONTACTNAME, PHONENUMBER, ADDRESS1, CITY, STATE, ZIPCODE, FAXNUM, BROWSEBYALL});
		}

		/// <summary>
		/// Compile-time copies of the column names for code that needs a const. These literals must
		/// match the names in initTableDef, Columns and the setters.
		/// </summary>
		public static class ColumnNames
		{
			public const string RECEIVERNAME = "receivername";
			public const string SERVERRECEIVERID = "serverreceiverid";
			public const string RECCONTACTNAME = "reccontactname";
			public const string PHONENUMBER = "phonenumber";
			public const string ADDRESS1 = "address1";
			public const string CITY = "city";
			public const string STATE = "state";
			public const string ZIPCODE = "zipcode";
			public const string FAXNUM = "faxnum";
			public const string BROWSEBYALL = "browsebyall";
		}
	}
}
