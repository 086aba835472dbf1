using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// fcmjelinetemplate database data record.
  /// </summary>
  /// <remarks>
  /// Schema.fcmjelinetemplate is a data record object that corresponds directly 
  /// to an entry in the core database.
  /// </remarks>
  [Serializable]
  public sealed class fcmjelinetemplate : DataObject
  {
    /// <summary>
    /// Backing fields, filled directly by the column mapper when a row is loaded.
    /// </summary>
    private long _fcjelinetemplnum;
    /// <summary>
    /// The currency columns map to decimal, so amounts are kept without binary floating point
    /// rounding.
    /// </summary>
    private decimal _fcdebitamount;
    private long _fcjetemplatenum;
    private long _seqnum;
    private long _fcaccount;
    private decimal _fccreditamount;
    private long _active;
    private long _flags;

    /// <summary>
    /// Gets the TableDefinition for the database table.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Public Members

    /// <summary>
    /// fcjelinetemplnum database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long fcjelinetemplnum
    {
      get {return _fcjelinetemplnum;}
      // Each setter goes through setFieldIfDifferent with its column name so the base record can
      // see the change. Do not assign the backing field directly.
      set {setFieldIfDifferent( ref _fcjelinetemplnum, value, "fcjelinetemplnum");}
    }

    /// <summary>
    /// fcdebitamount database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Currency database field.
    /// </remarks>
    public decimal fcdebitamount
    {
      get {return _fcdebitamount;}
      set {setFieldIfDifferent( ref _fcdebitamount, value, "fcdebitamount");}
    }

    /// <summary>
    /// fcjetemplatenum database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long fcjetemplatenum
    {
      get {return _fcjetemplatenum;}
      set {setFieldIfDifferent( ref _fcjetemplatenum, value, "fcjetemplatenum");}
    }

    /// <summary>
    /// seqnum database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long seqnum
    {
      get {return _seqnum;}
      set {setFieldIfDifferent( ref _seqnum, value, "seqnum");}
    }

    /// <summary>
    /// fcaccount database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long fcaccount
    {
      get {return _fcaccount;}
      set {setFieldIfDifferent( ref _fcaccount, value, "fcaccount");}
    }

    /// <summary>
    /// fccreditamount database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Currency database field.
    /// </remarks>
    public decimal fccreditamount
    {
      get {return _fccreditamount;}
      set {setFieldIfDifferent( ref _fccreditamount, value, "fccreditamount");}
    }

    /// <summary>
    /// active database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long active
    {
      get {return _active;}
      set {setFieldIfDifferent( ref _active, value, "active");}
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

    #endregion
    #region Column Access Class
    
    /// <summary>
    /// Each column object is bound to _tableDef. Reading any member here first forces the outer
    /// class's static setup, so the definition is built before the columns.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn FCJELINETEMPLNUM = DatabaseColumn.Create<IntegerColumn>("fcjelinetemplnum", _tableDef);
      public static readonly CurrencyColumn FCDEBITAMOUNT = DatabaseColumn.Create<CurrencyColumn>("fcdebitamount", _tableDef);
      public static readonly IntegerColumn FCJETEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("fcjetemplatenum", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      public static readonly IntegerColumn FCACCOUNT = DatabaseColumn.Create<IntegerColumn>("fcaccount", _tableDef);
      public static readonly CurrencyColumn FCCREDITAMOUNT = DatabaseColumn.Create<CurrencyColumn>("fccreditamount", _tableDef);
      public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// Keep this list in the same order as the field mapping and the column definitions.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(FCJELINETEMPLNUM, FCDEBITAMOUNT, FCJETEMPLATENUM, SEQNUM, FCACCOUNT, FCCREDITAMOUNT, ACTIVE, FLAGS);
    }

    #endregion
    #region Column Names Definition

    /// <summary>
    /// Column Names for the fcmjelinetemplate Table.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// The fcjelinetemplnum column name.
      /// </summary>
      public const string FCJELINETEMPLNUM = "fcjelinetemplnum";

      /// <summary>
      /// The fcdebitamount column name.
      /// </summary>
      public const string FCDEBITAMOUNT = "fcdebitamount";

      /// <summary>
      /// The fcjetemplatenum column name.
      /// </summary>
      public const string FCJETEMPLATENUM = "fcjetemplatenum";

      /// <summary>
      /// The seqnum column name.
      /// </summary>
      public const string SEQNUM = "seqnum";

      /// <summary>
      /// The fcaccount column name.
      /// </summary>
      public const string FCACCOUNT = "fcaccount";

      /// <summary>
      /// The fccreditamount column name.
      /// </summary>
      public const string FCCREDITAMOUNT = "fccreditamount";

      /// <summary>
      /// The active column name.
      /// </summary>
      public const string ACTIVE = "active";

      /// <summary>
      /// The flags column name.
      /// </summary>
      public const string FLAGS = "flags";
    }

    #endregion
    /// <summary>
    /// Default constructor that initializes class members.
    /// </summary>
    public fcmjelinetemplate() 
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
          _tableName = typeof(fcmjelinetemplate).Name;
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
      // Any field that is not mapped here is neither loaded nor saved.
      builder.SetMapAction(
        delegate(IDataObjectMapper objectMapper)
        {
          objectMapper.MapColumn(ref _fcjelinetemplnum, Columns.FCJELINETEMPLNUM);
          objectMapper.MapColumn(ref _fcdebitamount, Columns.FCDEBITAMOUNT);
          objectMapper.MapColumn(ref _fcjetemplatenum, Columns.FCJETEMPLATENUM);
          objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
          objectMapper.MapColumn(ref _fcaccount, Columns.FCACCOUNT);
          objectMapper.MapColumn(ref _fccreditamount, Columns.FCCREDITAMOUNT);
          objectMapper.MapColumn(ref _active, Columns.ACTIVE);
          objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
      // Zero marks an unassigned key. A key that already exists is never replaced, so repeated
      // calls draw only one number.
      if(0L == fcjelinetemplnum)
      {
        // The key comes from the legacy key counter for line templates, not from an identity
        // column (IsIdentity = false).
        fcjelinetemplnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCJELineTemplNum);
      }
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
      // Returning false keeps the standard creation path, which assigns keys through SetMaxnumKey.
      get {return false;}
    }

    internal static TableDefinition initTableDef()
    {
      // The index below refers to entry 0 by position, so fcjelinetemplnum has to stay first in
      // this array.
      ColumnDefinition[] columns = 
        new ColumnDefinition[] {
        new ColumnDefinition(ColumnNames.FCJELINETEMPLNUM, DataType.Integer)
        { Property = "_fcjelinetemplnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 567 },
        new ColumnDefinition(ColumnNames.FCDEBITAMOUNT, DataType.Currency)
        { Property = "_fcdebitamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.FCJETEMPLATENUM, DataType.Integer)
        { Property = "_fcjetemplatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.SEQNUM, DataType.Integer)
        { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.FCACCOUNT, DataType.Integer)
        { Property = "_fcaccount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.FCCREDITAMOUNT, DataType.Currency)
        { Property = "_fccreditamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ACTIVE, DataType.Integer)
        { Property = "_active", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
        { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };

      // The only index is the unique one on the key column. Lookups by fcjetemplatenum or seqnum
      // have no index of their own here.
      IndexDefinition[] indices = 
        new IndexDefinition[] {
        new IndexDefinition("fcmjelinetemplate1", new ColumnDefinition[] {columns[0]}, DbSpace.Tables){IsUnique = true}
      };
      
      // The table and its index are both placed in the table space.
      return new TableDefinition(TableName, columns, indices, DbSpace.Tables, typeof(fcmjelinetemplate), "dranerel");
    }
    /// <summary>
    /// This initializer comes after _tableName, and TableName fills that field on demand while the
    /// definition is built.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
  }
}
