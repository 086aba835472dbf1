//MACHINE GENERATED FILE. DO NOT HAND EDIT!
using System;
using Meldanix.Data;
using System.ComponentModel;

namespace FenteLor
{
	/// <summary>
	/// Exposes database access functions for accessing the dataacclocation table.
	/// This class should not be used directly by customers.
	/// </summary>
	[Serializable]
	public sealed class dataacclocation : DataObject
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
			public static readonly IntegerColumn DALOCNUM = DatabaseColumn.Create<IntegerColumn>("dalocnum", _tableDef);
			public static readonly CharColumn DALOCNAME = DatabaseColumn.Create<CharColumn>("dalocname", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(DALOCNUM, DALOCNAME, FLAGS);
		}
		
		public static class ColumnNames
		{
			public const string DALOCNUM = "dalocnum";
			public const string DALOCNAME = "dalocname";
			public const string FLAGS = "flags";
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
		private string _dalocname = Common.Default.ONBASE_DEFAULT_STRING;
		public string dalocname
		{
			get
			{
				return _dalocname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _dalocname, value, "dalocname");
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
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}
		
		
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(dataacclocation).Name;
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
				objectMapper.MapColumn(ref _dalocnum, Columns.DALOCNUM);
				objectMapper.MapColumn(ref _dalocname, Columns.DALOCNAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>
		/// Assigns a generated key only when dalocnum is still 0, so a key that is already set is
		/// never replaced. Going through the property marks the field as changed.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (dalocnum == (long) 0)
			{
				// Draws the next value from the legacy key counter for data access locations in
				// the named data source.
				dalocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DALocNum);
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
			
			columns[0] = new ColumnDefinition("dalocnum", DataType.Integer);
			columns[0].Property = "_dalocnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// MaxNumKey ties this primary key column to the counter that SetMaxnumKey draws from.
			columns[0].MaxNumKey = 349;
			// Location names are capped at 60 characters.
			columns[1] = new ColumnDefinition("dalocname", DataType.Char, 60);
			columns[1].Property = "_dalocname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("flags", DataType.Integer);
			columns[2].Property = "_flags";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			
			// Initialize the indices

			IndexDefinition[] indices = new IndexDefinition[1];
			// The unique index on dalocnum alone matches the single-column primary key.
			indices[0] = new IndexDefinition("dataacclocation1", new ColumnDefinition[] {columns[0] }, DbSpace.Index);
			indices[0].IsUnique = true;

			// Create the Table Definition
			return new TableDefinition("dataacclocation", columns, indices, DbSpace.Index, typeof(dataacclocation), "dranerel");
		}
		
		
	}
}
