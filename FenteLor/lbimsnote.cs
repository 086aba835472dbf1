/*
 * Maps one row of the lbimsnote table: a long text, longmessage, keyed by itemnum, which is also
 * the only indexed column. The static definition comes from initTableDef, InitializeColumns binds
 * both fields by reference, and no key is generated here, so callers set itemnum before saving.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using Meldanix.Data; using Meldanix.Types; 


namespace FenteLor {
/// <summary>
/// A data class containing all the persistent properties
/// </summary>
/// <remarks>This class was generated from the DB table lbimsnote</remarks>
[Serializable]
public sealed class lbimsnote : Meldanix.Data.DataObject {
	/// <summary>
	/// Returns the shared static definition.
	/// </summary>
	protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

	#region Properties
    /// <summary>
    /// Get or Set the itemnum.
    /// </summary>
    public long itemnum
    {
        get 
        {
            return this._itemnum;
        }
        
        set 
        {
            // itemnum is the primary key, so each itemnum has at most one note row.
            setFieldIfDifferent(ref this._itemnum, value, "itemnum");
        }
    }

    /// <summary>
    /// Get or Set the longmessage.
    /// </summary>
    public string longmessage
    {
        get 
        {
            return this._longmessage;
        }
        
        set 
        {
            // Backed by a Varchar column of up to 64000 characters.
            setFieldIfDifferent(ref this._longmessage, value, "longmessage");
        }
    }

    #endregion // Properties

    private long _itemnum;
    /// <summary>
    /// Defaults to the shared string from Common.Default rather than null.
    /// </summary>
    private string _longmessage = Common.Default.ONBASE_DEFAULT_STRING;


	#region TableDefinition
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private static string _tableName;
    
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(lbimsnote).Name;
        }
        return _tableName;
      }
    }

    public static class Columns {
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      /// <summary>
      /// LONGMESSAGE is a VarcharColumn, unlike the Char text columns in lbimslockbox and
      /// lbimslockboxlog.
      /// </summary>
      public static readonly VarcharColumn LONGMESSAGE = DatabaseColumn.Create<VarcharColumn>("longmessage", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(ITEMNUM, LONGMESSAGE);
    }

    public static class ColumnNames {
      public const string ITEMNUM = "itemnum";
      public const string LONGMESSAGE = "longmessage";
    }
	#endregion TableDefinition

	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
    // Binds both fields by ref, so loaded values go straight into the fields and skip the setters.
    builder.SetMapAction(objectMapper =>
    {
      objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
      objectMapper.MapColumn(ref this._longmessage, Columns.LONGMESSAGE);
    });
	}

  /// <summary>
  /// Empty: itemnum is not flagged as identity, so the caller supplies the key.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName)
  {
  }

  #region Boilerplate
  
    //////////////////////////////////
    //                              //
    //  lbimsnote Specific Code  //
    //                              //
    //////////////////////////////////
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        // Fixed at false for every instance.
        return false;
      }
    }

    /// <summary>
    /// Normal constructor.
    /// </summary>
    public lbimsnote() {
    }

    internal static TableDefinition initTableDef() {
      ColumnDefinition itemnum = 
        new ColumnDefinition("itemnum", DataType.Integer)
          { Property = "_itemnum", IsPrimary = true };
      // The only Varchar column in these tables, sized 64000.
      ColumnDefinition longmessage = 
        new ColumnDefinition("longmessage", DataType.Varchar, 64000)
          { Property = "_longmessage", IsPrimary = false };
      // Indexes the key column itemnum alone, in DbSpace.BIG, which the table uses too.
      IndexDefinition indexlbimsnote1 = new IndexDefinition(
        "lbimsnote1", 
        new ColumnDefinition[] {
          itemnum
        }, DbSpace.BIG);
      TableDefinition tableDef
        = new TableDefinition(
        "lbimsnote",
        new ColumnDefinition[] {
          itemnum,
          longmessage
				}, new IndexDefinition[]{indexlbimsnote1}, DbSpace.BIG, 
      typeof(lbimsnote),
      "dranerel");

			return tableDef;
    }
  
  #endregion Boilerplate
}
}
