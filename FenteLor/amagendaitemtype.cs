/*
 * Maps one row of the amagendaitemtype table to an object holding four long fields and one string.
 * A static initializer builds the schema once with initTableDef. GetTableDefinition returns that
 * schema, and the Columns entries are created from it. InitializeColumns binds each backing field
 * by reference to its column, while each property setter sends changes through setFieldIfDifferent
 * with a ColumnNames constant. SetMaxnumKey fills in the primary key only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class amagendaitemtype : DataObject
	{
		/// <summary>
		/// Returns the single shared schema from _tableDef instead of building a new one on each
		/// call.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		private long _agendaitemtypenum;
		public long agendaitemtypenum
		{
			get
			{
				return _agendaitemtypenum;
			}
			set
			{
				// Passes the backing field by reference together with the column name, so the base
				// class carries out the write for this column rather than the property storing it
				// directly.
				setFieldIfDifferent(ref _agendaitemtypenum, value, ColumnNames.AGENDAITEMTYPENUM);
			}
		}

		/// <summary>
		/// Starts from the shared default string constant rather than null, so a new object holds
		/// that value until a name is set or loaded.
		/// </summary>
		private string _agendaitemtypname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string agendaitemtypname
		{
			get
			{
				return _agendaitemtypname;
			}
			set
			{
				setFieldIfDifferent(ref _agendaitemtypname, value, ColumnNames.AGENDAITEMTYPNAME);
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

		private long _templatenum;
		public long templatenum
		{
			get
			{
				return _templatenum;
			}
			set
			{
				setFieldIfDifferent(ref _templatenum, value, ColumnNames.TEMPLATENUM);
			}
		}

		private long _revisionnum;
		public long revisionnum
		{
			get
			{
				return _revisionnum;
			}
			set
			{
				setFieldIfDifferent(ref _revisionnum, value, ColumnNames.REVISIONNUM);
			}
		}

		/// <summary>
		/// Stays null until TableName is first read.
		/// </summary>
		private static string _tableName;
		public new static string TableName
		{
			get 
			{
				// Computed on first use from the class name, which matches the "amagendaitemtype"
				// name passed to TableDefinition in initTableDef; renaming the class would make
				// the two differ.
				if (amagendaitemtype._tableName == null)
				{
					amagendaitemtype._tableName = typeof(amagendaitemtype).Name;
				}
				return amagendaitemtype._tableName;
			}
		}


		/// <summary>
		/// Binds the private backing fields by reference, not the properties, to their Columns
		/// entries, in the same order as the column definitions.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn(ref _agendaitemtypenum, Columns.AGENDAITEMTYPENUM);
				objectMapper.MapColumn(ref _agendaitemtypname, Columns.AGENDAITEMTYPNAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _templatenum, Columns.TEMPLATENUM);
				objectMapper.MapColumn(ref _revisionnum, Columns.REVISIONNUM);
			});
		}

		/// <summary>
		/// Assigns a generated key only while agendaitemtypenum is still 0. A new object holding 0
		/// receives a key for this data source, while one already holding 42 keeps 42.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (agendaitemtypenum == 0)
			{
				agendaitemtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AgendaItemTypeNum);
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
		/// These column objects are created from _tableDef, so touching any of them first runs the
		/// outer class's static initializer and initTableDef. All groups the five columns in
		/// definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn AGENDAITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("agendaitemtypenum", amagendaitemtype._tableDef);
			public static readonly CharColumn AGENDAITEMTYPNAME = DatabaseColumn.Create<CharColumn>("agendaitemtypname", amagendaitemtype._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", amagendaitemtype._tableDef);
			public static readonly IntegerColumn TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("templatenum", amagendaitemtype._tableDef);
			public static readonly IntegerColumn REVISIONNUM = DatabaseColumn.Create<IntegerColumn>("revisionnum", amagendaitemtype._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AGENDAITEMTYPENUM, AGENDAITEMTYPNAME, FLAGS, TEMPLATENUM, REVISIONNUM });
		}

		/// <summary>
		/// These names are passed to setFieldIfDifferent and must match the names used in Columns
		/// and in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string AGENDAITEMTYPENUM = "agendaitemtypenum";
			public const string AGENDAITEMTYPNAME = "agendaitemtypname";
			public const string FLAGS = "flags";
			public const string TEMPLATENUM = "templatenum";
			public const string REVISIONNUM = "revisionnum";
		}

		/// <summary>
		/// Static, so one schema is shared by every instance and is not part of an instance's
		/// serialized data.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public amagendaitemtype() { }

		internal static TableDefinition initTableDef()
		{
			  // The Property strings repeat the private field names and must be kept in step with
			  // them. Only the key column has a nonzero MaxNumKey, and the name column is limited
			  // to 255 characters.
			  ColumnDefinition[] columnsFor_amagendaitemtype = new ColumnDefinition[]
			  {
				  new ColumnDefinition("agendaitemtypenum", DataType.Integer) {Property = "_agendaitemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 377},
				  new ColumnDefinition("agendaitemtypname", DataType.Char, 255) {Property = "_agendaitemtypname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("templatenum", DataType.Integer) {Property = "_templatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("revisionnum", DataType.Integer) {Property = "_revisionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			  };
						// One unique index on columns[0], the agendaitemtypenum key.
						IndexDefinition[] indexesFor_amagendaitemtype = new IndexDefinition[]
  {
				  new IndexDefinition("amagendaitemtype1", new ColumnDefinition[] { columnsFor_amagendaitemtype[0] }, DbSpace.InternalFourK){ IsUnique = true},
			};
			return new TableDefinition("amagendaitemtype", columnsFor_amagendaitemtype, indexesFor_amagendaitemtype, DbSpace.InternalFourK, typeof(amagendaitemtype), "dranerel");
		}
	}
}
