using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
  /// <summary>
  /// Implements the functionality for accessing and deleting records in the eisgwwebproject table
  /// </summary>
  [Serializable]
  public sealed class eisgwwebproject: DataObject {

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
        public static readonly IntegerColumn WEBSERVICEPROJNUM = DatabaseColumn.Create<IntegerColumn>("webserviceprojnum", _tableDef);
        public static readonly CharColumn WEBPROJECTNAME = DatabaseColumn.Create<CharColumn>("webprojectname", _tableDef);
        public static readonly CharColumn EISGWNAMESPACE = DatabaseColumn.Create<CharColumn>("eisgwnamespace", _tableDef);
        public static readonly CharColumn UNCPATH = DatabaseColumn.Create<CharColumn>("uncpath", _tableDef);
        public static readonly CharColumn MACHINENAME = DatabaseColumn.Create<CharColumn>("machinename", _tableDef);
        public static readonly CharColumn VIRTUALDIRNAME = DatabaseColumn.Create<CharColumn>("virtualdirname", _tableDef);
        public static readonly CharColumn INSTALLUPGRADECODE = DatabaseColumn.Create<CharColumn>("installupgradecode", _tableDef);
        /// <summary>
        /// This is the only DateTime column of the two tables, so it is built as a DateTimeColumn
        /// rather than an integer or char column.
        /// </summary>
        public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
        public static readonly IntegerColumn EISGWVERSION = DatabaseColumn.Create<IntegerColumn>("eisgwversion", _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        ///<summary>
        /// All represents all of the columns in the eisgwwebproject table. 
        /// This is useful, for example, for including all columns in a Select Query.
        ///</summary>      
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WEBSERVICEPROJNUM, WEBPROJECTNAME, EISGWNAMESPACE, UNCPATH, MACHINENAME, VIRTUALDIRNAME, INSTALLUPGRADECODE, LASTMODIFIED, EISGWVERSION, FLAGS });
    }

    ///<summary>
    /// Static class containing the column names for the table. Can be used if constructing a SELECT query manually. 
    ///</summary>
    public static class ColumnNames {
        ///<summary>
        /// Column name for the webserviceprojnum column, of type integer
        ///</summary>
        public const string WEBSERVICEPROJNUM = "webserviceprojnum";
        ///<summary>
        /// Column name for the webprojectname column, of type char
        ///</summary>
        public const string WEBPROJECTNAME = "webprojectname";
        ///<summary>
        /// Column name for the eisgwnamespace column, of type char
        ///</summary>
        public const string EISGWNAMESPACE = "eisgwnamespace";
        ///<summary>
        /// Column name for the uncpath column, of type char
        ///</summary>
        public const string UNCPATH = "uncpath";
        ///<summary>
        /// Column name for the machinename column, of type char
        ///</summary>
        public const string MACHINENAME = "machinename";
        ///<summary>
        /// Column name for the virtualdirname column, of type char
        ///</summary>
        public const string VIRTUALDIRNAME = "virtualdirname";
        ///<summary>
        /// Column name for the installupgradecode column, of type char
        ///</summary>
        public const string INSTALLUPGRADECODE = "installupgradecode";
        ///<summary>
        /// Column name for the lastmodified column, of type datetime
        ///</summary>
        public const string LASTMODIFIED = "lastmodified";
        ///<summary>
        /// Column name for the eisgwversion column, of type integer
        ///</summary>
        public const string EISGWVERSION = "eisgwversion";
        ///<summary>
        /// Column name for the flags column, of type integer
        ///</summary>
        public const string FLAGS = "flags";

    }
    
    /// <summary>
    /// Field names must match the Property strings in initTableDef exactly. Renaming a field
    /// without changing that string breaks the column binding.
    /// </summary>
    private long _webserviceprojnum;
    private string _webprojectname = Default.ONBASE_DEFAULT_STRING;
    private string _eisgwnamespace = Default.ONBASE_DEFAULT_STRING;
    private string _uncpath = Default.ONBASE_DEFAULT_STRING;
    private string _machinename = Default.ONBASE_DEFAULT_STRING;
    private string _virtualdirname = Default.ONBASE_DEFAULT_STRING;
    private string _installupgradecode = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// lastmodified starts at the shared default date rather than DateTime.MinValue, so an unset
    /// value is written as that default.
    /// </summary>
    private DateTime _lastmodified = Default.ONBASE_DEFAULT_DATETIME;
    private long _eisgwversion;
    private long _flags;
    
    private static string _tableName;
    
    /// <summary>
    /// Constructor for the class when creating a new record.
    /// </summary>
    public eisgwwebproject() {
      
      
    }

    /// <summary>
    /// This is the primary key. Zero means no key has been assigned yet, and SetMaxnumKey relies on
    /// that.
    /// </summary>
    public long webserviceprojnum {
      get { return _webserviceprojnum; }
      set {
        setFieldIfDifferent(ref _webserviceprojnum, value, "webserviceprojnum");
      }
    }

    public string webprojectname {
      get { return _webprojectname; }
      set {
        setFieldIfDifferent(ref _webprojectname, value, "webprojectname");
      }
    }

    public string eisgwnamespace {
      get { return _eisgwnamespace; }
      set {
        setFieldIfDifferent(ref _eisgwnamespace, value, "eisgwnamespace");
      }
    }

    public string uncpath {
      get { return _uncpath; }
      set {
        setFieldIfDifferent(ref _uncpath, value, "uncpath");
      }
    }

    public string machinename {
      get { return _machinename; }
      set {
        setFieldIfDifferent(ref _machinename, value, "machinename");
      }
    }

    public string virtualdirname {
      get { return _virtualdirname; }
      set {
        setFieldIfDifferent(ref _virtualdirname, value, "virtualdirname");
      }
    }

    public string installupgradecode {
      get { return _installupgradecode; }
      set {
        setFieldIfDifferent(ref _installupgradecode, value, "installupgradecode");
      }
    }

    /// <summary>
    /// As with the other setters, assigning the value already held is not recorded as a change.
    /// </summary>
    public System.DateTime lastmodified {
      get { return _lastmodified; }
      set {
        setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
      }
    }

    public long eisgwversion {
      get { return _eisgwversion; }
      set {
        setFieldIfDifferent(ref _eisgwversion, value, "eisgwversion");
      }
    }

    public long flags {
      get { return _flags; }
      set {
        setFieldIfDifferent(ref _flags, value, "flags");
      }
    }
    
    ///<summary>
    /// Static name of the table in the database
    ///</summary>
    public static string TableName {
      // The name comes from the class name, so it stays equal to the "eisgwwebproject" string in
      // initTableDef only while the class keeps that name.
      get {
        if ( _tableName == null ) {
          _tableName = typeof(eisgwwebproject).Name;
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
        objectMapper.MapColumn(ref _webserviceprojnum, Columns.WEBSERVICEPROJNUM);
        objectMapper.MapColumn(ref _webprojectname, Columns.WEBPROJECTNAME);
        objectMapper.MapColumn(ref _eisgwnamespace, Columns.EISGWNAMESPACE);
        objectMapper.MapColumn(ref _uncpath, Columns.UNCPATH);
        objectMapper.MapColumn(ref _machinename, Columns.MACHINENAME);
        objectMapper.MapColumn(ref _virtualdirname, Columns.VIRTUALDIRNAME);
        objectMapper.MapColumn(ref _installupgradecode, Columns.INSTALLUPGRADECODE);
        objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
        objectMapper.MapColumn(ref _eisgwversion, Columns.EISGWVERSION);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// A key is drawn only while webserviceprojnum is still 0. An explicitly set key is kept, and
    /// calling this again after a key is assigned does not consume another one.
    /// </summary>
    public override void SetMaxnumKey( string dataSourceName ) {
      if ( webserviceprojnum == 0 ) {
        // This goes through the property setter, so the new key is tracked as a changed field.
        webserviceprojnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.WebServiceProjectNum );
      }
    }
    
    public override bool UseNonStandardKeyGeneration => false;

    internal static TableDefinition initTableDef() {
      // This column is the primary key. MaxNumKey ties it to the counter behind
      // LegacyKeys.WebServiceProjectNum, the counter used in SetMaxnumKey.
      ColumnDefinition webserviceprojnum = new ColumnDefinition("webserviceprojnum", DataType.Integer) { Property = "_webserviceprojnum" , IsPrimary = true, MaxNumKey = 882};
      // Text limits differ per column. Names are capped at 60 characters, the namespace at 250,
      // the path at 255 and the virtual directory at 80. Values written to these columns should
      // fit within those limits.
      ColumnDefinition webprojectname = new ColumnDefinition("webprojectname", DataType.CharVarying, 60) { Property = "_webprojectname" };
      ColumnDefinition eisgwnamespace = new ColumnDefinition("eisgwnamespace", DataType.CharVarying, 250) { Property = "_eisgwnamespace" };
      ColumnDefinition uncpath = new ColumnDefinition("uncpath", DataType.CharVarying, 255) { Property = "_uncpath" };
      ColumnDefinition machinename = new ColumnDefinition("machinename", DataType.CharVarying, 60) { Property = "_machinename" };
      ColumnDefinition virtualdirname = new ColumnDefinition("virtualdirname", DataType.CharVarying, 80) { Property = "_virtualdirname" };
      ColumnDefinition installupgradecode = new ColumnDefinition("installupgradecode", DataType.CharVarying, 60) { Property = "_installupgradecode" };
      ColumnDefinition lastmodified = new ColumnDefinition("lastmodified", DataType.DateTime) { Property = "_lastmodified" };
      ColumnDefinition eisgwversion = new ColumnDefinition("eisgwversion", DataType.Integer) { Property = "_eisgwversion" };
      ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags" };
      
      // The single index covers the primary key and is marked unique, so the database rejects a
      // second row with the same webserviceprojnum.
      var indexArray = new [] { 
        new IndexDefinition("eisgwwebproject1", new [] {webserviceprojnum}, DbSpace.Dranerel) { IsUnique = true }
      };

      // This array holds the same ten columns as Columns.All, in the same order.
      var colArray = new [] {webserviceprojnum,
                        webprojectname,
                        eisgwnamespace,
                        uncpath,
                        machinename,
                        virtualdirname,
                        installupgradecode,
                        lastmodified,
                        eisgwversion,
                        flags
      };
      // The table is created in the Dranerel space, the same space its index uses.
      return new TableDefinition("eisgwwebproject", colArray, indexArray, DbSpace.Dranerel, typeof(eisgwwebproject), "dranerel");
    }


  }
}
