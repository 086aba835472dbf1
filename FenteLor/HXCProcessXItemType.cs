/*
 * Maps the hxcprocessxitemtype table, which pairs an hxcprocessnum with an itemtypenum, onto a
 * DataObject. Both columns together form the primary key, and a unique index covers the pair.
 * SetMaxnumKey is empty, so both numbers come only from whoever fills the object.
 */
using System;
using System.Data.SqlTypes;
using FenteLor;
using Meldanix.Data;
namespace FenteLor {
	/// <summary>
	/// Represents database table "hxcprocessxitemtype" in schema version 23
	/// </summary>
	[Serializable]
	public sealed class hxcprocessxitemtype : DataObject {
		
		
		/// <summary>SQL definition of table hxcprocessxitemtype.</summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _hxcprocessnum;
		
		private long _itemtypenum;
		
		/// <summary>
		/// Returns the TableDefinition that defines this Type.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		/// <summary>
		/// Class constructor.
		/// </summary>
		public hxcprocessxitemtype() {
		}
		
		public long hxcprocessnum {
			get {
				return _hxcprocessnum;
			}
			set {
				// The setter passes the field by reference with the column name as text, which
				// must stay equal to ColumnNames.HXCPROCESSNUM.
				setFieldIfDifferent(ref _hxcprocessnum, value, "hxcprocessnum");
			}
		}
		
		public long itemtypenum {
			get {
				return _itemtypenum;
			}
			set {
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}
		
		internal static TableDefinition initTableDef() {
			var columns = new ColumnDefinition[] {
				new ColumnDefinition("hxcprocessnum", DataType.Integer) {
					// Both columns set IsPrimary with MaxNumKey 0, making a composite key with no
					// generated part.
					Property = "_hxcprocessnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("itemtypenum", DataType.Integer) {
					Property = "_itemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// The unique index spans columns[0] then columns[1]. One hxcprocessnum may therefore
			// appear with many item types, but each exact pair only once.
			var indices = new IndexDefinition[] {
				new IndexDefinition("hxcprocessxitemtype1",
					new ColumnDefinition[]{
						columns[0],
						columns[1],
					}, DbSpace.SystemTables){
					IsUnique = true,
				},
			};
			// The name given here must match the class name, since TableName derives its result
			// from the type's Name.
			return new TableDefinition("hxcprocessxitemtype", columns, indices, DbSpace.SystemTables, typeof(hxcprocessxitemtype), "dranerel");
		}
		
		/// <summary>
		/// Contains string constants to be used in LINQ queries
		/// </summary>
		public static class ColumnNames {
			
			public const string HXCPROCESSNUM = "hxcprocessnum";
			
			public const string ITEMTYPENUM = "itemtypenum";
		}
		
		/// <summary>
		/// Contains column objects to be used in LINQ queries
		/// </summary>
		public static class Columns {
			
			public static readonly IntegerColumn HXCPROCESSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HXCPROCESSNUM, _tableDef);
			
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HXCPROCESSNUM, ITEMTYPENUM });
		}
		
		private static string _tableName;
		
		/// <summary>
		/// Gets the TableName
		/// </summary>
		public static string TableName { 
			get {
				if ((_tableName == null)) {
					_tableName = typeof(hxcprocessxitemtype).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			
			// Only two fields exist on this row type, and both are bound here in column order.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
					objectMapper.MapColumn(ref _hxcprocessnum, Columns.HXCPROCESSNUM);
					objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
			});
		}
		
		/// <summary>Sets the value of the primary key(s).</summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		
		public override bool UseNonStandardKeyGeneration { 
			get {
				return false;
			}
		}
	}
}
