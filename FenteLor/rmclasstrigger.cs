/*
 * Maps one row of the rmclasstrigger table onto a serializable object whose twenty-two private
 * fields hold the column values. The table's shape is built once, during type initialization, by
 * initTableDef and kept in the static _tableDef. GetTableDefinition hands that definition out, and
 * the nested Columns class uses it to create a typed column object for each column name.
 * InitializeColumns ties every field by reference to its Columns entry, and every property setter
 * routes writes through setFieldIfDifferent with the same column name. Key generation is switched
 * off: SetMaxnumKey is empty and UseNonStandardKeyGeneration returns true.
 */
using System;
using Meldanix.Data;

namespace FenteLor 
{
  /// <summary>DataObject that represents the rmclasstrigger table.</summary>
  [Serializable]
  public sealed class rmclasstrigger : DataObject
  {
    #region Member variables

    /// <summary>
    /// Backing field for the only primary-key column, also the only column in index
    /// rmclasstrigger1. Nothing in this class assigns it, so it stays 0 until something writes it.
    /// </summary>
    private long _classtriggerid;
    private long _classid;
    private long _sequenceid;
    private long _eventtype;
    private long _aggregatetype;
    /// <summary>
    /// String fields start from the shared Common.Default.ONBASE_DEFAULT_STRING instead of null,
    /// while the long fields start at 0. A freshly created object therefore carries those values
    /// for any column that is never set.
    /// </summary>
    private string _sourcespec = Common.Default.ONBASE_DEFAULT_STRING;
    private string _targetaddress = Common.Default.ONBASE_DEFAULT_STRING;
    private string _testdataaddress = Common.Default.ONBASE_DEFAULT_STRING;
    private long _testoperator;
    private string _testvalue = Common.Default.ONBASE_DEFAULT_STRING;
    private long _triggerattrid;
    private string _rmdescription = Common.Default.ONBASE_DEFAULT_STRING;
    private string _bucketselectaddr = Common.Default.ONBASE_DEFAULT_STRING;
    private string _rmname = Common.Default.ONBASE_DEFAULT_STRING;
    private long _disabled;
    private long _testfilterid;
    private long _testtype;
    private long _sourcefilterid;
    private long _sourceclassid;
    private string _constraintaddress = Common.Default.ONBASE_DEFAULT_STRING;
    private long _flags;
    private long _constraintsetid;
    /// <summary>
    /// Cache for TableName, null until the property is first read.
    /// </summary>
    private static string _tableName;
    #endregion

    #region Construction

    protected internal override TableDefinition GetTableDefinition()
    {
      // Every instance returns the same static definition, built once by initTableDef during type
      // initialization, so all objects of this type share one description of the table.
      return _tableDef;
    }

    #endregion

    #region Column Properties

    /// <summary>
    /// Each setter passes the backing field by reference, with the new value and the column's name,
    /// so the helper can replace the field in place. The name string must match the one used in
    /// initTableDef, Columns and ColumnNames. Getters return the field directly.
    /// </summary>
    public long classtriggerid
    {
      get { return _classtriggerid; }
      set 
      {
          setFieldIfDifferent(ref _classtriggerid, value, "classtriggerid"); 
        }
    }

    public long classid
    {
      get { return _classid; }
      set 
      {
          setFieldIfDifferent(ref _classid, value, "classid"); 
        }
    }

    public long sequenceid
    {
      get { return _sequenceid; }
      set 
      {
          setFieldIfDifferent(ref _sequenceid, value, "sequenceid"); 
        }
    }

    public long eventtype
    {
      get { return _eventtype; }
      set 
      {
          setFieldIfDifferent(ref _eventtype, value, "eventtype"); 
        }
    }

    public long aggregatetype
    {
      get { return _aggregatetype; }
      set 
      {
          setFieldIfDifferent(ref _aggregatetype, value, "aggregatetype"); 
        }
    }

