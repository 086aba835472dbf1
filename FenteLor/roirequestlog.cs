/*
 * Maps one row of the roirequestlog table to a serializable data object with eleven columns, one
 * of them a DateTime and one a 200-character string. The static definition from initTableDef feeds
 * both the Columns handles and GetTableDefinition. Property setters forward each write to
 * setFieldIfDifferent along with the column name, and InitializeColumns ties each private field to
 * its handle by reference. SetMaxnumKey fills roirequestlognum from a legacy generator only while
 * it is zero. The definition also declares two three-column indexes, one over logdate,
 * roirequestnum and actionnum, and one over usernum, logdate and actionnum.
 */
using System;
using Meldanix.Data;
using System.Runtime.CompilerServices;
using FenteLor.Common;

namespace FenteLor {
  /// <summary>
  /// Instances hold only the eleven column fields; the table definition, the handles and the cached
  /// table name are static and shared.
  /// </summary>
  [Serializable]
  public sealed class roirequestlog : DataObject {

    /// <summary>
    /// The handles are built against _tableDef, and the first access runs roirequestlog's static
    /// initializer before any of them is created. initTableDef must not reach into Columns, or the
    /// handles would be built on a null definition. LOGDATE is the only DateTimeColumn.
    /// </summary>
    public static class Columns {
      /// <summary>
      /// roirequestlognum
      /// </summary>
      public readonly static IntegerColumn ROIREQUESTLOGNUM = DatabaseColumn.Create<IntegerColumn>( "roirequestlognum", _tableDef);

      /// <summary>
      /// messagetext
      /// </summary>
      public readonly static CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>( "messagetext", _tableDef);

      /// <summary>
      /// actionnum
      /// </summary>
      public readonly static IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>( "actionnum", _tableDef);

      /// <summary>
      /// subactionnum
      /// </summary>
      public readonly static IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>( "subactionnum", _tableDef);

      /// <summary>
      /// logdate
      /// </summary>
      public readonly static DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>( "logdate", _tableDef);

      /// <summary>
      /// usernum
      /// </summary>
      public readonly static IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>( "usernum", _tableDef);

      /// <summary>
      /// roirequestnum
      /// </summary>
      public readonly static IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>( "roirequestnum", _tableDef);

      /// <summary>
      /// severityflag
      /// </summary>
      public readonly static IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>( "severityflag", _tableDef);

      /// <summary>
      /// tracelvl
      /// </summary>
      public readonly static IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>( "tracelvl", _tableDef);

      /// <summary>
      /// extrainfo1
      /// </summary>
      public readonly static IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>( "extrainfo1", _tableDef);

      /// <summary>
      /// extrainfo2
      /// </summary>
      public readonly static IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>( "extrainfo2", _tableDef);


