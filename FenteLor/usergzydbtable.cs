/*
 * Maps one row of usergzydbtable: zynum and usergroupnum, both long, which together form the
 * primary key. Unlike the other pair tables here, zynum is the first column, and the only index
 * covers usergroupnum alone. The table definition is built once at type initialization and shared
 * by GetTableDefinition and the Columns objects. InitializeColumns binds the fields in the same
 * order as the columns.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class usergzydbtable : DataObject
	{
		#region Fields
		private long _zynum;
		private long _usergroupnum;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		#endregion
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Properties

		public long zynum
		{ 
			get {
				return _zynum;
			}
			set {
				// Passes the field by reference together with ColumnNames.ZYNUM, which matches the
				// first column declared in initTableDef.
				setFieldIfDifferent<long>(ref _zynum, value, ColumnNames.ZYNUM);
			}
		}

		public long usergroupnum
		{ 
			get {
				return _usergroupnum;
			}
			set {
				setFieldIfDifferent<long>(ref _usergroupnum, value, ColumnNames.USERGROUPNUM);
			}
		}

        public static string TableName
        {
            get
            {
                // Cached on first access from the class name, which is also the table name.
                if (_tableName == null)
                {
                    _tableName = typeof(usergzydbtable).Name;
                }
                return _tableName;
            }
        }
		#endregion

		#region Column Mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _zynum, Columns.ZYNUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
             });
		}
		#endregion

		#region Key Generation
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Returns at once; no keys are generated for this table, so both key values come from
			// the properties.
			return;
		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region Table Definition
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] definitions = new ColumnDefinition[] 
			{
				new ColumnDefinition("zynum", DataType.Integer)
				{
					Property = nameof(_zynum),
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("usergroupnum", DataType.Integer)
				{
					Property = nameof(_usergroupnum),
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			// definitions[1] is usergroupnum, the second column in the array. Because zynum comes
			// first, swapping the two array entries would point this index at zynum instead.
			// IsUnique is not set.
			IndexDefinition[] indices = new IndexDefinition[] 
			{
				new IndexDefinition("usergzydbtable1", new[]
				{
					definitions[1]
				}, DbSpace.Workbench)
			};
			
			return new TableDefinition("usergzydbtable", definitions, indices, DbSpace.Workbench, typeof(usergzydbtable), "dranerel");
		}
		#endregion

		#region Columns Class
		public static class Columns
		{
			public static readonly IntegerColumn ZYNUM = DatabaseColumn.Create<IntegerColumn>("zynum", _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			
			/// <summary>
			/// Must stay after ZYNUM and USERGROUPNUM, because static initializers run in text
			/// order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				ZYNUM,
				USERGROUPNUM
				);
		}
		public static class ColumnNames
		{
			public const string ZYNUM = "zynum";
			public const string USERGROUPNUM = "usergroupnum";
		}
		#endregion
	} // end usergzydbtable
} // end FenteLor
