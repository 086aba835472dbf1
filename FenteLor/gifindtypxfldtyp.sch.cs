/*
 * Maps one row of the gifindtypxfldtyp table onto a serializable DataObject. The table has four
 * integer columns, none of them primary. initTableDef builds the column and index definitions
 * once, when the class is first used, and the nested Columns class creates its column objects from
 * that same definition. InitializeColumns binds each private field to its column object. The
 * public properties send writes through setFieldIfDifferent, passing the same column name.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region gifindtypxfldtyp
	[Serializable()]
	public sealed class gifindtypxfldtyp : DataObject
	{
		/// <summary>
		/// Each field is the storage that both its property and the map action in InitializeColumns
		/// use, the latter by reference.
		/// </summary>
		private long _gifindtypenum;
		private long _gifieldtypenum;
		private long _seqnum;
		private long _flags;
					
		/// <summary>
		/// TableName fills this lazily from the type name, which is the same string as the table
		/// name passed to TableDefinition in initTableDef.
		/// </summary>
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		public long gifindtypenum
		{
			get { return _gifindtypenum; }
            set { setFieldIfDifferent(ref _gifindtypenum, value, "gifindtypenum"); }
		}
		
		public long gifieldtypenum
		{
			get { return _gifieldtypenum; }
            set { setFieldIfDifferent(ref _gifieldtypenum, value, "gifieldtypenum"); }
		}
		
		public long seqnum
		{
			get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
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
					_tableName = typeof(gifindtypxfldtyp).Name;
				return _tableName;
			}
		}

	     protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
                        
            // The lambda captures this instance's fields by ref. Each MapColumn call must pair a
            // field with the column of the same name, or loaded values land in the wrong property.
            builder.SetMapAction(objectMapper =>
                                     {
					 objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
					 objectMapper.MapColumn(ref _gifieldtypenum, Columns.GIFIELDTYPENUM);
					 objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
					 objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				     });          
	    }
		
		/// <summary>
		/// Left empty because no column here is primary or has a nonzero MaxNumKey, so there is no
		/// key to fill in.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }

	    public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		        		{
				// Each Property string must equal a private field name above. All four columns are
				// non-primary, non-identity and have MaxNumKey 0.
				ColumnDefinition[] colDefs = new ColumnDefinition[]{
					new ColumnDefinition("gifindtypenum",	DataType.Integer)
					{
						Property = "_gifindtypenum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("gifieldtypenum",	DataType.Integer)
					{
						Property = "_gifieldtypenum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("seqnum",	DataType.Integer)
					{
						Property = "_seqnum",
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
				// Indexes refer to colDefs by position: gifindtypxfldtyp1 covers gifindtypenum
				// (index 0) and gifindtypxfldtyp2 covers gifieldtypenum (index 1). Reordering
				// colDefs silently retargets them. Neither sets IsUnique.
				IndexDefinition[] idxDefs = new IndexDefinition[]{
				new IndexDefinition("gifindtypxfldtyp1", new ColumnDefinition[] {
						colDefs[0]
				}, DbSpace.DbSpace8) {
				},
				new IndexDefinition("gifindtypxfldtyp2", new ColumnDefinition[] {
						colDefs[1]
				}, DbSpace.DbSpace8) {
				}				};
				return new TableDefinition("gifindtypxfldtyp",	colDefs, idxDefs, DbSpace.DbSpace8, typeof(FenteLor.gifindtypxfldtyp), "dranerel");
		}

		/// <summary>
		/// Reading Columns touches this field, which forces this class's static initializer to run
		/// first, so Columns never reads it before initTableDef has returned.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
        {
			public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>("gifindtypenum", _tableDef);
			public static readonly IntegerColumn GIFIELDTYPENUM = DatabaseColumn.Create<IntegerColumn>("gifieldtypenum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		    /// <summary>
		    /// All must stay below the four fields it lists. Static fields initialize in textual
		    /// order, so moving it up would put nulls in its array.
		    /// </summary>
		    public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { Columns.GIFINDTYPENUM, Columns.GIFIELDTYPENUM, Columns.SEQNUM, Columns.FLAGS });
		}
		
		/// <summary>
		/// These constants repeat the column names and must match the strings in initTableDef and
		/// Columns.
		/// </summary>
		public static class ColumnNames
        {
			public const string GIFINDTYPENUM = "gifindtypenum";
			public const string GIFIELDTYPENUM = "gifieldtypenum";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
		}
	}
	#endregion
}