    /// <summary>
    /// No length check happens here. initTableDef declares this column as VARCHAR 1024, and the
    /// setter passes longer strings on unchanged.
    /// </summary>
    public string sourcespec
    {
      get { return _sourcespec; }
      set 
      {
          setFieldIfDifferent(ref _sourcespec, value, "sourcespec"); 
        }
    }

    /// <summary>
    /// targetaddress and the other CHAR 255 columns are fixed-length in SQL, unlike the two VARCHAR
    /// 1024 columns. The setter does not trim, pad or limit the string.
    /// </summary>
    public string targetaddress
    {
      get { return _targetaddress; }
      set 
      {
          setFieldIfDifferent(ref _targetaddress, value, "targetaddress"); 
        }
    }

    public string testdataaddress
    {
      get { return _testdataaddress; }
      set 
      {
          setFieldIfDifferent(ref _testdataaddress, value, "testdataaddress"); 
        }
    }

    public long testoperator
    {
      get { return _testoperator; }
      set 
      {
          setFieldIfDifferent(ref _testoperator, value, "testoperator"); 
        }
    }

    public string testvalue
    {
      get { return _testvalue; }
      set 
      {
          setFieldIfDifferent(ref _testvalue, value, "testvalue"); 
        }
    }

    public long triggerattrid
    {
      get { return _triggerattrid; }
      set 
      {
          setFieldIfDifferent(ref _triggerattrid, value, "triggerattrid"); 
        }
    }

    public string rmdescription
    {
      get { return _rmdescription; }
      set 
      {
          setFieldIfDifferent(ref _rmdescription, value, "rmdescription"); 
        }
    }

    public string bucketselectaddr
    {
      get { return _bucketselectaddr; }
      set 
      {
          setFieldIfDifferent(ref _bucketselectaddr, value, "bucketselectaddr"); 
        }
    }

    public string rmname
    {
      get { return _rmname; }
      set 
      {
          setFieldIfDifferent(ref _rmname, value, "rmname"); 
        }
    }

    /// <summary>
    /// Stored as a long rather than a bool, and the code here puts no bound on the value.
    /// </summary>
    public long disabled
    {
      get { return _disabled; }
      set 
      {
          setFieldIfDifferent(ref _disabled, value, "disabled"); 
        }
    }

    public long testfilterid
    {
      get { return _testfilterid; }
      set 
      {
          setFieldIfDifferent(ref _testfilterid, value, "testfilterid"); 
        }
    }

    public long testtype
    {
      get { return _testtype; }
      set 
      {
          setFieldIfDifferent(ref _testtype, value, "testtype"); 
        }
    }

    public long sourcefilterid
    {
      get { return _sourcefilterid; }
      set 
      {
          setFieldIfDifferent(ref _sourcefilterid, value, "sourcefilterid"); 
        }
    }

    public long sourceclassid
    {
      get { return _sourceclassid; }
      set 
      {
          setFieldIfDifferent(ref _sourceclassid, value, "sourceclassid"); 
        }
    }

    public string constraintaddress
    {
      get { return _constraintaddress; }
      set 
      {
          setFieldIfDifferent(ref _constraintaddress, value, "constraintaddress"); 
        }
    }

    public long flags
    {
      get { return _flags; }
      set 
      {
          setFieldIfDifferent(ref _flags, value, "flags"); 
        }
    }

    public long constraintsetid
    {
      get { return _constraintsetid; }
      set 
      {
          setFieldIfDifferent(ref _constraintsetid, value, "constraintsetid"); 
        }
    }

    /// <summary>
    /// On first read, this caches the simple class name from typeof, which is "rmclasstrigger". It
    /// equals the table name passed to TableDefinition only because the class carries the table's
    /// name, so renaming the class would change this value but not the table.
    /// </summary>
    public static string TableName
    {
      get
      {
          if (_tableName == null)
          {
              _tableName = typeof(rmclasstrigger).Name;
          }
          return _tableName;
        }
    }

    #endregion

    #region Initializers

