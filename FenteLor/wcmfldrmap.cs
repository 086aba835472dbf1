/*
 * Maps rows of the wcmfldrmap table in the dranerel schema to objects holding four 64-bit columns,
 * keyed by wcmfldrmapnum. One TableDefinition is built when the type is first used and is shared
 * by GetTableDefinition and the Columns helpers. InitializeColumns binds the private fields to
 * those columns, the properties send each change through setFieldIfDifferent, and SetMaxnumKey
 * assigns the key while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// wcmfldrmap class wraps wcmfldrmap table in the Meldanix Software database
	/// </summary>
	[Serializable()]
	public sealed class wcmfldrmap : DataObject
	{
		/// <summary>
		/// Returns a static <see cref="TableDefinition"/> for this table.
		/// </summary>
		#region GetTableDefinition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region variables
		private Int64 _wcmfldrmapnum;
		private Int64 _foldernum;
		private Int64 _itemtypenum;
		private Int64 _flags;
		#endregion

		/// <summary>
		/// The value of this field must be unique
		/// </summary>
		public Int64 wcmfldrmapnum
		{
			get { return this._wcmfldrmapnum; }
			// nameof keeps the name passed to the base class in step with the property if the
			// property is renamed.
			set { this.setFieldIfDifferent(ref this._wcmfldrmapnum, value, nameof(this.wcmfldrmapnum)); }
		}
		public Int64 foldernum
		{
			get { return this._foldernum; }
			set { this.setFieldIfDifferent(ref this._foldernum, value, nameof(this.foldernum)); }
		}
		public Int64 itemtypenum
		{
			get { return this._itemtypenum; }
			set { this.setFieldIfDifferent(ref this._itemtypenum, value, nameof(this.itemtypenum)); }
		}
		public Int64 flags
		{
			get { return this._flags; }
			set { this.setFieldIfDifferent(ref this._flags, value, nameof(this.flags)); }
		}
		private static string _tableName;
		/// <summary>
		/// The name of the database table 
		/// </summary>
		public static string TableName
		{
			get
			{
				// Filled lazily from the class name, giving "wcmfldrmap". It matches the tableName
				// literal in initTableDef only because the class is named after the table, so
				// renaming the class would split the two.
				if(_tableName == null)
				{
					_tableName = typeof(wcmfldrmap).Name;
				}
				return _tableName;
				
			}
		}
		public static class Columns
		{
			/// <summary>
			/// The column names here repeat those in initTableDef and ColumnNames as plain strings,
			/// so all three places have to be changed together.
			/// </summary>
			public static readonly IntegerColumn WCMFLDRMAPNUM = DatabaseColumn.Create<IntegerColumn>("wcmfldrmapnum", _tableDef);
			public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				WCMFLDRMAPNUM,
				FOLDERNUM,
				ITEMTYPENUM,
				FLAGS);
		}
		public static class ColumnNames
		{				
				public const string WCMFLDRMAPNUM = "wcmfldrmapnum";
				public const string FOLDERNUM = "foldernum";
				public const string ITEMTYPENUM = "itemtypenum";
				public const string FLAGS = "flags";
		}			
		

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are bound by ref rather than through the properties, which lets the mapper
			// read or write them directly without calling setFieldIfDifferent.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._wcmfldrmapnum, Columns.WCMFLDRMAPNUM);
				objectMapper.MapColumn(ref this._foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		        {
					// Zero, the default in a new object, means no key yet. A fresh instance gets a
					// generated key for the given data source under LegacyKeys.WCMFldrMapNum,
					// while one whose key was already set to, say, 42 keeps 42.
					if(wcmfldrmapnum == 0)
					{
						wcmfldrmapnum = KeyGenerator.GenerateLegacyKey(
							dataSourceName,
							LegacyKeys.WCMFldrMapNum);
					}
										
		        }
		        
		 /// <summary>
		 /// should return true if there are two much number keys per record
		 /// </summary>
		 public override bool UseNonStandardKeyGeneration { get { return false;}}	
			
		 internal static TableDefinition initTableDef()
        {
            // Array order matters: the indexes below pick columns by position, so columns[0] is
            // wcmfldrmapnum and columns[1] is foldernum.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("wcmfldrmapnum", DataType.LONG)
                {
                    // Property repeats the backing field name as text the compiler does not check.
                    // Only this primary key column has a nonzero MaxNumKey; the other three stay
                    // 0.
                    Property = "_wcmfldrmapnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 358
                },
                                new ColumnDefinition("foldernum", DataType.LONG)
                {
                    Property = "_foldernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                                new ColumnDefinition("itemtypenum", DataType.LONG)
                {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                                new ColumnDefinition("flags", DataType.LONG)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
                            };
	        
	        // The first index is unique on the key. The second is non-unique, so many rows may
	        // share one foldernum.
	        IndexDefinition[] indices = new IndexDefinition[]
	        {
		        	new IndexDefinition("wcmfldrmap1", 
																                    new ColumnDefinition[] {columns[0]}, 
																                    DbSpace.IndexDBSpace) {IsUnique = true},
					new IndexDefinition("wcmfldrmap2", 
																                    new ColumnDefinition[] {columns[1]}, 
																                    DbSpace.IndexDBSpace)
	        };

            return new TableDefinition(
                tableName: "wcmfldrmap",
                columns: columns,
                indexes: indices,
                dbspace: DbSpace.TableDBSpace,
                dataObjectType: typeof(wcmfldrmap),
                schemaName: "dranerel");
        }
        public wcmfldrmap()
        {
        }
	}
}
