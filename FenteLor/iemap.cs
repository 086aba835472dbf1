/*
 * Maps rows of the iemap table to objects. A static table definition, built once per type, lists
 * six columns and two single-column indexes. Each public property stores into the private field
 * whose name that definition records. The nested Columns class builds typed column objects from
 * the same definition, and InitializeColumns ties each private field to one of them, so column
 * names, Property strings and field names must stay in step. No column is primary, so nothing is
 * generated on insert.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>Object relational model for table iemap</summary>
	[Serializable()]
	public sealed class iemap : DataObject
	{
		#region Constructor
		
		#region Default Constructor
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public iemap() : base() {}
		
		#endregion
		
		#endregion
		
		#region Abstract Method Implementations
		
		/// <summary>
		/// Every instance returns the one shared static definition; no object holds its own copy.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return iemap._tableDef; }
		
		#endregion
		
		/// <summary>
		/// Built by the static initializer the first time the type is touched. Columns reads this
		/// field, and reading it runs that initializer first, so Columns never sees it unset.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef() {
			// The array length must match the number of columns filled in below. Each Property
			// string names the private field that holds the value, such as "_objectguid" for
			// objectguid.
			ColumnDefinition[] cols = new ColumnDefinition[6];
			cols[0] = new ColumnDefinition("solutioninfonum", DataType.Long);
			cols[0].Property = "_solutioninfonum";
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			// Char column of fixed length 36, the only column here given a length.
			cols[1] = new ColumnDefinition("objectguid", DataType.Char, 36);
			cols[1].Property = "_objectguid";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("objecttype", DataType.Long);
			cols[2].Property = "_objecttype";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("objectnum", DataType.Long);
			cols[3].Property = "_objectnum";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition("flags", DataType.Long);
			cols[4].Property = "_flags";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition("datestored", DataType.DateTime);
			cols[5].Property = "_datestored";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			// Two indexes, one on solutioninfonum and one on objectguid. Neither sets IsUnique,
			// unlike the key indexes of the other tables in this set.
			IndexDefinition[] inds = new IndexDefinition[2];
			inds[0] = new IndexDefinition("iemap1", new ColumnDefinition[]{cols[0]}, DbSpace.Dranerel2Index);
			inds[1] = new IndexDefinition("iemap2", new ColumnDefinition[]{cols[1]}, DbSpace.Dranerel2Index);
			return new TableDefinition("iemap", cols, inds, DbSpace.Dranerel2Data, typeof(FenteLor.iemap), "dranerel");
		}
		
		#region Columns
		
		private long _solutioninfonum;
		public long solutioninfonum { 
			get { return _solutioninfonum; }
			// Setters pass the field by ref, the value and the column name to the base class
			// helper rather than writing the field directly, so the base class sees each
			// assignment.
			set { setFieldIfDifferent(ref _solutioninfonum, value, "solutioninfonum"); }
		}
		
		/// <summary>
		/// Starts at the shared default string rather than null; datestored likewise starts at the
		/// shared default date.
		/// </summary>
		private string _objectguid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string objectguid { 
			get { return _objectguid; }
			set { setFieldIfDifferent(ref _objectguid, value, "objectguid"); }
		}
		
		private long _objecttype;
		public long objecttype { 
			get { return _objecttype; }
			set { setFieldIfDifferent(ref _objecttype, value, "objecttype"); }
		}
		
		private long _objectnum;
		public long objectnum { 
			get { return _objectnum; }
			set { setFieldIfDifferent(ref _objectnum, value, "objectnum"); }
		}
		
		private long _flags;
		public long flags { 
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
		private DateTime _datestored = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime datestored { 
			get { return _datestored; }
			set { setFieldIfDifferent(ref _datestored, value, "datestored"); }
		}
		
		#endregion
		
		#region DatabaseColumn
		
		public static class Columns
		{
			public static readonly IntegerColumn SOLUTIONINFONUM = DatabaseColumn.Create<IntegerColumn>("solutioninfonum", iemap._tableDef);
			public static readonly CharColumn OBJECTGUID = DatabaseColumn.Create<CharColumn>("objectguid", iemap._tableDef);
			public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", iemap._tableDef);
			public static readonly IntegerColumn OBJECTNUM = DatabaseColumn.Create<IntegerColumn>("objectnum", iemap._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", iemap._tableDef);
			public static readonly DateTimeColumn DATESTORED = DatabaseColumn.Create<DateTimeColumn>("datestored", iemap._tableDef);
			
			/// <summary>
			/// All lists the six columns in the same order as the definition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SOLUTIONINFONUM, OBJECTGUID, OBJECTTYPE, OBJECTNUM, FLAGS, DATESTORED });
		}
		
		public static class ColumnNames
		{
			public const string SOLUTIONINFONUM = "solutioninfonum";
			public const string OBJECTGUID = "objectguid";
			public const string OBJECTTYPE = "objecttype";
			public const string OBJECTNUM = "objectnum";
			public const string FLAGS = "flags";
			public const string DATESTORED = "datestored";
		}
		
		#endregion
		
		#region TableName
		
		private static string _tableName;
		public static string TableName
		{ 
			get
			{
				// Filled on first read from the class name, giving "iemap", the same text passed
				// to the TableDefinition.
				if (_tableName == null)
				{
					_tableName = typeof(iemap).Name;
				}
				return _tableName;
			}
		}
		
		#endregion
		
		#region Abstract and Virtual Method Implementations
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action binds each backing field by ref to its column object. A column added
			// to the definition needs a matching line here and in Columns.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _solutioninfonum, Columns.SOLUTIONINFONUM);
				objectMapper.MapColumn(ref _objectguid, Columns.OBJECTGUID);
				objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
				objectMapper.MapColumn(ref _objectnum, Columns.OBJECTNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _datestored, Columns.DATESTORED);
			});
		}
		
		/// <summary>
		/// Empty because no column is primary or has a nonzero MaxNumKey; callers supply every
		/// value themselves.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		
		#endregion
	}
}