    /// <summary>
    /// Registers one map action that pairs each of the 22 fields, by reference, with its typed
    /// column from Columns, in the same order as initTableDef's column array. The lambda captures
    /// this instance, so the references point at this object's own fields. Adding a column takes a
    /// field, a property, a ColumnDefinition, a Columns entry, a ColumnNames constant and a line
    /// here.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper => 
      {
          objectMapper.MapColumn(ref _classtriggerid, Columns.CLASSTRIGGERID);
          objectMapper.MapColumn(ref _classid, Columns.CLASSID);
          objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
          objectMapper.MapColumn(ref _eventtype, Columns.EVENTTYPE);
          objectMapper.MapColumn(ref _aggregatetype, Columns.AGGREGATETYPE);
          objectMapper.MapColumn(ref _sourcespec, Columns.SOURCESPEC);
          objectMapper.MapColumn(ref _targetaddress, Columns.TARGETADDRESS);
          objectMapper.MapColumn(ref _testdataaddress, Columns.TESTDATAADDRESS);
          objectMapper.MapColumn(ref _testoperator, Columns.TESTOPERATOR);
          objectMapper.MapColumn(ref _testvalue, Columns.TESTVALUE);
          objectMapper.MapColumn(ref _triggerattrid, Columns.TRIGGERATTRID);
          objectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
          objectMapper.MapColumn(ref _bucketselectaddr, Columns.BUCKETSELECTADDR);
          objectMapper.MapColumn(ref _rmname, Columns.RMNAME);
          objectMapper.MapColumn(ref _disabled, Columns.DISABLED);
          objectMapper.MapColumn(ref _testfilterid, Columns.TESTFILTERID);
          objectMapper.MapColumn(ref _testtype, Columns.TESTTYPE);
          objectMapper.MapColumn(ref _sourcefilterid, Columns.SOURCEFILTERID);
          objectMapper.MapColumn(ref _sourceclassid, Columns.SOURCECLASSID);
          objectMapper.MapColumn(ref _constraintaddress, Columns.CONSTRAINTADDRESS);
          objectMapper.MapColumn(ref _flags, Columns.FLAGS);
          objectMapper.MapColumn(ref _constraintsetid, Columns.CONSTRAINTSETID);
        });
    }
    /// <summary>
    /// This method does nothing, as 'rmclasstrigger' uses non-standard key generation.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    /// <summary>
    /// Returns true unconditionally. Together with the empty SetMaxnumKey and MaxNumKey = 0 on
    /// every column definition, this class configures no key numbering at all.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get { return true; }
    }

    #endregion

    #region TableDefinition Construction

    /// <summary>
    /// Builds the TableDefinition that describes the columns and indexes of the table.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      #region Column Definitions
      // Column order matters because the index below picks the key column by position, col[0].
      // Inserting a definition at the front would quietly index a different column. Property names
      // the private backing field, with its leading underscore, not the public property.
      ColumnDefinition[] col =
      {
        new ColumnDefinition("classtriggerid", DataType.INTEGER)
        {
          // Only classtriggerid is marked primary. IsIdentity false means the database is not
          // declared to generate its value.
          Property = "_classtriggerid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("classid", DataType.INTEGER)
        {
          Property = "_classid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("sequenceid", DataType.INTEGER)
        {
          Property = "_sequenceid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("eventtype", DataType.INTEGER)
        {
          Property = "_eventtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("aggregatetype", DataType.INTEGER)
        {
          Property = "_aggregatetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("sourcespec", DataType.VARCHAR, 1024)
        {
          Property = "_sourcespec", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("targetaddress", DataType.CHAR, 255)
        {
          Property = "_targetaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("testdataaddress", DataType.CHAR, 255)
        {
          Property = "_testdataaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("testoperator", DataType.INTEGER)
        {
          Property = "_testoperator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("testvalue", DataType.CHAR, 255)
        {
          Property = "_testvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("triggerattrid", DataType.INTEGER)
        {
          Property = "_triggerattrid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("rmdescription", DataType.VARCHAR, 1024)
        {
          Property = "_rmdescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("bucketselectaddr", DataType.CHAR, 255)
        {
          Property = "_bucketselectaddr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("rmname", DataType.CHAR, 255)
        {
          Property = "_rmname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("disabled", DataType.INTEGER)
        {
          Property = "_disabled", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("testfilterid", DataType.INTEGER)
        {
          Property = "_testfilterid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("testtype", DataType.INTEGER)
        {
          Property = "_testtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("sourcefilterid", DataType.INTEGER)
        {
          Property = "_sourcefilterid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("sourceclassid", DataType.INTEGER)
        {
          Property = "_sourceclassid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("constraintaddress", DataType.CHAR, 255)
        {
          Property = "_constraintaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("flags", DataType.INTEGER)
        {
          Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("constraintsetid", DataType.INTEGER)
        {
          Property = "_constraintsetid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
      };
#endregion // Column Definitions

      #region Index Definitions
      // Declares one index, rmclasstrigger1, over col[0], which is classtriggerid. The index is
      // placed in the same DbSpace.RMTABLES as the table.
      IndexDefinition[] xmi =
      {
        new IndexDefinition("rmclasstrigger1", new [] {col[0]}, DbSpace.RMTABLES)
        {
          // A unique index rejects a second row with an equal classtriggerid value.
          IsUnique = true
        },
      };
      #endregion // Index Definitions

      // Bundles the name, columns, indexes, storage space and CLR type into the definition stored
      // in _tableDef. The table name here is a literal, separate from TableName, which comes from
      // the class name.
      return new TableDefinition(
        "rmclasstrigger"
        , col
        , xmi
        , DbSpace.RMTABLES
        , typeof(rmclasstrigger)
        , "dranerel"
        );
    }
    /// <summary>
    /// A static variable that contains the TableDefinition for the rmclasstrigger table.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    #endregion

    /// <summary>Column names as static properties.</summary>
    public static class Columns
    {
      /// <summary>
      /// Each field is created from _tableDef by column name. Reading any member of this nested
      /// class reads rmclasstrigger._tableDef, which runs the outer type's static initialization
      /// first, so the definition exists before these fields are built. initTableDef must not touch
      /// Columns, or these fields would be created while _tableDef was still null.
      /// </summary>
      public static readonly IntegerColumn CLASSTRIGGERID = 
        DatabaseColumn.Create<IntegerColumn>("classtriggerid", _tableDef);
      public static readonly IntegerColumn CLASSID = 
        DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
      public static readonly IntegerColumn SEQUENCEID = 
        DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
      public static readonly IntegerColumn EVENTTYPE = 
        DatabaseColumn.Create<IntegerColumn>("eventtype", _tableDef);
      public static readonly IntegerColumn AGGREGATETYPE = 
        DatabaseColumn.Create<IntegerColumn>("aggregatetype", _tableDef);
      /// <summary>
      /// The column classes follow the declared SQL types: INTEGER maps to IntegerColumn, VARCHAR
      /// to VarcharColumn and CHAR to CharColumn. Changing a type in initTableDef means changing it
      /// here too.
      /// </summary>
      public static readonly VarcharColumn SOURCESPEC = 
        DatabaseColumn.Create<VarcharColumn>("sourcespec", _tableDef);
      public static readonly CharColumn TARGETADDRESS = 
        DatabaseColumn.Create<CharColumn>("targetaddress", _tableDef);
      public static readonly CharColumn TESTDATAADDRESS = 
        DatabaseColumn.Create<CharColumn>("testdataaddress", _tableDef);
      public static readonly IntegerColumn TESTOPERATOR = 
        DatabaseColumn.Create<IntegerColumn>("testoperator", _tableDef);
      public static readonly CharColumn TESTVALUE = 
        DatabaseColumn.Create<CharColumn>("testvalue", _tableDef);
      public static readonly IntegerColumn TRIGGERATTRID = 
        DatabaseColumn.Create<IntegerColumn>("triggerattrid", _tableDef);
      public static readonly VarcharColumn RMDESCRIPTION = 
        DatabaseColumn.Create<VarcharColumn>("rmdescription", _tableDef);
      public static readonly CharColumn BUCKETSELECTADDR = 
        DatabaseColumn.Create<CharColumn>("bucketselectaddr", _tableDef);
      public static readonly CharColumn RMNAME = 
        DatabaseColumn.Create<CharColumn>("rmname", _tableDef);
      public static readonly IntegerColumn DISABLED = 
        DatabaseColumn.Create<IntegerColumn>("disabled", _tableDef);
      public static readonly IntegerColumn TESTFILTERID = 
        DatabaseColumn.Create<IntegerColumn>("testfilterid", _tableDef);
      public static readonly IntegerColumn TESTTYPE = 
        DatabaseColumn.Create<IntegerColumn>("testtype", _tableDef);
      public static readonly IntegerColumn SOURCEFILTERID = 
        DatabaseColumn.Create<IntegerColumn>("sourcefilterid", _tableDef);
      public static readonly IntegerColumn SOURCECLASSID = 
        DatabaseColumn.Create<IntegerColumn>("sourceclassid", _tableDef);
      public static readonly CharColumn CONSTRAINTADDRESS = 
        DatabaseColumn.Create<CharColumn>("constraintaddress", _tableDef);
      public static readonly IntegerColumn FLAGS = 
        DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// Static field initializers run in textual order, and All below reads every field above it.
      /// A new column must therefore be declared before All, or All would receive null for it.
      /// </summary>
      public static readonly IntegerColumn CONSTRAINTSETID = 
        DatabaseColumn.Create<IntegerColumn>("constraintsetid", _tableDef);

      /// <summary>Allows you to pick all Columns in the TableDefinition.</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(CLASSTRIGGERID, CLASSID, 
                                                                    SEQUENCEID, 
                                                                    EVENTTYPE, 
                                                                    AGGREGATETYPE, 
                                                                    SOURCESPEC, 
                                                                    TARGETADDRESS, 
                                                                    TESTDATAADDRESS, 
                                                                    TESTOPERATOR, 
                                                                    TESTVALUE, 
                                                                    TRIGGERATTRID, 
                                                                    RMDESCRIPTION, 
                                                                    BUCKETSELECTADDR, 
                                                                    RMNAME, 
                                                                    DISABLED, 
                                                                    TESTFILTERID, 
                                                                    TESTTYPE, 
                                                                    SOURCEFILTERID, 
                                                                    SOURCECLASSID, 
                                                                    CONSTRAINTADDRESS, 
                                                                    FLAGS, 
                                                                    CONSTRAINTSETID);
    }

    /// <summary>Column names as constants.</summary>
    public static class ColumnNames
    {
      /// <summary>
      /// Const strings are copied into calling assemblies at compile time, so a rename here reaches
      /// other assemblies only after they are rebuilt. The values repeat the names used in
      /// initTableDef and Columns.
      /// </summary>
      public const string CLASSTRIGGERID = "classtriggerid";
      public const string CLASSID = "classid";
      public const string SEQUENCEID = "sequenceid";
      public const string EVENTTYPE = "eventtype";
      public const string AGGREGATETYPE = "aggregatetype";
      public const string SOURCESPEC = "sourcespec";
      public const string TARGETADDRESS = "targetaddress";
      public const string TESTDATAADDRESS = "testdataaddress";
      public const string TESTOPERATOR = "testoperator";
      public const string TESTVALUE = "testvalue";
      public const string TRIGGERATTRID = "triggerattrid";
      public const string RMDESCRIPTION = "rmdescription";
      public const string BUCKETSELECTADDR = "bucketselectaddr";
      public const string RMNAME = "rmname";
      public const string DISABLED = "disabled";
      public const string TESTFILTERID = "testfilterid";
      public const string TESTTYPE = "testtype";
      public const string SOURCEFILTERID = "sourcefilterid";
      public const string SOURCECLASSID = "sourceclassid";
      public const string CONSTRAINTADDRESS = "constraintaddress";
      public const string FLAGS = "flags";
      public const string CONSTRAINTSETID = "constraintsetid";
    }
  }
}
