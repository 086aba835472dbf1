/*
 * Maps rows of the ifcmapping table, six long columns, to objects. The first column,
 * ifcmappingnum, is the primary key and has a unique index. The static definition built once per
 * type feeds both the nested Columns objects and the field map set up in InitializeColumns, so
 * column names, Property strings and field names must agree. Before an insert, SetMaxnumKey fills
 * a key left at zero from the legacy key generator, so callers may leave ifcmappingnum unset.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>Object relational model for table ifcmapping</summary>
	[Serializable()]
	public sealed class ifcmapping : DataObject
	{
		#region Constructor
		
		#region Default Constructor
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ifcmapping() : base() {}
		
		#endregion
		
		#endregion
		
		#region Abstract Method Implementations
		
		protected internal override TableDefinition GetTableDefinition() { return ifcmapping._tableDef; }
		
		#endregion
		
		/// <summary>
		/// Columns reads this field, which forces the static initializer to build the definition
		/// before any column object is made.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] cols = new ColumnDefinition[6];
			// Only this column is primary, and only it carries a nonzero MaxNumKey. The value is
			// recorded as given and is not read elsewhere in this class.
			cols[0] = new ColumnDefinition("ifcmappingnum", DataType.Long);
			cols[0].Property = "_ifcmappingnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 1253;
			cols[1] = new ColumnDefinition("ufformnum", DataType.Long);
			cols[1].Property = "_ufformnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("ifccollformtype", DataType.Long);
			cols[2].Property = "_ifccollformtype";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("itemtypenum", DataType.Long);
			cols[3].Property = "_itemtypenum";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition("ifcverifformtype", DataType.Long);
			cols[4].Property = "_ifcverifformtype";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition("flags", DataType.Long);
			cols[5].Property = "_flags";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			// A single unique index on the key column. The other five columns are not indexed, so
			// lookups by ufformnum or itemtypenum get no index from this definition.
			IndexDefinition[] inds = new IndexDefinition[1];
			inds[0] = new IndexDefinition("ifcmapping1", new ColumnDefinition[]{cols[0]}, DbSpace.Dranerel2Index);
			inds[0].IsUnique = true;
			return new TableDefinition("ifcmapping", cols, inds, DbSpace.Dranerel2Data, typeof(FenteLor.ifcmapping), "dranerel");
		}
		
		#region Columns
		
		private long _ifcmappingnum;
		public long ifcmappingnum { 
			get { return _ifcmappingnum; }
			// Assigning through the setter, as SetMaxnumKey does, reaches the base class helper
			// with the column name instead of writing the field directly.
			set { setFieldIfDifferent(ref _ifcmappingnum, value, "ifcmappingnum"); }
		}
		
		private long _ufformnum;
		public long ufformnum { 
			get { return _ufformnum; }
			set { setFieldIfDifferent(ref _ufformnum, value, "ufformnum"); }
		}
		
		private long _ifccollformtype;
		public long ifccollformtype { 
			get { return _ifccollformtype; }
			set { setFieldIfDifferent(ref _ifccollformtype, value, "ifccollformtype"); }
		}
		
		private long _itemtypenum;
		public long itemtypenum { 
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}
		
		private long _ifcverifformtype;
		public long ifcverifformtype { 
			get { return _ifcverifformtype; }
			set { setFieldIfDifferent(ref _ifcverifformtype, value, "ifcverifformtype"); }
		}
		
		private long _flags;
		public long flags { 
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
		#endregion
		
		#region DatabaseColumn
		
		public static class Columns
		{
			public static readonly IntegerColumn IFCMAPPINGNUM = DatabaseColumn.Create<IntegerColumn>("ifcmappingnum", ifcmapping._tableDef);
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", ifcmapping._tableDef);
			public static readonly IntegerColumn IFCCOLLFORMTYPE = DatabaseColumn.Create<IntegerColumn>("ifccollformtype", ifcmapping._tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", ifcmapping._tableDef);
			public static readonly IntegerColumn IFCVERIFFORMTYPE = DatabaseColumn.Create<IntegerColumn>("ifcverifformtype", ifcmapping._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ifcmapping._tableDef);
			
			/// <summary>
			/// All lists the six columns in definition order, key first.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { IFCMAPPINGNUM, UFFORMNUM, IFCCOLLFORMTYPE, ITEMTYPENUM, IFCVERIFFORMTYPE, FLAGS });
		}
		
		public static class ColumnNames
		{
			public const string IFCMAPPINGNUM = "ifcmappingnum";
			public const string UFFORMNUM = "ufformnum";
			public const string IFCCOLLFORMTYPE = "ifccollformtype";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string IFCVERIFFORMTYPE = "ifcverifformtype";
			public const string FLAGS = "flags";
		}
		
		#endregion
		
		#region TableName
		
		private static string _tableName;
		public static string TableName
		{ 
			get
			{
				// Computed once from the class name, "ifcmapping", and cached in the static field.
				if (_tableName == null)
				{
					_tableName = typeof(ifcmapping).Name;
				}
				return _tableName;
			}
		}
		
		#endregion
		
		#region Abstract and Virtual Method Implementations
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn call ties a backing field by ref to its column object; the order
			// mirrors the definition array.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _ifcmappingnum, Columns.IFCMAPPINGNUM);
				objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
				objectMapper.MapColumn(ref _ifccollformtype, Columns.IFCCOLLFORMTYPE);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _ifcverifformtype, Columns.IFCVERIFFORMTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// For inserting, if a key is not set, generate it.
			if (this.ifcmappingnum == 0 && true)
			{
				// The generator is asked with the data source name and the IFCMappingNum legacy
				// key. The result goes through the property setter, so the base class records it
				// like any other assignment.
				this.ifcmappingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IFCMappingNum);
			}
		}
		
		/// <summary>
		/// Reports false, so this type does not ask for non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		
		#endregion
	}
}
