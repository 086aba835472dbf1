/*
 * Maps one row of the eisofframp table to an object with nine typed fields, keyed on the integer
 * eisofframpnum. initTableDef builds one static table definition that every instance shares. The
 * nested Columns class creates its column objects from that definition, and InitializeColumns
 * binds those columns to the backing fields so row values can move into and out of an instance.
 * Property setters pass each change to the base class helper with the matching ColumnNames
 * constant. SetMaxnumKey supplies a generated key only while the key is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Data object for table: eisofframp
	/// </summary>
	[Serializable]
	public sealed partial class eisofframp : DataObject
	{
		public eisofframp()
		{
		}

		#region table definition
		[NonSerialized()]
		private static TableDefinition _tableDef = eisofframp.initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion  // table definition

		#region fields
		private long _eisofframpnum;
		private long _offramptype;
		private long _eisextrnalauthnum;
		/// <summary>
		/// The string and date fields start at the library's default constants rather than the
		/// language defaults. The long fields start at 0, which SetMaxnumKey reads as meaning no
		/// key has been assigned yet.
		/// </summary>
		private string _offrampname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _offrampcfgblob = Common.Default.ONBASE_DEFAULT_STRING;
		private long _offrampcontractblobnum;
		private string _description = Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _flags;
		#endregion  // fields

		#region properties
		public long eisofframpnum 
		{
			get
			{
				return _eisofframpnum;
			}
			set
			{
				// Each setter hands the backing field by reference, plus its column name, to the
				// base helper; assigning the underscore field directly skips that call.
				setFieldIfDifferent<long>(ref _eisofframpnum, value, ColumnNames.EISOFFRAMPNUM);
			}
		}
		
		public long offramptype 
		{
			get
			{
				return _offramptype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _offramptype, value, ColumnNames.OFFRAMPTYPE);
			}
		}
		
		public long eisextrnalauthnum 
		{
			get
			{
				return _eisextrnalauthnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _eisextrnalauthnum, value, ColumnNames.EISEXTRNALAUTHNUM);
			}
		}
		
		public string offrampname 
		{
			get
			{
				return _offrampname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _offrampname, value, ColumnNames.OFFRAMPNAME);
			}
		}
		
		public string offrampcfgblob 
		{
			get
			{
				return _offrampcfgblob;
			}
			set
			{
				setFieldIfDifferent<string>(ref _offrampcfgblob, value, ColumnNames.OFFRAMPCFGBLOB);
			}
		}
		
		public long offrampcontractblobnum 
		{
			get
			{
				return _offrampcontractblobnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _offrampcontractblobnum, value, ColumnNames.OFFRAMPCONTRACTBLOBNUM);
			}
		}
		
		public string description 
		{
			get
			{
				return _description;
			}
			set
			{
				setFieldIfDifferent<string>(ref _description, value, ColumnNames.DESCRIPTION);
			}
		}
		
		public DateTime lastmodified 
		{
			get
			{
				return _lastmodified;
			}
			set
			{
				setFieldIfDifferent<DateTime>(ref _lastmodified, value, ColumnNames.LASTMODIFIED);
			}
		}
		
		public long flags 
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS);
			}
		}
		
		private static string _tableName;
		/// <summary>
		/// Returns the name of the underlying table to which this
		/// data object is mapped (default if not otherwise qualified).
		/// </summary>
		public static string TableName 
		{
			get 
			{
				// Computed on first read from the type's simple name, so it yields "eisofframp"
				// and then stays fixed; renaming the class would change it, while initTableDef
				// still passes the table name as a literal.
				if (_tableName == null)
				{
					_tableName = typeof(eisofframp).Name;
				}
				return _tableName;
			}
		}
		#endregion  // properties

		#region static columns
		/// <summary>
		/// All of the columns from this table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each column object is created against the shared _tableDef from a ColumnNames
			/// constant whose text equals the matching ColumnDefinition name in initTableDef; the
			/// Char and Varchar column types follow the CHAR and VARCHAR types declared there.
			/// </summary>
			public static readonly IntegerColumn EISOFFRAMPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EISOFFRAMPNUM, _tableDef);

			public static readonly IntegerColumn OFFRAMPTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OFFRAMPTYPE, _tableDef);

			public static readonly IntegerColumn EISEXTRNALAUTHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EISEXTRNALAUTHNUM, _tableDef);

			public static readonly CharColumn OFFRAMPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.OFFRAMPNAME, _tableDef);

			public static readonly VarcharColumn OFFRAMPCFGBLOB = DatabaseColumn.Create<VarcharColumn>(ColumnNames.OFFRAMPCFGBLOB, _tableDef);

			public static readonly IntegerColumn OFFRAMPCONTRACTBLOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OFFRAMPCONTRACTBLOBNUM, _tableDef);

			public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.DESCRIPTION, _tableDef);

			public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTMODIFIED, _tableDef);

			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

			/// <summary>
			/// Lists all nine columns in the same order as the cols array and the map action below.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ EISOFFRAMPNUM, OFFRAMPTYPE, EISEXTRNALAUTHNUM, OFFRAMPNAME, OFFRAMPCFGBLOB, OFFRAMPCONTRACTBLOBNUM, DESCRIPTION, LASTMODIFIED, FLAGS });
		}
		#endregion // static columns

		#region Table Column Names
		public static class ColumnNames
		{
			public const string EISOFFRAMPNUM = "eisofframpnum";
			public const string OFFRAMPTYPE = "offramptype";
			public const string EISEXTRNALAUTHNUM = "eisextrnalauthnum";
			public const string OFFRAMPNAME = "offrampname";
			public const string OFFRAMPCFGBLOB = "offrampcfgblob";
			public const string OFFRAMPCONTRACTBLOBNUM = "offrampcontractblobnum";
			public const string DESCRIPTION = "description";
			public const string LASTMODIFIED = "lastmodified";
			public const string FLAGS = "flags";

		}
		#endregion

		//-------------------------------------
		// Overriden
		//-------------------------------------
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// map the database columns to the data members of the database object
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// The mapper receives backing fields by reference, not properties, so values
				// mapped here do not go through the setters; the order follows the cols array.
				objectMapper.MapColumn(ref _eisofframpnum, Columns.EISOFFRAMPNUM);
				objectMapper.MapColumn(ref _offramptype, Columns.OFFRAMPTYPE);
				objectMapper.MapColumn(ref _eisextrnalauthnum, Columns.EISEXTRNALAUTHNUM);
				objectMapper.MapColumn(ref _offrampname, Columns.OFFRAMPNAME);
				objectMapper.MapColumn(ref _offrampcfgblob, Columns.OFFRAMPCFGBLOB);
				objectMapper.MapColumn(ref _offrampcontractblobnum, Columns.OFFRAMPCONTRACTBLOBNUM);
				objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
				objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});

		}

		// Max key     1335 
		public override void SetMaxnumKey(string dataSourceName)
		{
			// An instance whose key was never assigned still holds 0 and gets a key from
			// KeyGenerator under this table's LegacyKeys entry. For example, a new object with
			// eisofframpnum 0 receives a generated number, while one already holding 42 keeps 42.
			// The assignment goes through the property, so the new key also passes through the
			// setter helper.
			if (this.eisofframpnum == 0)
			{
				this.eisofframpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISOffRampNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }


		internal static TableDefinition initTableDef()
		{
			// Array position matters: cols[0] is the key used by the index below. offrampname is
			// CHAR 50, description is CHAR 255, and offrampcfgblob is VARCHAR with length
			// Int32.MaxValue.
			ColumnDefinition[] cols = 
			{
			new ColumnDefinition("eisofframpnum", DataType.INTEGER)
			{
				// Property repeats the backing field's name as text, so renaming a field leaves
				// this string stale. Only this primary column has a nonzero MaxNumKey; every other
				// column has 0.
				Property="_eisofframpnum" , 
				IsPrimary=true ,
				IsIdentity=false ,
				MaxNumKey=1335
			},
			new ColumnDefinition("offramptype", DataType.INTEGER)
			{
				Property="_offramptype" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("eisextrnalauthnum", DataType.INTEGER)
			{
				Property="_eisextrnalauthnum" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("offrampname", DataType.CHAR , 50){
				Property="_offrampname" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("offrampcfgblob", DataType.VARCHAR , 2147483647){
				Property="_offrampcfgblob" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("offrampcontractblobnum", DataType.INTEGER)
			{
				Property="_offrampcontractblobnum" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("description", DataType.CHAR , 255){
				Property="_description" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("lastmodified", DataType.DATETIME)
			{
				Property="_lastmodified" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("flags", DataType.INTEGER)
			{
				Property="_flags" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			}
			};

			IndexDefinition[] indexes = 
			{
			new IndexDefinition("eisofframp1", new ColumnDefinition[]{ cols[0] }, DbSpace.Table){
				// The unique index covers cols[0] by position, so reordering cols would move it
				// onto another column.
				IsUnique=true
			}
			};

			// The table lives in DbSpace.Table under the "dranerel" owner. The same storage area is
			// used for the key index.
			return new TableDefinition("eisofframp" ,  cols , indexes , DbSpace.Table , typeof( eisofframp ) , @"dranerel" );
		}
	}
}
