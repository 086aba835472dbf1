/*
 * Maps rows of the keytypetable table to objects. A static TableDefinition built once by
 * initTableDef describes 22 columns and two unique indexes; the nested Columns class turns that
 * definition into typed column objects for building queries, and ColumnNames repeats the same
 * names as plain string constants. Each instance keeps one backing field per column. Property
 * setters route changes through the base class's setFieldIfDifferent, while InitializeColumns
 * hands the mapper direct references to the same fields for reading and writing rows. Before
 * saving, SetMaxnumKey fills in a generated keytypenum when the object has none.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
  /// <summary>
  /// Data Access class for the "keytypetable" table.
  /// </summary>
  [Serializable]
  public sealed class keytypetable : DataObject {
    /// <summary>
    /// The table as the query builder's From and Join take it.
    /// </summary>
    public static keytypetable TABLE_NAME => new keytypetable();

    #region Table Definition
    
    /// <summary>
    /// Built once by initTableDef when the class is initialized and shared by all instances. The
    /// field initializers in Columns read it, and reaching it from Columns first still runs this
    /// class's static initialization before the value is read.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Define the columns of this table for SQL statement construction
    /// </summary>
    public static class Columns {
      
      /// <summary>
      /// Column: keytypenum
      /// </summary>
      public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( "keytypenum", _tableDef );
    
      /// <summary>
      /// Column: keytype
      /// </summary>
      public static readonly CharColumn KEYTYPE = DatabaseColumn.Create<CharColumn>( "keytype", _tableDef );
    
      /// <summary>
      /// Column: keytypemask
      /// </summary>
      public static readonly CharColumn KEYTYPEMASK = DatabaseColumn.Create<CharColumn>( "keytypemask", _tableDef );
    
      /// <summary>
      /// Column: keytypeflags
      /// </summary>
      public static readonly IntegerColumn KEYTYPEFLAGS = DatabaseColumn.Create<IntegerColumn>( "keytypeflags", _tableDef );
    
      /// <summary>
      /// Column: datatype
      /// </summary>
      public static readonly IntegerColumn DATATYPE = DatabaseColumn.Create<IntegerColumn>( "datatype", _tableDef );
    
      /// <summary>
      /// Column: keytypelen
      /// </summary>
      public static readonly IntegerColumn KEYTYPELEN = DatabaseColumn.Create<IntegerColumn>( "keytypelen", _tableDef );
    
      /// <summary>
      /// Column: compositeflag
      /// </summary>
      public static readonly IntegerColumn COMPOSITEFLAG = DatabaseColumn.Create<IntegerColumn>( "compositeflag", _tableDef );
    
      /// <summary>
      /// Column: badprimarykey
      /// </summary>
      public static readonly IntegerColumn BADPRIMARYKEY = DatabaseColumn.Create<IntegerColumn>( "badprimarykey", _tableDef );
    
      /// <summary>
      /// Column: numrows
      /// </summary>
      public static readonly IntegerColumn NUMROWS = DatabaseColumn.Create<IntegerColumn>( "numrows", _tableDef );
    
      /// <summary>
      /// Column: numrefs
      /// </summary>
      public static readonly IntegerColumn NUMREFS = DatabaseColumn.Create<IntegerColumn>( "numrefs", _tableDef );
    
      /// <summary>
      /// Column: disttype
      /// </summary>
      public static readonly IntegerColumn DISTTYPE = DatabaseColumn.Create<IntegerColumn>( "disttype", _tableDef );
    
      /// <summary>
      /// Column: staticstring
      /// </summary>
      public static readonly CharColumn STATICSTRING = DatabaseColumn.Create<CharColumn>( "staticstring", _tableDef );
    
      /// <summary>
      /// Column: dropdownset
      /// </summary>
      public static readonly IntegerColumn DROPDOWNSET = DatabaseColumn.Create<IntegerColumn>( "dropdownset", _tableDef );
    
      /// <summary>
      /// Column: keywordsetnum
      /// </summary>
      public static readonly IntegerColumn KEYWORDSETNUM = DatabaseColumn.Create<IntegerColumn>( "keywordsetnum", _tableDef );
    
      /// <summary>
      /// Column: lockkeys
      /// </summary>
      public static readonly IntegerColumn LOCKKEYS = DatabaseColumn.Create<IntegerColumn>( "lockkeys", _tableDef );
    
      /// <summary>
      /// Column: keytypeflags2
      /// </summary>
      public static readonly IntegerColumn KEYTYPEFLAGS2 = DatabaseColumn.Create<IntegerColumn>( "keytypeflags2", _tableDef );
    
      /// <summary>
      /// Column: columnwidth
      /// </summary>
      public static readonly IntegerColumn COLUMNWIDTH = DatabaseColumn.Create<IntegerColumn>( "columnwidth", _tableDef );
    
      /// <summary>
      /// Column: dateformat
      /// </summary>
      public static readonly IntegerColumn DATEFORMAT = DatabaseColumn.Create<IntegerColumn>( "dateformat", _tableDef );
    
      /// <summary>
      /// Column: dateseparator
      /// </summary>
      public static readonly IntegerColumn DATESEPARATOR = DatabaseColumn.Create<IntegerColumn>( "dateseparator", _tableDef );
    
      /// <summary>
      /// Column: currencyformatnum
      /// </summary>
      public static readonly IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>( "currencyformatnum", _tableDef );
    
      /// <summary>
      /// Column: mulkeysetablenum
      /// </summary>
      public static readonly IntegerColumn MULKEYSETABLENUM = DatabaseColumn.Create<IntegerColumn>( "mulkeysetablenum", _tableDef );
    
      /// <summary>
      /// Column: securitymask
      /// </summary>
      public static readonly CharColumn SECURITYMASK = DatabaseColumn.Create<CharColumn>( "securitymask", _tableDef );
    
      /// <summary>
      /// Gathers the 22 column objects in table order so every column can be selected at once.
      /// Static field initializers run in textual order, so this must stay below the individual
      /// columns; placed above them, the array would be built from fields that are still null.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
        KEYTYPENUM,
        KEYTYPE,
        KEYTYPEMASK,
        KEYTYPEFLAGS,
        DATATYPE,
        KEYTYPELEN,
        COMPOSITEFLAG,
        BADPRIMARYKEY,
        NUMROWS,
        NUMREFS,
        DISTTYPE,
        STATICSTRING,
        DROPDOWNSET,
        KEYWORDSETNUM,
        LOCKKEYS,
        KEYTYPEFLAGS2,
        COLUMNWIDTH,
        DATEFORMAT,
        DATESEPARATOR,
        CURRENCYFORMATNUM,
        MULKEYSETABLENUM,
        SECURITYMASK,
      });
    }

    /// <summary>
    /// Define the column names of this table as constants for General\Miscellaneous uses
    /// </summary>
    public static class ColumnNames {
      /// <summary>
      /// These literals are kept apart from the names in Columns and initTableDef, so renaming a
      /// column means changing it in all three places; nothing here checks that they agree.
      /// </summary>
      public const string KEYTYPENUM = "keytypenum";
      public const string KEYTYPE = "keytype";
      public const string KEYTYPEMASK = "keytypemask";
      public const string KEYTYPEFLAGS = "keytypeflags";
      public const string DATATYPE = "datatype";
      public const string KEYTYPELEN = "keytypelen";
      public const string COMPOSITEFLAG = "compositeflag";
      public const string BADPRIMARYKEY = "badprimarykey";
      public const string NUMROWS = "numrows";
      public const string NUMREFS = "numrefs";
      public const string DISTTYPE = "disttype";
      public const string STATICSTRING = "staticstring";
      public const string DROPDOWNSET = "dropdownset";
      public const string KEYWORDSETNUM = "keywordsetnum";
      public const string LOCKKEYS = "lockkeys";
      public const string KEYTYPEFLAGS2 = "keytypeflags2";
      public const string COLUMNWIDTH = "columnwidth";
      public const string DATEFORMAT = "dateformat";
      public const string DATESEPARATOR = "dateseparator";
      public const string CURRENCYFORMATNUM = "currencyformatnum";
      public const string MULKEYSETABLENUM = "mulkeysetablenum";
      public const string SECURITYMASK = "securitymask";
    }

    /// <summary>
    /// Hands the framework the one static definition rather than building a new one, so every
    /// keytypetable object reports the same columns, keys and indexes.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    /// <summary>
    /// Describes the table for statement building. Each ColumnDefinition gives the column name, its
    /// data type and, for Char columns, a length, plus the name of the backing field that holds it.
    /// Only keytypenum is marked primary and only it has a nonzero MaxNumKey; no column is an
    /// identity, and SetMaxnumKey supplies keytypenum in code. The order of this array matters
    /// because the index definitions below pick columns by position.
    /// </summary>
    internal static TableDefinition initTableDef() {
      var columns = new ColumnDefinition[] {
          new ColumnDefinition("keytypenum",DataType.Integer){
            // Property must spell the private field exactly, underscore included, because it is a
            // plain string and renaming _keytypenum would not update it; the same holds for every
            // Property below.
            Property = "_keytypenum",
            IsPrimary = true,
            IsIdentity = false,
            MaxNumKey = 16,
          },
          new ColumnDefinition("keytype",DataType.Char,51){
            Property = "_keytype",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("keytypemask",DataType.Char,51){
            Property = "_keytypemask",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("keytypeflags",DataType.Integer){
            Property = "_keytypeflags",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("datatype",DataType.Integer){
            Property = "_datatype",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("keytypelen",DataType.Integer){
            Property = "_keytypelen",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("compositeflag",DataType.Integer){
            Property = "_compositeflag",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("badprimarykey",DataType.Integer){
            Property = "_badprimarykey",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("numrows",DataType.Integer){
            Property = "_numrows",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("numrefs",DataType.Integer){
            Property = "_numrefs",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("disttype",DataType.Integer){
            Property = "_disttype",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("staticstring",DataType.Char,151){
            Property = "_staticstring",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("dropdownset",DataType.Integer){
            Property = "_dropdownset",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("keywordsetnum",DataType.Integer){
            Property = "_keywordsetnum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("lockkeys",DataType.Integer){
            Property = "_lockkeys",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("keytypeflags2",DataType.Integer){
            Property = "_keytypeflags2",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("columnwidth",DataType.Integer){
            Property = "_columnwidth",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("dateformat",DataType.Integer){
            Property = "_dateformat",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("dateseparator",DataType.Integer){
            Property = "_dateseparator",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("currencyformatnum",DataType.Integer){
            Property = "_currencyformatnum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("mulkeysetablenum",DataType.Integer){
            Property = "_mulkeysetablenum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("securitymask",DataType.Char,51){
            Property = "_securitymask",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
      };
      // Both indexes are declared unique: keytypetable1 covers keytypenum together with keytype,
      // and keytypetable2 covers keytype alone. columns[0] and columns[1] are positions in the
      // array above, so moving a column definition there changes what these indexes cover.
      var indexes = new IndexDefinition[] {
          new IndexDefinition( "keytypetable1", new ColumnDefinition[] { columns[0], columns[1], }, DbSpace.Index){ IsUnique = true },
          new IndexDefinition( "keytypetable2", new ColumnDefinition[] { columns[1], }, DbSpace.Index){ IsUnique = true },
      };
      // Combines the table name, the column and index arrays, the data space and this class's type
      // into the definition that GetTableDefinition returns and that Columns reads.
      return new TableDefinition("keytypetable", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(keytypetable), "dranerel" );
    }
    #endregion

    #region Properties
    /// <summary>
    /// Each property pairs a private field with a setter that passes the field by reference, the
    /// new value and the column name to the base class's setFieldIfDifferent instead of assigning
    /// directly; the name passed must match the column. The long fields start at 0, which
    /// SetMaxnumKey treats as no key yet.
    /// </summary>
    private long _keytypenum;
    public long keytypenum {
      get { return _keytypenum; }
      set { this.setFieldIfDifferent( ref this._keytypenum, value, "keytypenum" ); }
    }

    /// <summary>
    /// String fields start from the shared Common.Default.ONBASE_DEFAULT_STRING value instead of
    /// the C# default, so a new object holds that value in keytype until it is set or filled from a
    /// row. keytypemask, staticstring and securitymask start the same way.
    /// </summary>
    private string _keytype = Common.Default.ONBASE_DEFAULT_STRING;
    public string keytype {
      get { return _keytype; }
      set { this.setFieldIfDifferent( ref this._keytype, value, "keytype" ); }
    }

    private string _keytypemask = Common.Default.ONBASE_DEFAULT_STRING;
    public string keytypemask {
      get { return _keytypemask; }
      set { this.setFieldIfDifferent( ref this._keytypemask, value, "keytypemask" ); }
    }

    /// <summary>
    /// keytypeflags and keytypeflags2 are stored as plain long values; nothing in this class reads
    /// or combines their bits.
    /// </summary>
    private long _keytypeflags;
    public long keytypeflags {
      get { return _keytypeflags; }
      set { this.setFieldIfDifferent( ref this._keytypeflags, value, "keytypeflags" ); }
    }

    private long _datatype;
    public long datatype {
      get { return _datatype; }
      set { this.setFieldIfDifferent( ref this._datatype, value, "datatype" ); }
    }

    private long _keytypelen;
    public long keytypelen {
      get { return _keytypelen; }
      set { this.setFieldIfDifferent( ref this._keytypelen, value, "keytypelen" ); }
    }

    private long _compositeflag;
    public long compositeflag {
      get { return _compositeflag; }
      set { this.setFieldIfDifferent( ref this._compositeflag, value, "compositeflag" ); }
    }

    private long _badprimarykey;
    public long badprimarykey {
      get { return _badprimarykey; }
      set { this.setFieldIfDifferent( ref this._badprimarykey, value, "badprimarykey" ); }
    }

    private long _numrows;
    public long numrows {
      get { return _numrows; }
      set { this.setFieldIfDifferent( ref this._numrows, value, "numrows" ); }
    }

    private long _numrefs;
    public long numrefs {
      get { return _numrefs; }
      set { this.setFieldIfDifferent( ref this._numrefs, value, "numrefs" ); }
    }

    private long _disttype;
    public long disttype {
      get { return _disttype; }
      set { this.setFieldIfDifferent( ref this._disttype, value, "disttype" ); }
    }

    private string _staticstring = Common.Default.ONBASE_DEFAULT_STRING;
    public string staticstring {
      get { return _staticstring; }
      set { this.setFieldIfDifferent( ref this._staticstring, value, "staticstring" ); }
    }

    private long _dropdownset;
    public long dropdownset {
      get { return _dropdownset; }
      set { this.setFieldIfDifferent( ref this._dropdownset, value, "dropdownset" ); }
    }

    private long _keywordsetnum;
    public long keywordsetnum {
      get { return _keywordsetnum; }
      set { this.setFieldIfDifferent( ref this._keywordsetnum, value, "keywordsetnum" ); }
    }

    private long _lockkeys;
    public long lockkeys {
      get { return _lockkeys; }
      set { this.setFieldIfDifferent( ref this._lockkeys, value, "lockkeys" ); }
    }

    private long _keytypeflags2;
    public long keytypeflags2 {
      get { return _keytypeflags2; }
      set { this.setFieldIfDifferent( ref this._keytypeflags2, value, "keytypeflags2" ); }
    }

    private long _columnwidth;
    public long columnwidth {
      get { return _columnwidth; }
      set { this.setFieldIfDifferent( ref this._columnwidth, value, "columnwidth" ); }
    }

    private long _dateformat;
    public long dateformat {
      get { return _dateformat; }
      set { this.setFieldIfDifferent( ref this._dateformat, value, "dateformat" ); }
    }

    private long _dateseparator;
    public long dateseparator {
      get { return _dateseparator; }
      set { this.setFieldIfDifferent( ref this._dateseparator, value, "dateseparator" ); }
    }

    private long _currencyformatnum;
    public long currencyformatnum {
      get { return _currencyformatnum; }
      set { this.setFieldIfDifferent( ref this._currencyformatnum, value, "currencyformatnum" ); }
    }

    private long _mulkeysetablenum;
    public long mulkeysetablenum {
      get { return _mulkeysetablenum; }
      set { this.setFieldIfDifferent( ref this._mulkeysetablenum, value, "mulkeysetablenum" ); }
    }

    private string _securitymask = Common.Default.ONBASE_DEFAULT_STRING;
    public string securitymask {
      get { return _securitymask; }
      set { this.setFieldIfDifferent( ref this._securitymask, value, "securitymask" ); }
    }
    #endregion

    #region Initialize
    /// <summary>
    /// Cache for TableName, filled on first read.
    /// </summary>
    [NonSerialized]
    private static string _tableName;

    /// <summary>
    /// Gets the name of the table "keytypetable".
    /// </summary>
    public static string TableName {
      get {
        // The name comes from the class's type, so TableName yields "keytypetable" and follows the
        // class name if it is renamed. If two threads read it before it is set, each stores the
        // same string.
        if (_tableName == null) {
          _tableName = typeof( keytypetable ).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// A map of property names to data columns, used for populating 
    /// objects from IDataReaders and for assembling data when inserting or updating.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      // Registers a delegate instead of mapping right away; the builder runs it later with its
      // mapper, and the lambda captures this object. Each MapColumn call receives a backing field
      // by ref, so any value it writes lands in the field directly and does not pass through the
      // property setter. The fields listed here, the Property names in initTableDef and the
      // Columns entries must all name the same 22 columns.
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn( ref _keytypenum, keytypetable.Columns.KEYTYPENUM);
        objectMapper.MapColumn( ref _keytype, keytypetable.Columns.KEYTYPE);
        objectMapper.MapColumn( ref _keytypemask, keytypetable.Columns.KEYTYPEMASK);
        objectMapper.MapColumn( ref _keytypeflags, keytypetable.Columns.KEYTYPEFLAGS);
        objectMapper.MapColumn( ref _datatype, keytypetable.Columns.DATATYPE);
        objectMapper.MapColumn( ref _keytypelen, keytypetable.Columns.KEYTYPELEN);
        objectMapper.MapColumn( ref _compositeflag, keytypetable.Columns.COMPOSITEFLAG);
        objectMapper.MapColumn( ref _badprimarykey, keytypetable.Columns.BADPRIMARYKEY);
        objectMapper.MapColumn( ref _numrows, keytypetable.Columns.NUMROWS);
        objectMapper.MapColumn( ref _numrefs, keytypetable.Columns.NUMREFS);
        objectMapper.MapColumn( ref _disttype, keytypetable.Columns.DISTTYPE);
        objectMapper.MapColumn( ref _staticstring, keytypetable.Columns.STATICSTRING);
        objectMapper.MapColumn( ref _dropdownset, keytypetable.Columns.DROPDOWNSET);
        objectMapper.MapColumn( ref _keywordsetnum, keytypetable.Columns.KEYWORDSETNUM);
        objectMapper.MapColumn( ref _lockkeys, keytypetable.Columns.LOCKKEYS);
        objectMapper.MapColumn( ref _keytypeflags2, keytypetable.Columns.KEYTYPEFLAGS2);
        objectMapper.MapColumn( ref _columnwidth, keytypetable.Columns.COLUMNWIDTH);
        objectMapper.MapColumn( ref _dateformat, keytypetable.Columns.DATEFORMAT);
        objectMapper.MapColumn( ref _dateseparator, keytypetable.Columns.DATESEPARATOR);
        objectMapper.MapColumn( ref _currencyformatnum, keytypetable.Columns.CURRENCYFORMATNUM);
        objectMapper.MapColumn( ref _mulkeysetablenum, keytypetable.Columns.MULKEYSETABLENUM);
        objectMapper.MapColumn( ref _securitymask, keytypetable.Columns.SECURITYMASK);
      });
    }

    /// <summary>
    /// Set the fields of the max key columns
    /// Required by IDataMaxnumable - called on pre-Serialize for KeyGenerator
    /// </summary>
    public override void SetMaxnumKey( string dataSourceName ) {
      // A keytypenum of 0, the default for a new object, means no key has been assigned, so only
      // then is a key fetched from KeyGenerator. An object loaded with keytypenum 42 keeps 42, and
      // a second call after a key was assigned does nothing.
      if ( keytypenum == 0 ) {
        // The caller's data source name is forwarded unchanged together with
        // LegacyKeys.KeyTypeNum, and the returned value is used as the new key without further
        // checks.
        long newkey = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.KeyTypeNum );
        keytypenum = newkey; // call the property so events (and IsNew) is fired.
      }
    }

    /// <summary>
    /// Always false for this table; keytypenum is filled by SetMaxnumKey above.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      get { return false; }
    }
    #endregion
  }
}
