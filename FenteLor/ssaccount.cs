using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// High level representation of a record in the ssaccount table
	/// </summary>
	[Serializable]
	public sealed class ssaccount : DataObject
	{
		#region Private Fields
		
		/// <summary>
		/// Zero means no key has been assigned yet; SetMaxnumKey only fills the key while this
		/// field is still zero.
		/// </summary>
		private long  _ssaccountnum;
		/// <summary>
		/// String fields start at the shared default string rather than null, so a new record
		/// carries that default into any column it leaves unset.
		/// </summary>
		private string  _ssaccountname = Common.Default.ONBASE_DEFAULT_STRING;
		private string  _serveraddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long  _portnum;
		private string  _mailacctusername = Common.Default.ONBASE_DEFAULT_STRING;
		private string  _mailacctpassword = Common.Default.ONBASE_DEFAULT_STRING;
		private long  _pollingperiod;
		private long  _registernum;
		private long  _flags;
		private long  _institution;
		private long  _accountstatus;
		private string  _mailaccountpassword2 = Common.Default.ONBASE_DEFAULT_STRING;
		private string  _mailaccountpassword3 = Common.Default.ONBASE_DEFAULT_STRING;
		private string  _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
		private long  _cryptotype;
		private static string _tableName;
		#endregion
		
		#region Table Definition
		/// <summary>
		/// The table definition is static and rebuilt from initTableDef in each process, so it is
		/// kept out of the serialized state of a record.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// TableDefinition for caching
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Builds the definition of the ssaccount table with its columns and indexes.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The array length must match the number of column entries below; each entry's
			// Property names the private field by string, so renaming a field without updating
			// that string breaks the link between the column and the field.
			ColumnDefinition[] columns = new ColumnDefinition[15];
			// The key column carries a MaxNumKey of 874 while every other column carries 0;
			// SetMaxnumKey draws new keys through LegacyKeys.SSAccountNum, so the two must keep
			// pointing at the same key counter.
			columns[0] = new ColumnDefinition( "ssaccountnum", DataType.Integer ) { Property = "_ssaccountnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 874 };
			// The account name has a unique index of its own (ssaccount2), so two accounts can
			// never share a name even with different keys.
			columns[1] = new ColumnDefinition( "ssaccountname", DataType.Char, 80L ) { Property = "_ssaccountname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[2] = new ColumnDefinition( "serveraddress", DataType.Char, 255L ) { Property = "_serveraddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[3] = new ColumnDefinition( "portnum", DataType.Integer ) { Property = "_portnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[4] = new ColumnDefinition( "mailacctusername", DataType.Char, 255L ) { Property = "_mailacctusername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// The three password columns and initvectordata are plain 255-character text columns;
			// whatever is written to them must fit that length after any encoding the caller
			// applies.
			columns[5] = new ColumnDefinition( "mailacctpassword", DataType.Char, 255L ) { Property = "_mailacctpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[6] = new ColumnDefinition( "pollingperiod", DataType.Integer ) { Property = "_pollingperiod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[7] = new ColumnDefinition( "registernum", DataType.Integer ) { Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[8] = new ColumnDefinition( "flags", DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[9] = new ColumnDefinition( "institution", DataType.Integer ) { Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[10] = new ColumnDefinition( "accountstatus", DataType.Integer ) { Property = "_accountstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[11] = new ColumnDefinition( "mailaccountpassword2", DataType.Char, 255L ) { Property = "_mailaccountpassword2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[12] = new ColumnDefinition( "mailaccountpassword3", DataType.Char, 255L ) { Property = "_mailaccountpassword3", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[13] = new ColumnDefinition( "initvectordata", DataType.Char, 255L ) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			columns[14] = new ColumnDefinition( "cryptotype", DataType.Integer ) { Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

			// Both indexes are unique single-column indexes: ssaccount1 on the key and ssaccount2
			// on the account name.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition( "ssaccount1", new ColumnDefinition[] { columns[0] }, DbSpace.Default ) { IsUnique = true },
				new IndexDefinition( "ssaccount2", new ColumnDefinition[] { columns[1] }, DbSpace.Default ) { IsUnique = true },
			};

			// The table name passed here is written out by hand, while TableName is taken from the
			// class name; the two agree only while the class keeps the name ssaccount.
			return new TableDefinition( "ssaccount", columns, indexes, DbSpace.Default, typeof(ssaccount), "dranerel" );
		}
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Key property
		/// </summary>
		public long ssaccountnum
		{
			get
			{
				return _ssaccountnum;
			}
			set
			{
				// Every setter goes through setFieldIfDifferent with the column name, so assigning
				// a value equal to the current one is not passed on as a change.
				setFieldIfDifferent<long>(ref _ssaccountnum, value, "ssaccountnum");
			}
		}
		/// <summary>
		/// ssaccountname property
		/// </summary>
		public string ssaccountname
		{
			get
			{
				return _ssaccountname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _ssaccountname, value, "ssaccountname");
			}
		}
		/// <summary>
		/// serveraddress property
		/// </summary>
		public string serveraddress
		{
			get
			{
				return _serveraddress;
			}
			set
			{
				setFieldIfDifferent<string>(ref _serveraddress, value, "serveraddress");
			}
		}
		/// <summary>
		/// portnum property
		/// </summary>
		public long portnum
		{
			get
			{
				return _portnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _portnum, value, "portnum");
			}
		}
		/// <summary>
		/// mailacctusername property
		/// </summary>
		public string mailacctusername
		{
			get
			{
				return _mailacctusername;
			}
			set
			{
				setFieldIfDifferent<string>(ref _mailacctusername, value, "mailacctusername");
			}
		}
		/// <summary>
		/// mailacctpassword property
		/// </summary>
		public string mailacctpassword
		{
			get
			{
				return _mailacctpassword;
			}
			set
			{
				setFieldIfDifferent<string>(ref _mailacctpassword, value, "mailacctpassword");
			}
		}
		/// <summary>
		/// pollingperiod property
		/// </summary>
		public long pollingperiod
		{
			get
			{
				return _pollingperiod;
			}
			set
			{
				setFieldIfDifferent<long>(ref _pollingperiod, value, "pollingperiod");
			}
		}
		/// <summary>
		/// registernum property
		/// </summary>
		public long registernum
		{
			get
			{
				return _registernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _registernum, value, "registernum");
			}
		}
		/// <summary>
		/// flags property
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}
		/// <summary>
		/// institution property
		/// </summary>
		public long institution
		{
			get
			{
				return _institution;
			}
			set
			{
				setFieldIfDifferent<long>(ref _institution, value, "institution");
			}
		}
		/// <summary>
		/// accountstatus property
		/// </summary>
		public long accountstatus
		{
			get
			{
				return _accountstatus;
			}
			set
			{
				setFieldIfDifferent<long>(ref _accountstatus, value, "accountstatus");
			}
		}
		/// <summary>
		/// mailaccountpassword2 property
		/// </summary>
		public string mailaccountpassword2
		{
			get
			{
				return _mailaccountpassword2;
			}
			set
			{
				setFieldIfDifferent<string>(ref _mailaccountpassword2, value, "mailaccountpassword2");
			}
		}
		/// <summary>
		/// mailaccountpassword3 property
		/// </summary>
		public string mailaccountpassword3
		{
			get
			{
				return _mailaccountpassword3;
			}
			set
			{
				setFieldIfDifferent<string>(ref _mailaccountpassword3, value, "mailaccountpassword3");
			}
		}
		/// <summary>
		/// initvectordata property
		/// </summary>
		public string initvectordata
		{
			get
			{
				return _initvectordata;
			}
			set
			{
				setFieldIfDifferent<string>(ref _initvectordata, value, "initvectordata");
			}
		}
		/// <summary>
		/// cryptotype property
		/// </summary>
		public long cryptotype
		{
			get
			{
				return _cryptotype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _cryptotype, value, "cryptotype");
			}
		}

		/// <summary>
		/// The table that this data object works with
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is computed lazily on first access; concurrent first reads can compute
				// it twice, but always to the same value.
				if( _tableName == null )
				{
					_tableName = typeof(ssaccount).Name;
				}
				return _tableName;
			}
		}
		#endregion
		
		#region Column Definitions
		/// <summary>
		/// Columns available to be used with the ssaccount table.
		/// </summary>
		public static class Columns
		{
			#region Public Fields
			/// <summary>Takes the value of "ssaccountnum"</summary>
			public readonly static IntegerColumn SSACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("ssaccountnum", _tableDef);
			/// <summary>Takes the value of "ssaccountname"</summary>
			public readonly static CharColumn SSACCOUNTNAME = DatabaseColumn.Create<CharColumn>("ssaccountname", _tableDef);
			/// <summary>Takes the value of "serveraddress"</summary>
			public readonly static CharColumn SERVERADDRESS = DatabaseColumn.Create<CharColumn>("serveraddress", _tableDef);
			/// <summary>Takes the value of "portnum"</summary>
			public readonly static IntegerColumn PORTNUM = DatabaseColumn.Create<IntegerColumn>("portnum", _tableDef);
			/// <summary>Takes the value of "mailacctusername"</summary>
			public readonly static CharColumn MAILACCTUSERNAME = DatabaseColumn.Create<CharColumn>("mailacctusername", _tableDef);
			/// <summary>Takes the value of "mailacctpassword"</summary>
			public readonly static CharColumn MAILACCTPASSWORD = DatabaseColumn.Create<CharColumn>("mailacctpassword", _tableDef);
			/// <summary>Takes the value of "pollingperiod"</summary>
			public readonly static IntegerColumn POLLINGPERIOD = DatabaseColumn.Create<IntegerColumn>("pollingperiod", _tableDef);
			/// <summary>Takes the value of "registernum"</summary>
			public readonly static IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			/// <summary>Takes the value of "flags"</summary>
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>Takes the value of "institution"</summary>
			public readonly static IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			/// <summary>Takes the value of "accountstatus"</summary>
			public readonly static IntegerColumn ACCOUNTSTATUS = DatabaseColumn.Create<IntegerColumn>("accountstatus", _tableDef);
			/// <summary>Takes the value of "mailaccountpassword2"</summary>
			public readonly static CharColumn MAILACCOUNTPASSWORD2 = DatabaseColumn.Create<CharColumn>("mailaccountpassword2", _tableDef);
			/// <summary>Takes the value of "mailaccountpassword3"</summary>
			public readonly static CharColumn MAILACCOUNTPASSWORD3 = DatabaseColumn.Create<CharColumn>("mailaccountpassword3", _tableDef);
			/// <summary>Takes the value of "initvectordata"</summary>
			public readonly static CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
			/// <summary>Takes the value of "cryptotype"</summary>
			public readonly static IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);

			/// <summary>
			/// Represents all the available columns of the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				SSACCOUNTNUM,
				SSACCOUNTNAME,
				SERVERADDRESS,
				PORTNUM,
				MAILACCTUSERNAME,
				MAILACCTPASSWORD,
				POLLINGPERIOD,
				REGISTERNUM,
				FLAGS,
				INSTITUTION,
				ACCOUNTSTATUS,
				MAILACCOUNTPASSWORD2,
				MAILACCOUNTPASSWORD3,
				INITVECTORDATA,
				CRYPTOTYPE,
			});
			#endregion
		}

		/// <summary>
		/// The names of the columns for the ssaccount table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>Represents the column "ssaccountnum"</summary>
			public const string SSACCOUNTNUM = "ssaccountnum";
			/// <summary>Represents the column "ssaccountname"</summary>
			public const string SSACCOUNTNAME = "ssaccountname";
			/// <summary>Represents the column "serveraddress"</summary>
			public const string SERVERADDRESS = "serveraddress";
			/// <summary>Represents the column "portnum"</summary>
			public const string PORTNUM = "portnum";
			/// <summary>Represents the column "mailacctusername"</summary>
			public const string MAILACCTUSERNAME = "mailacctusername";
			/// <summary>Represents the column "mailacctpassword"</summary>
			public const string MAILACCTPASSWORD = "mailacctpassword";
			/// <summary>Represents the column "pollingperiod"</summary>
			public const string POLLINGPERIOD = "pollingperiod";
			/// <summary>Represents the column "registernum"</summary>
			public const string REGISTERNUM = "registernum";
			/// <summary>Represents the column "flags"</summary>
			public const string FLAGS = "flags";
			/// <summary>Represents the column "institution"</summary>
			public const string INSTITUTION = "institution";
			/// <summary>Represents the column "accountstatus"</summary>
			public const string ACCOUNTSTATUS = "accountstatus";
			/// <summary>Represents the column "mailaccountpassword2"</summary>
			public const string MAILACCOUNTPASSWORD2 = "mailaccountpassword2";
			/// <summary>Represents the column "mailaccountpassword3"</summary>
			public const string MAILACCOUNTPASSWORD3 = "mailaccountpassword3";
			/// <summary>Represents the column "initvectordata"</summary>
			public const string INITVECTORDATA = "initvectordata";
			/// <summary>Represents the column "cryptotype"</summary>
			public const string CRYPTOTYPE = "cryptotype";
		}
		#endregion

		#region DataObject/Data Mapping Implementation
		/// <summary>
		/// See <see cref="DataObject.InitializeColumns"/> for description
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn call binds a private field by reference to its column; a column left
			// out here is neither read nor written for this record.
			builder.SetMapAction( ( objectMapper ) => {
				objectMapper.MapColumn( ref _ssaccountnum, Columns.SSACCOUNTNUM );
				objectMapper.MapColumn( ref _ssaccountname, Columns.SSACCOUNTNAME );
				objectMapper.MapColumn( ref _serveraddress, Columns.SERVERADDRESS );
				objectMapper.MapColumn( ref _portnum, Columns.PORTNUM );
				objectMapper.MapColumn( ref _mailacctusername, Columns.MAILACCTUSERNAME );
				objectMapper.MapColumn( ref _mailacctpassword, Columns.MAILACCTPASSWORD );
				objectMapper.MapColumn( ref _pollingperiod, Columns.POLLINGPERIOD );
				objectMapper.MapColumn( ref _registernum, Columns.REGISTERNUM );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
				objectMapper.MapColumn( ref _institution, Columns.INSTITUTION );
				objectMapper.MapColumn( ref _accountstatus, Columns.ACCOUNTSTATUS );
				objectMapper.MapColumn( ref _mailaccountpassword2, Columns.MAILACCOUNTPASSWORD2 );
				objectMapper.MapColumn( ref _mailaccountpassword3, Columns.MAILACCOUNTPASSWORD3 );
				objectMapper.MapColumn( ref _initvectordata, Columns.INITVECTORDATA );
				objectMapper.MapColumn( ref _cryptotype, Columns.CRYPTOTYPE );
			});
		}
		#endregion

		#region Key Generation Implementation
		
		/// <summary>
		/// Sets the Primary key from the max num key.
		/// </summary>
		/// <param name="dataSourceName"></param>
		public override void SetMaxnumKey( string dataSourceName )
		{
			// A nonzero key is kept as is, so a record that already has a key, whether loaded or
			// set by the caller, keeps it; only a zero key triggers generation.
			if( ssaccountnum == 0 )
			{
				// The new key comes from the legacy key counter for the given data source, so the
				// same data source name must be used when the record is saved.
				ssaccountnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.SSAccountNum );
			}
		}

		/// <inheritdoc />
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion
	}
}
