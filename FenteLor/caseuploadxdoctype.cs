/*
 * Maps rows of caseuploadxdoctype onto a DataObject subclass; each row links a casedefnum with an
 * itemtypenum and carries an isdefault integer. The static definition from initTableDef backs
 * GetTableDefinition and the Columns handles. InitializeColumns binds the three fields, and the
 * setters report changes under their ColumnNames constants. The key is composite and is supplied
 * by the caller, since SetMaxnumKey is empty.
 */
using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
   [Serializable]
   public sealed class caseuploadxdoctype : DataObject
   {
	  private long _casedefnum;
	  private long _itemtypenum;
	  private long _isdefault;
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

	  public long itemtypenum
	  {
	    get { return _itemtypenum; }
	    set { setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); }
	  }

	  /// <summary>
	  /// isdefault is a long backed by an Integer column, not a bool.
	  /// </summary>
	  public long isdefault
	  {
	    get { return _isdefault; }
	    set { setFieldIfDifferent(ref _isdefault, value, ColumnNames.ISDEFAULT); }
	  }

	  public static string TableName
	  {
	    get
	    {
		  if (_tableName == null)
		  {
		    _tableName = typeof(caseuploadxdoctype).Name;
		  } 
		  return _tableName;
	    }
	  }

	  protected override void InitializeColumns(DatabaseColumnBuilder builder)
	  {
		 builder.SetMapAction(objectMapper =>
		 {
			objectMapper.MapColumn(ref _casedefnum, Columns.CASEDEFNUM);
			objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
			objectMapper.MapColumn(ref _isdefault, Columns.ISDEFAULT);
		 });
	  }

	  public override void SetMaxnumKey(string dataSourceName)
	  {
		
	  }

	  public override bool UseNonStandardKeyGeneration => false;

	  internal static TableDefinition initTableDef()
	  {
	    // casedefnum and itemtypenum are both marked IsPrimary, which gives a two-column key. Both
	    // have MaxNumKey 0, so no value is generated for either.
	    ColumnDefinition[] tableColumns = new ColumnDefinition[3] 
	    {
		  new ColumnDefinition("casedefnum", DataType.Integer)
		  {
		    Property = "_casedefnum",
		    IsPrimary = true,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("itemtypenum", DataType.Integer)
		  {
		    Property = "_itemtypenum",
		    IsPrimary = true,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("isdefault", DataType.Integer)
		  {
		    Property = "_isdefault",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  }
		};

	     // The only index covers casedefnum alone (position 0) and is not unique, so several item
	     // types for one casedefnum share an entry. Reordering tableColumns would change which
	     // column it indexes.
	     IndexDefinition[] tableIndices = new IndexDefinition[1] 
	     {
		   new IndexDefinition("caseuploadxdoctype1", new [] { tableColumns[0] }, DbSpace.Config)
   };

	    return new TableDefinition("caseuploadxdoctype", tableColumns, tableIndices, DbSpace.Config, typeof(caseuploadxdoctype), "dranerel");
	  }
	  
	  /// <summary>
	  /// initTableDef must not read Columns, whose handles take this field while it is still being
	  /// assigned.
	  /// </summary>
	  [NonSerialized]
	  private static TableDefinition _tableDef = initTableDef();
	  
	  public caseuploadxdoctype () : base() {

	  
	  }

	  public static class Columns
	  {
	    public static readonly IntegerColumn CASEDEFNUM = DatabaseColumn.Create<IntegerColumn>("casedefnum", _tableDef);
	    public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
	    public static readonly IntegerColumn ISDEFAULT = DatabaseColumn.Create<IntegerColumn>("isdefault", _tableDef);
	    /// <summary>
	    /// All must stay last in Columns so that its three inputs are already initialized.
	    /// </summary>
	    public static readonly AllColumns All = DatabaseColumn.Create(CASEDEFNUM, ITEMTYPENUM, ISDEFAULT);
	  }
	  
	  public static class ColumnNames
	  {
	    public const string CASEDEFNUM = "casedefnum";
	    public const string ITEMTYPENUM = "itemtypenum";
	    public const string ISDEFAULT = "isdefault";
	  }
   }
}
