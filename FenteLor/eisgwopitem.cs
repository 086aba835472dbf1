using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
  /// <summary>
  /// Implements the functionality for accessing and deleting records in the eisgwopitem table
  /// </summary>
  [Serializable]
  public sealed class eisgwopitem: DataObject {

    ///<summary>
    /// The database object representing this table (type TableDefinition).
    /// </summary>
    [NonSerialized]
    static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Every instance returns the same shared definition, built once when the type is first used,
    /// so changes to the schema belong in initTableDef.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
      
    ///<summary>
    /// Static class containing the declarations of the database columns for the table. Can be used in queries and other data accesses. 
    /// Columns are created with an appropriate type and are initialized.
    /// To use them, you should typically call Create() with the type of column you want (Integer, Char or DateTime)<br/>
    /// For Example:<br/>
    /// IntegerColumn col1 = DatabaseColumn.Create&lt;IntegerColumn&gt;("IntegerColumnName", myTableDefinition);<br/>
    /// CharColumn col2 = DatabaseColumn.Create&lt;CharColumn&gt;("CharColumnName", myTableDefinition);<br/>
    /// DateTimeColumn col3 = DatabaseColumn.Create&lt;DateTimeColumn&gt;("DateTimeColumnName", myTableDefinition);<br/>
    /// </summary>
    public static class Columns {
        /// <summary>
        /// These columns read _tableDef from the outer class. Touching them first runs that class's
        /// static initializer, so _tableDef is already assigned here. initTableDef must never refer
        /// to Columns, or these would be created against a null definition.
        /// </summary>
        public static readonly IntegerColumn EISGWOPERATIONNUM = DatabaseColumn.Create<IntegerColumn>("eisgwoperationnum", _tableDef);
        public static readonly CharColumn CANONICALNAME = DatabaseColumn.Create<CharColumn>("canonicalname", _tableDef);
        public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
        public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", _tableDef);
        public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        public static readonly CharColumn EISGWOBJNAME = DatabaseColumn.Create<CharColumn>("eisgwobjname", _tableDef);
        public static readonly IntegerColumn EISGWPARENTOPNUM = DatabaseColumn.Create<IntegerColumn>("eisgwparentopnum", _tableDef);
        public static readonly IntegerColumn EISGWTOPPARENTOPNUM = DatabaseColumn.Create<IntegerColumn>("eisgwtopparentopnum", _tableDef);
        public static readonly IntegerColumn EISGWOPITEMNUM = DatabaseColumn.Create<IntegerColumn>("eisgwopitemnum", _tableDef);
        ///<summary>
        /// All represents all of the columns in the eisgwopitem table. 
        /// This is useful, for example, for including all columns in a Select Query.
        ///</summary>      
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EISGWOPERATIONNUM, CANONICALNAME, OBJECTTYPE, OBJECTID, SEQNUM, FLAGS, EISGWOBJNAME, EISGWPARENTOPNUM, EISGWTOPPARENTOPNUM, EISGWOPITEMNUM });
    }

    ///<summary>
    /// Static class containing the column names for the table. Can be used if constructing a SELECT query manually. 
    ///</summary>
    public static class ColumnNames {
        ///<summary>
        /// Column name for the eisgwoperationnum column, of type integer
        ///</summary>
        public const string EISGWOPERATIONNUM = "eisgwoperationnum";
        ///<summary>
        /// Column name for the canonicalname column, of type char
        ///</summary>
        public const string CANONICALNAME = "canonicalname";
        ///<summary>
        /// Column name for the objecttype column, of type integer
        ///</summary>
        public const string OBJECTTYPE = "objecttype";
        ///<summary>
        /// Column name for the objectid column, of type integer
        ///</summary>
        public const string OBJECTID = "objectid";
        ///<summary>
        /// Column name for the seqnum column, of type integer
        ///</summary>
        public const string SEQNUM = "seqnum";
        ///<summary>
        /// Column name for the flags column, of type integer
        ///</summary>
        public const string FLAGS = "flags";
        ///<summary>
        /// Column name for the eisgwobjname column, of type char
        ///</summary>
        public const string EISGWOBJNAME = "eisgwobjname";
        ///<summary>
        /// Column name for the eisgwparentopnum column, of type integer
        ///</summary>
        public const string EISGWPARENTOPNUM = "eisgwparentopnum";
        ///<summary>
        /// Column name for the eisgwtopparentopnum column, of type integer
        ///</summary>
        public const string EISGWTOPPARENTOPNUM = "eisgwtopparentopnum";
        ///<summary>
        /// Column name for the eisgwopitemnum column, of type integer
        ///</summary>
        public const string EISGWOPITEMNUM = "eisgwopitemnum";

    }
    
    /// <summary>
    /// Field names must match the Property strings in initTableDef exactly. Renaming a field
    /// without changing that string breaks the column binding.
    /// </summary>
    private long _eisgwoperationnum;
    /// <summary>
    /// String fields start at the shared default rather than null, so a new record that is saved
    /// without setting them still carries a value.
    /// </summary>
    private string _canonicalname = Default.ONBASE_DEFAULT_STRING;
    private long _objecttype;
    private long _objectid;
    private long _seqnum;
    private long _flags;
    private string _eisgwobjname = Default.ONBASE_DEFAULT_STRING;
    private long _eisgwparentopnum;
    private long _eisgwtopparentopnum;
    private long _eisgwopitemnum;
    
    private static string _tableName;
    
    /// <summary>
    /// Constructor for the class when creating a new record.
    /// </summary>
    public eisgwopitem() {
      
      
    }

    /// <summary>
    /// Every setter goes through setFieldIfDifferent. Assigning the value it already holds is not
    /// recorded as a change, so it does not mark the field as modified.
    /// </summary>
    public long eisgwoperationnum {
      get { return _eisgwoperationnum; }
      set {
        setFieldIfDifferent(ref _eisgwoperationnum, value, "eisgwoperationnum");
      }
    }

    public string canonicalname {
      get { return _canonicalname; }
      set {
        setFieldIfDifferent(ref _canonicalname, value, "canonicalname");
      }
    }

    public long objecttype {
      get { return _objecttype; }
      set {
        setFieldIfDifferent(ref _objecttype, value, "objecttype");
      }
    }

    public long objectid {
      get { return _objectid; }
      set {
        setFieldIfDifferent(ref _objectid, value, "objectid");
      }
    }

    public long seqnum {
      get { return _seqnum; }
      set {
        setFieldIfDifferent(ref _seqnum, value, "seqnum");
      }
    }

    public long flags {
      get { return _flags; }
      set {
        setFieldIfDifferent(ref _flags, value, "flags");
      }
    }

    public string eisgwobjname {
      get { return _eisgwobjname; }
      set {
        setFieldIfDifferent(ref _eisgwobjname, value, "eisgwobjname");
      }
    }

    public long eisgwparentopnum {
      get { return _eisgwparentopnum; }
      set {
        setFieldIfDifferent(ref _eisgwparentopnum, value, "eisgwparentopnum");
      }
    }

    public long eisgwtopparentopnum {
      get { return _eisgwtopparentopnum; }
      set {
        setFieldIfDifferent(ref _eisgwtopparentopnum, value, "eisgwtopparentopnum");
      }
    }

    /// <summary>
    /// This is the primary key. Zero means no key has been assigned yet, and SetMaxnumKey relies on
    /// that.
    /// </summary>
    public long eisgwopitemnum {
      get { return _eisgwopitemnum; }
      set {
        setFieldIfDifferent(ref _eisgwopitemnum, value, "eisgwopitemnum");
      }
    }
    
    ///<summary>
    /// Static name of the table in the database
    ///</summary>
    public static string TableName {
      // The name comes from the class name, so it stays equal to the "eisgwopitem" string in
      // initTableDef only while the class keeps that name.
      get {
        if ( _tableName == null ) {
          _tableName = typeof(eisgwopitem).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Fields are mapped by reference, so reading a record writes straight into the backing fields
    /// and skips the setters and their change tracking.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn(ref _eisgwoperationnum, Columns.EISGWOPERATIONNUM);
        objectMapper.MapColumn(ref _canonicalname, Columns.CANONICALNAME);
        objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
        objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _eisgwobjname, Columns.EISGWOBJNAME);
        objectMapper.MapColumn(ref _eisgwparentopnum, Columns.EISGWPARENTOPNUM);
        objectMapper.MapColumn(ref _eisgwtopparentopnum, Columns.EISGWTOPPARENTOPNUM);
        objectMapper.MapColumn(ref _eisgwopitemnum, Columns.EISGWOPITEMNUM);
      });
    }

    /// <summary>
    /// A key is drawn only while eisgwopitemnum is still 0. An explicitly set key is kept, and
    /// calling this again after a key is assigned does not consume another one.
    /// </summary>
    public override void SetMaxnumKey( string dataSourceName ) {
      if ( eisgwopitemnum == 0 ) {
        // This goes through the property setter, so the new key is tracked as a changed field like
        // any other assignment.
        eisgwopitemnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.EISGatewayOperationItemNum );
      }
    }
    
    public override bool UseNonStandardKeyGeneration => false;

    internal static TableDefinition initTableDef() {
      ColumnDefinition eisgwoperationnum = new ColumnDefinition("eisgwoperationnum", DataType.Integer) { Property = "_eisgwoperationnum" };
      // Text columns are variable length up to 120 characters. Values written to canonicalname and
      // eisgwobjname should fit within that limit.
      ColumnDefinition canonicalname = new ColumnDefinition("canonicalname", DataType.CharVarying, 120) { Property = "_canonicalname" };
      ColumnDefinition objecttype = new ColumnDefinition("objecttype", DataType.Integer) { Property = "_objecttype" };
      ColumnDefinition objectid = new ColumnDefinition("objectid", DataType.Integer) { Property = "_objectid" };
      ColumnDefinition seqnum = new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum" };
      ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags" };
      ColumnDefinition eisgwobjname = new ColumnDefinition("eisgwobjname", DataType.CharVarying, 120) { Property = "_eisgwobjname" };
      ColumnDefinition eisgwparentopnum = new ColumnDefinition("eisgwparentopnum", DataType.Integer) { Property = "_eisgwparentopnum" };
      ColumnDefinition eisgwtopparentopnum = new ColumnDefinition("eisgwtopparentopnum", DataType.Integer) { Property = "_eisgwtopparentopnum" };
      // MaxNumKey ties this primary key to the counter behind
      // LegacyKeys.EISGatewayOperationItemNum, the counter used in SetMaxnumKey.
      ColumnDefinition eisgwopitemnum = new ColumnDefinition("eisgwopitemnum", DataType.Integer) { Property = "_eisgwopitemnum" , IsPrimary = true, MaxNumKey = 1111};
      
      // The first index covers lookups by operation, ordered by seqnum within it. The second
      // covers lookups by the item key. Both indexes live in the Dranerel space like the table itself.
      var indexArray = new [] { 
        new IndexDefinition("eisgwopitem1", new [] {eisgwoperationnum, seqnum}, DbSpace.Dranerel),
        new IndexDefinition("eisgwopitem2", new [] {eisgwopitemnum}, DbSpace.Dranerel)
      };

      // This array holds the same ten columns as Columns.All, in the same order.
      var colArray = new [] {eisgwoperationnum,
                        canonicalname,
                        objecttype,
                        objectid,
                        seqnum,
                        flags,
                        eisgwobjname,
                        eisgwparentopnum,
                        eisgwtopparentopnum,
                        eisgwopitemnum
      };
      return new TableDefinition("eisgwopitem", colArray, indexArray, DbSpace.Dranerel, typeof(eisgwopitem), "dranerel");
    }


  }
}
