/*
 * Maps one row of the lbimslockbox table to an object and back. The static table definition is
 * built once by initTableDef when the type is first initialized, and GetTableDefinition and the
 * Columns set both use that same instance. InitializeColumns binds each private field by reference
 * to its typed column so the data layer can fill or read it. Public properties read the fields
 * directly and send writes through setFieldIfDifferent along with the column's name. The row key
 * is the pair datafileversion and lockboxnum, and no code in this class assigns either one, so
 * callers set both before saving.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using Meldanix.Data; using Meldanix.Types; 


namespace FenteLor {
/// <summary>
/// A data class containing all the persistent properties
/// </summary>
/// <remarks>This class was generated from the DB table lbimslockbox</remarks>
[Serializable]
public sealed class lbimslockbox : Meldanix.Data.DataObject {
	/// <summary>
	/// Returns the shared static definition, so every instance reports the same columns, key and
	/// index.
	/// </summary>
	protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

	#region Properties
    /// <summary>
    /// Get or Set the datafileversion.
    /// </summary>
    public long datafileversion
    {
        get 
        {
            return this._datafileversion;
        }
        
        set 
        {
            // datafileversion is one half of the composite primary key. The name passed here is
            // the same string used for the column in initTableDef and ColumnNames.
            setFieldIfDifferent(ref this._datafileversion, value, "datafileversion");
        }
    }

    /// <summary>
    /// Get or Set the lockboxnum.
    /// </summary>
    public long lockboxnum
    {
        get 
        {
            return this._lockboxnum;
        }
        
        set 
        {
            // lockboxnum is the other half of the primary key and the only column of index
            // lbimslockbox1.
            setFieldIfDifferent(ref this._lockboxnum, value, "lockboxnum");
        }
    }

    /// <summary>
    /// Get or Set the lockboxname.
    /// </summary>
    public string lockboxname
    {
        get 
        {
            return this._lockboxname;
        }
        
        set 
        {
            // Backed by a Char column of length 100 in initTableDef.
            setFieldIfDifferent(ref this._lockboxname, value, "lockboxname");
        }
    }

    /// <summary>
    /// Get or Set the customernum.
    /// </summary>
    public long customernum
    {
        get 
        {
            return this._customernum;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._customernum, value, "customernum");
        }
    }

    /// <summary>
    /// Get or Set the lockboxtype.
    /// </summary>
    public long lockboxtype
    {
        get 
        {
            return this._lockboxtype;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._lockboxtype, value, "lockboxtype");
        }
    }

    /// <summary>
    /// Get or Set the imssiteid.
    /// </summary>
    public long imssiteid
    {
        get 
        {
            return this._imssiteid;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._imssiteid, value, "imssiteid");
        }
    }

    /// <summary>
    /// Get or Set the reportitemtypenum.
    /// </summary>
    public long reportitemtypenum
    {
        get 
        {
            return this._reportitemtypenum;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._reportitemtypenum, value, "reportitemtypenum");
        }
    }

    /// <summary>
    /// Get or Set the usergroupnum.
    /// </summary>
    public long usergroupnum
    {
        get 
        {
            return this._usergroupnum;
        }
        
        set 
        {
            setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
        }
    }

    #endregion // Properties

    private long _datafileversion;
    private long _lockboxnum;
    /// <summary>
    /// Starts at the shared default string from Common.Default instead of null. The long fields
    /// start at 0, so an unsaved object already has a value for every column.
    /// </summary>
    private string _lockboxname = Common.Default.ONBASE_DEFAULT_STRING;
    private long _customernum;
    private long _lockboxtype;
    private long _imssiteid;
    private long _reportitemtypenum;
    private long _usergroupnum;


	#region TableDefinition
    /// <summary>
    /// _tableDef is set by initTableDef during static initialization. The Columns fields read it,
    /// and reading it from the nested class runs this class's static initializer first, so they see
    /// the finished definition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private static string _tableName;
    
    /// <summary>
    /// Lazily caches typeof(lbimslockbox).Name, which is "lbimslockbox" and matches the table name
    /// given in initTableDef. Renaming the class would change this value but not that string.
    /// </summary>
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(lbimslockbox).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Typed column objects tied to _tableDef, for use in queries. All lists them in the same order
    /// as the definition's column array.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn DATAFILEVERSION = DatabaseColumn.Create<IntegerColumn>("datafileversion", _tableDef);
      public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
      public static readonly CharColumn LOCKBOXNAME = DatabaseColumn.Create<CharColumn>("lockboxname", _tableDef);
      public static readonly IntegerColumn CUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("customernum", _tableDef);
      public static readonly IntegerColumn LOCKBOXTYPE = DatabaseColumn.Create<IntegerColumn>("lockboxtype", _tableDef);
      public static readonly IntegerColumn IMSSITEID = DatabaseColumn.Create<IntegerColumn>("imssiteid", _tableDef);
      public static readonly IntegerColumn REPORTITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("reportitemtypenum", _tableDef);
      public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(DATAFILEVERSION, LOCKBOXNUM, LOCKBOXNAME, CUSTOMERNUM, LOCKBOXTYPE, IMSSITEID, REPORTITEMTYPENUM, USERGROUPNUM);
    }

    /// <summary>
    /// Plain const strings, so they can be used where a compile-time constant is required.
    /// </summary>
    public static class ColumnNames {
      public const string DATAFILEVERSION = "datafileversion";
      public const string LOCKBOXNUM = "lockboxnum";
      public const string LOCKBOXNAME = "lockboxname";
      public const string CUSTOMERNUM = "customernum";
      public const string LOCKBOXTYPE = "lockboxtype";
      public const string IMSSITEID = "imssiteid";
      public const string REPORTITEMTYPENUM = "reportitemtypenum";
      public const string USERGROUPNUM = "usergroupnum";
    }
	#endregion TableDefinition

	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
    // The lambda captures this and gives each MapColumn call the field by ref, so the mapper reads
    // and writes the field directly and not through the property setter. A new column needs a
    // field, a property, a Columns entry, a line here and a ColumnDefinition.
    builder.SetMapAction(objectMapper =>
    {
      objectMapper.MapColumn(ref this._datafileversion, Columns.DATAFILEVERSION);
      objectMapper.MapColumn(ref this._lockboxnum, Columns.LOCKBOXNUM);
      objectMapper.MapColumn(ref this._lockboxname, Columns.LOCKBOXNAME);
      objectMapper.MapColumn(ref this._customernum, Columns.CUSTOMERNUM);
      objectMapper.MapColumn(ref this._lockboxtype, Columns.LOCKBOXTYPE);
      objectMapper.MapColumn(ref this._imssiteid, Columns.IMSSITEID);
      objectMapper.MapColumn(ref this._reportitemtypenum, Columns.REPORTITEMTYPENUM);
      objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
    });
	}

  /// <summary>
  /// Left empty: no column here is flagged as identity, so there is no key to generate.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName)
  {
  }

  #region Boilerplate
  
    //////////////////////////////////
    //                              //
    //  lbimslockbox Specific Code  //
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
    public lbimslockbox() {
    }

    /// <summary>
    /// Property names each private field as a string, so renaming a field means updating its string
    /// here too. With IsPrimary set on datafileversion and lockboxnum, the key is composite:
    /// lockboxnum 5 with datafileversion 1, and lockboxnum 5 with datafileversion 2, are two
    /// distinct rows.
    /// </summary>
    internal static TableDefinition initTableDef() {
      ColumnDefinition datafileversion = 
        new ColumnDefinition("datafileversion", DataType.Integer)
          { Property = "_datafileversion", IsPrimary = true };
      ColumnDefinition lockboxnum = 
        new ColumnDefinition("lockboxnum", DataType.Integer)
          { Property = "_lockboxnum", IsPrimary = true };
      ColumnDefinition lockboxname = 
        new ColumnDefinition("lockboxname", DataType.Char, 100)
          { Property = "_lockboxname", IsPrimary = false };
      ColumnDefinition customernum = 
        new ColumnDefinition("customernum", DataType.Integer)
          { Property = "_customernum", IsPrimary = false };
      ColumnDefinition lockboxtype = 
        new ColumnDefinition("lockboxtype", DataType.Integer)
          { Property = "_lockboxtype", IsPrimary = false };
      ColumnDefinition imssiteid = 
        new ColumnDefinition("imssiteid", DataType.Integer)
          { Property = "_imssiteid", IsPrimary = false };
      ColumnDefinition reportitemtypenum = 
        new ColumnDefinition("reportitemtypenum", DataType.Integer)
          { Property = "_reportitemtypenum", IsPrimary = false };
      ColumnDefinition usergroupnum = 
        new ColumnDefinition("usergroupnum", DataType.Integer)
          { Property = "_usergroupnum", IsPrimary = false };
      // Indexes lockboxnum alone, so rows can be found by lockboxnum without knowing
      // datafileversion. It uses the same DbSpace.SHORT as the table.
      IndexDefinition indexlbimslockbox1 = new IndexDefinition(
        "lbimslockbox1", 
        new ColumnDefinition[] {
          lockboxnum
        }, DbSpace.SHORT);
      // The column array follows the order of the fields, Columns and the map action.
      TableDefinition tableDef
        = new TableDefinition(
        "lbimslockbox",
        new ColumnDefinition[] {
          datafileversion,
          lockboxnum,
          lockboxname,
          customernum,
          lockboxtype,
          imssiteid,
          reportitemtypenum,
          usergroupnum
				}, new IndexDefinition[]{indexlbimslockbox1}, DbSpace.SHORT, 
      typeof(lbimslockbox),
      "dranerel");

			return tableDef;
    }
  
  #endregion Boilerplate
}
}
