/*
 * Maps one row of the amagendaouttemp table to an object with three long fields and one string. It
 * uses the same key column name, the same MaxNumKey value and the same LegacyKeys member as
 * amagendaoutline, but has an amnumbertypenum field instead of ammeetingnum and amoutlinetype. A
 * static initializer builds the schema once; GetTableDefinition returns it and the Columns entries
 * are created from it. InitializeColumns binds the backing fields to those columns, and setters
 * route changes through setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class amagendaouttemp : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the shared static schema.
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
				// Passes the backing field and the column name to the base class so it can carry
				// out the write.
				setFieldIfDifferent(ref _agendaoutlinenum, value, ColumnNames.AGENDAOUTLINENUM);
			}
		}

		/// <summary>
		/// Starts from the shared default string constant rather than null.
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

		private long _amnumbertypenum;
		public long amnumbertypenum
		{
			get
			{
				return _amnumbertypenum;
			}
			set
			{
				setFieldIfDifferent(ref _amnumbertypenum, value, ColumnNames.AMNUMBERTYPENUM);
			}
		}

		private static string _tableName;
		public new static string TableName
		{
			get 
			{
				// Computed on first read from the class name, which matches the "amagendaouttemp"
				// name given to TableDefinition.
				if (amagendaouttemp._tableName == null)
				{
					amagendaouttemp._tableName = typeof(amagendaouttemp).Name;
				}
				return amagendaouttemp._tableName;
			}
		}


		/// <summary>
		/// Binds the four backing fields by reference, in definition order.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn(ref _agendaoutlinenum, Columns.AGENDAOUTLINENUM);
				objectMapper.MapColumn(ref _agendaoutlinename, Columns.AGENDAOUTLINENAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _amnumbertypenum, Columns.AMNUMBERTYPENUM);
			});
		}

		/// <summary>
		/// Generates a key only while agendaoutlinenum is 0, passing LegacyKeys.AgendaOutlineNum,
		/// the same member amagendaoutline uses. An existing nonzero key is left unchanged.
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
		/// Created from _tableDef, so the first use runs the outer static initializer; All holds
		/// the four columns in order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn AGENDAOUTLINENUM = DatabaseColumn.Create<IntegerColumn>("agendaoutlinenum", amagendaouttemp._tableDef);
			public static readonly CharColumn AGENDAOUTLINENAME = DatabaseColumn.Create<CharColumn>("agendaoutlinename", amagendaouttemp._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", amagendaouttemp._tableDef);
			public static readonly IntegerColumn AMNUMBERTYPENUM = DatabaseColumn.Create<IntegerColumn>("amnumbertypenum", amagendaouttemp._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AGENDAOUTLINENUM, AGENDAOUTLINENAME, FLAGS, AMNUMBERTYPENUM });
		}

		/// <summary>
		/// These must match the names in Columns and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string AGENDAOUTLINENUM = "agendaoutlinenum";
			public const string AGENDAOUTLINENAME = "agendaoutlinename";
			public const string FLAGS = "flags";
			public const string AMNUMBERTYPENUM = "amnumbertypenum";
		}

		/// <summary>
		/// Shared by every instance and built once, when the class is first used.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public amagendaouttemp() { }

		internal static TableDefinition initTableDef()
		{
			  // The Property strings repeat the field names. The name column is limited to 100
			  // characters, and only the key column carries MaxNumKey 370.
			  ColumnDefinition[] columnsFor_amagendaouttemp = new ColumnDefinition[]
			  {
				  new ColumnDefinition("agendaoutlinenum", DataType.Integer) {Property = "_agendaoutlinenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 370},
				  new ColumnDefinition("agendaoutlinename", DataType.Char, 100) {Property = "_agendaoutlinename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("amnumbertypenum", DataType.Integer) {Property = "_amnumbertypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			  };
						// One unique index on columns[0], the agendaoutlinenum key.
						IndexDefinition[] indexesFor_amagendaouttemp = new IndexDefinition[]
  {
				  new IndexDefinition("amagendaouttemp1", new ColumnDefinition[] { columnsFor_amagendaouttemp[0] }, DbSpace.InternalFourK){ IsUnique = true},
			};
			// The table and its index are placed in DbSpace.InternalFourK.
			return new TableDefinition("amagendaouttemp", columnsFor_amagendaouttemp, indexesFor_amagendaouttemp, DbSpace.InternalFourK, typeof(amagendaouttemp), "dranerel");
		}
	}
}
