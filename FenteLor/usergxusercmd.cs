/*
 * Maps one row of usergxusercmd, pairing usergroupnum with usercmdnum as two long fields. Unlike
 * the neighbouring pair tables, neither column is marked primary. Its one index covers
 * usergroupnum alone and does not set IsUnique, so the definition does not rule out repeated
 * pairs. The table definition is built once at type initialization and shared by
 * GetTableDefinition and the Columns objects.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class usergxusercmd : DataObject
	{
		#region Fields
		private long _usergroupnum;
		private long _usercmdnum;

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
				// The setter sends the field by reference with its column name;
				// ColumnNames.USERGROUPNUM equals the name declared in initTableDef.
				setFieldIfDifferent<long>(ref _usergroupnum, value, ColumnNames.USERGROUPNUM);
			}
		}

		public long usercmdnum
		{ 
			get {
				return _usercmdnum;
			}
			set {
				setFieldIfDifferent<long>(ref _usercmdnum, value, ColumnNames.USERCMDNUM);
			}
		}

        public static string TableName
        {
            get
            {
                // Cached after the first read; the class name doubles as the table name.
                if (_tableName == null)
                {
                    _tableName = typeof(usergxusercmd).Name;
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
				objectMapper.MapColumn(ref _usercmdnum, Columns.USERCMDNUM);
             });
		}
		#endregion

		#region Key Generation
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Returns without doing anything. The definition has no primary column and no identity
			// column for it to fill.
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
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("usercmdnum", DataType.Integer)
				{
					Property = nameof(_usercmdnum),
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			// A single index on definitions[0], which is usergroupnum only. IsUnique is not set,
			// unlike the indexes of the other pair tables here.
			IndexDefinition[] indices = new IndexDefinition[] 
			{
				new IndexDefinition("usergxusercmd1", new[]
				{
					definitions[0]
				}, DbSpace.Workbench)
			};
			
			return new TableDefinition("usergxusercmd", definitions, indices, DbSpace.Workbench, typeof(usergxusercmd), "dranerel");
		}
		#endregion

		#region Columns Class
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn USERCMDNUM = DatabaseColumn.Create<IntegerColumn>("usercmdnum", _tableDef);
			
			/// <summary>
			/// Must follow the two column fields, since static initializers run in text order and
			/// an earlier position would pass nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				USERGROUPNUM,
				USERCMDNUM
				);
		}
		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string USERCMDNUM = "usercmdnum";
		}
		#endregion
	} // end usergxusercmd
} // end FenteLor
