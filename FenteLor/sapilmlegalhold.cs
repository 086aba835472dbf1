/*
 * Maps one row of the sapilmlegalhold table to an object. The key is composite: archivelinkdocnum,
 * sapdocid and legalcase together identify a row. The static definition from initTableDef backs
 * GetTableDefinition, Columns and the map action in InitializeColumns, just as it does for
 * sapdocument. Adding a column means updating the field, the definition, Columns, the map action
 * and ColumnNames together.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  [Serializable]
  public sealed class sapilmlegalhold : DataObject
  {
    /// <summary>
    /// Both long fields default to 0. archivelinkdocnum forms one part of the three-part key.
    /// </summary>
    private long _archivelinkdocnum;
    private long _legalholdstatus;
    private static string _tableName;
    
    /// <summary>
    /// Every instance shares this static definition.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() => _tableDef;

    /// <summary>
    /// Gets or Sets the value of ArchivelinkDocnum
    /// </summary>
    public long archivelinkdocnum
    {
      get { return _archivelinkdocnum; }
      // All setters route through the base helper with the property name, which lets the base
      // track which property changed.
      set { setFieldIfDifferent(ref _archivelinkdocnum, value, nameof( archivelinkdocnum ) ); }
    }

    /// <summary>
    /// Gets or Sets the value of Sapdocid
    /// </summary>
    public string sapdocid
    {
      get { return _sapdocid; }
      set { setFieldIfDifferent(ref _sapdocid, value, nameof( sapdocid ) ); }
    }

    /// <summary>
    /// Gets or Sets the value of Datecreated
    /// </summary>
    public DateTime datecreated
    {
      get { return _datecreated; }
      set { setFieldIfDifferent(ref _datecreated, value, nameof( datecreated ) ); }
    }

    /// <summary>
    /// Gets or Sets the value of Datemodified
    /// </summary>
    public DateTime datemodified
    {
      get { return _datemodified; }
      set { setFieldIfDifferent(ref _datemodified, value, nameof( datemodified ) ); }
    }

    /// <summary>
    /// Gets or Sets the value of Legalcase
    /// </summary>
    public string legalcase
    {
      get { return _legalcase; }
      set { setFieldIfDifferent(ref _legalcase, value, nameof( legalcase ) ); }
    }

    /// <summary>
    /// Gets or Sets the value of Legalholdstatus
    /// </summary>
    public long legalholdstatus
    {
      get { return _legalholdstatus; }
      set { setFieldIfDifferent(ref _legalholdstatus, value, nameof( legalholdstatus ) ); }
    }

    /// <summary>
    /// Gets the table name of sapilmlegalhold
    /// </summary>
    public static string TableName
    {
      get
      {
        // Cached on first read; the type name "sapilmlegalhold" matches the table name given in
        // initTableDef.
        if( _tableName == null )
        {
          _tableName = typeof( sapilmlegalhold ).Name;
        }
        return _tableName;
      }
    }
    
    /// <summary>
    /// Gets the mapping action to initialize the columns
    /// </summary>
    /// <param name="builder">The builder to use for creating columns</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The map action pairs six fields with their columns in definition order. legalcase and
      // legalholdstatus are the two columns not found in sapdocument.
      builder.SetMapAction( objectMapper =>
      {
        objectMapper.MapColumn( ref _archivelinkdocnum, Columns.ARCHIVELINKDOCNUM );
        objectMapper.MapColumn( ref _sapdocid, Columns.SAPDOCID );
        objectMapper.MapColumn( ref _datecreated, Columns.DATECREATED );
        objectMapper.MapColumn( ref _datemodified, Columns.DATEMODIFIED );
        objectMapper.MapColumn( ref _legalcase, Columns.LEGALCASE );
        objectMapper.MapColumn( ref _legalholdstatus, Columns.LEGALHOLDSTATUS );
      } );
    }

    /// <summary>
    /// Specifies how to set the MaxnumKey column to the next ID.
    /// </summary>
    /// <param name="dataSourceName">Specifies the name of the DataSource.</param>
    public override void SetMaxnumKey(string dataSourceName) { }

    /// <summary>
    /// Specifies whether to use non-Standard key generation.
    /// </summary>
    public override bool UseNonStandardKeyGeneration => false; 

    internal static TableDefinition initTableDef()
    {
      // Three columns are marked primary: archivelinkdocnum, sapdocid and legalcase. Changing any
      // one of them changes the key of the row.
      var cols = new ColumnDefinition[]
      {
      new ColumnDefinition(
        "archivelinkdocnum",
        DataType.Integer)
      { Property = "_archivelinkdocnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition(
        "sapdocid",
        DataType.Char,
        40l)
      { Property = "_sapdocid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition(
        "datecreated",
        DataType.DateTime)
      { Property = "_datecreated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition(
        "datemodified",
        DataType.DateTime)
      { Property = "_datemodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition(
        "legalcase",
        DataType.Char,
        40l)
      { Property = "_legalcase", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition(
        "legalholdstatus",
        DataType.Integer)
      { Property = "_legalholdstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      };

      // cols[0], cols[1] and cols[4] are the three primary columns, held here as one unique index.
      // For example, archivelinkdocnum 7 with sapdocid "A" under cases "X" and "Y" gives two rows,
      // but adding "X" a second time collides. Reordering cols would retarget these positions.
      var inds = new IndexDefinition[]
      {
        new IndexDefinition(
          "sapilmlegalhold1",
          new ColumnDefinition[] { cols[0], cols[1], cols[4] },
          DbSpace.Tables)
        { IsUnique = true, },
      };

      return new TableDefinition(
        "sapilmlegalhold",
        cols,
        inds,
        DbSpace.Tables,
        typeof( sapilmlegalhold ),
        "dranerel" );

    }

    /// <summary>
    /// The string key parts default to the shared Common.Default string rather than null, so an
    /// unset legalcase still takes part in the key with that value.
    /// </summary>
    private string _sapdocid = Common.Default.ONBASE_DEFAULT_STRING;
    private DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;
    private string _legalcase = Common.Default.ONBASE_DEFAULT_STRING;

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Column objects are resolved by name against _tableDef, so each string must match
    /// initTableDef.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn ARCHIVELINKDOCNUM = DatabaseColumn.Create<IntegerColumn>( "archivelinkdocnum", _tableDef );
      public static readonly CharColumn SAPDOCID = DatabaseColumn.Create<CharColumn>( "sapdocid", _tableDef );
      public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>( "datecreated", _tableDef );
      public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>( "datemodified", _tableDef );
      public static readonly CharColumn LEGALCASE = DatabaseColumn.Create<CharColumn>( "legalcase", _tableDef );
      public static readonly IntegerColumn LEGALHOLDSTATUS = DatabaseColumn.Create<IntegerColumn>( "legalholdstatus", _tableDef );
      /// <summary>
      /// The list keeps the definition order used by the map action.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
      ARCHIVELINKDOCNUM,
      SAPDOCID,
      DATECREATED,
      DATEMODIFIED,
      LEGALCASE,
      LEGALHOLDSTATUS,
      });
    }
    /// <summary>
    /// Compile-time copies of the names used in initTableDef.
    /// </summary>
    public static class ColumnNames
    {
      public const string ARCHIVELINKDOCNUM = "archivelinkdocnum";
      public const string SAPDOCID = "sapdocid";
      public const string DATECREATED = "datecreated";
      public const string DATEMODIFIED = "datemodified";
      public const string LEGALCASE = "legalcase";
      public const string LEGALHOLDSTATUS = "legalholdstatus";
    }
  }
}
