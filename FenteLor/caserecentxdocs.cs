/*
 * Maps rows of the caserecentxdocs table, made of three integer columns and one date-time column,
 * onto a DataObject subclass. initTableDef builds the static TableDefinition once.
 * GetTableDefinition returns it, and the Columns handles are created against it. InitializeColumns
 * binds each private field to its Columns handle, and each property setter passes its ColumnNames
 * constant to setFieldIfDifferent. No column is primary and SetMaxnumKey does nothing, so every
 * value comes from the caller.
 */
using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
   [Serializable]
   public sealed class caserecentxdocs : DataObject
   {
	  private long _caseinstancenum;
	  private long _usernum;
	  private long _itemnum;
	  /// <summary>
	  /// TableName fills this lazily with the class name, which is the same text initTableDef
	  /// passes as the table name.
	  /// </summary>
	  private static string _tableName;
	  
	  protected internal override TableDefinition GetTableDefinition()
	  {
		return _tableDef;
	  }
	  
	  public long caseinstancenum
	  {
	    get { return _caseinstancenum; }
	    set { setFieldIfDifferent(ref _caseinstancenum, value, ColumnNames.CASEINSTANCENUM); }
	  }

	  public long usernum
	  {
	    get { return _usernum; }
	    set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
	  }

	  public long itemnum
	  {
	    get { return _itemnum; }
	    set { setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
	  }

	  public DateTime dateviewed
	  {
		get { return _dateviewed; }
		set { setFieldIfDifferent(ref _dateviewed, value, ColumnNames.DATEVIEWED); }
	  }

	  public static string TableName
	  {
	    get
	    {
		  if (_tableName == null)
		  {
		    _tableName = typeof(caserecentxdocs).Name;
		  } 
		  return _tableName;
	    }
	  }

	  protected override void InitializeColumns(DatabaseColumnBuilder builder)
	  {
		 builder.SetMapAction(objectMapper =>
		 {
			objectMapper.MapColumn(ref _caseinstancenum, Columns.CASEINSTANCENUM);
			objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _dateviewed, Columns.DATEVIEWED);
		 });
	  }

	  public override void SetMaxnumKey(string dataSourceName)
	  {
		
	  }

	  public override bool UseNonStandardKeyGeneration => false;

	  internal static TableDefinition initTableDef()
	  {
	    // The index below picks columns by array position, so reordering or inserting entries
	    // changes which columns it covers.
	    ColumnDefinition[] tableColumns = new ColumnDefinition[4] 
	    {
		  new ColumnDefinition("caseinstancenum", DataType.Integer)
		  {
		    // Property holds the backing field's name as text, so renaming a field does not update
		    // it here.
		    Property = "_caseinstancenum",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("usernum", DataType.Integer)
		  {
		    Property = "_usernum",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("itemnum", DataType.Integer)
		  {
		    Property = "_itemnum",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("dateviewed", DataType.DateTime)
								{
									Property = "_dateviewed",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
								}
		};

	     // The index is not unique, so the same caseinstancenum and usernum pair may occur in many
	     // rows.
	     IndexDefinition[] tableIndices = new IndexDefinition[1] 
	     {
		   new IndexDefinition("caserecentxdocs1", new [] { tableColumns[0], tableColumns[1] }, DbSpace.Data)
   };

	    return new TableDefinition("caserecentxdocs", tableColumns, tableIndices, DbSpace.Data, typeof(caserecentxdocs), "dranerel");
	  }
	  
	  /// <summary>
	  /// Columns reads this field, so initTableDef must never reference Columns; if it did, Columns
	  /// would see this field while it is still null.
	  /// </summary>
	  [NonSerialized]
	  private static TableDefinition _tableDef = initTableDef();
	  
      /// <summary>
      /// Each new object starts at the shared default date-time rather than at DateTime.MinValue.
      /// </summary>
      private DateTime _dateviewed = Common.Default.ONBASE_DEFAULT_DATETIME;

	  public caserecentxdocs () : base() {

	  
	  }

	  public static class Columns
	  {
	    public static readonly IntegerColumn CASEINSTANCENUM = DatabaseColumn.Create<IntegerColumn>("caseinstancenum", _tableDef);
	    public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
	    public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
	    public static readonly DateTimeColumn DATEVIEWED = DatabaseColumn.Create<DateTimeColumn>("dateviewed", _tableDef);
	    /// <summary>
	    /// Static readonly fields initialize top to bottom, so All must stay below the four handles
	    /// it gathers; otherwise it would receive nulls.
	    /// </summary>
	    public static readonly AllColumns All = DatabaseColumn.Create(CASEINSTANCENUM, USERNUM, ITEMNUM, DATEVIEWED);
	  }
	  
	  public static class ColumnNames
	  {
	    public const string CASEINSTANCENUM = "caseinstancenum";
	    public const string USERNUM = "usernum";
	    public const string ITEMNUM = "itemnum";
	    public const string DATEVIEWED = "dateviewed";
	  }
   }
}
