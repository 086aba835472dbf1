/*
 * Maps rows of the casefilter table onto an object: four integer columns, with the pair casedefnum
 * and keytypenum as the primary key. The static initializer builds the schema once in
 * initTableDef. The Columns objects are created against it, GetTableDefinition returns it, and
 * InitializeColumns binds each backing field by reference to its column for the mapper.
 * SetMaxnumKey is empty here, so both key values have to be assigned by the caller.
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
  public sealed class casefilter : DataObject
  {
  	/// <summary>
  	/// Stores column definitions for table
  	/// </summary>
	[NonSerialized] 
	private static TableDefinition _tableDef = initTableDef();
    
    /// <summary>
    /// These four column objects are created against _tableDef, which forces the outer static
    /// initializer to run first. All keeps the same order as initTableDef.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// casedefnum column
      /// </summary>
      public static readonly IntegerColumn CASEDEFNUM = DatabaseColumn.Create<IntegerColumn>("casedefnum", _tableDef);
    
      /// <summary>
      /// keytypenum column
      /// </summary>
      public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
    
      /// <summary>
      /// displaytype column
      /// </summary>
      public static readonly IntegerColumn DISPLAYTYPE = DatabaseColumn.Create<IntegerColumn>("displaytype", _tableDef);
    
      /// <summary>
      /// sequence column
      /// </summary>
      public static readonly IntegerColumn SEQUENCE = DatabaseColumn.Create<IntegerColumn>("sequence", _tableDef);
    
      /// <summary>
      /// Contains all columns for the casefilter table.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        new DatabaseColumn[] {
          CASEDEFNUM,
          KEYTYPENUM,
          DISPLAYTYPE,
          SEQUENCE
        }
      );
    }

    /// <summary>
    /// Contains all columns names for the casefilter table
    /// </summary>
    public static class ColumnNames  
    {
      /// <summary>
      /// Each name is repeated in Columns, in the matching setter and in initTableDef, so a rename
      /// must touch every place.
      /// </summary>
      public const string CASEDEFNUM = "casedefnum";
      public const string KEYTYPENUM = "keytypenum";
      public const string DISPLAYTYPE = "displaytype";
      public const string SEQUENCE = "sequence";
    }
    
    /// <summary>
    /// This is the first part of the composite primary key. No code in this class generates it, so
    /// zero stays zero until a caller sets it.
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
        setFieldIfDifferent(ref _casedefnum, value, "casedefnum");
      }
    }
    
    /// <summary>
    /// This is the second part of the composite key; together with casedefnum it is marked primary
    /// in initTableDef.
    /// </summary>
    private long _keytypenum;
    public long keytypenum
    {
      get
      {
        return _keytypenum;
      }
      set
      {
        setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
      }
    }
    
    private long _displaytype;
    public long displaytype
    {
      get
      {
        return _displaytype;
      }
      set
      {
        setFieldIfDifferent(ref _displaytype, value, "displaytype");
      }
    }
    
    private long _sequence;
    public long sequence
    {
      get
      {
        return _sequence;
      }
      set
      {
        setFieldIfDifferent(ref _sequence, value, "sequence");
      }
    }
    
    /// <summary>
    /// Yields "casefilter", the same text initTableDef passes as the table name. A race on first
    /// read stores the same value.
    /// </summary>
    private static string _tableName = null;
    /// <summary>
    /// Name of the table this DataObject represents
    /// </summary>
    public static string TableName => _tableName ?? (_tableName = typeof(casefilter).Name); // can't set inline due to the way serialization works on this class

    /// <summary>
    /// Returns the one static schema shared by all instances.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return casefilter._tableDef;
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The callback binds the four backing fields by reference, in column order. Writes made
      // through these references do not pass through the setters.
      builder.SetMapAction((objectMapper) => 
      {
        objectMapper.MapColumn(ref _casedefnum, Columns.CASEDEFNUM);
        objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
        objectMapper.MapColumn(ref _displaytype, Columns.DISPLAYTYPE);
        objectMapper.MapColumn(ref _sequence, Columns.SEQUENCE);
      });
    }
    
    /// <summary>
    /// Does nothing, because this table has no generated key. casedefnum and keytypenum keep
    /// whatever the caller set, including zero.
    /// </summary>
    public override void SetMaxnumKey( string dataSourceName )
    {
    }
    
    public override bool UseNonStandardKeyGeneration
    { 
      get
      {
        return false;
      }
    }
    
    /// <summary>
    /// Both casedefnum and keytypenum are marked IsPrimary, and every MaxNumKey is zero, which
    /// matches SetMaxnumKey generating nothing.
    /// </summary>
    internal static TableDefinition initTableDef()
    {

      ColumnDefinition[] columns = new ColumnDefinition[4];
      columns[0] = new ColumnDefinition("casedefnum", DataType.INTEGER);
      columns[0].Property = "_casedefnum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("keytypenum", DataType.INTEGER);
      columns[1].Property = "_keytypenum";
      columns[1].IsPrimary = true;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("displaytype", DataType.INTEGER);
      columns[2].Property = "_displaytype";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("sequence", DataType.INTEGER);
      columns[3].Property = "_sequence";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;

      IndexDefinition[] indexes = new IndexDefinition[1];
      // casefilter1 is the only index and covers casedefnum alone. It is not marked unique here,
      // so several rows may share one casedefnum.
      indexes[0] = new IndexDefinition ("casefilter1", new ColumnDefinition[] {columns[0]}, DbSpace._8kInt); 

      // Bundles the four columns, the single index and the mapped type into the definition
      // GetTableDefinition returns.
      return new TableDefinition("casefilter", columns, indexes, DbSpace._8kInt, typeof(casefilter), "dranerel" );
    }
  }
  // ReSharper restore All
}
