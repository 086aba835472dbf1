/*
 * Maps one row of the doctrackstatus table, keyed by foldernum, itemtypenum and itemnum, onto a
 * serializable data object with seven Int64 columns and three DateTime columns. Its structure
 * matches doctrackoverride: a static TableDefinition from initTableDef, typed handles in Columns
 * built from that definition, and a map action in InitializeColumns that binds each field by ref.
 * It differs by having a three-part key and two secondary indexes, and by placing its table in
 * DbSpace.indx1 while the last constructor argument remains "dranerel". Callers supply all key
 * values.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class doctrackstatus : DataObject
	{
		/// <summary>
		/// Created during static initialization, before Columns or GetTableDefinition can read it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		private System.Int64 _foldernum;
    public System.Int64 foldernum
    {
      get { return this._foldernum; }
      set { setFieldIfDifferent(ref this._foldernum, value, nameof(foldernum)); }
    }
		private System.Int64 _itemtypenum;
    public System.Int64 itemtypenum
    {
      get { return this._itemtypenum; }
      set { setFieldIfDifferent(ref this._itemtypenum, value, nameof(itemtypenum)); }
    }
		/// <summary>
		/// Third key column; unlike doctrackoverride, several rows may share foldernum and
		/// itemtypenum and differ only in itemnum.
		/// </summary>
		private System.Int64 _itemnum;
    public System.Int64 itemnum
    {
      get { return this._itemnum; }
      set { setFieldIfDifferent(ref this._itemnum, value, nameof(itemnum)); }
    }
		private System.Int64 _institution;
    public System.Int64 institution
    {
      get { return this._institution; }
      set { setFieldIfDifferent(ref this._institution, value, nameof(institution)); }
    }
		private System.Int64 _parentfoldertypenum;
    public System.Int64 parentfoldertypenum
    {
      get { return this._parentfoldertypenum; }
      set { setFieldIfDifferent(ref this._parentfoldertypenum, value, nameof(parentfoldertypenum)); }
    }
		private System.Int64 _documentstatus;
    public System.Int64 documentstatus
    {
      get { return this._documentstatus; }
      set { setFieldIfDifferent(ref this._documentstatus, value, nameof(documentstatus)); }
    }
		/// <summary>
		/// All three date fields start at the shared default date from Default, so a status that is
		/// never given dates holds that constant and not default(DateTime).
		/// </summary>
		private System.DateTime _docduedate = Default.ONBASE_DEFAULT_DATETIME;
    public System.DateTime docduedate
    {
      get { return this._docduedate; }
      set { setFieldIfDifferent(ref this._docduedate, value, nameof(docduedate)); }
    }
		private System.DateTime _docwarningdate = Default.ONBASE_DEFAULT_DATETIME;
    public System.DateTime docwarningdate
    {
      get { return this._docwarningdate; }
      set { setFieldIfDifferent(ref this._docwarningdate, value, nameof(docwarningdate)); }
    }
		private System.DateTime _docexpiredate = Default.ONBASE_DEFAULT_DATETIME;
    public System.DateTime docexpiredate
    {
      get { return this._docexpiredate; }
      set { setFieldIfDifferent(ref this._docexpiredate, value, nameof(docexpiredate)); }
    }
		private System.Int64 _flags;
    public System.Int64 flags
    {
      get { return this._flags; }
      set { setFieldIfDifferent(ref this._flags, value, nameof(flags)); }
    }

    public doctrackstatus() { }

    /// <summary>
    /// Column order matters because the indexes pick columns by array position; positions 0 to 2
    /// form the key.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] tecolumnDefinition = new ColumnDefinition[]
      {
				 new ColumnDefinition("foldernum", DataType.Long) { Property = "_foldernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("itemtypenum", DataType.Long) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("itemnum", DataType.Long) { Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("institution", DataType.Long) { Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("parentfoldertypenum", DataType.Long) { Property = "_parentfoldertypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("documentstatus", DataType.Long) { Property = "_documentstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("docduedate", DataType.DateTime) { Property = "_docduedate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("docwarningdate", DataType.DateTime) { Property = "_docwarningdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("docexpiredate", DataType.DateTime) { Property = "_docexpiredate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				 new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
      // doctrackstatus1 covers the first two key columns. doctrackstatus2 pairs foldernum with
      // position 5; counting foldernum 0, itemtypenum 1, itemnum 2, institution 3 and
      // parentfoldertypenum 4, that position is documentstatus. Adding a column before position 5
      // would move this index onto a different column. Neither index sets IsUnique, unlike
      // doctrackoverride1.
      IndexDefinition[] teindexDefinition = new IndexDefinition[]
      {
				 new IndexDefinition("doctrackstatus1", new ColumnDefinition[] { tecolumnDefinition[0], tecolumnDefinition[1] }, DbSpace.indx1),

				 new IndexDefinition("doctrackstatus2", new ColumnDefinition[] { tecolumnDefinition[0], tecolumnDefinition[5] }, DbSpace.indx1)
			};
      // The table and both indexes use DbSpace.indx1, while the final argument is the text
      // "dranerel", the same as in doctrackoverride.
      return new TableDefinition("doctrackstatus", tecolumnDefinition, teindexDefinition, DbSpace.indx1, typeof(doctrackstatus), "dranerel");
    }

    /// <summary>
    /// Returns the single static definition shared by all instances.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() => doctrackstatus._tableDef;

    /// <summary>
    /// Uses the same lazy caching as doctrackoverride.TableName and yields "doctrackstatus".
    /// </summary>
    public static string TableName
    {
      get
      {
        if (null == doctrackstatus._tableName)
        {
          doctrackstatus._tableName = typeof(doctrackstatus).Name;
        }
        return doctrackstatus._tableName;
      }
    }

    /// <summary>
    /// Initializers run in textual order once _tableDef exists; All must stay below the ten handles
    /// it lists, or it would capture null fields.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERNUM, _tableDef);
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);
      public static readonly IntegerColumn PARENTFOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARENTFOLDERTYPENUM, _tableDef);
      public static readonly IntegerColumn DOCUMENTSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCUMENTSTATUS, _tableDef);
      public static readonly DateTimeColumn DOCDUEDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DOCDUEDATE, _tableDef);
      public static readonly DateTimeColumn DOCWARNINGDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DOCWARNINGDATE, _tableDef);
      public static readonly DateTimeColumn DOCEXPIREDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DOCEXPIREDATE, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FOLDERNUM, ITEMTYPENUM, ITEMNUM, INSTITUTION, PARENTFOLDERTYPENUM, DOCUMENTSTATUS, DOCDUEDATE, DOCWARNINGDATE, DOCEXPIREDATE, FLAGS });
    }

    /// <summary>
    /// Each constant must match the column name used in initTableDef, because Columns pairs these
    /// names with _tableDef.
    /// </summary>
    public static class ColumnNames
    {
			public const string FOLDERNUM = "foldernum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string ITEMNUM = "itemnum";
			public const string INSTITUTION = "institution";
			public const string PARENTFOLDERTYPENUM = "parentfoldertypenum";
			public const string DOCUMENTSTATUS = "documentstatus";
			public const string DOCDUEDATE = "docduedate";
			public const string DOCWARNINGDATE = "docwarningdate";
			public const string DOCEXPIREDATE = "docexpiredate";
			public const string FLAGS = "flags";
		}

    /// <summary>
    /// Binds the ten fields by ref in definition order. Adding a column needs a field, a
    /// ColumnDefinition, a ColumnNames constant, a Columns handle, an entry in All and a MapColumn
    /// call here.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
				objectMapper.MapColumn(ref _parentfoldertypenum, Columns.PARENTFOLDERTYPENUM);
				objectMapper.MapColumn(ref _documentstatus, Columns.DOCUMENTSTATUS);
				objectMapper.MapColumn(ref _docduedate, Columns.DOCDUEDATE);
				objectMapper.MapColumn(ref _docwarningdate, Columns.DOCWARNINGDATE);
				objectMapper.MapColumn(ref _docexpiredate, Columns.DOCEXPIREDATE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Does nothing; no column here is marked as identity or given a MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{ }

		/// <summary>
		/// Reports false, which matches the empty SetMaxnumKey above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;
	}
}
