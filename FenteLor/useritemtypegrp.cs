/*
 * Maps one row of useritemtypegrp, linking usergroupnum to itemtypegroupnum, and both columns make
 * up the primary key. The definition from initTableDef is created once, when the type initializes,
 * and is shared by GetTableDefinition and the Columns objects. InitializeColumns binds the two
 * fields to those column objects, and the setters report changes by column name.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class useritemtypegrp : DataObject
	{
		#region Fields
		private long _usergroupnum;
		private long _itemtypegroupnum;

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
				setFieldIfDifferent<long>(ref _usergroupnum, value, ColumnNames.USERGROUPNUM);
			}
		}

		public long itemtypegroupnum
		{ 
			get {
				return _itemtypegroupnum;
			}
			set {
				// ColumnNames.ITEMTYPEGROUPNUM matches the column string in initTableDef; the
				// setter passes it along with the field by reference.
				setFieldIfDifferent<long>(ref _itemtypegroupnum, value, ColumnNames.ITEMTYPEGROUPNUM);
			}
		}

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Computed once and cached; the class name equals the table name.
                    _tableName = typeof(useritemtypegrp).Name;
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
				objectMapper.MapColumn(ref _itemtypegroupnum, Columns.ITEMTYPEGROUPNUM);
             });
		}
		#endregion

		#region Key Generation
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Returns immediately and produces no key value, so both key columns keep what was
			// assigned through the properties.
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
				new ColumnDefinition("itemtypegroupnum", DataType.Integer)
				{
					Property = nameof(_itemtypegroupnum),
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			// A unique index on definitions[0] and definitions[1], the same two columns as the
			// primary key and in the same order. The positions refer to the array above.
			IndexDefinition[] indices = new IndexDefinition[] 
			{
				new IndexDefinition("useritemtypegrp1", new[]
				{
					definitions[0],
					definitions[1]
				}, DbSpace.Workbench)
				{
					IsUnique = true
				}
			};
			
			return new TableDefinition("useritemtypegrp", definitions, indices, DbSpace.Workbench, typeof(useritemtypegrp), "dranerel");
		}
		#endregion

		#region Columns Class
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn ITEMTYPEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("itemtypegroupnum", _tableDef);
			
			/// <summary>
			/// Placed after the individual columns, since static initializers run in text order and
			/// an earlier position would pass nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				USERGROUPNUM,
				ITEMTYPEGROUPNUM
				);
		}
		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string ITEMTYPEGROUPNUM = "itemtypegroupnum";
		}
		#endregion
	} // end useritemtypegrp
} // end FenteLor
