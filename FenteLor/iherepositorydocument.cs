/*
 * Maps rows of the iherepositorydocument table, which holds four long columns and has no column
 * marked as primary in its schema. A static TableDefinition from initTableDef backs the Columns
 * objects. Properties read private fields and pass writes to setFieldIfDifferent, and
 * InitializeColumns binds the fields to the columns by reference. There is no constructor, so
 * every field starts at zero, and SetMaxnumKey is empty, so this class never generates a key.
 */
namespace FenteLor
{
    //
    // This file was content generated. 
    //
	using Meldanix.Data;
    
    [System.Serializable]
    public sealed class iherepositorydocument : DataObject
    {
#region Schema

		/// <summary>
		/// Set once during type initialization, before the Columns initializers that read it.
		/// </summary>
		[System.NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

        public static class Columns
        {
			public static readonly IntegerColumn IHEREGISTRYOBJNUM = DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
				IHEREGISTRYOBJNUM,
				ITEMNUM,
				DOCREVNUM,
				FILETYPENUM);
        }
		
        public static class ColumnNames
        {
			public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";
			public const string ITEMNUM = "itemnum";
			public const string DOCREVNUM = "docrevnum";
			public const string FILETYPENUM = "filetypenum";
        }



		/// <summary>
		/// All four fields start at zero because no constructor assigns them.
		/// </summary>
		private long _iheregistryobjnum;

		private long _itemnum;

		private long _docrevnum;

		private long _filetypenum;

        /// <summary>
        /// Number
		/// </summary>
		public long iheregistryobjnum
		{
			get
			{
				return _iheregistryobjnum;
			}
			set
			{
				setFieldIfDifferent(ref _iheregistryobjnum, value, ColumnNames.IHEREGISTRYOBJNUM);
			}			
		}

        /// <summary>
        /// Number
		/// </summary>
		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
			}			
		}

        /// <summary>
        /// Number
		/// </summary>
		public long docrevnum
		{
			get
			{
				return _docrevnum;
			}
			set
			{
				setFieldIfDifferent(ref _docrevnum, value, ColumnNames.DOCREVNUM);
			}			
		}

        /// <summary>
        /// Number
		/// </summary>
		public long filetypenum
		{
			get
			{
				return _filetypenum;
			}
			set
			{
				setFieldIfDifferent(ref _filetypenum, value, ColumnNames.FILETYPENUM);
			}			
		}
#endregion

#region Data Access

		private static string _tableName;

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(iherepositorydocument).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Pairs each field with its column in the same order as Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{			
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _iheregistryobjnum, Columns.IHEREGISTRYOBJNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
				objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
			});
		}

		/// <summary>
		/// Left empty because no column is primary and none has a nonzero MaxNumKey, so every value
		/// stays as the caller set it.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{

		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

        /// <summary>
        /// All four definitions have IsPrimary false, IsIdentity false and MaxNumKey 0, so the
        /// schema declares no key for this table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[4];
			columns[0] = new ColumnDefinition("iheregistryobjnum", DataType.Integer);
			columns[0].Property = "_iheregistryobjnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("itemnum", DataType.Integer);
			columns[1].Property = "_itemnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("docrevnum", DataType.Integer);
			columns[2].Property = "_docrevnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("filetypenum", DataType.Integer);
			columns[3].Property = "_filetypenum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			IndexDefinition[] indices = new IndexDefinition[2];
			// iherepositorydocument1 covers iheregistryobjnum alone. iherepositorydocument2 lists
			// columns 1, 3 and 2, which is itemnum, filetypenum, docrevnum: the same order that
			// the indexes of the other two tables use, rather than the definition order.
			indices[0] = new IndexDefinition("iherepositorydocument1", new ColumnDefinition[] {
				columns[0]}, DbSpace.Default);
			indices[1] = new IndexDefinition("iherepositorydocument2", new ColumnDefinition[] {
				columns[1],
				columns[3],
				columns[2]}, DbSpace.Default);
			return new TableDefinition("iherepositorydocument", columns, indices, DbSpace.Default, typeof(iherepositorydocument), "dranerel");
		}
#endregion

    }
}
