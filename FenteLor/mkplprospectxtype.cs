/*
 * Maps one row of the mkplprospectxtype table onto a serializable object holding thirteen long
 * columns and one string column. A static table definition is built once by initTableDef and
 * describes the columns and two indexes. The nested Columns class builds typed column handles from
 * that definition. InitializeColumns binds each backing field to its handle so the data layer can
 * fill and read the fields directly. Every property setter goes through setFieldIfDifferent with
 * the column name, and SetMaxnumKey fills a zero primary key from the key generator before the row
 * needs one.
 */
using System;
using System.ComponentModel;
using System.Data;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Provides a DataObject representation of the 'mkplprospectxtype' table in the database
  /// </summary>
  [Serializable]
  public sealed class mkplprospectxtype : DataObject
  {
    #region TableName/TableDefinition

    /// <summary>
    /// Gets the base table definition for the mkplprospectxtype table.
    /// </summary>
    /// <returns>Table definition</returns>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    
    /// <summary>
    /// Backing field for the primary key; a value of zero is what SetMaxnumKey treats as no key
    /// assigned yet.
    /// </summary>
    private long _mkplprosptypenum;
    private long _mkplprospectnum;
    private long _mkplcasetype;
    private long _primarycontact;
    private long _packetnum;
    private long _mkplcontacttype;
    private long _bidtemplatenum;
    private long _accepttemplatenum;
    private long _rejecttemplatenum;
    private long _bindtemplatenum;
    private long _contactflags;
    private long _flags;
    private long _displayorder;

    /// <summary>
    /// Created by initTableDef during the class's static initialization, so the Columns fields that
    /// read it see a built definition. initTableDef must therefore never reference Columns, or
    /// those handles could be created against a null definition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    
    #endregion

    #region Fields

    /// <summary>
    /// Gets or sets mkplprosptypenum.
    /// </summary>
    /// <remarks>This field is part of the primary key for this table.</remarks>
    public long mkplprosptypenum
    {
      get { return _mkplprosptypenum; }
      // Each setter passes the field by ref with its column name as a literal string, which must
      // match the ColumnDefinition name built in initTableDef.
      set { setFieldIfDifferent(ref _mkplprosptypenum, value, "mkplprosptypenum"); }
    }
    
    /// <summary>
    /// Gets or sets mkplprospectnum.
    /// </summary>
    public long mkplprospectnum
    {
      get { return _mkplprospectnum; }
      set { setFieldIfDifferent(ref _mkplprospectnum, value, "mkplprospectnum"); }
    }
    
    /// <summary>
    /// Gets or sets mkplcasetype.
    /// </summary>
    public long mkplcasetype
    {
      get { return _mkplcasetype; }
      set { setFieldIfDifferent(ref _mkplcasetype, value, "mkplcasetype"); }
    }
    
    /// <summary>
    /// Gets or sets primarycontact.
    /// </summary>
    public long primarycontact
    {
      get { return _primarycontact; }
      set { setFieldIfDifferent(ref _primarycontact, value, "primarycontact"); }
    }
    
    /// <summary>
    /// Gets or sets packetnum.
    /// </summary>
    public long packetnum
    {
      get { return _packetnum; }
      set { setFieldIfDifferent(ref _packetnum, value, "packetnum"); }
    }
    
    /// <summary>
    /// Gets or sets mkplcontacttype.
    /// </summary>
    public long mkplcontacttype
    {
      get { return _mkplcontacttype; }
      set { setFieldIfDifferent(ref _mkplcontacttype, value, "mkplcontacttype"); }
    }
    
    /// <summary>
    /// Gets or sets bidtemplatenum.
    /// </summary>
    public long bidtemplatenum
    {
      get { return _bidtemplatenum; }
      set { setFieldIfDifferent(ref _bidtemplatenum, value, "bidtemplatenum"); }
    }
    
    /// <summary>
    /// Gets or sets accepttemplatenum.
    /// </summary>
    public long accepttemplatenum
    {
      get { return _accepttemplatenum; }
      set { setFieldIfDifferent(ref _accepttemplatenum, value, "accepttemplatenum"); }
    }
    
    /// <summary>
    /// Gets or sets rejecttemplatenum.
    /// </summary>
    public long rejecttemplatenum
    {
      get { return _rejecttemplatenum; }
      set { setFieldIfDifferent(ref _rejecttemplatenum, value, "rejecttemplatenum"); }
    }
    
    /// <summary>
    /// Gets or sets bindtemplatenum.
    /// </summary>
    public long bindtemplatenum
    {
      get { return _bindtemplatenum; }
      set { setFieldIfDifferent(ref _bindtemplatenum, value, "bindtemplatenum"); }
    }
    
    /// <summary>
    /// Gets or sets contactflags.
    /// </summary>
    public long contactflags
    {
      get { return _contactflags; }
      set { setFieldIfDifferent(ref _contactflags, value, "contactflags"); }
    }
    
    /// <summary>
    /// Gets or sets flags.
    /// </summary>
    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }
    
    /// <summary>
    /// Gets or sets displayorder.
    /// </summary>
    public long displayorder
    {
      get { return _displayorder; }
      set { setFieldIfDifferent(ref _displayorder, value, "displayorder"); }
    }
    
    /// <summary>
    /// The only string column; it starts from a shared default constant rather than null, so a new
    /// object has a value here before any database read.
    /// </summary>
    private string _contactconfig = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    
    /// <summary>
    /// Gets or sets contactconfig.
    /// </summary>
    public string contactconfig
    {
      get { return _contactconfig; }
      set { setFieldIfDifferent(ref _contactconfig, value, "contactconfig"); }
    }
      

    #endregion

    #region Class Methods
    

    /// <summary>
    /// Create a new mkplprospectxtype object
    /// </summary>
    public mkplprospectxtype()
    {

    }

    /// <summary>
    /// Cache for TableName, filled on first read.
    /// </summary>
    private static string _tableName;
    /// <summary>
    /// Gets the physical table name in the database represented by this class
    /// </summary>
    public static string TableName
    {
      get
      {
        // The cache is filled from the class name, which is the same text initTableDef passes as
        // the table name. Two threads racing here both compute the same string, so the result does
        // not depend on which write lands.
        if (_tableName == null)
          _tableName = typeof(mkplprospectxtype).Name;
        return _tableName;
      }
    }

    /// <summary>
    /// Maps the table structure defined in the database to the mkplprospectxtype class.
    /// </summary>
    /// <param name="builder">DatabaseColumnBuilder to use to create columns</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The mapper receives every backing field by ref, paired with the Columns handle of the same
      // name. A new column needs a field, a property, a ColumnDefinition, a Columns entry and a
      // ColumnNames constant as well as a MapColumn line here, or it is never read or written.
      builder.SetMapAction(objectMapper =>
      {
        // Fields are mapped in the same order in which initTableDef lists the columns.
        objectMapper.MapColumn(ref _mkplprosptypenum, Columns.MKPLPROSPTYPENUM);
        objectMapper.MapColumn(ref _mkplprospectnum, Columns.MKPLPROSPECTNUM);
        objectMapper.MapColumn(ref _mkplcasetype, Columns.MKPLCASETYPE);
        objectMapper.MapColumn(ref _primarycontact, Columns.PRIMARYCONTACT);
        objectMapper.MapColumn(ref _packetnum, Columns.PACKETNUM);
        objectMapper.MapColumn(ref _mkplcontacttype, Columns.MKPLCONTACTTYPE);
        objectMapper.MapColumn(ref _bidtemplatenum, Columns.BIDTEMPLATENUM);
        objectMapper.MapColumn(ref _accepttemplatenum, Columns.ACCEPTTEMPLATENUM);
        objectMapper.MapColumn(ref _rejecttemplatenum, Columns.REJECTTEMPLATENUM);
        objectMapper.MapColumn(ref _bindtemplatenum, Columns.BINDTEMPLATENUM);
        objectMapper.MapColumn(ref _contactflags, Columns.CONTACTFLAGS);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _displayorder, Columns.DISPLAYORDER);
        objectMapper.MapColumn(ref _contactconfig, Columns.CONTACTCONFIG);
      });
    }
    
  /// <summary>
  /// Gets a new max-num key for mkplprospectxtype
  /// </summary>
  /// <param name="dataSourceName">name of the data source</param>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Only a zero key is replaced, so a key set by the caller or loaded from the database is
      // kept. Calling this twice draws at most one key, because the second call sees a nonzero
      // value.
      if (mkplprosptypenum == 0)
        {
          // The assignment goes through the property setter rather than the field, so it passes
          // through setFieldIfDifferent like any other change.
          mkplprosptypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MarketPlaceProspectTypeNum);
        }
    }

    /// <summary>
    /// Gets a value indicating whether object uses non-standard key generation
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
      

    #endregion

    #region TableDefinition Generation

    /// <summary>
    /// Builds the column and index metadata once for the static _tableDef. Each Property string
    /// must match its backing field's name exactly, because it is given as a literal rather than
    /// tied to the field.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      
      // The primary key is the only column with IsPrimary set and a nonzero MaxNumKey. IsIdentity
      // is false, so the value is not produced by the database; it comes from SetMaxnumKey.
      var _mkplprosptypenum = new ColumnDefinition("mkplprosptypenum", DataType.INTEGER)
      {
        Property="_mkplprosptypenum" , 
        IsPrimary = true, 
        IsIdentity = false,
        MaxNumKey = 1181
        };
      // Every non-key column below uses the same settings: not primary, not identity, MaxNumKey 0.
      var _mkplprospectnum = new ColumnDefinition("mkplprospectnum", DataType.INTEGER)
      {
        Property="_mkplprospectnum" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _mkplcasetype = new ColumnDefinition("mkplcasetype", DataType.INTEGER)
      {
        Property="_mkplcasetype" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _primarycontact = new ColumnDefinition("primarycontact", DataType.INTEGER)
      {
        Property="_primarycontact" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _packetnum = new ColumnDefinition("packetnum", DataType.INTEGER)
      {
        Property="_packetnum" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _mkplcontacttype = new ColumnDefinition("mkplcontacttype", DataType.INTEGER)
      {
        Property="_mkplcontacttype" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _bidtemplatenum = new ColumnDefinition("bidtemplatenum", DataType.INTEGER)
      {
        Property="_bidtemplatenum" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _accepttemplatenum = new ColumnDefinition("accepttemplatenum", DataType.INTEGER)
      {
        Property="_accepttemplatenum" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _rejecttemplatenum = new ColumnDefinition("rejecttemplatenum", DataType.INTEGER)
      {
        Property="_rejecttemplatenum" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _bindtemplatenum = new ColumnDefinition("bindtemplatenum", DataType.INTEGER)
      {
        Property="_bindtemplatenum" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _contactflags = new ColumnDefinition("contactflags", DataType.INTEGER)
      {
        Property="_contactflags" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _flags = new ColumnDefinition("flags", DataType.INTEGER)
      {
        Property="_flags" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _displayorder = new ColumnDefinition("displayorder", DataType.INTEGER)
      {
        Property="_displayorder" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      // The only non-integer column, declared as VARCHAR with a 64000 length, matching the string
      // field _contactconfig.
      var _contactconfig = new ColumnDefinition("contactconfig", DataType.VARCHAR, 64000)
      {
        Property="_contactconfig" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };

      // The first index covers the primary key and is marked unique. The second covers
      // mkplprospectnum, and IsUnique is not set on it, so several rows may share the same
      // mkplprospectnum value.
      var _indexes = new IndexDefinition[]
      {
        new IndexDefinition("mkplprospectxtype1", new[]{_mkplprosptypenum}, DbSpace.DataTable) {IsUnique = true},
        new IndexDefinition("mkplprospectxtype2", new[]{_mkplprospectnum}, DbSpace.DataTable)
      };

      // The column array here and Columns.All list the same fourteen columns in the same order.
      // The class type is passed in so the definition can be tied back to this DataObject.
      return new TableDefinition("mkplprospectxtype", new[]{_mkplprosptypenum, _mkplprospectnum, _mkplcasetype, _primarycontact, _packetnum, _mkplcontacttype, _bidtemplatenum, _accepttemplatenum, _rejecttemplatenum, _bindtemplatenum, _contactflags, _flags, _displayorder, _contactconfig}, _indexes, DbSpace.DataTable, typeof(mkplprospectxtype), "dranerel");
    }
    #endregion

    #region Column Constants
    /// <summary>
    /// Contains columns defined in the mkplprospectxtype table
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// Each handle is created by column name against _tableDef. The name must match a
      /// ColumnDefinition in initTableDef, and the handle type (IntegerColumn or VarcharColumn)
      /// follows that column's DataType.
      /// </summary>
      public static readonly IntegerColumn MKPLPROSPTYPENUM = DatabaseColumn.Create<IntegerColumn>("mkplprosptypenum", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn MKPLPROSPECTNUM = DatabaseColumn.Create<IntegerColumn>("mkplprospectnum", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn MKPLCASETYPE = DatabaseColumn.Create<IntegerColumn>("mkplcasetype", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn PRIMARYCONTACT = DatabaseColumn.Create<IntegerColumn>("primarycontact", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn PACKETNUM = DatabaseColumn.Create<IntegerColumn>("packetnum", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn MKPLCONTACTTYPE = DatabaseColumn.Create<IntegerColumn>("mkplcontacttype", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn BIDTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("bidtemplatenum", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn ACCEPTTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("accepttemplatenum", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn REJECTTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("rejecttemplatenum", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn BINDTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("bindtemplatenum", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn CONTACTFLAGS = DatabaseColumn.Create<IntegerColumn>("contactflags", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", mkplprospectxtype._tableDef);
      public static readonly IntegerColumn DISPLAYORDER = DatabaseColumn.Create<IntegerColumn>("displayorder", mkplprospectxtype._tableDef);
      /// <summary>
      /// The only VarcharColumn handle, matching the VARCHAR definition of contactconfig.
      /// </summary>
      public static readonly VarcharColumn CONTACTCONFIG = DatabaseColumn.Create<VarcharColumn>("contactconfig", mkplprospectxtype._tableDef);

    /// <summary>
    /// Groups all fourteen handles in table order. It is declared after them, so static
    /// initialization reads them once they have been assigned.
    /// </summary>
    public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{MKPLPROSPTYPENUM, MKPLPROSPECTNUM, MKPLCASETYPE, PRIMARYCONTACT, PACKETNUM, MKPLCONTACTTYPE, BIDTEMPLATENUM, ACCEPTTEMPLATENUM, REJECTTEMPLATENUM, BINDTEMPLATENUM, CONTACTFLAGS, FLAGS, DISPLAYORDER, CONTACTCONFIG});
    }
      
    /// <summary>
    /// Plain compile-time string constants for the same column names. They can be used where a
    /// constant expression is required, such as attribute arguments or switch labels, without
    /// touching _tableDef.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// Each value must stay identical to the name used in initTableDef and in Columns.
      /// </summary>
      public const string MKPLPROSPTYPENUM = "mkplprosptypenum";
      public const string MKPLPROSPECTNUM = "mkplprospectnum";
      public const string MKPLCASETYPE = "mkplcasetype";
      public const string PRIMARYCONTACT = "primarycontact";
      public const string PACKETNUM = "packetnum";
      public const string MKPLCONTACTTYPE = "mkplcontacttype";
      public const string BIDTEMPLATENUM = "bidtemplatenum";
      public const string ACCEPTTEMPLATENUM = "accepttemplatenum";
      public const string REJECTTEMPLATENUM = "rejecttemplatenum";
      public const string BINDTEMPLATENUM = "bindtemplatenum";
      public const string CONTACTFLAGS = "contactflags";
      public const string FLAGS = "flags";
      public const string DISPLAYORDER = "displayorder";
      public const string CONTACTCONFIG = "contactconfig";
    }

    #endregion
  }
}
