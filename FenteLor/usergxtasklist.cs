/*
 * Maps one row of usergxtasklist, a two-column table whose primary key is the whole row:
 * usergroupnum and tasklistnum. initTableDef builds the shared table definition once, at type
 * initialization. The Columns objects, GetTableDefinition and the property setters all refer to
 * it, and InitializeColumns binds both fields to their column objects.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class usergxtasklist : DataObject
	{
		#region Fields
		private long _usergroupnum;
		private long _tasklistnum;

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
				// The ColumnNames constant passed here matches the column name declared in
				// initTableDef.
				setFieldIfDifferent<long>(ref _usergroupnum, value, ColumnNames.USERGROUPNUM);
			}
		}

		public long tasklistnum
		{ 
			get {
				return _tasklistnum;
			}
			set {
				setFieldIfDifferent<long>(ref _tasklistnum, value, ColumnNames.TASKLISTNUM);
			}
		}

        public static string TableName
        {
            get
            {
                // Lazily cached; typeof(usergxtasklist).Name gives the same text as the table name
                // in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(usergxtasklist).Name;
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
				objectMapper.MapColumn(ref _tasklistnum, Columns.TASKLISTNUM);
             });
		}
		#endregion

		#region Key Generation
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Returns at once, and no key is produced here. Both key values come from what the
			// caller assigns through the properties.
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
				new ColumnDefinition("tasklistnum", DataType.Integer)
				{
					Property = nameof(_tasklistnum),
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			// A unique index over definitions[0] and definitions[1], the same pair as the primary
			// key. The positional references tie it to the order of the array above.
			IndexDefinition[] indices = new IndexDefinition[] 
			{
				new IndexDefinition("usergxtasklist1", new[]
				{
					definitions[0],
					definitions[1]
				}, DbSpace.Workbench)
				{
					IsUnique = true
				}
			};
			
			return new TableDefinition("usergxtasklist", definitions, indices, DbSpace.Workbench, typeof(usergxtasklist), "dranerel");
		}
		#endregion

		#region Columns Class
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn TASKLISTNUM = DatabaseColumn.Create<IntegerColumn>("tasklistnum", _tableDef);
			
			/// <summary>
			/// Declared after the columns it lists, because static fields initialize in text order
			/// and an earlier position would pass nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				USERGROUPNUM,
				TASKLISTNUM
				);
		}
		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string TASKLISTNUM = "tasklistnum";
		}
		#endregion
	} // end usergxtasklist
} // end FenteLor
