/*
 * Maps one row of the roirequestloc table to a serializable data object whose public properties
 * wrap private fields. A single static table definition built by initTableDef holds the column
 * types, lengths, the primary key and one index. The Columns handles are created against that same
 * definition, and GetTableDefinition hands it to the base class. Property setters pass the backing
 * field, the new value and the column name to setFieldIfDifferent, while InitializeColumns
 * registers a map action that ties each field to its column handle by reference. SetMaxnumKey
 * fills roilocationnum from a legacy key generator for a named data source, but only while the key
 * is still zero.
 */
using System;
using Meldanix.Data;
using System.Runtime.CompilerServices;
using FenteLor.Common;

namespace FenteLor {
  /// <summary>
  /// Only the instance fields belong to an object; the table definition, the column handles and the
  /// cached table name are static, so serialization carries none of them.
  /// </summary>
  [Serializable]
  public sealed class roirequestloc : DataObject {

    /// <summary>
    /// Each handle is created by name against _tableDef, and reading any of them first runs the
    /// outer type's static initializer, so the definition is already built. This works only because
    /// initTableDef never touches Columns: if it did, these fields would be created while _tableDef
    /// is still null. All gathers the sixteen handles in the same order as the table definition.
    /// </summary>
    public static class Columns {
      /// <summary>
      /// roilocationnum
      /// </summary>
      public readonly static IntegerColumn ROILOCATIONNUM = DatabaseColumn.Create<IntegerColumn>( "roilocationnum", _tableDef);

      /// <summary>
      /// roilocationname
      /// </summary>
      public readonly static CharColumn ROILOCATIONNAME = DatabaseColumn.Create<CharColumn>( "roilocationname", _tableDef);

      /// <summary>
      /// requestorname
      /// </summary>
      public readonly static CharColumn REQUESTORNAME = DatabaseColumn.Create<CharColumn>( "requestorname", _tableDef);

      /// <summary>
      /// requestorrelation
      /// </summary>
      public readonly static CharColumn REQUESTORRELATION = DatabaseColumn.Create<CharColumn>( "requestorrelation", _tableDef);

      /// <summary>
      /// requestoremail
      /// </summary>
      public readonly static CharColumn REQUESTOREMAIL = DatabaseColumn.Create<CharColumn>( "requestoremail", _tableDef);

      /// <summary>
      /// billtoaddress1
      /// </summary>
      public readonly static CharColumn BILLTOADDRESS1 = DatabaseColumn.Create<CharColumn>( "billtoaddress1", _tableDef);

      /// <summary>
      /// billtoaddress2
      /// </summary>
      public readonly static CharColumn BILLTOADDRESS2 = DatabaseColumn.Create<CharColumn>( "billtoaddress2", _tableDef);

      /// <summary>
      /// billtoaddress3
      /// </summary>
      public readonly static CharColumn BILLTOADDRESS3 = DatabaseColumn.Create<CharColumn>( "billtoaddress3", _tableDef);

      /// <summary>
      /// shiptoaddress1
      /// </summary>
      public readonly static CharColumn SHIPTOADDRESS1 = DatabaseColumn.Create<CharColumn>( "shiptoaddress1", _tableDef);

      /// <summary>
      /// shiptoaddress2
      /// </summary>
      public readonly static CharColumn SHIPTOADDRESS2 = DatabaseColumn.Create<CharColumn>( "shiptoaddress2", _tableDef);

      /// <summary>
      /// shiptoaddress3
      /// </summary>
      public readonly static CharColumn SHIPTOADDRESS3 = DatabaseColumn.Create<CharColumn>( "shiptoaddress3", _tableDef);

      /// <summary>
      /// flags
      /// </summary>
      public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef);

      /// <summary>
      /// roicompanyname
      /// </summary>
      public readonly static CharColumn ROICOMPANYNAME = DatabaseColumn.Create<CharColumn>( "roicompanyname", _tableDef);

      /// <summary>
      /// phonenumber
      /// </summary>
      public readonly static CharColumn PHONENUMBER = DatabaseColumn.Create<CharColumn>( "phonenumber", _tableDef);

      /// <summary>
      /// faxnum
      /// </summary>
      public readonly static CharColumn FAXNUM = DatabaseColumn.Create<CharColumn>( "faxnum", _tableDef);

      /// <summary>
      /// status
      /// </summary>
      public readonly static IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>( "status", _tableDef);


