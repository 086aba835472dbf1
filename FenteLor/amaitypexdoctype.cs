/*
 * Maps one row of the amaitypexdoctype table in the dranerel schema to four 64-bit values that
 * pair an agenda item type number with an item type number. initTableDef builds the table
 * definition once, when the type initialises, and GetTableDefinition and the Columns descriptors
 * both use it. Setters route changes through the base class, and InitializeColumns binds each
 * private field by reference to its column. No column is primary and SetMaxnumKey generates
 * nothing, so rows are told apart only by the unique index over the two type numbers.
 */
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
	/// <summary>
// Table Description : AM AI Type Document Type Relationship Table
// 
// Column : agendaitemtypenum bigint FOREIGN KEY
// Column : itemtypenum bigint FOREIGN KEY
// Column : defaultcopybehavior bigint
// Column : flags bigint
// 	</summary>
	[System.SerializableAttribute()]
	public sealed class amaitypexdoctype : Meldanix.Data.DataObject
	{

		/// <summary>
		/// Built once during type initialisation and returned by GetTableDefinition for every
		/// instance; the Columns descriptors are also created from it.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		private long _agendaitemtypenum;
		
		private long _itemtypenum;
		
		private long _defaultcopybehavior;
		
		private long _flags;
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long agendaitemtypenum
		{
			get
			{
				return _agendaitemtypenum;
			}
			set
			{
				// Every setter passes its backing field by reference, with its ColumnNames
				// constant, to setFieldIfDifferent; writing the private field directly would go
				// around that call.
				setFieldIfDifferent(ref _agendaitemtypenum, value, ColumnNames.AGENDAITEMTYPENUM);
			}
		}
		
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM);
			}
		}
		
		public long defaultcopybehavior
		{
			get
			{
				return _defaultcopybehavior;
			}
			set
			{
				setFieldIfDifferent(ref _defaultcopybehavior, value, ColumnNames.DEFAULTCOPYBEHAVIOR);
			}
		}
		
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
			}
		}
		
		private static string _tableName;
		
		public static string TableName
		{
            get
            {
                // Computed on first read and then cached; typeof(amaitypexdoctype).Name yields
                // "amaitypexdoctype", the same string passed as tableName in initTableDef, so
                // renaming the class changes this value.
                return _tableName ?? (_tableName = typeof(amaitypexdoctype).Name);
            }
		}
		
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _agendaitemtypenum, Columns.AGENDAITEMTYPENUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _defaultcopybehavior, Columns.DEFAULTCOPYBEHAVIOR);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
#region SchemaEditor

#endregion
			});
		}
		
		/// <summary>
		/// Generates no key; to match, every ColumnDefinition below has IsPrimary false and
		/// MaxNumKey 0, so both type numbers come only from the caller or the mapper.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
#region SchemaEditor - do not modify 

#endregion
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		internal static TableDefinition initTableDef()
		{
			var columns = new List<Meldanix.Data.ColumnDefinition>
			{
				new ColumnDefinition("agendaitemtypenum", DataType.INT64)
				{
					Property = "_agendaitemtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("itemtypenum", DataType.INT64)
				{
					Property = "_itemtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("defaultcopybehavior", DataType.INT64)
				{
					Property = "_defaultcopybehavior",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("flags", DataType.INT64)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				}
			};

			// columns[0] and columns[1] are agendaitemtypenum and itemtypenum only by list
			// position, so reordering the column list would move this index; IsUnique lets each
			// pair occur once, e.g. a second row with 3 and 7 clashes with an existing 3 and 7.
			var indexes = new List<Meldanix.Data.IndexDefinition>
			{
				new IndexDefinition("amaitypexdoctype1", new List<Meldanix.Data.ColumnDefinition> { columns[0], columns[1] }, DbSpace.SYSTEMAPP) 
				{
					IsUnique = true
				}
			};

			return new TableDefinition(
				tableName: "amaitypexdoctype",
				columns: columns,
				indexes: indexes,
				dbspace: DbSpace.SYSTEMAPP,
				dataObjectType: typeof(amaitypexdoctype),
				schemaName: "dranerel");
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn AGENDAITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("agendaitemtypenum", _tableDef);
		
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
		
			public static readonly IntegerColumn DEFAULTCOPYBEHAVIOR = DatabaseColumn.Create<IntegerColumn>("defaultcopybehavior", _tableDef);
		
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		
			public static readonly AllColumns All = DatabaseColumn.Create(AGENDAITEMTYPENUM, ITEMTYPENUM, DEFAULTCOPYBEHAVIOR, FLAGS);
			
		}

		/// <summary>
		/// Strings the setters pass to setFieldIfDifferent; they must stay equal to the names in
		/// initTableDef and Columns.
		/// </summary>
		public static class ColumnNames
		{
			public const string AGENDAITEMTYPENUM = "agendaitemtypenum";
			
			public const string ITEMTYPENUM = "itemtypenum";
			
			public const string DEFAULTCOPYBEHAVIOR = "defaultcopybehavior";
			
			public const string FLAGS = "flags";
			
		}
	}
}
