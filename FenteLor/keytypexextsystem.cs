/*
 * Maps rows of the keytypexextsystem table to objects. Each row pairs an extsystemnum with a
 * keytypenum and carries flags, an item type number, a value name and a sequence number. A static
 * TableDefinition built once by initTableDef holds the six columns, the two-column primary key and
 * one index; Columns and ColumnNames expose the same names as typed column objects and as string
 * constants. Setters route changes through setFieldIfDifferent, and InitializeColumns gives the
 * mapper direct references to the fields. SetMaxnumKey does nothing here, so both key values stay
 * 0 unless the caller sets them.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
  /// <summary>
  /// Data Access class for the "keytypexextsystem" table.
  /// </summary>
  [Serializable]
  public sealed class keytypexextsystem : DataObject {
    #region Table Definition
    
    /// <summary>
    /// Created once and shared by all instances; Columns reads it in its own field initializers,
    /// which first run this class's static initialization.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Define the columns of this table for SQL statement construction
    /// </summary>
    public static class Columns {
      
      /// <summary>
      /// Column: extsystemnum
      /// </summary>
      public static readonly IntegerColumn EXTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>( "extsystemnum", _tableDef );
    
      /// <summary>
      /// Column: keytypenum
      /// </summary>
      public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( "keytypenum", _tableDef );
    
      /// <summary>
      /// Column: flags
      /// </summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
    
      /// <summary>
      /// Column: itemtypenum
      /// </summary>
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
    
      /// <summary>
      /// Column: extsysvalname
      /// </summary>
      public static readonly CharColumn EXTSYSVALNAME = DatabaseColumn.Create<CharColumn>( "extsysvalname", _tableDef );
    
      /// <summary>
      /// Column: seqnum
      /// </summary>
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef );
    
      /// <summary>
      /// Must stay below the six column fields it lists, because static initializers run in textual
      /// order and would otherwise put nulls in the array.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
        EXTSYSTEMNUM,
        KEYTYPENUM,
        FLAGS,
        ITEMTYPENUM,
        EXTSYSVALNAME,
        SEQNUM,
      });
    }

    /// <summary>
    /// Define the column names of this table as constants for General\Miscellaneous uses
    /// </summary>
    public static class ColumnNames {
      /// <summary>
      /// Separate literals from those in Columns and initTableDef; a renamed column must change in
      /// all three places.
      /// </summary>
      public const string EXTSYSTEMNUM = "extsystemnum";
      public const string KEYTYPENUM = "keytypenum";
      public const string FLAGS = "flags";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string EXTSYSVALNAME = "extsysvalname";
      public const string SEQNUM = "seqnum";
    }

    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    /// <summary>
    /// extsystemnum and keytypenum are both marked primary, so a row is identified by the pair, and
    /// neither has a MaxNumKey, so no key is generated for them. The single index
    /// keytypexextsystem1 covers extsystemnum alone and sets no IsUnique; a unique index on that
    /// column alone would reject a second keytypenum for the same extsystemnum.
    /// </summary>
    internal static TableDefinition initTableDef() {
      var columns = new ColumnDefinition[] {
          new ColumnDefinition("extsystemnum",DataType.Integer){
            // Property strings must match the private field names exactly, since they are not
            // checked against the fields.
            Property = "_extsystemnum",
            IsPrimary = true,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("keytypenum",DataType.Integer){
            Property = "_keytypenum",
            IsPrimary = true,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("flags",DataType.Integer){
            Property = "_flags",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("itemtypenum",DataType.Integer){
            Property = "_itemtypenum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("extsysvalname",DataType.Char,60){
            Property = "_extsysvalname",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new ColumnDefinition("seqnum",DataType.Integer){
            Property = "_seqnum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
      };
      // columns[0] is extsystemnum by its position in the array above.
      var indexes = new IndexDefinition[] {
          new IndexDefinition( "keytypexextsystem1", new ColumnDefinition[] { columns[0], }, DbSpace.Index),
      };
      return new TableDefinition("keytypexextsystem", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(keytypexextsystem), "dranerel" );
    }
    #endregion

    #region Properties
    /// <summary>
    /// Setters hand the field by ref, the value and the column name to setFieldIfDifferent; the two
    /// key fields start at 0.
    /// </summary>
    private long _extsystemnum;
    public long extsystemnum {
      get { return _extsystemnum; }
      set { this.setFieldIfDifferent( ref this._extsystemnum, value, "extsystemnum" ); }
    }

    private long _keytypenum;
    public long keytypenum {
      get { return _keytypenum; }
      set { this.setFieldIfDifferent( ref this._keytypenum, value, "keytypenum" ); }
    }

    private long _flags;
    public long flags {
      get { return _flags; }
      set { this.setFieldIfDifferent( ref this._flags, value, "flags" ); }
    }

    private long _itemtypenum;
    public long itemtypenum {
      get { return _itemtypenum; }
      set { this.setFieldIfDifferent( ref this._itemtypenum, value, "itemtypenum" ); }
    }

    /// <summary>
    /// Starts from Common.Default.ONBASE_DEFAULT_STRING rather than the C# default until it is set
    /// or loaded.
    /// </summary>
    private string _extsysvalname = Common.Default.ONBASE_DEFAULT_STRING;
    public string extsysvalname {
      get { return _extsysvalname; }
      set { this.setFieldIfDifferent( ref this._extsysvalname, value, "extsysvalname" ); }
    }

    private long _seqnum;
    public long seqnum {
      get { return _seqnum; }
      set { this.setFieldIfDifferent( ref this._seqnum, value, "seqnum" ); }
    }
    #endregion

    #region Initialize
    [NonSerialized]
    private static string _tableName;

    /// <summary>
    /// Gets the name of the table "keytypexextsystem".
    /// </summary>
    public static string TableName {
      get {
        // Derived from the class name, giving "keytypexextsystem"; concurrent first reads store
        // the same string.
        if (_tableName == null) {
          _tableName = typeof( keytypexextsystem ).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// A map of property names to data columns, used for populating 
    /// objects from IDataReaders and for assembling data when inserting or updating.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      // The mapper gets each field by ref, so its writes bypass the setters; these six entries
      // must agree with initTableDef's Property names and the Columns entries.
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn( ref _extsystemnum, keytypexextsystem.Columns.EXTSYSTEMNUM);
        objectMapper.MapColumn( ref _keytypenum, keytypexextsystem.Columns.KEYTYPENUM);
        objectMapper.MapColumn( ref _flags, keytypexextsystem.Columns.FLAGS);
        objectMapper.MapColumn( ref _itemtypenum, keytypexextsystem.Columns.ITEMTYPENUM);
        objectMapper.MapColumn( ref _extsysvalname, keytypexextsystem.Columns.EXTSYSVALNAME);
        objectMapper.MapColumn( ref _seqnum, keytypexextsystem.Columns.SEQNUM);
      });
    }

    /// <summary>
    /// Set the fields of the max key columns
    /// Required by IDataMaxnumable - called on pre-Serialize for KeyGenerator
    /// </summary>
    public override void SetMaxnumKey( string dataSourceName ) {
    }

    /// <summary>
    /// Always false; with SetMaxnumKey empty, both key columns hold whatever values callers set.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      get { return false; }
    }
    #endregion
  }
}