      /// <summary>
      /// All Columns
      /// </summary>
      public readonly static AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
          ROILOCATIONNUM,
          ROILOCATIONNAME,
          REQUESTORNAME,
          REQUESTORRELATION,
          REQUESTOREMAIL,
          BILLTOADDRESS1,
          BILLTOADDRESS2,
          BILLTOADDRESS3,
          SHIPTOADDRESS1,
          SHIPTOADDRESS2,
          SHIPTOADDRESS3,
          FLAGS,
          ROICOMPANYNAME,
          PHONENUMBER,
          FAXNUM,
          STATUS} );
    }


    /// <summary>
    /// These are the names the property setters pass to setFieldIfDifferent. The Columns handles
    /// and initTableDef spell the same names as separate literals, so renaming a column means
    /// changing it in all three places.
    /// </summary>
    public static class ColumnNames {
      public const string ROILOCATIONNUM = @"roilocationnum";
      public const string ROILOCATIONNAME = @"roilocationname";
      public const string REQUESTORNAME = @"requestorname";
      public const string REQUESTORRELATION = @"requestorrelation";
      public const string REQUESTOREMAIL = @"requestoremail";
      public const string BILLTOADDRESS1 = @"billtoaddress1";
      public const string BILLTOADDRESS2 = @"billtoaddress2";
      public const string BILLTOADDRESS3 = @"billtoaddress3";
      public const string SHIPTOADDRESS1 = @"shiptoaddress1";
      public const string SHIPTOADDRESS2 = @"shiptoaddress2";
      public const string SHIPTOADDRESS3 = @"shiptoaddress3";
      public const string FLAGS = @"flags";
      public const string ROICOMPANYNAME = @"roicompanyname";
      public const string PHONENUMBER = @"phonenumber";
      public const string FAXNUM = @"faxnum";
      public const string STATUS = @"status";
    }


    /// <summary>
    /// The key starts at 0, and SetMaxnumKey reads 0 as "no key assigned yet".
    /// </summary>
    private long _roilocationnum;
    /// <summary>
    /// Each string field starts from the shared Default value, not from the language default for a
    /// string.
    /// </summary>
    private string _roilocationname = Default.ONBASE_DEFAULT_STRING;
    private string _requestorname = Default.ONBASE_DEFAULT_STRING;
    private string _requestorrelation = Default.ONBASE_DEFAULT_STRING;
    private string _requestoremail = Default.ONBASE_DEFAULT_STRING;
    private string _billtoaddress1 = Default.ONBASE_DEFAULT_STRING;
    private string _billtoaddress2 = Default.ONBASE_DEFAULT_STRING;
    private string _billtoaddress3 = Default.ONBASE_DEFAULT_STRING;
    private string _shiptoaddress1 = Default.ONBASE_DEFAULT_STRING;
    private string _shiptoaddress2 = Default.ONBASE_DEFAULT_STRING;
    private string _shiptoaddress3 = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Held as a long, though initTableDef declares the column as DataType.Integer; the same holds
    /// for the key and status.
    /// </summary>
    private long _flags;
    private string _roicompanyname = Default.ONBASE_DEFAULT_STRING;
    private string _phonenumber = Default.ONBASE_DEFAULT_STRING;
    private string _faxnum = Default.ONBASE_DEFAULT_STRING;
    private long _status;

    /// <summary>
    /// Built once during type initialization and shared by every instance; every Columns handle and
    /// every GetTableDefinition call refers to this one object.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Table Definition
    /// </summary>
    /// 
    protected internal override TableDefinition GetTableDefinition()
    { 
      // Every instance returns the same static object, so no instance can carry a table layout of
      // its own.
      return _tableDef;
    }

    /// <summary>
    /// the 'roilocationnum' column.
    /// </summary> 

    public long roilocationnum {
      get {
        // Getters return the backing field directly, so a value just loaded through the map action
        // is visible here at once.
        return _roilocationnum;
      }
      set {
        // The field goes by ref together with the new value and the ColumnNames constant, so
        // setFieldIfDifferent can both update the field and know which column it belongs to. Every
        // other setter in this class follows the same form with its own field and name.
        setFieldIfDifferent( ref _roilocationnum, value, ColumnNames.ROILOCATIONNUM );
      }
    }
    
    /// <summary>
    /// the 'roilocationname' column.
    /// </summary> 

    public string roilocationname {
      get {
        return _roilocationname;
      }
      set {
        // initTableDef declares this column with length 60, and the setter forwards the value
        // without looking at its length.
        setFieldIfDifferent( ref _roilocationname, value, ColumnNames.ROILOCATIONNAME );
      }
    }
    
    /// <summary>
    /// the 'requestorname' column.
    /// </summary> 

    public string requestorname {
      get {
        return _requestorname;
      }
      set {
        setFieldIfDifferent( ref _requestorname, value, ColumnNames.REQUESTORNAME );
      }
    }
    
    /// <summary>
    /// the 'requestorrelation' column.
    /// </summary> 

    public string requestorrelation {
      get {
        return _requestorrelation;
      }
      set {
        setFieldIfDifferent( ref _requestorrelation, value, ColumnNames.REQUESTORRELATION );
      }
    }
    
    /// <summary>
    /// the 'requestoremail' column.
    /// </summary> 

    public string requestoremail {
      get {
        return _requestoremail;
      }
      set {
        setFieldIfDifferent( ref _requestoremail, value, ColumnNames.REQUESTOREMAIL );
      }
    }
    
    /// <summary>
    /// the 'billtoaddress1' column.
    /// </summary> 

    public string billtoaddress1 {
      get {
        return _billtoaddress1;
      }
      set {
        // The three bill-to lines are separate columns, with lengths 80, 80 and 255 in
        // initTableDef.
        setFieldIfDifferent( ref _billtoaddress1, value, ColumnNames.BILLTOADDRESS1 );
      }
    }
    
    /// <summary>
    /// the 'billtoaddress2' column.
    /// </summary> 

    public string billtoaddress2 {
      get {
        return _billtoaddress2;
      }
      set {
        setFieldIfDifferent( ref _billtoaddress2, value, ColumnNames.BILLTOADDRESS2 );
      }
    }
    
    /// <summary>
    /// the 'billtoaddress3' column.
    /// </summary> 

    public string billtoaddress3 {
      get {
        return _billtoaddress3;
      }
      set {
        setFieldIfDifferent( ref _billtoaddress3, value, ColumnNames.BILLTOADDRESS3 );
      }
    }
    
    /// <summary>
    /// the 'shiptoaddress1' column.
    /// </summary> 

    public string shiptoaddress1 {
      get {
        return _shiptoaddress1;
      }
      set {
        // The ship-to lines mirror the bill-to lines, with lengths 80, 80 and 255.
        setFieldIfDifferent( ref _shiptoaddress1, value, ColumnNames.SHIPTOADDRESS1 );
      }
    }
    
    /// <summary>
    /// the 'shiptoaddress2' column.
    /// </summary> 

    public string shiptoaddress2 {
      get {
        return _shiptoaddress2;
      }
      set {
        setFieldIfDifferent( ref _shiptoaddress2, value, ColumnNames.SHIPTOADDRESS2 );
      }
    }
    
    /// <summary>
    /// the 'shiptoaddress3' column.
    /// </summary> 

    public string shiptoaddress3 {
      get {
        return _shiptoaddress3;
      }
      set {
        setFieldIfDifferent( ref _shiptoaddress3, value, ColumnNames.SHIPTOADDRESS3 );
      }
    }
    
    /// <summary>
    /// the 'flags' column.
    /// </summary> 

    public long flags {
      get {
        return _flags;
      }
      set {
        // The whole long is passed on, while the column is declared DataType.Integer.
        setFieldIfDifferent( ref _flags, value, ColumnNames.FLAGS );
      }
    }
    
    /// <summary>
    /// the 'roicompanyname' column.
    /// </summary> 

    public string roicompanyname {
      get {
        return _roicompanyname;
      }
      set {
        setFieldIfDifferent( ref _roicompanyname, value, ColumnNames.ROICOMPANYNAME );
      }
    }
    
    /// <summary>
    /// the 'phonenumber' column.
    /// </summary> 

    public string phonenumber {
      get {
        return _phonenumber;
      }
      set {
        // Phone number is declared with length 32 and fax number with 30, so the two contact
        // fields differ in size.
        setFieldIfDifferent( ref _phonenumber, value, ColumnNames.PHONENUMBER );
      }
    }
    
    /// <summary>
    /// the 'faxnum' column.
    /// </summary> 

    public string faxnum {
      get {
        return _faxnum;
      }
      set {
        setFieldIfDifferent( ref _faxnum, value, ColumnNames.FAXNUM );
      }
    }
    
    /// <summary>
    /// the 'status' column.
    /// </summary> 

    public long status {
      get {
        return _status;
      }
      set {
        setFieldIfDifferent( ref _status, value, ColumnNames.STATUS );
      }
    }
    

    private static string _tableName;
    /// <summary>
    /// table name
    /// </summary>
    public static string TableName {
      get {
        // On the first read this takes the class name, giving "roirequestloc", which is the same
        // text passed as the table name to TableDefinition. Renaming the class would change this
        // value but not that literal.
        if ( _tableName == null )
          _tableName = typeof( roirequestloc ).Name;
        return _tableName;
      }
    }
    /// <summary>
    /// Initializes the item's columns before any other methods are called.
    /// </summary>
    protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
      // The lambda captures this instance, so each ref argument lets the mapper reach this
      // object's own field. There is one MapColumn call per column, in the same order as
      // Columns.All and initTableDef.
      builder.SetMapAction( ( IDataObjectMapper objectMapper ) => {
        objectMapper.MapColumn( ref _roilocationnum, Columns.ROILOCATIONNUM );
        objectMapper.MapColumn( ref _roilocationname, Columns.ROILOCATIONNAME );
        objectMapper.MapColumn( ref _requestorname, Columns.REQUESTORNAME );
        objectMapper.MapColumn( ref _requestorrelation, Columns.REQUESTORRELATION );
        objectMapper.MapColumn( ref _requestoremail, Columns.REQUESTOREMAIL );
        objectMapper.MapColumn( ref _billtoaddress1, Columns.BILLTOADDRESS1 );
        objectMapper.MapColumn( ref _billtoaddress2, Columns.BILLTOADDRESS2 );
        objectMapper.MapColumn( ref _billtoaddress3, Columns.BILLTOADDRESS3 );
        objectMapper.MapColumn( ref _shiptoaddress1, Columns.SHIPTOADDRESS1 );
        objectMapper.MapColumn( ref _shiptoaddress2, Columns.SHIPTOADDRESS2 );
        objectMapper.MapColumn( ref _shiptoaddress3, Columns.SHIPTOADDRESS3 );
        // Both flags and status are long fields paired with IntegerColumn handles, the same
        // pairing the key uses.
        objectMapper.MapColumn( ref _flags, Columns.FLAGS );
        objectMapper.MapColumn( ref _roicompanyname, Columns.ROICOMPANYNAME );
        objectMapper.MapColumn( ref _phonenumber, Columns.PHONENUMBER );
        objectMapper.MapColumn( ref _faxnum, Columns.FAXNUM );
        objectMapper.MapColumn( ref _status, Columns.STATUS );
      } );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public roirequestloc() : base() {
    }


    /// <summary>
    /// Sets the max num legacy key.
    /// </summary>
    /// <param name="dataSourceName">Name of the datasource to set the key on.</param>
    public override void SetMaxnumKey( string dataSourceName ) {
      // Only a zero key is replaced, so a row that already has a key keeps it, and a second call
      // after a key has been set does nothing. For example, a new roirequestloc starts with
      // roilocationnum 0 and gets a generated key, while an object whose key is already 25 stays
      // at 25.
      if ( roilocationnum == 0 ) {
        // The key comes from a legacy counter kept for each data source. Keys from different data
        // sources are not coordinated.
        // Goes through the property setter, so the new key is recorded as a change and is saved
        // with the row.
        roilocationnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.ROILocationNum );
      }
    }

    /// <summary>
    /// default value
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      // This returns a constant false for every instance; no field or state of the object affects
      // it.
      get {
        return false;
      }
    }


    /// <summary>
    /// Builds the layout: sixteen column definitions in the order of Columns.All, with
    /// roilocationnum as the only primary-key column and no identity columns. Char columns carry a
    /// length, for example 60 for roilocationname and 255 for the third bill-to and ship-to lines.
    /// Only the key column has a nonzero MaxNumKey. Each Property string names a private field as
    /// text, so the compiler does not catch a field rename.
    /// </summary>
    internal static TableDefinition initTableDef() {
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("roilocationnum", DataType.Integer) { Property= "_roilocationnum", IsPrimary=true, IsIdentity=false, MaxNumKey=266},
        new ColumnDefinition("roilocationname", DataType.Char, 60) { Property= "_roilocationname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("requestorname", DataType.Char, 60) { Property= "_requestorname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("requestorrelation", DataType.Char, 30) { Property= "_requestorrelation", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("requestoremail", DataType.Char, 80) { Property= "_requestoremail", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("billtoaddress1", DataType.Char, 80) { Property= "_billtoaddress1", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("billtoaddress2", DataType.Char, 80) { Property= "_billtoaddress2", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("billtoaddress3", DataType.Char, 255) { Property= "_billtoaddress3", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("shiptoaddress1", DataType.Char, 80) { Property= "_shiptoaddress1", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("shiptoaddress2", DataType.Char, 80) { Property= "_shiptoaddress2", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("shiptoaddress3", DataType.Char, 255) { Property= "_shiptoaddress3", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("flags", DataType.Integer) { Property= "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("roicompanyname", DataType.Char, 60) { Property= "_roicompanyname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("phonenumber", DataType.Char, 32) { Property= "_phonenumber", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("faxnum", DataType.Char, 30) { Property= "_faxnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("status", DataType.Integer) { Property= "_status", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
      };

      // The index refers to its column by array position. columns[0] is roilocationnum, so
      // inserting a definition ahead of it would move the index to a different column without any
      // compile error.
      IndexDefinition[] indexes = new IndexDefinition[] {
        new IndexDefinition("roirequestloc1", new ColumnDefinition[] { columns[0] }, DbSpace.Dranerel)
      };

      // Table name and schema owner are fixed strings. The owner is the last argument and the
      // storage space is DbSpace.Dranerel.
      return new TableDefinition( "roirequestloc", columns, indexes, DbSpace.Dranerel, typeof(roirequestloc), @"dranerel" );
    }
  }
}
