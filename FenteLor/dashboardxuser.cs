//MACHINE GENERATED FILE. DO NOT HAND EDIT!
using System;
using Meldanix.Data;
using System.ComponentModel;

namespace FenteLor
{
	/// <summary>
	/// Exposes database access functions for accessing the dashboardxuser table.
	/// This class should not be used directly by customers.
	/// </summary>
	[Serializable]
	public sealed class dashboardxuser : DataObject
	{
		/// <summary>
		/// keeps the base class from attempting to find tabledefs from subclasses
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// GetTableDefinition returns the one TableDefinition that initTableDef builds when the
		/// type is initialized, so every instance shares the same schema object instead of building
		/// its own.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
			
		public static class Columns
		{
			/// <summary>
			/// Each column object is bound to _tableDef by name, so these names must match the
			/// names given to ColumnDefinition in initTableDef.
			/// </summary>
			public static readonly IntegerColumn DASHBOARDNUM = DatabaseColumn.Create<IntegerColumn>("dashboardnum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn USERTYPE = DatabaseColumn.Create<IntegerColumn>("usertype", _tableDef);
			public static readonly IntegerColumn ROLETYPE = DatabaseColumn.Create<IntegerColumn>("roletype", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All lists the five columns in the same order as the columns array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(DASHBOARDNUM, USERNUM, USERTYPE, ROLETYPE, FLAGS);
		}
		
		/// <summary>
		/// These constants repeat the column name strings as compile-time values, so a renamed
		/// column must change here, in Columns and in initTableDef together.
		/// </summary>
		public static class ColumnNames
		{
			public const string DASHBOARDNUM = "dashboardnum";
			public const string USERNUM = "usernum";
			public const string USERTYPE = "usertype";
			public const string ROLETYPE = "roletype";
			public const string FLAGS = "flags";
		}
						
		/// <summary>
		/// Backing fields are long, although each column is declared as DataType.Integer.
		/// </summary>
		private long _dashboardnum;
		public long dashboardnum
		{
			get
			{
				return _dashboardnum;
			}
			set
			{
				// The setter passes the property name to setFieldIfDifferent instead of assigning
				// _dashboardnum directly, and the other four properties follow the same pattern.
				setFieldIfDifferent<long>(ref _dashboardnum, value, "dashboardnum");
			}
		}
		
		private long _usernum;
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _usernum, value, "usernum");
			}
		}
		
		private long _usertype;
		public long usertype
		{
			get
			{
				return _usertype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _usertype, value, "usertype");
			}
		}
		
		private long _roletype;
		public long roletype
		{
			get
			{
				return _roletype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _roletype, value, "roletype");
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
		
		
		/// <summary>
		/// The cache is filled on the first read of TableName; two threads reading it first may
		/// both compute it, but they store the same string.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// typeof(dashboardxuser).Name gives "dashboardxuser", which is the same string
					// passed to the TableDefinition constructor.
					_tableName = typeof(dashboardxuser).Name;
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
			// The map action binds each backing field by ref to its column, so the field names
			// must stay equal to the Property strings set in initTableDef.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _dashboardnum, Columns.DASHBOARDNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _usertype, Columns.USERTYPE);
				objectMapper.MapColumn(ref _roletype, Columns.ROLETYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>
		/// The body is empty, so no key value is generated here; every column in initTableDef has
		/// MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Defines this table Definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Initialize the columns
			ColumnDefinition[] columns = new ColumnDefinition[5];
			
			// dashboardnum, usernum and usertype are all marked IsPrimary, so together they form a
			// composite key, while roletype and flags do not.
			columns[0] = new ColumnDefinition("dashboardnum", DataType.Integer);
			columns[0].Property = "_dashboardnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("usernum", DataType.Integer);
			columns[1].Property = "_usernum";
			columns[1].IsPrimary = true;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("usertype", DataType.Integer);
			columns[2].Property = "_usertype";
			columns[2].IsPrimary = true;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("roletype", DataType.Integer);
			columns[3].Property = "_roletype";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("flags", DataType.Integer);
			columns[4].Property = "_flags";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			
			// Initialize the indices

			IndexDefinition[] indices = new IndexDefinition[1];
			// The unique index lists its columns as dashboardnum, usertype, usernum, which is not
			// the declaration order; no two rows may share the same three values.
			indices[0] = new IndexDefinition("dashboardxuser1", new ColumnDefinition[] {columns[0],columns[2],columns[1] }, DbSpace.Index);
			indices[0].IsUnique = true;

			// Create the Table Definition
			return new TableDefinition("dashboardxuser", columns, indices, DbSpace.Index, typeof(dashboardxuser), "dranerel");
		}
		
		
	}
}
