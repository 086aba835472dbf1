/*
 * Maps one row of the doctrackoverride table, keyed by the pair foldernum and itemtypenum, onto a
 * serializable data object with twelve Int64 columns and one DateTime column. initTableDef builds
 * the schema once, during static initialization, and stores it in _tableDef. The nested Columns
 * class builds typed column handles from that same definition, and InitializeColumns binds each
 * handle to its backing field by reference. Property setters go through setFieldIfDifferent with
 * the property's name instead of writing the field directly. Nothing in the class generates key
 * values, so callers supply both key columns.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class doctrackoverride : DataObject
	{
		/// <summary>
		/// Built by initTableDef when the type is first initialized, so it is set before any
		/// instance or Columns handle reads it; GetTableDefinition and every Columns handle use
		/// this one shared object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Filled on the first read of TableName; null means it has not been computed yet.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// First half of the composite primary key; with _itemtypenum it identifies a row, and the
		/// unique index doctrackoverride1 covers the same pair.
		/// </summary>
		private System.Int64 _foldernum;
    public System.Int64 foldernum
    {
      get { return this._foldernum; }
      // Every setter passes its name through nameof, so renaming a property also changes the name
      // handed to setFieldIfDifferent.
      set { setFieldIfDifferent(ref this._foldernum, value, nameof(foldernum)); }
    }
		/// <summary>
		/// Second half of the composite key; two rows with the same foldernum and itemtypenum
		/// collide on both the primary key and the unique index.
		/// </summary>
		private System.Int64 _itemtypenum;
    public System.Int64 itemtypenum
    {
      get { return this._itemtypenum; }
      set { setFieldIfDifferent(ref this._itemtypenum, value, nameof(itemtypenum)); }
    }
		private System.Int64 _numtracked;
    public System.Int64 numtracked
    {
      get { return this._numtracked; }
      set { setFieldIfDifferent(ref this._numtracked, value, nameof(numtracked)); }
    }
		private System.Int64 _optionaltracking;
    public System.Int64 optionaltracking
    {
      get { return this._optionaltracking; }
      set { setFieldIfDifferent(ref this._optionaltracking, value, nameof(optionaltracking)); }
    }
		private System.Int64 _docduedateoverride;
    public System.Int64 docduedateoverride
    {
      get { return this._docduedateoverride; }
      set { setFieldIfDifferent(ref this._docduedateoverride, value, nameof(docduedateoverride)); }
    }
		private System.Int64 _docexpiredateoverride;
    public System.Int64 docexpiredateoverride
    {
      get { return this._docexpiredateoverride; }
      set { setFieldIfDifferent(ref this._docexpiredateoverride, value, nameof(docexpiredateoverride)); }
    }
		private System.Int64 _dueperiod;
    public System.Int64 dueperiod
    {
      get { return this._dueperiod; }
      set { setFieldIfDifferent(ref this._dueperiod, value, nameof(dueperiod)); }
    }
		private System.Int64 _expirationperiod;
    public System.Int64 expirationperiod
    {
      get { return this._expirationperiod; }
      set { setFieldIfDifferent(ref this._expirationperiod, value, nameof(expirationperiod)); }
    }
		private System.Int64 _warningperiod;
    public System.Int64 warningperiod
    {
      get { return this._warningperiod; }
      set { setFieldIfDifferent(ref this._warningperiod, value, nameof(warningperiod)); }
    }
		private System.Int64 _expirationcycle;
    public System.Int64 expirationcycle
    {
      get { return this._expirationcycle; }
      set { setFieldIfDifferent(ref this._expirationcycle, value, nameof(expirationcycle)); }
    }
		/// <summary>
		/// Starts at the shared default date constant from Default, so an object that is never
		/// given an expiry date holds that constant and not default(DateTime).
		/// </summary>
		private System.DateTime _expiredate = Default.ONBASE_DEFAULT_DATETIME;
    public System.DateTime expiredate
    {
      get { return this._expiredate; }
      set { setFieldIfDifferent(ref this._expiredate, value, nameof(expiredate)); }
    }
		private System.Int64 _expirationtype;
    public System.Int64 expirationtype
    {
      get { return this._expirationtype; }
      set { setFieldIfDifferent(ref this._expirationtype, value, nameof(expirationtype)); }
    }
		private System.Int64 _flags;
    public System.Int64 flags
    {
      get { return this._flags; }
      set { setFieldIfDifferent(ref this._flags, value, nameof(flags)); }
    }

    public doctrackoverride() { }

    /// <summary>
    /// Columns are listed in field order, and that order matters because the index below picks
    /// columns by array position: [0] is foldernum and [1] is itemtypenum. No column is marked as
    /// identity or given a MaxNumKey. Each Property string names a private backing field as plain
    /// text that the compiler does not check, so it has to be kept equal to the field name by hand.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] tecolumnDefinition = new ColumnDefinition[]
      {
				 new ColumnDefinition("foldernum", DataType.Long) { Property = "_foldernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("itemtypenum", DataType.Long) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("numtracked", DataType.Long) { Property = "_numtracked", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("optionaltracking", DataType.Long) { Property = "_optionaltracking", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("docduedateoverride", DataType.Long) { Property = "_docduedateoverride", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("docexpiredateoverride", DataType.Long) { Property = "_docexpiredateoverride", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("dueperiod", DataType.Long) { Property = "_dueperiod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("expirationperiod", DataType.Long) { Property = "_expirationperiod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("warningperiod", DataType.Long) { Property = "_warningperiod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("expirationcycle", DataType.Long) { Property = "_expirationcycle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("expiredate", DataType.DateTime) { Property = "_expiredate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("expirationtype", DataType.Long) { Property = "_expirationtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
      // The unique index refers to positions 0 and 1, so inserting a column at the front of the
      // array above would silently move it onto different columns.
      IndexDefinition[] teindexDefinition = new IndexDefinition[]
      {
				 new IndexDefinition("doctrackoverride1", new ColumnDefinition[] { tecolumnDefinition[0], tecolumnDefinition[1] }, DbSpace.dranerel) { IsUnique = true }
			};
			// Stored in DbSpace.dranerel, the same space as its index.
      return new TableDefinition("doctrackoverride", tecolumnDefinition, teindexDefinition, DbSpace.dranerel, typeof(doctrackoverride), "dranerel");
    }

    /// <summary>
    /// Returns the shared static definition, so every instance reports the same schema object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() => doctrackoverride._tableDef;

    /// <summary>
    /// Set lazily from typeof to the class name, "doctrackoverride", which is the same text passed
    /// as the table name in initTableDef. Renaming the class changes this value but not that
    /// string.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (null == doctrackoverride._tableName)
        {
          doctrackoverride._tableName = typeof(doctrackoverride).Name;
        }
        return doctrackoverride._tableName;
      }
    }

    /// <summary>
    /// Each handle is created from its ColumnNames constant together with _tableDef. Static
    /// initializers here run in textual order, so All must stay below the thirteen handles it
    /// lists; moved above them, it would capture null fields.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERNUM, _tableDef);
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
      public static readonly IntegerColumn NUMTRACKED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMTRACKED, _tableDef);
      public static readonly IntegerColumn OPTIONALTRACKING = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OPTIONALTRACKING, _tableDef);
      public static readonly IntegerColumn DOCDUEDATEOVERRIDE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCDUEDATEOVERRIDE, _tableDef);
      public static readonly IntegerColumn DOCEXPIREDATEOVERRIDE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCEXPIREDATEOVERRIDE, _tableDef);
      public static readonly IntegerColumn DUEPERIOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DUEPERIOD, _tableDef);
      public static readonly IntegerColumn EXPIRATIONPERIOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXPIRATIONPERIOD, _tableDef);
      public static readonly IntegerColumn WARNINGPERIOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WARNINGPERIOD, _tableDef);
      public static readonly IntegerColumn EXPIRATIONCYCLE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXPIRATIONCYCLE, _tableDef);
      public static readonly DateTimeColumn EXPIREDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EXPIREDATE, _tableDef);
      public static readonly IntegerColumn EXPIRATIONTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXPIRATIONTYPE, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FOLDERNUM, ITEMTYPENUM, NUMTRACKED, OPTIONALTRACKING, DOCDUEDATEOVERRIDE, DOCEXPIREDATEOVERRIDE, DUEPERIOD, EXPIRATIONPERIOD, WARNINGPERIOD, EXPIRATIONCYCLE, EXPIREDATE, EXPIRATIONTYPE, FLAGS });
    }

    /// <summary>
    /// Each constant equals the text given to its ColumnDefinition in initTableDef; Columns passes
    /// these to DatabaseColumn.Create, so a change here needs the same change there.
    /// </summary>
    public static class ColumnNames
    {
			public const string FOLDERNUM = "foldernum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string NUMTRACKED = "numtracked";
			public const string OPTIONALTRACKING = "optionaltracking";
			public const string DOCDUEDATEOVERRIDE = "docduedateoverride";
			public const string DOCEXPIREDATEOVERRIDE = "docexpiredateoverride";
			public const string DUEPERIOD = "dueperiod";
			public const string EXPIRATIONPERIOD = "expirationperiod";
			public const string WARNINGPERIOD = "warningperiod";
			public const string EXPIRATIONCYCLE = "expirationcycle";
			public const string EXPIREDATE = "expiredate";
			public const string EXPIRATIONTYPE = "expirationtype";
			public const string FLAGS = "flags";
		}

    /// <summary>
    /// Registers a map action instead of mapping at once. The lambda captures this instance and
    /// binds each private field by ref to its Columns handle, making thirteen calls in definition
    /// order.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _numtracked, Columns.NUMTRACKED);
				objectMapper.MapColumn(ref _optionaltracking, Columns.OPTIONALTRACKING);
				objectMapper.MapColumn(ref _docduedateoverride, Columns.DOCDUEDATEOVERRIDE);
				objectMapper.MapColumn(ref _docexpiredateoverride, Columns.DOCEXPIREDATEOVERRIDE);
				objectMapper.MapColumn(ref _dueperiod, Columns.DUEPERIOD);
				objectMapper.MapColumn(ref _expirationperiod, Columns.EXPIRATIONPERIOD);
				objectMapper.MapColumn(ref _warningperiod, Columns.WARNINGPERIOD);
				objectMapper.MapColumn(ref _expirationcycle, Columns.EXPIRATIONCYCLE);
				objectMapper.MapColumn(ref _expiredate, Columns.EXPIREDATE);
				objectMapper.MapColumn(ref _expirationtype, Columns.EXPIRATIONTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Left empty and ignores dataSourceName; no column here is marked for identity or
		/// MaxNumKey numbering.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{ }

		/// <summary>
		/// Reports false, which matches the empty SetMaxnumKey above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;
	}
}
