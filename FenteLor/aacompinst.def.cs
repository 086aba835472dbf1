/*
 * Maps rows of the aacompinst table to a serializable object with thirteen columns. Most are
 * integer identifiers and settings; instancename and location hold text, and lastheartbeat holds a
 * timestamp. initTableDef builds the column and index definitions once, when the type is first
 * used, and GetTableDefinition, the Columns helpers and the map action registered in
 * InitializeColumns all share that instance. Each property setter routes its value through
 * setFieldIfDifferent together with the column name. SetMaxnumKey fills aacompinstnum from
 * KeyGenerator only while that key is still 0, so a caller either leaves it unset or supplies its
 * own nonzero key.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class aacompinst : DataObject
  {
    /// <summary>
    /// The primary key. Its default of 0 is the value SetMaxnumKey treats as not yet assigned.
    /// </summary>
    private long _aacompinstnum;
    private long _aacomponentnum;
    /// <summary>
    /// Both text fields start at the shared default string instead of null, and lastheartbeat
    /// likewise starts at the shared default date value, so a fresh object holds these defaults in
    /// every field that was never set.
    /// </summary>
    private string _instancename = Default.ONBASE_DEFAULT_STRING;
    private long _instancestatus;
    private long _appservercompinstnum;
    private long _dbconnectiontype;
    private string _location = Default.ONBASE_DEFAULT_STRING;
    private long _locationtype;
    private long _aadbconnectnum;
    private long _communicationflags;
    private long _heartbeatsec;
    private DateTime _lastheartbeat = Default.ONBASE_DEFAULT_DATETIME;
    private long _flags;

    /// <summary>
    /// Created once during type initialization and shared by all instances. The Columns
    /// initializers read this field, and reading it from the nested class first runs this outer
    /// initializer, so the definition always exists before any column is created.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Class Properties

    public long aacompinstnum
    {
      get { return _aacompinstnum; }
      // Passes the field by reference with its column name, letting the helper assign it in place
      // against the named column. The same pattern repeats for every property below.
      set { setFieldIfDifferent(ref _aacompinstnum, value, "aacompinstnum"); }
    }

    public long aacomponentnum
    {
      get { return _aacomponentnum; }
      set { setFieldIfDifferent(ref _aacomponentnum, value, "aacomponentnum"); }
    }

    public string instancename
    {
      get { return _instancename; }
      set { setFieldIfDifferent(ref _instancename, value, "instancename"); }
    }

    public long instancestatus
    {
      get { return _instancestatus; }
      set { setFieldIfDifferent(ref _instancestatus, value, "instancestatus"); }
    }

    public long appservercompinstnum
    {
      get { return _appservercompinstnum; }
      set { setFieldIfDifferent(ref _appservercompinstnum, value, "appservercompinstnum"); }
    }

    public long dbconnectiontype
    {
      get { return _dbconnectiontype; }
      set { setFieldIfDifferent(ref _dbconnectiontype, value, "dbconnectiontype"); }
    }

    public string location
    {
      get { return _location; }
      set { setFieldIfDifferent(ref _location, value, "location"); }
    }

    public long locationtype
    {
      get { return _locationtype; }
      set { setFieldIfDifferent(ref _locationtype, value, "locationtype"); }
    }

    public long aadbconnectnum
    {
      get { return _aadbconnectnum; }
      set { setFieldIfDifferent(ref _aadbconnectnum, value, "aadbconnectnum"); }
    }

    public long communicationflags
    {
      get { return _communicationflags; }
      set { setFieldIfDifferent(ref _communicationflags, value, "communicationflags"); }
    }

    public long heartbeatsec
    {
      get { return _heartbeatsec; }
      set { setFieldIfDifferent(ref _heartbeatsec, value, "heartbeatsec"); }
    }

    public DateTime lastheartbeat
    {
      get { return _lastheartbeat; }
      set { setFieldIfDifferent(ref _lastheartbeat, value, "lastheartbeat"); }
    }

    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }

    #endregion
    #region TableName

    private static String _tableName;

    /// <summary>
    /// Built from the class name on first read and cached afterwards. It matches the literal
    /// "aacompinst" given to TableDefinition only because the class bears the table's name, so
    /// renaming the class would change it.
    /// </summary>
    public static String TableName
    {
      get
      {
        if (_tableName == null)
          _tableName = typeof(aacompinst).Name;

        return _tableName;
      }
    }

    #endregion
    #region Database Columns

    /// <summary>
    /// Each column pairs a name from ColumnNames with the shared _tableDef. Those constants equal
    /// the names given to the ColumnDefinition objects in initTableDef, and that agreement must be
    /// kept when a column is added or renamed.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn AACOMPINSTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AACOMPINSTNUM, _tableDef);
      public static readonly IntegerColumn AACOMPONENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AACOMPONENTNUM, _tableDef);
      /// <summary>
      /// This column is a CharColumn because its definition uses DataType.Char with length 255.
      /// location is defined as Varchar, so its column is a VarcharColumn.
      /// </summary>
      public static readonly CharColumn INSTANCENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.INSTANCENAME, _tableDef);
      public static readonly IntegerColumn INSTANCESTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTANCESTATUS, _tableDef);
      public static readonly IntegerColumn APPSERVERCOMPINSTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPSERVERCOMPINSTNUM, _tableDef);
      public static readonly IntegerColumn DBCONNECTIONTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DBCONNECTIONTYPE, _tableDef);
      public static readonly VarcharColumn LOCATION = DatabaseColumn.Create<VarcharColumn>(ColumnNames.LOCATION, _tableDef);
      public static readonly IntegerColumn LOCATIONTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LOCATIONTYPE, _tableDef);
      public static readonly IntegerColumn AADBCONNECTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AADBCONNECTNUM, _tableDef);
      public static readonly IntegerColumn COMMUNICATIONFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.COMMUNICATIONFLAGS, _tableDef);
      public static readonly IntegerColumn HEARTBEATSEC = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HEARTBEATSEC, _tableDef);
      public static readonly DateTimeColumn LASTHEARTBEAT = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTHEARTBEAT, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

      /// <summary>
      /// Static field initializers run in text order, so All must stay below the thirteen columns
      /// it lists. Moved above them, it would be built from null fields.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
          AACOMPINSTNUM,
          AACOMPONENTNUM,
          INSTANCENAME,
          INSTANCESTATUS,
          APPSERVERCOMPINSTNUM,
          DBCONNECTIONTYPE,
          LOCATION,
          LOCATIONTYPE,
          AADBCONNECTNUM,
          COMMUNICATIONFLAGS,
          HEARTBEATSEC,
          LASTHEARTBEAT,
          FLAGS
        );
    }

    public static class ColumnNames
    {
      public const string AACOMPINSTNUM = "aacompinstnum";
      public const string AACOMPONENTNUM = "aacomponentnum";
      public const string INSTANCENAME = "instancename";
      public const string INSTANCESTATUS = "instancestatus";
      public const string APPSERVERCOMPINSTNUM = "appservercompinstnum";
      public const string DBCONNECTIONTYPE = "dbconnectiontype";
      public const string LOCATION = "location";
      public const string LOCATIONTYPE = "locationtype";
      public const string AADBCONNECTNUM = "aadbconnectnum";
      public const string COMMUNICATIONFLAGS = "communicationflags";
      public const string HEARTBEATSEC = "heartbeatsec";
      public const string LASTHEARTBEAT = "lastheartbeat";
      public const string FLAGS = "flags";
    }

    #endregion

    /// <summary>
    /// The map action hands each of the thirteen backing fields to the mapper by reference, paired
    /// with its column, so the mapper can read or write the fields directly. Any new column needs a
    /// field, a property, a Columns entry, a ColumnNames constant, a definition in initTableDef and
    /// a line here.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
        {
          objectMapper.MapColumn(ref _aacompinstnum, Columns.AACOMPINSTNUM);
          objectMapper.MapColumn(ref _aacomponentnum, Columns.AACOMPONENTNUM);
          objectMapper.MapColumn(ref _instancename, Columns.INSTANCENAME);
          objectMapper.MapColumn(ref _instancestatus, Columns.INSTANCESTATUS);
          objectMapper.MapColumn(ref _appservercompinstnum, Columns.APPSERVERCOMPINSTNUM);
          objectMapper.MapColumn(ref _dbconnectiontype, Columns.DBCONNECTIONTYPE);
          objectMapper.MapColumn(ref _location, Columns.LOCATION);
          objectMapper.MapColumn(ref _locationtype, Columns.LOCATIONTYPE);
          objectMapper.MapColumn(ref _aadbconnectnum, Columns.AADBCONNECTNUM);
          objectMapper.MapColumn(ref _communicationflags, Columns.COMMUNICATIONFLAGS);
          objectMapper.MapColumn(ref _heartbeatsec, Columns.HEARTBEATSEC);
          objectMapper.MapColumn(ref _lastheartbeat, Columns.LASTHEARTBEAT);
          objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }

    /// <summary>
    /// Uses the data source name to pick where the legacy key is generated. For example, a new
    /// object still holding 0 receives a generated number, while one whose caller already set 42
    /// keeps 42.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Assigning through the property rather than the field sends the generated key through
      // setFieldIfDifferent, just like any other change.
      if ((this.aacompinstnum == 0))
        this.aacompinstnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AdvancedAdminComponentInstanceNum);
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #region Table Definition

    internal static TableDefinition initTableDef()
    {
      ColumnDefinition AACOMPINSTNUM = new ColumnDefinition("aacompinstnum", DataType.Integer);
      AACOMPINSTNUM.Property = "_aacompinstnum";
      AACOMPINSTNUM.IsPrimary = true;
      AACOMPINSTNUM.IsIdentity = false;
      // Every other column in this table uses 0 here; only the key column carries a nonzero
      // MaxNumKey.
      AACOMPINSTNUM.MaxNumKey = 1319;
      ColumnDefinition AACOMPONENTNUM = new ColumnDefinition("aacomponentnum", DataType.Integer);
      AACOMPONENTNUM.Property = "_aacomponentnum";
      AACOMPONENTNUM.IsPrimary = false;
      AACOMPONENTNUM.IsIdentity = false;
      AACOMPONENTNUM.MaxNumKey = 0;
      // Fixed-width character type of length 255, unlike the 64000-length Varchar used for
      // location below.
      ColumnDefinition INSTANCENAME = new ColumnDefinition("instancename", DataType.Char, 255L);
      INSTANCENAME.Property = "_instancename";
      INSTANCENAME.IsPrimary = false;
      INSTANCENAME.IsIdentity = false;
      INSTANCENAME.MaxNumKey = 0;
      ColumnDefinition INSTANCESTATUS = new ColumnDefinition("instancestatus", DataType.Integer);
      INSTANCESTATUS.Property = "_instancestatus";
      INSTANCESTATUS.IsPrimary = false;
      INSTANCESTATUS.IsIdentity = false;
      INSTANCESTATUS.MaxNumKey = 0;
      ColumnDefinition APPSERVERCOMPINSTNUM = new ColumnDefinition("appservercompinstnum", DataType.Integer);
      APPSERVERCOMPINSTNUM.Property = "_appservercompinstnum";
      APPSERVERCOMPINSTNUM.IsPrimary = false;
      APPSERVERCOMPINSTNUM.IsIdentity = false;
      APPSERVERCOMPINSTNUM.MaxNumKey = 0;
      ColumnDefinition DBCONNECTIONTYPE = new ColumnDefinition("dbconnectiontype", DataType.Integer);
      DBCONNECTIONTYPE.Property = "_dbconnectiontype";
      DBCONNECTIONTYPE.IsPrimary = false;
      DBCONNECTIONTYPE.IsIdentity = false;
      DBCONNECTIONTYPE.MaxNumKey = 0;
      ColumnDefinition LOCATION = new ColumnDefinition("location", DataType.Varchar, 64000L);
      LOCATION.Property = "_location";
      LOCATION.IsPrimary = false;
      LOCATION.IsIdentity = false;
      LOCATION.MaxNumKey = 0;
      ColumnDefinition LOCATIONTYPE = new ColumnDefinition("locationtype", DataType.Integer);
      LOCATIONTYPE.Property = "_locationtype";
      LOCATIONTYPE.IsPrimary = false;
      LOCATIONTYPE.IsIdentity = false;
      LOCATIONTYPE.MaxNumKey = 0;
      ColumnDefinition AADBCONNECTNUM = new ColumnDefinition("aadbconnectnum", DataType.Integer);
      AADBCONNECTNUM.Property = "_aadbconnectnum";
      AADBCONNECTNUM.IsPrimary = false;
      AADBCONNECTNUM.IsIdentity = false;
      AADBCONNECTNUM.MaxNumKey = 0;
      ColumnDefinition COMMUNICATIONFLAGS = new ColumnDefinition("communicationflags", DataType.Integer);
      COMMUNICATIONFLAGS.Property = "_communicationflags";
      COMMUNICATIONFLAGS.IsPrimary = false;
      COMMUNICATIONFLAGS.IsIdentity = false;
      COMMUNICATIONFLAGS.MaxNumKey = 0;
      ColumnDefinition HEARTBEATSEC = new ColumnDefinition("heartbeatsec", DataType.Integer);
      HEARTBEATSEC.Property = "_heartbeatsec";
      HEARTBEATSEC.IsPrimary = false;
      HEARTBEATSEC.IsIdentity = false;
      HEARTBEATSEC.MaxNumKey = 0;
      // The only DateTime column, matched by the DateTimeColumn LASTHEARTBEAT and the DateTime
      // field.
      ColumnDefinition LASTHEARTBEAT = new ColumnDefinition("lastheartbeat", DataType.DateTime);
      LASTHEARTBEAT.Property = "_lastheartbeat";
      LASTHEARTBEAT.IsPrimary = false;
      LASTHEARTBEAT.IsIdentity = false;
      LASTHEARTBEAT.MaxNumKey = 0;
      ColumnDefinition FLAGS = new ColumnDefinition("flags", DataType.Integer);
      FLAGS.Property = "_flags";
      FLAGS.IsPrimary = false;
      FLAGS.IsIdentity = false;
      FLAGS.MaxNumKey = 0;
      // This unique index, built on the primary key alone, makes aacompinstnum identify at most
      // one row.
      IndexDefinition aacompinst1 = new IndexDefinition("aacompinst1", new ColumnDefinition[] { AACOMPINSTNUM }, DbSpace.Data);
      aacompinst1.IsUnique = true;
      // Indexes aacomponentnum on its own and, unlike aacompinst1, does not set IsUnique.
      IndexDefinition aacompinst2 = new IndexDefinition("aacompinst2", new ColumnDefinition[] { AACOMPONENTNUM }, DbSpace.Data);
      // The column array follows the same order as Columns.All and the map action. Both indexes go
      // in this single call, and the table name literal matches the class name that TableName
      // reports.
      return new TableDefinition("aacompinst", new ColumnDefinition[] { AACOMPINSTNUM, AACOMPONENTNUM, INSTANCENAME, INSTANCESTATUS, APPSERVERCOMPINSTNUM, DBCONNECTIONTYPE, LOCATION, LOCATIONTYPE, AADBCONNECTNUM, COMMUNICATIONFLAGS, HEARTBEATSEC, LASTHEARTBEAT, FLAGS }
        , new IndexDefinition[] { aacompinst1, aacompinst2 }
        , DbSpace.Data, typeof(aacompinst), "dranerel");
    }

    #endregion
  }
}
