/*
 * Maps one row of the gifindtypxplchldr table onto a serializable DataObject. The table has three
 * integer columns and no primary key. initTableDef creates the table definition once, and the
 * nested Columns class builds its column objects from it. InitializeColumns ties each private
 * field to one of those objects. The property setters pass each change through setFieldIfDifferent
 * under the matching column name.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region gifindtypxplchldr
	[Serializable()]
	public sealed class gifindtypxplchldr : DataObject
	{
		/// <summary>
		/// These fields back the properties and are bound by reference in InitializeColumns, so
		/// renaming one means changing the Property string in initTableDef too.
		/// </summary>
		private long _gifindtypenum;
		private long _giplaceholdernum;
		private long _flags;
					
		/// <summary>
		/// TableName caches the type name here on first read. It equals the table name literal in
		/// initTableDef.
		/// </summary>
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		public long gifindtypenum
		{
			get { return _gifindtypenum; }
            set { setFieldIfDifferent(ref _gifindtypenum, value, "gifindtypenum"); }
		}
		
		public long giplaceholdernum
		{
			get { return _giplaceholdernum; }
            set { setFieldIfDifferent(ref _giplaceholdernum, value, "giplaceholdernum"); }
		}
		
		public long flags
		{
			get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(gifindtypxplchldr).Name;
				return _tableName;
			}
		}

	     protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
                        
            // The order of the MapColumn calls follows the column order, and each field must go
            // with the column of the same name.
            builder.SetMapAction(objectMapper =>
                                     {
					 objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
					 objectMapper.MapColumn(ref _giplaceholdernum, Columns.GIPLACEHOLDERNUM);
					 objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				     });          
	    }
		
		/// <summary>
		/// No key generation is needed because no column is primary and every MaxNumKey is 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }

	    public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		        		{
				// The Property values are the private field names, which is how each definition
				// links to its storage.
				ColumnDefinition[] colDefs = new ColumnDefinition[]{
					new ColumnDefinition("gifindtypenum",	DataType.Integer)
					{
						Property = "_gifindtypenum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("giplaceholdernum",	DataType.Integer)
					{
						Property = "_giplaceholdernum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("flags",	DataType.Integer)
					{
						Property = "_flags",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}					};
				// The single index, gifindtypxplchldr1, covers colDefs[0] (gifindtypenum) and is
				// not marked unique. giplaceholdernum and flags have no index.
				IndexDefinition[] idxDefs = new IndexDefinition[]{
				new IndexDefinition("gifindtypxplchldr1", new ColumnDefinition[] {
						colDefs[0]
				}, DbSpace.DbSpace8) {
				}				};
				return new TableDefinition("gifindtypxplchldr",	colDefs, idxDefs, DbSpace.DbSpace8, typeof(FenteLor.gifindtypxplchldr), "dranerel");
		}

		/// <summary>
		/// Columns reads this field, which triggers this class's static initializer first, so
		/// initTableDef has already returned when the column objects are created.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
        {
			public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>("gifindtypenum", _tableDef);
			public static readonly IntegerColumn GIPLACEHOLDERNUM = DatabaseColumn.Create<IntegerColumn>("giplaceholdernum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		    /// <summary>
		    /// All is declared after the three columns it lists, so they are already set when its
		    /// array is built. Static fields initialize top to bottom.
		    /// </summary>
		    public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { Columns.GIFINDTYPENUM, Columns.GIPLACEHOLDERNUM, Columns.FLAGS });
		}
		
		/// <summary>
		/// These strings must stay identical to the names used in initTableDef and Columns.
		/// </summary>
		public static class ColumnNames
        {
			public const string GIFINDTYPENUM = "gifindtypenum";
			public const string GIPLACEHOLDERNUM = "giplaceholdernum";
			public const string FLAGS = "flags";
		}
	}
	#endregion
}
