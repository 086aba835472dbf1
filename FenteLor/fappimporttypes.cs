/*
 * Maps the fappimporttypes table, four integer columns held as long fields, onto a DataObject.
 * initTableDef builds the table definition once, when the class is first initialized. The nested
 * Columns class pairs each name from ColumnNames with that definition, and InitializeColumns binds
 * each private field by reference to its column. Property setters pass every change through
 * setFieldIfDifferent. No column is primary or has a MaxNumKey, so SetMaxnumKey has nothing to
 * assign.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable()]
	public sealed class fappimporttypes : DataObject 
	{

		#region Public Static Members
		/// <summary>
		/// Reading any field here first runs the outer class's static initializer, so _tableDef is
		/// already built by initTableDef when these columns are created from it.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FIELDAPPID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIELDAPPID, _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
			public static readonly IntegerColumn CATEGORY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CATEGORY, _tableDef);
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UFFORMNUM, _tableDef);
			/// <summary>
			/// All lists the columns in the same order as the array in initTableDef. A new column
			/// must be added to ColumnNames, Columns, All, the private fields, the map action and
			/// initTableDef together.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FIELDAPPID,
			ITEMTYPENUM,
			CATEGORY,
			UFFORMNUM });
		}

		public static class ColumnNames
		{
			public const string FIELDAPPID = "fieldappid";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string CATEGORY = "category";
			public const string UFFORMNUM = "ufformnum";

		}
		#endregion

		#region Private Static Members
		/// <summary>
		/// Built once per type and returned by GetTableDefinition, so every instance shares one
		/// definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName = null;
		#endregion

		#region Private Members
		private long _fieldappid;
		private long _itemtypenum;
		private long _category;
		private long _ufformnum;
		#endregion

		#region Protected Instance Methods
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		#region Public Properties

		public long fieldappid
		{
			get { return _fieldappid; }
			// The column name passed here must match the ColumnNames constant, because the setter
			// reports the change under that name instead of assigning the field directly.
			set { setFieldIfDifferent(ref _fieldappid, value, "fieldappid"); }
		}

		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

		public long category
		{
			get { return _category; }
			set { setFieldIfDifferent(ref _category, value, "category"); }
		}

		public long ufformnum
		{
			get { return _ufformnum; }
			set { setFieldIfDifferent(ref _ufformnum, value, "ufformnum"); }
		}

		public static string TableName
		{
			get
			{
				// Set on first read from the class name. That name equals the table name string in
				// initTableDef, so renaming the class would make TableName and the real table
				// differ.
				if (_tableName == null)
				{
					_tableName = typeof(fappimporttypes).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Constructors
		public fappimporttypes()
		{
		}
		#endregion
		#region ProtectedVirtualMembers

		/// <summary>
		/// Each MapColumn call gets its field by ref, which gives the mapper direct access to the
		/// private value rather than going through the public setter.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fieldappid, Columns.FIELDAPPID);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _category, Columns.CATEGORY);
				objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
			});
		}

		/// <summary>
		/// Empty because no column in this table has a MaxNumKey, so there is no key value to fill
		/// in.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion
		#region Internal Static Members
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("fieldappid", DataType.Integer)
				{
					Property = "_fieldappid"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("itemtypenum", DataType.Integer)
				{
					Property = "_itemtypenum"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("category", DataType.Integer)
				{
					Property = "_category"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("ufformnum", DataType.Integer)
				{
					Property = "_ufformnum"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
			};

			// The single index covers columns[0], which is fieldappid. It refers to the array
			// position, so reordering the columns array would silently change which column is
			// indexed.
			IndexDefinition[] indices = new IndexDefinition[]
			{
				new IndexDefinition("fappimporttypes1", new ColumnDefinition[] { columns[0] }, DbSpace.TwoKSys)
			};
			// The table lives in the TwoKSys space, and "dranerel" is passed as the schema owner.
			return new TableDefinition("fappimporttypes", columns, indices, DbSpace.TwoKSys, typeof(fappimporttypes), "dranerel");
		}

		#endregion

	}
}