      /// <summary>
      /// All Columns
      /// </summary>
      public readonly static AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
          ROIREQUESTLOGNUM,
          MESSAGETEXT,
          ACTIONNUM,
          SUBACTIONNUM,
          LOGDATE,
          USERNUM,
          ROIREQUESTNUM,
          SEVERITYFLAG,
          TRACELVL,
          EXTRAINFO1,
          EXTRAINFO2} );
    }


    /// <summary>
    /// These are the names the setters pass on. Columns and initTableDef type the same names as
    /// their own literals, so all three must match.
    /// </summary>
    public static class ColumnNames {
      public const string ROIREQUESTLOGNUM = @"roirequestlognum";
      public const string MESSAGETEXT = @"messagetext";
      public const string ACTIONNUM = @"actionnum";
      public const string SUBACTIONNUM = @"subactionnum";
      public const string LOGDATE = @"logdate";
      public const string USERNUM = @"usernum";
      public const string ROIREQUESTNUM = @"roirequestnum";
      public const string SEVERITYFLAG = @"severityflag";
      public const string TRACELVL = @"tracelvl";
      public const string EXTRAINFO1 = @"extrainfo1";
      public const string EXTRAINFO2 = @"extrainfo2";
    }


    /// <summary>
    /// The key starts at 0, which SetMaxnumKey treats as unassigned.
    /// </summary>
    private long _roirequestlognum;
    private string _messagetext = Default.ONBASE_DEFAULT_STRING;
    private long _actionnum;
    private long _subactionnum;
    /// <summary>
    /// The field starts at Default.ONBASE_DEFAULT_DATETIME rather than default(DateTime), so a log
    /// object whose date was never set carries that shared value.
    /// </summary>
    private DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
    private long _usernum;
    /// <summary>
    /// Held as a plain long; nothing in this class ties the value to a row in another table.
    /// </summary>
    private long _roirequestnum;
    private long _severityflag;
    private long _tracelvl;
    private long _extrainfo1;
    private long _extrainfo2;

    /// <summary>
    /// Built once and shared, so all Columns handles and every GetTableDefinition call refer to the
    /// same layout.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Table Definition
    /// </summary>
    /// 
    protected internal override TableDefinition GetTableDefinition()
    { 
      return _tableDef;
    }

    /// <summary>
    /// the 'roirequestlognum' column.
    /// </summary> 

    public long roirequestlognum {
      get {
        return _roirequestlognum;
      }
      set {
        // As in the other setters, the field goes by ref with the value and its ColumnNames
        // constant.
        setFieldIfDifferent( ref _roirequestlognum, value, ColumnNames.ROIREQUESTLOGNUM );
      }
    }
    
    /// <summary>
    /// the 'messagetext' column.
    /// </summary> 

    public string messagetext {
      get {
        return _messagetext;
      }
      set {
        // The value is forwarded unchanged, although initTableDef declares this column with length
        // 200.
        setFieldIfDifferent( ref _messagetext, value, ColumnNames.MESSAGETEXT );
      }
    }
    
    /// <summary>
    /// the 'actionnum' column.
    /// </summary> 

    public long actionnum {
      get {
        return _actionnum;
      }
      set {
        setFieldIfDifferent( ref _actionnum, value, ColumnNames.ACTIONNUM );
      }
    }
    
    /// <summary>
    /// the 'subactionnum' column.
    /// </summary> 

    public long subactionnum {
      get {
        return _subactionnum;
      }
      set {
        setFieldIfDifferent( ref _subactionnum, value, ColumnNames.SUBACTIONNUM );
      }
    }
    
    /// <summary>
    /// the 'logdate' column.
    /// </summary> 

    public DateTime logdate {
      get {
        return _logdate;
      }
      set {
        // The DateTime is forwarded with its Kind untouched; this setter does no time-zone
        // conversion.
        setFieldIfDifferent( ref _logdate, value, ColumnNames.LOGDATE );
      }
    }
    
    /// <summary>
    /// the 'usernum' column.
    /// </summary> 

    public long usernum {
      get {
        return _usernum;
      }
      set {
        setFieldIfDifferent( ref _usernum, value, ColumnNames.USERNUM );
      }
    }
    
    /// <summary>
    /// the 'roirequestnum' column.
    /// </summary> 

    public long roirequestnum {
      get {
        return _roirequestnum;
      }
      set {
        setFieldIfDifferent( ref _roirequestnum, value, ColumnNames.ROIREQUESTNUM );
      }
    }
    
    /// <summary>
    /// the 'severityflag' column.
    /// </summary> 

    public long severityflag {
      get {
        return _severityflag;
      }
      set {
        setFieldIfDifferent( ref _severityflag, value, ColumnNames.SEVERITYFLAG );
      }
    }
    
    /// <summary>
    /// the 'tracelvl' column.
    /// </summary> 

    public long tracelvl {
      get {
        return _tracelvl;
      }
      set {
        setFieldIfDifferent( ref _tracelvl, value, ColumnNames.TRACELVL );
      }
    }
    
    /// <summary>
    /// the 'extrainfo1' column.
    /// </summary> 

    public long extrainfo1 {
      get {
        return _extrainfo1;
      }
      set {
        setFieldIfDifferent( ref _extrainfo1, value, ColumnNames.EXTRAINFO1 );
      }
    }
    
    /// <summary>
    /// the 'extrainfo2' column.
    /// </summary> 

    public long extrainfo2 {
      get {
        return _extrainfo2;
      }
      set {
        setFieldIfDifferent( ref _extrainfo2, value, ColumnNames.EXTRAINFO2 );
      }
    }
    

    private static string _tableName;
    /// <summary>
    /// table name
    /// </summary>
    public static string TableName {
      get {
        // The first read yields "roirequestlog" from the class name, the same text given to
        // TableDefinition as the table name.
        if ( _tableName == null )
          _tableName = typeof( roirequestlog ).Name;
        return _tableName;
      }
    }
    /// <summary>
    /// Initializes the item's columns before any other methods are called.
    /// </summary>
    protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
      // The lambda captures this instance so that each ref reaches its own field. The eleven calls
      // follow the order of Columns.All.
      builder.SetMapAction( ( IDataObjectMapper objectMapper ) => {
        objectMapper.MapColumn( ref _roirequestlognum, Columns.ROIREQUESTLOGNUM );
        objectMapper.MapColumn( ref _messagetext, Columns.MESSAGETEXT );
        objectMapper.MapColumn( ref _actionnum, Columns.ACTIONNUM );
        objectMapper.MapColumn( ref _subactionnum, Columns.SUBACTIONNUM );
        objectMapper.MapColumn( ref _logdate, Columns.LOGDATE );
        objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
        objectMapper.MapColumn( ref _roirequestnum, Columns.ROIREQUESTNUM );
        objectMapper.MapColumn( ref _severityflag, Columns.SEVERITYFLAG );
        objectMapper.MapColumn( ref _tracelvl, Columns.TRACELVL );
        objectMapper.MapColumn( ref _extrainfo1, Columns.EXTRAINFO1 );
        objectMapper.MapColumn( ref _extrainfo2, Columns.EXTRAINFO2 );
      } );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public roirequestlog() : base() {
    }


    /// <summary>
    /// Sets the max num legacy key.
    /// </summary>
    /// <param name="dataSourceName">Name of the datasource to set the key on.</param>
    public override void SetMaxnumKey( string dataSourceName ) {
      // Only a zero key is replaced. For example, a fresh log object with roirequestlognum 0 gets
      // a generated key, while one that already holds 8 keeps 8.
      if ( roirequestlognum == 0 ) {
        // The key comes from a separate legacy counter, not from the one used by roirequestloc.
        // Set through the property, so the generated key counts as a change and is saved.
        roirequestlognum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.ROIRequestLogNum );
      }
    }

    /// <summary>
    /// default value
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      // This is a constant false, the same for every instance.
      get {
        return false;
      }
    }


    /// <summary>
    /// Builds eleven definitions in Columns.All order. messagetext, at length 200, is the only Char
    /// column, and roirequestlognum is the only primary-key column and the only one with a nonzero
    /// MaxNumKey. The Property strings name private fields as text, so a field rename is not
    /// checked by the compiler.
    /// </summary>
    internal static TableDefinition initTableDef() {
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("roirequestlognum", DataType.Integer) { Property= "_roirequestlognum", IsPrimary=true, IsIdentity=false, MaxNumKey=264},
        new ColumnDefinition("messagetext", DataType.Char, 200) { Property= "_messagetext", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("actionnum", DataType.Integer) { Property= "_actionnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("subactionnum", DataType.Integer) { Property= "_subactionnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("logdate", DataType.DateTime) { Property= "_logdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("usernum", DataType.Integer) { Property= "_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("roirequestnum", DataType.Integer) { Property= "_roirequestnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("severityflag", DataType.Integer) { Property= "_severityflag", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("tracelvl", DataType.Integer) { Property= "_tracelvl", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("extrainfo1", DataType.Integer) { Property= "_extrainfo1", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("extrainfo2", DataType.Integer) { Property= "_extrainfo2", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
      };

      // Indexes point at array positions. roirequestlog1 is columns[4], [6], [2], which is
      // logdate, roirequestnum, actionnum, and roirequestlog2 is columns[5], [4], [2], which is
      // usernum, logdate, actionnum. Reordering or inserting definitions changes these silently.
      IndexDefinition[] indexes = new IndexDefinition[] {
        new IndexDefinition("roirequestlog1", new ColumnDefinition[] { columns[4], columns[6], columns[2] }, DbSpace.Dranerel),
        new IndexDefinition("roirequestlog2", new ColumnDefinition[] { columns[5], columns[4], columns[2] }, DbSpace.Dranerel)
      };

      // The table uses the same DbSpace value as both indexes, with the fixed owner string as the
      // last argument.
      return new TableDefinition( "roirequestlog", columns, indexes, DbSpace.Dranerel, typeof(roirequestlog), @"dranerel" );
    }
  }
}
