using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// fcmjexitemdata database data record.
  /// </summary>
  /// <remarks>
  /// Schema.fcmjexitemdata is a data record object that corresponds directly 
  /// to an entry in the core database.
  /// </remarks>
  [Serializable]
  public sealed class fcmjexitemdata : DataObject
  {
    /// <summary>
    /// No field in this record is a primary key. A row is identified only by the combination of its
    /// values.
    /// </summary>
    private long _fcjournalentrynum;
    private long _itemnum;
    private long _flags;
    private long _fcassociatedtypeid;
    /// <summary>
    /// Starts at the shared default date instead of DateTime.MinValue, in line with the other
    /// record types.
    /// </summary>
    private DateTime _datestored = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _parentitemnum;

    /// <summary>
    /// Gets the TableDefinition for the database table.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Public Members

    /// <summary>
    /// fcjournalentrynum database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long fcjournalentrynum
    {
      get {return _fcjournalentrynum;}
      // Each setter goes through setFieldIfDifferent with its column name so the base record can
      // see the change.
      set {setFieldIfDifferent( ref _fcjournalentrynum, value, "fcjournalentrynum");}
    }

    /// <summary>
    /// itemnum database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long itemnum
    {
      get {return _itemnum;}
      set {setFieldIfDifferent( ref _itemnum, value, "itemnum");}
    }

    /// <summary>
    /// flags database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long flags
    {
      get {return _flags;}
      set {setFieldIfDifferent( ref _flags, value, "flags");}
    }

    /// <summary>
    /// fcassociatedtypeid database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long fcassociatedtypeid
    {
      get {return _fcassociatedtypeid;}
      set {setFieldIfDifferent( ref _fcassociatedtypeid, value, "fcassociatedtypeid");}
    }

    /// <summary>
    /// datestored database field.
    /// </summary>
    /// <remarks>
    /// Maps to an DateTime database field.
    /// </remarks>
    public DateTime datestored
    {
      get {return _datestored;}
      set {setFieldIfDifferent( ref _datestored, value, "datestored");}
    }

    /// <summary>
    /// parentitemnum database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long parentitemnum
    {
      get {return _parentitemnum;}
      set {setFieldIfDifferent( ref _parentitemnum, value, "parentitemnum");}
    }

    #endregion
    #region Column Access Class
    
    /// <summary>
    /// Each column object is bound to _tableDef, and reading any member here first forces the outer
    /// class's static setup.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn FCJOURNALENTRYNUM = DatabaseColumn.Create<IntegerColumn>("fcjournalentrynum", _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly IntegerColumn FCASSOCIATEDTYPEID = DatabaseColumn.Create<IntegerColumn>("fcassociatedtypeid", _tableDef);
      public static readonly DateTimeColumn DATESTORED = DatabaseColumn.Create<DateTimeColumn>("datestored", _tableDef);
      public static readonly IntegerColumn PARENTITEMNUM = DatabaseColumn.Create<IntegerColumn>("parentitemnum", _tableDef);
      /// <summary>
      /// Keep this list in the same order as the field mapping and the column definitions.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(FCJOURNALENTRYNUM, ITEMNUM, FLAGS, FCASSOCIATEDTYPEID, DATESTORED, PARENTITEMNUM);
    }

    #endregion
    #region Column Names Definition

    /// <summary>
    /// Column Names for the fcmjexitemdata Table.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// The fcjournalentrynum column name.
      /// </summary>
      public const string FCJOURNALENTRYNUM = "fcjournalentrynum";
      
      /// <summary>
      /// The itemnum column name.
      /// </summary>
      public const string ITEMNUM = "itemnum";
      
      /// <summary>
      /// The flags column name.
      /// </summary>
      public const string FLAGS = "flags";
      
      /// <summary>
      /// The fcassociatedtypeid column name.
      /// </summary>
      public const string FCASSOCIATEDTYPEID = "fcassociatedtypeid";
      
      /// <summary>
      /// The datestored column name.
      /// </summary>
      public const string DATESTORED = "datestored";
      
      /// <summary>
      /// The parentitemnum column name.
      /// </summary>
      public const string PARENTITEMNUM = "parentitemnum";
    }

    #endregion
    /// <summary>
    /// Default constructor that initializes class members.
    /// </summary>
    public fcmjexitemdata() 
    {
    }

    private static string _tableName;
    /// <summary>
    /// Gets the actual database table name associated with this <see cref="DataObject"/>.
    /// </summary>
    /// <remarks>
    /// <para>This will match the name of the class by default, but this may be different than the class name if this is a renamed table.</para>
    /// <para>This value is essentially a constant; it will be same for all instances of <see cref="DataObject"/>.  
    /// You can use the static property to reference the TableName without first constructing an instance.</para>
    /// </remarks>
    public static new string TableName
    {
      get
      {
        if(_tableName == null)
        {
          // The table name is taken from the class name, so renaming the class renames the mapped
          // table.
          _tableName = typeof(fcmjexitemdata).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Allows subclasses to initialize additional columns for the table.
    /// </summary>
    /// <param name="builder">
    /// This object provides a mean to create and initialize new columns to map
    /// to fields of this class' instances. 
    /// </param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // A field that is left out of this mapping is neither loaded nor saved.
      builder.SetMapAction(
        delegate(IDataObjectMapper objectMapper)
        {
          objectMapper.MapColumn(ref _fcjournalentrynum, Columns.FCJOURNALENTRYNUM);
          objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
          objectMapper.MapColumn(ref _flags, Columns.FLAGS);
          objectMapper.MapColumn(ref _fcassociatedtypeid, Columns.FCASSOCIATEDTYPEID);
          objectMapper.MapColumn(ref _datestored, Columns.DATESTORED);
          objectMapper.MapColumn(ref _parentitemnum, Columns.PARENTITEMNUM);
        });
    }

    /// <summary>
    /// Sets the primary key of the data object based on the "maxnums" value in the database.
    /// </summary>
    /// <remarks>
    /// Your data object implementation can call this in AfterConstruct() if 
    /// you require an assigned numeric primary key value for new data objects.  
    /// The TableDefinition object for the data object provides the MaximumKey value for the single primary key column.
    /// </remarks>
    /// <exception cref="InvalidOperationException">If the primary key is not a single numeric key.</exception>
    /// <param name="dataSourceName">The data source name to use for the key.</param>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <summary>
    /// Indicates if FenteLor performs non-standard key generation for this table.
    /// </summary>        
    /// <remarks>
    /// If this field is true, the default data record generation mechanisms do not 
    /// generate keys for newly created instances of this table's data object.
    /// </remarks>
    public override bool UseNonStandardKeyGeneration
    {
      // Returning false keeps the standard creation path. That path assigns nothing here, because
      // SetMaxnumKey is empty and there is no key column.
      get {return false;}
    }

    internal static TableDefinition initTableDef()
    {
      // Every column has IsPrimary = false and MaxNumKey = 0. That is why SetMaxnumKey has no key
      // to fill.
      ColumnDefinition[] columns = 
        new ColumnDefinition[] {
        new ColumnDefinition(ColumnNames.FCJOURNALENTRYNUM, DataType.Integer)
        { Property = "_fcjournalentrynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer)
        { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
        { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.FCASSOCIATEDTYPEID, DataType.Integer)
        { Property = "_fcassociatedtypeid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.DATESTORED, DataType.DateTime)
        { Property = "_datestored", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.PARENTITEMNUM, DataType.Integer)
        { Property = "_parentitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };

      // This index is not unique and spans entries 0 and 3, fcjournalentrynum and
      // fcassociatedtypeid. Duplicate pairs are therefore allowed, and reordering the column array
      // changes what the index covers.
      IndexDefinition[] indices = 
        new IndexDefinition[] {
        new IndexDefinition("fcmjexitemdata2", new ColumnDefinition[] {columns[0], columns[3]}, DbSpace.Blobs)
      };
      
      // The table and its index are placed in the blob space, unlike the other two tables.
      return new TableDefinition(TableName, columns, indices, DbSpace.Blobs, typeof(fcmjexitemdata), "dranerel");
    }
    /// <summary>
    /// This runs after _tableName is declared, and TableName fills that field on demand while the
    /// definition is built.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
  }
}
