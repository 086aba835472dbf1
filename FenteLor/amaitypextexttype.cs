/*
 * Maps rows of the amaitypextexttype table: six 64-bit values that tie a text type number and an
 * agenda item type number to a key type, a sequence number and flags, with aitypextxttypenum as
 * the primary key. initTableDef builds the one shared TableDefinition that GetTableDefinition and
 * the Columns descriptors use. SetMaxnumKey fills aitypextxttypenum from KeyGenerator while it is
 * still zero, going through the property setter like any other change. InitializeColumns binds all
 * six fields by reference for the mapper.
 */
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
	/// <summary>
// Table Description : AM Agenda Item Type to Text Type Relationship
// 
// Column : texttypenum bigint FOREIGN KEY
// Column : agendaitemtypenum bigint FOREIGN KEY
// Column : keytypenum bigint FOREIGN KEY
// Column : seqnum bigint FOREIGN KEY
// Column : flags bigint FOREIGN KEY
// Column : aitypextxttypenum bigint
// 	</summary>
	[System.SerializableAttribute()]
	public sealed class amaitypextexttype : Meldanix.Data.DataObject
	{

		/// <summary>
		/// Created once when the type initialises; shared by GetTableDefinition and every Columns
		/// descriptor.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		private long _texttypenum;
		
		private long _agendaitemtypenum;
		
		private long _keytypenum;
		
		private long _seqnum;
		
		private long _flags;
		
		/// <summary>
		/// Primary key; zero means no key yet, and SetMaxnumKey replaces it with a generated one.
		/// </summary>
		private long _aitypextxttypenum;
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long texttypenum
		{
			get
			{
				return _texttypenum;
			}
			set
			{
				setFieldIfDifferent(ref _texttypenum, value, ColumnNames.TEXTTYPENUM);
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
		
		public long keytypenum
		{
			get
			{
				return _keytypenum;
			}
			set
			{
				setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM);
			}
		}
		
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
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
		
		public long aitypextxttypenum
		{
			get
			{
				return _aitypextxttypenum;
			}
			set
			{
				// SetMaxnumKey uses this setter, so a generated key goes through
				// setFieldIfDifferent like any other assignment.
				setFieldIfDifferent(ref _aitypextxttypenum, value, ColumnNames.AITYPEXTXTTYPENUM);
			}
		}
		
		private static string _tableName;
		
		public static string TableName
		{
            get
            {
                // Cached after the first read; the class name "amaitypextexttype" equals tableName
                // in initTableDef.
                return _tableName ?? (_tableName = typeof(amaitypextexttype).Name);
            }
		}
		
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _texttypenum, Columns.TEXTTYPENUM);
				objectMapper.MapColumn(ref _agendaitemtypenum, Columns.AGENDAITEMTYPENUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _aitypextxttypenum, Columns.AITYPEXTXTTYPENUM);
#region SchemaEditor

#endregion
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
#region SchemaEditor - do not modify 
    // Zero counts as unassigned. A new object keeps its default 0 and gets a generated key, while
    // a loaded or caller-set nonzero key is left as it is, so a second call does not replace the
    // key.
    if (this.aitypextxttypenum == 0) {
        // Asks KeyGenerator for a key under the AITypexTxtTypeNum entry of LegacyKeys for the
        // named data source; assigning through the property rather than the field routes the
        // change through setFieldIfDifferent.
        this.aitypextxttypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AITypexTxtTypeNum);
    }

#endregion
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		internal static TableDefinition initTableDef()
		{
			// The last entry, aitypextxttypenum, is the only one with IsPrimary true and a nonzero
			// MaxNumKey, which makes it the column SetMaxnumKey fills; the other five are plain
			// values.
			var columns = new List<Meldanix.Data.ColumnDefinition>
			{
				new ColumnDefinition("texttypenum", DataType.INT64)
				{
					Property = "_texttypenum",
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
				new ColumnDefinition("keytypenum", DataType.INT64)
				{
					Property = "_keytypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("seqnum", DataType.INT64)
				{
					Property = "_seqnum",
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
				},
				new ColumnDefinition("aitypextxttypenum", DataType.INT64)
				{
					Property = "_aitypextxttypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 686,
				}
			};

			// Indexes pick columns by list position: columns[1] is agendaitemtypenum, columns[0]
			// is texttypenum and columns[5] is aitypextxttypenum. Inserting or reordering columns
			// in the list above would silently retarget them.
			var indexes = new List<Meldanix.Data.IndexDefinition>
			{
				new IndexDefinition("amaitypextexttype1", new List<Meldanix.Data.ColumnDefinition> { columns[1] }, DbSpace.SYSTEMAPP),
				new IndexDefinition("amaitypextexttype2", new List<Meldanix.Data.ColumnDefinition> { columns[0] }, DbSpace.SYSTEMAPP),
				new IndexDefinition("amaitypextexttype3", new List<Meldanix.Data.ColumnDefinition> { columns[5] }, DbSpace.SYSTEMAPP) 
				{
					// Only the key index is unique, so several rows may share an agenda item type
					// or a text type.
					IsUnique = true
				}
			};

			return new TableDefinition(
				tableName: "amaitypextexttype",
				columns: columns,
				indexes: indexes,
				dbspace: DbSpace.SYSTEMAPP,
				dataObjectType: typeof(amaitypextexttype),
				schemaName: "dranerel");
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn TEXTTYPENUM = DatabaseColumn.Create<IntegerColumn>("texttypenum", _tableDef);
		
			public static readonly IntegerColumn AGENDAITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("agendaitemtypenum", _tableDef);
		
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
		
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
		
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		
			public static readonly IntegerColumn AITYPEXTXTTYPENUM = DatabaseColumn.Create<IntegerColumn>("aitypextxttypenum", _tableDef);
		
			public static readonly AllColumns All = DatabaseColumn.Create(TEXTTYPENUM, AGENDAITEMTYPENUM, KEYTYPENUM, SEQNUM, FLAGS, AITYPEXTXTTYPENUM);
			
		}

		/// <summary>
		/// The setters pass these names to setFieldIfDifferent; they must match the column names in
		/// initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string TEXTTYPENUM = "texttypenum";
			
			public const string AGENDAITEMTYPENUM = "agendaitemtypenum";
			
			public const string KEYTYPENUM = "keytypenum";
			
			public const string SEQNUM = "seqnum";
			
			public const string FLAGS = "flags";
			
			public const string AITYPEXTXTTYPENUM = "aitypextxttypenum";
			
		}
	}
}
