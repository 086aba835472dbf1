/*
 * Maps one row of usergxvftcoll, whose only two columns, usergroupnum and vftcollnum, together
 * form the primary key. initTableDef builds the single shared definition at type initialization,
 * with an empty index list. The Columns objects and GetTableDefinition reuse that definition, and
 * InitializeColumns binds both fields to their column objects.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class usergxvftcoll : DataObject
	{
		#region Fields
		private long _usergroupnum;
		private long _vftcollnum;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		#endregion
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Properties

		public long usergroupnum
		{ 
			get {
				return _usergroupnum;
			}
			set {
				// Both setters hand their field by reference, with its ColumnNames constant, to
				// setFieldIfDifferent. The constant matches the column string declared in
				// initTableDef.
				setFieldIfDifferent<long>(ref _usergroupnum, value, ColumnNames.USERGROUPNUM);
			}
		}

		public long vftcollnum
		{ 
			get {
				return _vftcollnum;
			}
			set {
				setFieldIfDifferent<long>(ref _vftcollnum, value, ColumnNames.VFTCOLLNUM);
			}
		}

        public static string TableName
        {
            get
            {
                // The first read stores typeof(usergxvftcoll).Name, which is the table name; later
                // reads return the stored string.
                if (_tableName == null)
                {
                    _tableName = typeof(usergxvftcoll).Name;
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
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _vftcollnum, Columns.VFTCOLLNUM);
             });
		}
		#endregion

		#region Key Generation
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Does nothing. Both key columns have IsIdentity false and MaxNumKey 0, so their
			// values come only from what is assigned through the properties.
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
				new ColumnDefinition("usergroupnum", DataType.Integer)
				{
					Property = nameof(_usergroupnum),
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("vftcollnum", DataType.Integer)
				{
					Property = nameof(_vftcollnum),
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			// No index is declared, so the only key structure in this definition is the
			// primary-key flag on both columns.
			IndexDefinition[] indices = new IndexDefinition[] {  };
			
			return new TableDefinition("usergxvftcoll", definitions, indices, DbSpace.Workbench, typeof(usergxvftcoll), "dranerel");
		}
		#endregion

		#region Columns Class
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn VFTCOLLNUM = DatabaseColumn.Create<IntegerColumn>("vftcollnum", _tableDef);
			
			/// <summary>
			/// All lists the columns in the same order as the definition array. It comes after them
			/// because static fields initialize from top to bottom.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				USERGROUPNUM,
				VFTCOLLNUM
				);
		}
		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string VFTCOLLNUM = "vftcollnum";
		}
		#endregion
	} // end usergxvftcoll
} // end FenteLor
