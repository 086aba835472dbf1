/*
 * Maps one row of the sapdocument table to an object with typed, change-routed properties. A
 * single static TableDefinition is built from initTableDef when the type is first initialized.
 * GetTableDefinition, the nested Columns class and the InitializeColumns map action all work from
 * that one definition, so column names must agree in each place. Rows are keyed by
 * archivelinkdocnum, and sapdocid also carries a unique index.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  [Serializable]
  public sealed class sapdocument : DataObject
  {
    /// <summary>
    /// The long fields start at 0 until a setter or the mapper writes them. archivelinkdocnum is
    /// the primary key, and nothing in this class assigns it.
    /// </summary>
    private long _archivelinkdocnum;
    private long _accessflags;
    private long _status;
    private long _repositorynum;
    private long _retentionactive;
    /// <summary>
    /// Filled lazily by TableName; null means it has not been computed yet.
    /// </summary>
    private static string _tableName;
    
    /// <summary>
    /// Every instance returns the same static definition, built once in _tableDef's initializer.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() => _tableDef;

    /// <summary>
    /// Gets or Sets the value of ArchivelinkDocnum
    /// </summary>
    public long archivelinkdocnum
    {
      get { return _archivelinkdocnum; }
      // Each setter hands its backing field by ref to the base helper together with the property's
      // own name, so the base class can tell which property changed. Setters should not write
      // fields directly.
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
    /// Gets or Sets the value of Accessflags
    /// </summary>
    public long accessflags
    {
      get { return _accessflags; }
      set { setFieldIfDifferent(ref _accessflags, value, nameof( accessflags ) ); }
    }

    /// <summary>
    /// Gets or Sets the value of Status
    /// </summary>
    public long status
    {
      get { return _status; }
      set { setFieldIfDifferent(ref _status, value, nameof( status ) ); }
    }

    /// <summary>
    /// Gets or Sets the value of Repositorynum
    /// </summary>
    public long repositorynum
    {
      get { return _repositorynum; }
      set { setFieldIfDifferent(ref _repositorynum, value, nameof( repositorynum ) ); }
    }

    /// <summary>
    /// Gets or Sets the value of Retentionactive
    /// </summary>
    public long retentionactive
    {
      get { return _retentionactive; }
      set { setFieldIfDifferent(ref _retentionactive, value, nameof( retentionactive ) ); }
    }

    /// <summary>
    /// Gets the table name of sapdocument
    /// </summary>
    public static string TableName
    {
      get
      {
        // Computed on first read and cached. If two threads race here, both store the same string.
        if( _tableName == null )
        {
          // The type name is "sapdocument", the same name initTableDef passes to TableDefinition.
          // Renaming the class would make the two differ.
          _tableName = typeof( sapdocument ).Name;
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
      // Each backing field is paired by ref with its Columns entry. A field missing from this
      // lambda is not transferred by the mapper even though initTableDef declares its column.
      builder.SetMapAction( objectMapper =>
      {
        objectMapper.MapColumn( ref _archivelinkdocnum, Columns.ARCHIVELINKDOCNUM );
        objectMapper.MapColumn( ref _sapdocid, Columns.SAPDOCID );
        objectMapper.MapColumn( ref _datecreated, Columns.DATECREATED );
        objectMapper.MapColumn( ref _datemodified, Columns.DATEMODIFIED );
        objectMapper.MapColumn( ref _accessflags, Columns.ACCESSFLAGS );
        objectMapper.MapColumn( ref _status, Columns.STATUS );
        objectMapper.MapColumn( ref _repositorynum, Columns.REPOSITORYNUM );
        objectMapper.MapColumn( ref _retentionactive, Columns.RETENTIONACTIVE );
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
      // Each column's order in this array matters: the index definitions below pick columns by
      // position, and Property must name the backing field exactly.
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
      { Property = "_sapdocid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition(
        "datecreated",
        DataType.DateTime)
      { Property = "_datecreated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition(
        "datemodified",
        DataType.DateTime)
      { Property = "_datemodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition(
        "accessflags",
        DataType.Integer)
      { Property = "_accessflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition(
        "status",
        DataType.Integer)
      { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition(
        "repositorynum",
        DataType.Integer)
      { Property = "_repositorynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      new ColumnDefinition(
        "retentionactive",
        DataType.Integer)
      { Property = "_retentionactive", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
      };

      // cols[1] is sapdocid and cols[0] is archivelinkdocnum. Inserting a column ahead of them in
      // the array would silently retarget these indexes. Both are unique, so two rows may not
      // share a sapdocid.
      var inds = new IndexDefinition[]
      {
        new IndexDefinition(
          "sapdocument2",
          new ColumnDefinition[] { cols[1] },
          DbSpace.Tables)
        { IsUnique = true, },
        new IndexDefinition(
          "sapdocument3",
          new ColumnDefinition[] { cols[0] },
          DbSpace.Tables)
        { IsUnique = true, },
      };

      // The table name here matches TableName, and the type argument ties rows back to this class.
      return new TableDefinition(
        "sapdocument",
        cols,
        inds,
        DbSpace.Tables,
        typeof( sapdocument ),
        "dranerel" );

    }

    /// <summary>
    /// These instance defaults replace null for the string and the DateTime.MinValue-style default
    /// for the dates, so unmapped or unset values carry the shared Common.Default values.
    /// </summary>
    private string _sapdocid = Common.Default.ONBASE_DEFAULT_STRING;
    private DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Each entry looks its column up by name in _tableDef, so these strings must match the
    /// ColumnDefinition names exactly. Touching this class first forces the outer type to
    /// initialize _tableDef.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn ARCHIVELINKDOCNUM = DatabaseColumn.Create<IntegerColumn>( "archivelinkdocnum", _tableDef );
      public static readonly CharColumn SAPDOCID = DatabaseColumn.Create<CharColumn>( "sapdocid", _tableDef );
      public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>( "datecreated", _tableDef );
      public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>( "datemodified", _tableDef );
      public static readonly IntegerColumn ACCESSFLAGS = DatabaseColumn.Create<IntegerColumn>( "accessflags", _tableDef );
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>( "status", _tableDef );
      public static readonly IntegerColumn REPOSITORYNUM = DatabaseColumn.Create<IntegerColumn>( "repositorynum", _tableDef );
      public static readonly IntegerColumn RETENTIONACTIVE = DatabaseColumn.Create<IntegerColumn>( "retentionactive", _tableDef );
      /// <summary>
      /// The list follows the same order as initTableDef and the map action.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
      ARCHIVELINKDOCNUM,
      SAPDOCID,
      DATECREATED,
      DATEMODIFIED,
      ACCESSFLAGS,
      STATUS,
      REPOSITORYNUM,
      RETENTIONACTIVE,
      });
    }
    /// <summary>
    /// Plain constant copies of the column names, usable where a compile-time string is required.
    /// They must be kept in step with initTableDef.
    /// </summary>
    public static class ColumnNames
    {
      public const string ARCHIVELINKDOCNUM = "archivelinkdocnum";
      public const string SAPDOCID = "sapdocid";
      public const string DATECREATED = "datecreated";
      public const string DATEMODIFIED = "datemodified";
      public const string ACCESSFLAGS = "accessflags";
      public const string STATUS = "status";
      public const string REPOSITORYNUM = "repositorynum";
      public const string RETENTIONACTIVE = "retentionactive";
    }
  }
}
