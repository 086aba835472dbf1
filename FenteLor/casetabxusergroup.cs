/*
 * Maps rows of casetabxusergroup, a two-column table that pairs a casetabnum with a usergroupnum,
 * onto a DataObject subclass. The static definition from initTableDef backs GetTableDefinition and
 * the Columns handles, and InitializeColumns binds both fields. Neither column is primary and
 * SetMaxnumKey is empty, so the caller must set both values.
 */
using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
   [Serializable]
   public sealed class casetabxusergroup : DataObject
   {
	  private long _casetabnum;
	  private long _usergroupnum;
	  private static string _tableName;
	  
	  protected internal override TableDefinition GetTableDefinition()
	  {
		return _tableDef;
	  }
	  
	  public long casetabnum
	  {
	    get { return _casetabnum; }
	    set { setFieldIfDifferent(ref _casetabnum, value, ColumnNames.CASETABNUM); }
	  }

	  public long usergroupnum
	  {
	    get { return _usergroupnum; }
	    set { setFieldIfDifferent(ref _usergroupnum, value, ColumnNames.USERGROUPNUM); }
	  }

	  public static string TableName
	  {
	    get
	    {
		  if (_tableName == null)
		  {
		    _tableName = typeof(casetabxusergroup).Name;
		  } 
		  return _tableName;
	    }
	  }

	  protected override void InitializeColumns(DatabaseColumnBuilder builder)
	  {
		 builder.SetMapAction(objectMapper =>
		 {
			objectMapper.MapColumn(ref _casetabnum, Columns.CASETABNUM);
			objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
		 });
	  }

	  /// <summary>
	  /// There is nothing to generate here, since no column has a nonzero MaxNumKey.
	  /// </summary>
	  public override void SetMaxnumKey(string dataSourceName)
	  {
		
	  }

	  public override bool UseNonStandardKeyGeneration => false;

	  internal static TableDefinition initTableDef()
	  {
	    ColumnDefinition[] tableColumns = new ColumnDefinition[2] 
	    {
		  new ColumnDefinition("casetabnum", DataType.Integer)
		  {
		    Property = "_casetabnum",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  },
		  new ColumnDefinition("usergroupnum", DataType.Integer)
		  {
		    Property = "_usergroupnum",
		    IsPrimary = false,
		    IsIdentity = false,
		    MaxNumKey = 0
		  }
		};

	     // This unique index over both columns (positions 0 and 1) stops the same casetabnum and
	     // usergroupnum pair from being stored twice. Either value may still repeat on its own.
	     IndexDefinition[] tableIndices = new IndexDefinition[1] 
	     {
		   new IndexDefinition("casetabxusergroup1", new [] { tableColumns[0], tableColumns[1] }, DbSpace.Config)
   {
     IsUnique = true
   }
   };

	    return new TableDefinition("casetabxusergroup", tableColumns, tableIndices, DbSpace.Config, typeof(casetabxusergroup), "dranerel");
	  }
	  
	  /// <summary>
	  /// initTableDef must not reference Columns, whose handles would otherwise read this field
	  /// while it is still null.
	  /// </summary>
	  [NonSerialized]
	  private static TableDefinition _tableDef = initTableDef();
	  
	  public casetabxusergroup () : base() {

	  
	  }

	  public static class Columns
	  {
	    public static readonly IntegerColumn CASETABNUM = DatabaseColumn.Create<IntegerColumn>("casetabnum", _tableDef);
	    public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
	    /// <summary>
	    /// All must stay below the two handles it combines, so that both are already set when it is
	    /// created.
	    /// </summary>
	    public static readonly AllColumns All = DatabaseColumn.Create(CASETABNUM, USERGROUPNUM);
	  }
	  
	  public static class ColumnNames
	  {
	    public const string CASETABNUM = "casetabnum";
	    public const string USERGROUPNUM = "usergroupnum";
	  }
   }
}
