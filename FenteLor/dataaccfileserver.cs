//MACHINE GENERATED FILE. DO NOT HAND EDIT!
using System;
using Meldanix.Data;
using System.ComponentModel;

namespace FenteLor
{
	/// <summary>
	/// Exposes database access functions for accessing the dataaccfileserver table.
	/// This class should not be used directly by customers.
	/// </summary>
	[Serializable]
	public sealed class dataaccfileserver : DataObject
	{
		/// <summary>
		/// keeps the base class from attempting to find tabledefs from subclasses
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// GetTableDefinition returns the static definition built once by initTableDef, shared by
		/// every instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
			
		public static class Columns
		{
			/// <summary>
			/// Each column is looked up in _tableDef by name, so these names must match the
			/// ColumnDefinition names in initTableDef.
			/// </summary>
			public static readonly IntegerColumn DALOCNUM = DatabaseColumn.Create<IntegerColumn>("dalocnum", _tableDef);
			public static readonly CharColumn FILESERVERNAME = DatabaseColumn.Create<CharColumn>("fileservername", _tableDef);
			public static readonly CharColumn COREURL = DatabaseColumn.Create<CharColumn>("coreurl", _tableDef);
			public static readonly IntegerColumn SERVERNUM = DatabaseColumn.Create<IntegerColumn>("servernum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All holds the six columns in the same order as the columns array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(DALOCNUM, FILESERVERNAME, COREURL, SERVERNUM, SEQNUM, FLAGS);
		}
		
		/// <summary>
		/// The constants repeat the column names as plain strings and must change together with
		/// Columns and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string DALOCNUM = "dalocnum";
			public const string FILESERVERNAME = "fileservername";
			public const string COREURL = "coreurl";
			public const string SERVERNUM = "servernum";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
		}
						
		/// <summary>
		/// Numeric backing fields start at 0, the default for long, because nothing else
		/// initializes them.
		/// </summary>
		private long _dalocnum;
		public long dalocnum
		{
			get
			{
				return _dalocnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _dalocnum, value, "dalocnum");
			}
		}
		
		/// <summary>
		/// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new
		/// object already holds a value for this character column before any setter runs.
		/// </summary>
		private string _fileservername = Common.Default.ONBASE_DEFAULT_STRING;
		public string fileservername
		{
			get
			{
				return _fileservername;
			}
			set
			{
				setFieldIfDifferent<string>(ref _fileservername, value, "fileservername");
			}
		}
		
		/// <summary>
		/// coreurl uses the same initial value as fileservername, and both are declared in
		/// initTableDef as Char columns of width 255.
		/// </summary>
		private string _coreurl = Common.Default.ONBASE_DEFAULT_STRING;
		public string coreurl
		{
			get
			{
				return _coreurl;
			}
			set
			{
				setFieldIfDifferent<string>(ref _coreurl, value, "coreurl");
			}
		}
		
		private long _servernum;
		public long servernum
		{
			get
			{
				return _servernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _servernum, value, "servernum");
			}
		}
		
		private long _seqnum;
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
			}
		}
		
		private long _flags;
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				// Like every setter here, flags goes through setFieldIfDifferent with its property
				// name instead of writing _flags directly.
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}
		
		
		/// <summary>
		/// TableName is computed on first read from typeof(dataaccfileserver).Name and cached;
		/// concurrent first reads store the same string.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(dataaccfileserver).Name;
				}
				
				return _tableName;
			}
		}
		/// <summary>
		/// Used to initialize non-nullable column defaults to reasonable default values. This is necessary for the 
		/// column to behave properly when inserted into the database.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action binds all six backing fields by ref, in the same order as
			// Columns.All, and each field name equals its Property string in initTableDef.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _dalocnum, Columns.DALOCNUM);
				objectMapper.MapColumn(ref _fileservername, Columns.FILESERVERNAME);
				objectMapper.MapColumn(ref _coreurl, Columns.COREURL);
				objectMapper.MapColumn(ref _servernum, Columns.SERVERNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>
		/// The body is empty, so no key is generated; every column has MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		/// <summary>
		/// Returns false, the same value as dashboardxuser.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Defines this table Definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Initialize the columns
			ColumnDefinition[] columns = new ColumnDefinition[6];
			
			// No column in this table sets IsPrimary to true, so the table has no primary key
			// columns.
			columns[0] = new ColumnDefinition("dalocnum", DataType.Integer);
			columns[0].Property = "_dalocnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			// The length argument 255 sets the width of the character column; fileservername and
			// coreurl share it.
			columns[1] = new ColumnDefinition("fileservername", DataType.Char, 255);
			columns[1].Property = "_fileservername";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("coreurl", DataType.Char, 255);
			columns[2].Property = "_coreurl";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("servernum", DataType.Integer);
			columns[3].Property = "_servernum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("seqnum", DataType.Integer);
			columns[4].Property = "_seqnum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("flags", DataType.Integer);
			columns[5].Property = "_flags";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			
			// Initialize the indices

			IndexDefinition[] indices = new IndexDefinition[1];
			// The index covers dalocnum, then seqnum; IsUnique is not assigned here, so uniqueness
			// follows whatever IndexDefinition uses by default, unlike the dashboardxuser index,
			// which is set to unique.
			indices[0] = new IndexDefinition("dataaccfileserver1", new ColumnDefinition[] {columns[0],columns[4] }, DbSpace.Index);

			// Create the Table Definition
			return new TableDefinition("dataaccfileserver", columns, indices, DbSpace.Index, typeof(dataaccfileserver), "dranerel");
		}
		
		
	}
}
