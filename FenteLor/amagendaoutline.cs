/*
 * Maps one row of the amagendaoutline table to an object with four long fields and one string;
 * ammeetingnum has its own index. A static initializer runs initTableDef once. GetTableDefinition
 * returns the result, and the Columns entries are created from it. InitializeColumns binds each
 * backing field by reference to its column, and setters pass every change through
 * setFieldIfDifferent with a ColumnNames constant. SetMaxnumKey generates agendaoutlinenum only
 * when it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class amagendaoutline : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the one static schema rather than creating a new one.
			return _tableDef;
		}
		
		private long _agendaoutlinenum;
		public long agendaoutlinenum
		{
			get
			{
				return _agendaoutlinenum;
			}
			set
			{
				// Hands the backing field and the column name to the base class, which performs
				// the write.
				setFieldIfDifferent(ref _agendaoutlinenum, value, ColumnNames.AGENDAOUTLINENUM);
			}
		}

		/// <summary>
		/// Starts from the shared default string constant instead of null.
		/// </summary>
		private string _agendaoutlinename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string agendaoutlinename
		{
			get
			{
				return _agendaoutlinename;
			}
			set
			{
				setFieldIfDifferent(ref _agendaoutlinename, value, ColumnNames.AGENDAOUTLINENAME);
			}
		}

		private long _flags;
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

		/// <summary>
		/// This column is covered by the amagendaoutline2 index built in initTableDef.
		/// </summary>
		private long _ammeetingnum;
		public long ammeetingnum
		{
			get
			{
				return _ammeetingnum;
			}
			set
			{
				setFieldIfDifferent(ref _ammeetingnum, value, ColumnNames.AMMEETINGNUM);
			}
		}

		private long _amoutlinetype;
		public long amoutlinetype
		{
			get
			{
				return _amoutlinetype;
			}
			set
			{
				setFieldIfDifferent(ref _amoutlinetype, value, ColumnNames.AMOUTLINETYPE);
			}
		}

		private static string _tableName;
		public new static string TableName
		{
			get 
			{
				// Filled on first read from the class name, which equals the table name string
				// used in initTableDef; the two must stay identical.
				if (amagendaoutline._tableName == null)
				{
					amagendaoutline._tableName = typeof(amagendaoutline).Name;
				}
				return amagendaoutline._tableName;
			}
		}


		/// <summary>
		/// Binds backing fields by reference to their column objects, in the same order as the
		/// definitions.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn(ref _agendaoutlinenum, Columns.AGENDAOUTLINENUM);
				objectMapper.MapColumn(ref _agendaoutlinename, Columns.AGENDAOUTLINENAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _ammeetingnum, Columns.AMMEETINGNUM);
				objectMapper.MapColumn(ref _amoutlinetype, Columns.AMOUTLINETYPE);
			});
		}

		/// <summary>
		/// Fills the key only when it is 0, using the AgendaOutlineNum legacy key for the given
		/// data source. An object loaded with key 12 keeps 12, while a new one with 0 gets a
		/// generated value.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (agendaoutlinenum == 0)
			{
				agendaoutlinenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AgendaOutlineNum);
			}
		}

		public override bool UseNonStandardKeyGeneration 
		{ 
			get 
			{
				return false;
			} 
		}

		/// <summary>
		/// Created from _tableDef, so the first access runs the outer static initializer; All lists
		/// the five columns in definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn AGENDAOUTLINENUM = DatabaseColumn.Create<IntegerColumn>("agendaoutlinenum", amagendaoutline._tableDef);
			public static readonly CharColumn AGENDAOUTLINENAME = DatabaseColumn.Create<CharColumn>("agendaoutlinename", amagendaoutline._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", amagendaoutline._tableDef);
			public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", amagendaoutline._tableDef);
			public static readonly IntegerColumn AMOUTLINETYPE = DatabaseColumn.Create<IntegerColumn>("amoutlinetype", amagendaoutline._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AGENDAOUTLINENUM, AGENDAOUTLINENAME, FLAGS, AMMEETINGNUM, AMOUTLINETYPE });
		}

		/// <summary>
		/// These constants must equal the names in Columns and initTableDef, because setters report
		/// changes under them.
		/// </summary>
		public static class ColumnNames
		{
			public const string AGENDAOUTLINENUM = "agendaoutlinenum";
			public const string AGENDAOUTLINENAME = "agendaoutlinename";
			public const string FLAGS = "flags";
			public const string AMMEETINGNUM = "ammeetingnum";
			public const string AMOUTLINETYPE = "amoutlinetype";
		}

		/// <summary>
		/// Built once when the class is first used and shared by every instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public amagendaoutline() { }

		internal static TableDefinition initTableDef()
		{
			  // The Property strings must match the private field names. Only the key column has a
			  // nonzero MaxNumKey, 370, the same value used by amagendaouttemp. The name column
			  // allows up to 100 characters.
			  ColumnDefinition[] columnsFor_amagendaoutline = new ColumnDefinition[]
			  {
				  new ColumnDefinition("agendaoutlinenum", DataType.Integer) {Property = "_agendaoutlinenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 370},
				  new ColumnDefinition("agendaoutlinename", DataType.Char, 100) {Property = "_agendaoutlinename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("ammeetingnum", DataType.Integer) {Property = "_ammeetingnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("amoutlinetype", DataType.Integer) {Property = "_amoutlinetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			  };
						// amagendaoutline1 is the unique index on columns[0], the key.
						// amagendaoutline2 uses columns[3], which is ammeetingnum (index 0 key, 1
						// name, 2 flags, 3 ammeetingnum), so reordering the column array would
						// silently move this index to another column.
						IndexDefinition[] indexesFor_amagendaoutline = new IndexDefinition[]
  {
				  new IndexDefinition("amagendaoutline1", new ColumnDefinition[] { columnsFor_amagendaoutline[0] }, DbSpace.Main){ IsUnique = true},
				  new IndexDefinition("amagendaoutline2", new ColumnDefinition[] { columnsFor_amagendaoutline[3] }, DbSpace.Main),
			};
			// The table and both indexes are placed in DbSpace.Main.
			return new TableDefinition("amagendaoutline", columnsFor_amagendaoutline, indexesFor_amagendaoutline, DbSpace.Main, typeof(amagendaoutline), "dranerel");
		}
	}
}
