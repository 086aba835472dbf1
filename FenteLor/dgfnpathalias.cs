/*
 * Maps one row of the dgfnpathalias table to an object. Each column has a backing field, a typed
 * column object in Columns, a string constant in ColumnNames and a property whose setter passes
 * the field by reference to setFieldIfDifferent. The one static TableDefinition built by
 * initTableDef is read by Columns, by GetTableDefinition and by the map action that
 * InitializeColumns registers. A row is identified by diskgroupnum, logicalplatternum and filepath
 * together, and this class generates no key value.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// The FileNet alias path of a platter file: the FileNet listener records deletes only for files that have one.
	/// </summary>
	[System.Serializable()]
	public sealed class dgfnpathalias : DataObject
	{
		/// <summary>
		/// The two numeric key fields start at 0, the default for long, until a setter or the
		/// mapper writes them.
		/// </summary>
		private long _diskgroupnum;
		private long _logicalplatternum;
		/// <summary>
		/// Both strings start at the shared default string rather than null, and initTableDef
		/// declares both columns as Char of length 255.
		/// </summary>
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _aliaspath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _physicalplatternum;
		private long _offset;
		/// <summary>
		/// Stays null until TableName first fills it.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Built once by initTableDef during static initialization. Columns reads this field, so
		/// touching any column object first runs this initializer.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly CharColumn ALIASPATH = DatabaseColumn.Create<CharColumn>("aliaspath", _tableDef);
			public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
			public static readonly IntegerColumn OFFSET = DatabaseColumn.Create<IntegerColumn>("offset", _tableDef);
			/// <summary>
			/// Static fields initialize in textual order, so All must stay below the six columns it
			/// lists or it would capture nulls. Its column order matches initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DISKGROUPNUM, LOGICALPLATTERNUM, FILEPATH, ALIASPATH, PHYSICALPLATTERNUM, OFFSET });
		}

		/// <summary>
		/// Plain constants for the same column names. Nothing ties them to Columns or initTableDef,
		/// so the strings must be kept equal by hand.
		/// </summary>
		public static class ColumnNames
		{
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string FILEPATH = "filepath";
			public const string ALIASPATH = "aliaspath";
			public const string PHYSICALPLATTERNUM = "physicalplatternum";
			public const string OFFSET = "offset";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long diskgroupnum {
		get { return _diskgroupnum; }
		set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
	}
	public long logicalplatternum {
		get { return _logicalplatternum; }
		set { setFieldIfDifferent<long>(ref _logicalplatternum, value, "logicalplatternum"); }
	}
	public string filepath {
		get { return _filepath; }
		set { setFieldIfDifferent<string>(ref _filepath, value, "filepath"); }
	}
	public string aliaspath {
		get { return _aliaspath; }
		set { setFieldIfDifferent<string>(ref _aliaspath, value, "aliaspath"); }
	}

	public long physicalplatternum {
		get { return _physicalplatternum; }
		set { setFieldIfDifferent<long>(ref _physicalplatternum, value, "physicalplatternum"); }
	}

	public long offset {
		get { return _offset; }
		set { setFieldIfDifferent<long>(ref _offset, value, "offset"); }
	}

	/// <summary>
	/// Lazily caches the class name, which equals the table name passed in initTableDef. Renaming
	/// the class would change this value but not the table definition.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(dgfnpathalias).Name; } return _tableName; }
	}

	/// <summary>
	/// Registers one MapColumn call per column, each pairing a backing field passed by reference
	/// with its column object. The six fields and six columns must stay paired one to one.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
			objectMapper.MapColumn(ref _aliaspath, Columns.ALIASPATH);
			objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
			objectMapper.MapColumn(ref _offset, Columns.OFFSET);
		});
	}

	/// <summary>
	/// Empty: the key columns are given by the caller.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	internal static TableDefinition initTableDef() {
		// The declared size must equal the number of initializers or the code does not compile.
		// The first three entries are primary, forming the composite key; no entry is an identity
		// column and each has MaxNumKey 0.
		var columns = new ColumnDefinition[6] {
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("aliaspath",DataType.Char,255) {Property = "_aliaspath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("physicalplatternum",DataType.Integer) {Property = "_physicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("offset",DataType.Integer) {Property = "_offset", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No indexes are declared, and the table name string here is kept apart from TableName.
		return new TableDefinition("dgfnpathalias", columns, new IndexDefinition[0], DbSpace.None, typeof(dgfnpathalias), "dranerel");
	}

	public dgfnpathalias() {
	}
  }
}
