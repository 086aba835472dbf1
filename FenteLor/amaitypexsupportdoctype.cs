/*
 * Maps rows of the amaitypexsupportdoctype table: three 64-bit values linking a support document
 * type number to an agenda item type number, with a flags value. One static TableDefinition from
 * initTableDef backs GetTableDefinition and the Columns descriptors. Setters send changes through
 * the base class, and InitializeColumns binds each field by reference to its column in declaration
 * order. No column is primary and SetMaxnumKey adds nothing, so every value comes from the caller
 * or the mapper.
 */
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
	/// <summary>
// Table Description : AM Agenda Item Type to Support Document Type
// 
// Column : amsuppdoctypenum bigint FOREIGN KEY
// Column : agendaitemtypenum bigint FOREIGN KEY
// Column : flags bigint FOREIGN KEY
// 	</summary>
	[System.SerializableAttribute()]
	public sealed class amaitypexsupportdoctype : Meldanix.Data.DataObject
	{

		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		private long _amsuppdoctypenum;
		
		private long _agendaitemtypenum;
		
		private long _flags;
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long amsuppdoctypenum
		{
			get
			{
				return _amsuppdoctypenum;
			}
			set
			{
				setFieldIfDifferent(ref _amsuppdoctypenum, value, ColumnNames.AMSUPPDOCTYPENUM);
			}
		}
		
		public long agendaitemtypenum
		{
			get
			{
				return _agendaitemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _agendaitemtypenum, value, ColumnNames.AGENDAITEMTYPENUM);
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
                // Cached on first read; yields "amaitypexsupportdoctype", which matches tableName
                // in initTableDef.
                return _tableName ?? (_tableName = typeof(amaitypexsupportdoctype).Name);
            }
		}
		
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _amsuppdoctypenum, Columns.AMSUPPDOCTYPENUM);
				objectMapper.MapColumn(ref _agendaitemtypenum, Columns.AGENDAITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
#region SchemaEditor

#endregion
			});
		}
		
		/// <summary>
		/// Does nothing: no column has IsPrimary set or a nonzero MaxNumKey, so there is no key for
		/// it to fill.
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
				new ColumnDefinition("amsuppdoctypenum", DataType.INT64)
				{
					Property = "_amsuppdoctypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("agendaitemtypenum", DataType.INT64)
				{
					Property = "_agendaitemtypenum",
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

			// Both indexes are non-unique and cover one column each: columns[0] is
			// amsuppdoctypenum and columns[1] is agendaitemtypenum. Nothing in this definition
			// stops the same pair from being stored twice, and reordering the column list would
			// shift what each index covers.
			var indexes = new List<Meldanix.Data.IndexDefinition>
			{
				new IndexDefinition("amaitypexsupportdoctype1", new List<Meldanix.Data.ColumnDefinition> { columns[0] }, DbSpace.SYSTEMAPP),
				new IndexDefinition("amaitypexsupportdoctype2", new List<Meldanix.Data.ColumnDefinition> { columns[1] }, DbSpace.SYSTEMAPP)
			};

			return new TableDefinition(
				tableName: "amaitypexsupportdoctype",
				columns: columns,
				indexes: indexes,
				dbspace: DbSpace.SYSTEMAPP,
				dataObjectType: typeof(amaitypexsupportdoctype),
				schemaName: "dranerel");
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn AMSUPPDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("amsuppdoctypenum", _tableDef);
		
			public static readonly IntegerColumn AGENDAITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("agendaitemtypenum", _tableDef);
		
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		
			/// <summary>
			/// Groups the three descriptors in the same order as the column list.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(AMSUPPDOCTYPENUM, AGENDAITEMTYPENUM, FLAGS);
			
		}

		/// <summary>
		/// These must match the names in initTableDef, since the setters pass these strings to
		/// setFieldIfDifferent.
		/// </summary>
		public static class ColumnNames
		{
			public const string AMSUPPDOCTYPENUM = "amsuppdoctypenum";
			
			public const string AGENDAITEMTYPENUM = "agendaitemtypenum";
			
			public const string FLAGS = "flags";
			
		}
	}
}
