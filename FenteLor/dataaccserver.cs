//MACHINE GENERATED FILE. DO NOT HAND EDIT!
using System;
using Meldanix.Data;
using System.ComponentModel;

namespace FenteLor
{
	/// <summary>
	/// Exposes database access functions for accessing the dataaccserver table.
	/// This class should not be used directly by customers.
	/// </summary>
	[Serializable]
	public sealed class dataaccserver : DataObject
	{
		/// <summary>
		/// keeps the base class from attempting to find tabledefs from subclasses
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Returns the shared definition built once by the static initializer.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
			
		public static class Columns
		{
			/// <summary>
			/// These fields read _tableDef, which the outer class's static initializer sets first.
			/// </summary>
			public static readonly IntegerColumn DALSERVERNUM = DatabaseColumn.Create<IntegerColumn>("dalservernum", _tableDef);
			public static readonly IntegerColumn DALOCNUM = DatabaseColumn.Create<IntegerColumn>("dalocnum", _tableDef);
			public static readonly CharColumn FILESERVERNAME = DatabaseColumn.Create<CharColumn>("fileservername", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(DALSERVERNUM, DALOCNUM, FILESERVERNAME);
		}
		
		public static class ColumnNames
		{
			public const string DALSERVERNUM = "dalservernum";
			public const string DALOCNUM = "dalocnum";
			public const string FILESERVERNAME = "fileservername";
		}
						
		private long _dalservernum;
		public long dalservernum
		{
			get
			{
				return _dalservernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _dalservernum, value, "dalservernum");
			}
		}
		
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
		/// Starts at the shared default string rather than null.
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
		
		
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(dataaccserver).Name;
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
			builder.SetMapAction(objectMapper =>
			{
				// Field names here must match the Property strings in initTableDef.
				objectMapper.MapColumn(ref _dalservernum, Columns.DALSERVERNUM);
				objectMapper.MapColumn(ref _dalocnum, Columns.DALOCNUM);
				objectMapper.MapColumn(ref _fileservername, Columns.FILESERVERNAME);
			});
		}
		
		/// <summary>
		/// Generates a key only when dalservernum is still 0, so an explicitly set key is kept.
		/// Zero therefore always means that no key has been assigned.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (dalservernum == (long) 0)
			{
				// Draws from the legacy key counter for data access file servers in the named data
				// source.
				dalservernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DataAccessFileServerNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Defines this table Definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Initialize the columns
			ColumnDefinition[] columns = new ColumnDefinition[3];
			
			columns[0] = new ColumnDefinition("dalservernum", DataType.Integer);
			columns[0].Property = "_dalservernum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// MaxNumKey links this primary key to the counter used by SetMaxnumKey.
			columns[0].MaxNumKey = 941;
			columns[1] = new ColumnDefinition("dalocnum", DataType.Integer);
			columns[1].Property = "_dalocnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("fileservername", DataType.Char, 255);
			columns[2].Property = "_fileservername";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			
			// Initialize the indices

			IndexDefinition[] indices = new IndexDefinition[1];
			// The unique index on dalservernum alone enforces one row per generated key; dalocnum
			// is not indexed here.
			indices[0] = new IndexDefinition("dataaccserver1", new ColumnDefinition[] {columns[0] }, DbSpace.Index);
			indices[0].IsUnique = true;

			// Create the Table Definition
			return new TableDefinition("dataaccserver", columns, indices, DbSpace.Index, typeof(dataaccserver), "dranerel");
		}
		
		
	}
}
