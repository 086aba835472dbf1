/*
 * Maps rows of the casedefinition table onto an object with eight backing fields. Each field is
 * exposed through a property whose setter goes through setFieldIfDifferent, and column objects and
 * name constants describe the same eight columns. When the type loads, its static initializer
 * builds the schema once in initTableDef and keeps it in _tableDef. The Columns objects are
 * created against that schema, GetTableDefinition hands it to the base class, and
 * InitializeColumns pairs each backing field with its column for the mapper. SetMaxnumKey fills
 * casedefnum from the key generator only while it is still zero.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
  // ReSharper disable All
  /// <summary>
  ///  Generated object automatically
  /// </summary>
  [Serializable]
  public sealed class casedefinition : DataObject
  {
  	/// <summary>
  	/// Stores column definitions for table
  	/// </summary>
	[NonSerialized] 
	private static TableDefinition _tableDef = initTableDef();
    
    /// <summary>
    /// Reading _tableDef here first runs the outer class's static initializer if it has not yet
    /// run, so the schema from initTableDef exists before any column object is created. All lists
    /// the eight columns in the same order as initTableDef, and a new column has to be added to
    /// both.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// casedefnum column
      /// </summary>
      public static readonly IntegerColumn CASEDEFNUM = DatabaseColumn.Create<IntegerColumn>("casedefnum", _tableDef);
    
      /// <summary>
      /// casedefname column
      /// </summary>
      public static readonly CharColumn CASEDEFNAME = DatabaseColumn.Create<CharColumn>("casedefname", _tableDef);
    
      /// <summary>
      /// keysetnum column
      /// </summary>
      public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
    
      /// <summary>
      /// taborientation column
      /// </summary>
      public static readonly IntegerColumn TABORIENTATION = DatabaseColumn.Create<IntegerColumn>("taborientation", _tableDef);
    
      /// <summary>
      /// itemtypenum column
      /// </summary>
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
    
      /// <summary>
      /// headerformat column
      /// </summary>
      public static readonly VarcharColumn HEADERFORMAT = DatabaseColumn.Create<VarcharColumn>("headerformat", _tableDef);
    
      /// <summary>
      /// autonamestring column
      /// </summary>
      public static readonly CharColumn AUTONAMESTRING = DatabaseColumn.Create<CharColumn>("autonamestring", _tableDef);
    
      /// <summary>
      /// flags column
      /// </summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    
      /// <summary>
      /// Contains all columns for the casedefinition table.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        new DatabaseColumn[] {
          CASEDEFNUM,
          CASEDEFNAME,
          KEYSETNUM,
          TABORIENTATION,
          ITEMTYPENUM,
          HEADERFORMAT,
          AUTONAMESTRING,
          FLAGS
        }
      );
    }

    /// <summary>
    /// Contains all columns names for the casedefinition table
    /// </summary>
    public static class ColumnNames  
    {
      /// <summary>
      /// These are compile-time string constants for the same columns. Each value is repeated in
      /// Columns, in the matching setter and in initTableDef, so renaming a column means changing
      /// all four places.
      /// </summary>
      public const string CASEDEFNUM = "casedefnum";
      public const string CASEDEFNAME = "casedefname";
      public const string KEYSETNUM = "keysetnum";
      public const string TABORIENTATION = "taborientation";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string HEADERFORMAT = "headerformat";
      public const string AUTONAMESTRING = "autonamestring";
      public const string FLAGS = "flags";
    }
    
    /// <summary>
    /// This is the primary key field. Zero means no key has been assigned yet, which is the case
    /// SetMaxnumKey tests for.
    /// </summary>
    private long _casedefnum;
    public long casedefnum
    {
      get
      {
        return _casedefnum;
      }
      set
      {
        // The third argument is the column name, the same text as ColumnNames.CASEDEFNUM. The
        // field is passed by reference, so the base helper can write it.
        setFieldIfDifferent(ref _casedefnum, value, "casedefnum");
      }
    }
    
    /// <summary>
    /// String fields start at the shared default string rather than null. headerformat and
    /// autonamestring use the same initializer.
    /// </summary>
    private string _casedefname = Common.Default.ONBASE_DEFAULT_STRING;
    public string casedefname
    {
      get
      {
        return _casedefname;
      }
      set
      {
        setFieldIfDifferent(ref _casedefname, value, "casedefname");
      }
    }
    
    private long _keysetnum;
    public long keysetnum
    {
      get
      {
        return _keysetnum;
      }
      set
      {
        setFieldIfDifferent(ref _keysetnum, value, "keysetnum");
      }
    }
    
    private long _taborientation;
    public long taborientation
    {
      get
      {
        return _taborientation;
      }
      set
      {
        setFieldIfDifferent(ref _taborientation, value, "taborientation");
      }
    }
    
    private long _itemtypenum;
    public long itemtypenum
    {
      get
      {
        return _itemtypenum;
      }
      set
      {
        setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
      }
    }
    
    /// <summary>
    /// This field backs the VARCHAR column declared with length 64000 in initTableDef, unlike the
    /// fixed CHAR columns for casedefname (255) and autonamestring (150).
    /// </summary>
    private string _headerformat = Common.Default.ONBASE_DEFAULT_STRING;
    public string headerformat
    {
      get
      {
        return _headerformat;
      }
      set
      {
        setFieldIfDifferent(ref _headerformat, value, "headerformat");
      }
    }
    
    private string _autonamestring = Common.Default.ONBASE_DEFAULT_STRING;
    public string autonamestring
    {
      get
      {
        return _autonamestring;
      }
      set
      {
        setFieldIfDifferent(ref _autonamestring, value, "autonamestring");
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
        setFieldIfDifferent(ref _flags, value, "flags");
      }
    }
    
    /// <summary>
    /// This is filled on first read from the type name, so TableName yields "casedefinition", the
    /// same text passed to the TableDefinition constructor. Two first reads racing would store that
    /// same value.
    /// </summary>
    private static string _tableName = null;
    /// <summary>
    /// Name of the table this DataObject represents
    /// </summary>
    public static string TableName => _tableName ?? (_tableName = typeof(casedefinition).Name); // can't set inline due to the way serialization works on this class

    /// <summary>
    /// Returns the one static schema shared by every instance instead of building one per object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return casedefinition._tableDef;
    }

    /// <summary>
    /// Registers a callback with the builder rather than mapping at once.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((objectMapper) => 
      {
        // Each backing field is passed by reference together with its column, so the mapper can
        // read and write the fields directly without going through the property setters or
        // setFieldIfDifferent.
        objectMapper.MapColumn(ref _casedefnum, Columns.CASEDEFNUM);
        objectMapper.MapColumn(ref _casedefname, Columns.CASEDEFNAME);
        objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
        objectMapper.MapColumn(ref _taborientation, Columns.TABORIENTATION);
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _headerformat, Columns.HEADERFORMAT);
        objectMapper.MapColumn(ref _autonamestring, Columns.AUTONAMESTRING);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }
    
    /// <summary>
    /// Assigns the primary key only while casedefnum is still zero. A new object with casedefnum 0
    /// gets the value KeyGenerator.GenerateLegacyKey returns for dataSourceName and
    /// LegacyKeys.CaseDefinitionNum, while an object already holding 42 keeps 42.
    /// </summary>
    public override void SetMaxnumKey( string dataSourceName )
    {
      if ( casedefnum == 0 )
      {
        // The assignment goes through the property, so it passes through setFieldIfDifferent like
        // any other change.
        this.casedefnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.CaseDefinitionNum );
      }
    }

    /// <summary>
    /// This is fixed at false for this type.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    { 
      get
      {
        return false;
      }
    }
    
    /// <summary>
    /// Builds the schema once, from _tableDef's static initializer. It creates eight column
    /// definitions in the same order as Columns.All, each naming the backing field it maps to
    /// through Property.
    /// </summary>
    internal static TableDefinition initTableDef()
    {

      ColumnDefinition[] columns = new ColumnDefinition[8];
      columns[0] = new ColumnDefinition("casedefnum", DataType.INTEGER);
      columns[0].Property = "_casedefnum";
      // casedefnum is the only primary column and the only one with a nonzero MaxNumKey.
      // IsIdentity is false here, in line with SetMaxnumKey assigning the key in code.
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 1280;
      // The length argument sets the width of text columns: 255 here, 64000 for headerformat and
      // 150 for autonamestring. Integer columns take no length.
      columns[1] = new ColumnDefinition("casedefname", DataType.CHAR, 255);
      columns[1].Property = "_casedefname";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("keysetnum", DataType.INTEGER);
      columns[2].Property = "_keysetnum";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("taborientation", DataType.INTEGER);
      columns[3].Property = "_taborientation";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("itemtypenum", DataType.INTEGER);
      columns[4].Property = "_itemtypenum";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new ColumnDefinition("headerformat", DataType.VARCHAR, 64000);
      columns[5].Property = "_headerformat";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      columns[6] = new ColumnDefinition("autonamestring", DataType.CHAR, 150);
      columns[6].Property = "_autonamestring";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;
      columns[7] = new ColumnDefinition("flags", DataType.INTEGER);
      columns[7].Property = "_flags";
      columns[7].IsPrimary = false;
      columns[7].IsIdentity = false;
      columns[7].MaxNumKey = 0;

      IndexDefinition[] indexes = new IndexDefinition[1];
      // casedefinition1 is the only index; it covers casedefnum alone and is marked unique on the
      // next line, so no two rows can share a key value.
      indexes[0] = new IndexDefinition ("casedefinition1", new ColumnDefinition[] {columns[0]}, DbSpace._8kInt); 
      indexes[0].IsUnique = true;

      // The table name, the column and index arrays, the storage space and the mapped type go into
      // the definition that GetTableDefinition returns.
      return new TableDefinition("casedefinition", columns, indexes, DbSpace._8kInt, typeof(casedefinition), "dranerel" );
    }
  }
  // ReSharper restore All
}
