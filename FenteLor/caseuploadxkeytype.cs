/*
 * Maps rows of caseuploadxkeytype, which pairs a casedefnum with a keytypenum, onto a DataObject
 * subclass. initTableDef builds the static definition used by GetTableDefinition and by the
 * Columns handles. InitializeColumns binds the two fields, and the setters report changes under
 * their ColumnNames constants.
 */
using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
   [Serializable]
   public sealed class caseuploadxkeytype : DataObject
   {
	  private long _casedefnum;
	  private long _keytypenum;
	  private static string _tableName;
	  
	  protected internal override TableDefinition GetTableDefinition()
	  {
		return _tableDef;
	  }
	  
	  public long casedefnum
	  {
	    get { return _casedefnum; }
	    set { setFieldIfDifferent(ref _casedefnum, value, ColumnNames.CASEDEFNUM); }
	  }

	  public long keytypenum
	  {
	    get { return _keytypenum; }
	    set { setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM); }
	  }

	  public static string TableName
	  {
	    get
	    {
		  if (_tableName == null)
		  {
		    _tableName = typeof(caseuploadxkeytype).Name;
		  } 
		  return _tableName;
	    }
	  }

	  protected override void InitializeColumns(DatabaseColumnBuilder builder)
	  {
		 builder.SetMapAction(objectMapper =>
		 {
			objectMapper.MapColumn(ref _casedefnum, Columns.CASEDEFNUM);
			objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
		 });
	  }

	  /// <summary>
	  /// This is empty because the caller supplies both key columns; neither has a nonzero
	  /// MaxNumKey.
	  /// </summary>
	  public override void SetMaxnumKey(string dataSourceName)
	  {
		
	  }

	  public override bool UseNonStandardKeyGeneration => false;

	  internal static TableDefinition initTableDef()
	  {
	    // Both columns are flagged IsPrimary, so the pair together forms the key.
	    ColumnDefinition[] tableColumns = new ColumnDefinition[2] 
	    {
		  new ColumnDefinition("casedefnum", DataType.Integer)
		  {
		    Property = "_casedefnum",
		    IsPrimary = true,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("keytypenum", DataType.Integer)
		  {
		    Property = "_keytypenum",
		    IsPrimary = true,
		    IsIdentity = false,
		    MaxNumKey = 0
		  }
		};

	     // The index spans positions 0 and 1, the two key columns, and has no IsUnique set, unlike
	     // casetabxusergroup1.
	     IndexDefinition[] tableIndices = new IndexDefinition[1] 
	     {
		   new IndexDefinition("caseuploadxkeytype1", new [] { tableColumns[0], tableColumns[1] }, DbSpace.Config)
   };

	    return new TableDefinition("caseuploadxkeytype", tableColumns, tableIndices, DbSpace.Config, typeof(caseuploadxkeytype), "dranerel");
	  }
	  
	  /// <summary>
	  /// initTableDef must not read Columns, whose handles take this field while it is still being
	  /// assigned.
	  /// </summary>
	  [NonSerialized]
	  private static TableDefinition _tableDef = initTableDef();
	  
	  public caseuploadxkeytype () : base() {

	  
	  }

	  public static class Columns
	  {
	    public static readonly IntegerColumn CASEDEFNUM = DatabaseColumn.Create<IntegerColumn>("casedefnum", _tableDef);
	    public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
	    /// <summary>
	    /// All must follow the two handles, because static readonly fields initialize in textual
	    /// order.
	    /// </summary>
	    public static readonly AllColumns All = DatabaseColumn.Create(CASEDEFNUM, KEYTYPENUM);
	  }
	  
	  public static class ColumnNames
	  {
	    public const string CASEDEFNUM = "casedefnum";
	    public const string KEYTYPENUM = "keytypenum";
	  }
   }
}
