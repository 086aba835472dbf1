/*
 * Maps rows of the casehistory table onto an object with thirteen columns, all integers except the
 * logdate timestamp and the messagetext string. casehistnum is the only primary key. The static
 * initializer builds the schema once in initTableDef. The Columns objects are created against it,
 * GetTableDefinition returns it, and InitializeColumns binds each backing field by reference to
 * its column for the mapper. SetMaxnumKey fills casehistnum from the key generator while it is
 * still zero, and a second index over caseinstancenum sits beside the unique key index.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
  // ReSharper disable All
  /// <summary>
  ///  Generated object automatically
  /// </summary>
  [Serializable]
  public sealed class casehistory : DataObject
  {
  	/// <summary>
  	/// Stores column definitions for table
  	/// </summary>
	[NonSerialized] 
	private static TableDefinition _tableDef = initTableDef();
    
    /// <summary>
    /// There are thirteen column objects created against _tableDef. LOGDATE is the DateTimeColumn,
    /// MESSAGETEXT the CharColumn, and the rest are IntegerColumn. All repeats them in initTableDef
    /// order, and a new column has to follow that order in both places.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// casehistnum column
      /// </summary>
      public static readonly IntegerColumn CASEHISTNUM = DatabaseColumn.Create<IntegerColumn>("casehistnum", _tableDef);
    
      /// <summary>
      /// usernum column
      /// </summary>
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
    
      /// <summary>
      /// registernum column
      /// </summary>
      public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
    
      /// <summary>
      /// logdate column
      /// </summary>
      public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
    
      /// <summary>
      /// actionnum column
      /// </summary>
      public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
    
      /// <summary>
      /// subactionnum column
      /// </summary>
      public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
    
      /// <summary>
      /// messagetext column
      /// </summary>
      public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
    
      /// <summary>
      /// severityflag column
      /// </summary>
      public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
    
      /// <summary>
      /// tracelvl column
      /// </summary>
      public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
    
      /// <summary>
      /// extrainfo1 column
      /// </summary>
      public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
    
      /// <summary>
      /// extrainfo2 column
      /// </summary>
      public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
    
      /// <summary>
      /// flags column
      /// </summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    
      /// <summary>
      /// caseinstancenum column
      /// </summary>
      public static readonly IntegerColumn CASEINSTANCENUM = DatabaseColumn.Create<IntegerColumn>("caseinstancenum", _tableDef);
    
      /// <summary>
      /// Contains all columns for the casehistory table.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        new DatabaseColumn[] {
          CASEHISTNUM,
          USERNUM,
          REGISTERNUM,
          LOGDATE,
          ACTIONNUM,
          SUBACTIONNUM,
          MESSAGETEXT,
          SEVERITYFLAG,
          TRACELVL,
          EXTRAINFO1,
          EXTRAINFO2,
          FLAGS,
          CASEINSTANCENUM
        }
      );
    }

    /// <summary>
    /// Contains all columns names for the casehistory table
    /// </summary>
    public static class ColumnNames  
    {
      /// <summary>
      /// Each constant is repeated in Columns, in the matching setter and in initTableDef, so
      /// renaming a column means editing all four.
      /// </summary>
      public const string CASEHISTNUM = "casehistnum";
      public const string USERNUM = "usernum";
      public const string REGISTERNUM = "registernum";
      public const string LOGDATE = "logdate";
      public const string ACTIONNUM = "actionnum";
      public const string SUBACTIONNUM = "subactionnum";
      public const string MESSAGETEXT = "messagetext";
      public const string SEVERITYFLAG = "severityflag";
      public const string TRACELVL = "tracelvl";
      public const string EXTRAINFO1 = "extrainfo1";
      public const string EXTRAINFO2 = "extrainfo2";
      public const string FLAGS = "flags";
      public const string CASEINSTANCENUM = "caseinstancenum";
    }
    
    /// <summary>
    /// This is the primary key. Zero marks a key not yet assigned, which SetMaxnumKey replaces with
    /// a generated value.
    /// </summary>
    private long _casehistnum;
    public long casehistnum
    {
      get
      {
        return _casehistnum;
      }
      set
      {
        setFieldIfDifferent(ref _casehistnum, value, "casehistnum");
      }
    }
    
    /// <summary>
    /// Like every integer column in this class, usernum is held as a long although initTableDef
    /// declares it DataType.INTEGER.
    /// </summary>
    private long _usernum;
    public long usernum
    {
      get
      {
        return _usernum;
      }
      set
      {
        setFieldIfDifferent(ref _usernum, value, "usernum");
      }
    }
    
    private long _registernum;
    public long registernum
    {
      get
      {
        return _registernum;
      }
      set
      {
        // As in the other setters, the name string must match the column name used in Columns and
        // initTableDef.
        setFieldIfDifferent(ref _registernum, value, "registernum");
      }
    }
    
    /// <summary>
    /// Starts at the shared default date-time value instead of default(DateTime). It is the only
    /// non-string field in this class given an explicit initializer.
    /// </summary>
    private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
    public DateTime logdate
    {
      get
      {
        return _logdate;
      }
      set
      {
        setFieldIfDifferent(ref _logdate, value, "logdate");
      }
    }
    
    /// <summary>
    /// actionnum and subactionnum are separate integer columns with no key or index role.
    /// </summary>
    private long _actionnum;
    public long actionnum
    {
      get
      {
        return _actionnum;
      }
      set
      {
        setFieldIfDifferent(ref _actionnum, value, "actionnum");
      }
    }
    
    private long _subactionnum;
    public long subactionnum
    {
      get
      {
        return _subactionnum;
      }
      set
      {
        setFieldIfDifferent(ref _subactionnum, value, "subactionnum");
      }
    }
    
    /// <summary>
    /// Starts at the shared default string rather than null. Its column is a fixed CHAR of length
    /// 200 in initTableDef.
    /// </summary>
    private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
    public string messagetext
    {
      get
      {
        return _messagetext;
      }
      set
      {
        setFieldIfDifferent(ref _messagetext, value, "messagetext");
      }
    }
    
    /// <summary>
    /// severityflag and tracelvl are plain integer columns, mapped in that order between
    /// messagetext and extrainfo1.
    /// </summary>
    private long _severityflag;
    public long severityflag
    {
      get
      {
        return _severityflag;
      }
      set
      {
        setFieldIfDifferent(ref _severityflag, value, "severityflag");
      }
    }
    
    private long _tracelvl;
    public long tracelvl
    {
      get
      {
        return _tracelvl;
      }
      set
      {
        setFieldIfDifferent(ref _tracelvl, value, "tracelvl");
      }
    }
    
    /// <summary>
    /// extrainfo1 and extrainfo2 are two independent integer columns mapped one after the other.
    /// </summary>
    private long _extrainfo1;
    public long extrainfo1
    {
      get
      {
        return _extrainfo1;
      }
      set
      {
        setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");
      }
    }
    
    private long _extrainfo2;
    public long extrainfo2
    {
      get
      {
        return _extrainfo2;
      }
      set
      {
        setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2");
      }
    }
    
    private long _flags;
    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        setFieldIfDifferent(ref _flags, value, "flags");
      }
    }
    
    /// <summary>
    /// This is the only column besides casehistnum with an index of its own: casehistory2 in
    /// initTableDef.
    /// </summary>
    private long _caseinstancenum;
    public long caseinstancenum
    {
      get
      {
        return _caseinstancenum;
      }
      set
      {
        setFieldIfDifferent(ref _caseinstancenum, value, "caseinstancenum");
      }
    }
    
    /// <summary>
    /// Yields "casehistory", the same text initTableDef gives the TableDefinition. A race on first
    /// read stores the same value.
    /// </summary>
    private static string _tableName = null;
    /// <summary>
    /// Name of the table this DataObject represents
    /// </summary>
    public static string TableName => _tableName ?? (_tableName = typeof(casehistory).Name); // can't set inline due to the way serialization works on this class

    /// <summary>
    /// Returns the static schema shared by all instances.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return casehistory._tableDef;
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The callback hands all thirteen backing fields by reference to the mapper, in column
      // order, including the DateTime field.
      builder.SetMapAction((objectMapper) => 
      {
        objectMapper.MapColumn(ref _casehistnum, Columns.CASEHISTNUM);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
        objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
        objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
        objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
        objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
        objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
        objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
        objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
        objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _caseinstancenum, Columns.CASEINSTANCENUM);
      });
    }
    
    /// <summary>
    /// Assigns the primary key only while casehistnum is zero. A new object with casehistnum 0 gets
    /// the value KeyGenerator.GenerateLegacyKey returns for dataSourceName and
    /// LegacyKeys.CaseHistoryNum, while an object holding 7 keeps 7.
    /// </summary>
    public override void SetMaxnumKey( string dataSourceName )
    {
      if ( casehistnum == 0 )
      {
        // Because the key is assigned through the property, it goes through setFieldIfDifferent.
        // Once a nonzero key is stored, later calls leave it alone.
        this.casehistnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.CaseHistoryNum );
      }
    }

    public override bool UseNonStandardKeyGeneration
    { 
      get
      {
        return false;
      }
    }
    
    /// <summary>
    /// Builds the schema once, from _tableDef's static initializer. The thirteen column definitions
    /// follow the order of Columns.All, and each Property names its backing field.
    /// </summary>
    internal static TableDefinition initTableDef()
    {

      ColumnDefinition[] columns = new ColumnDefinition[13];
      columns[0] = new ColumnDefinition("casehistnum", DataType.INTEGER);
      columns[0].Property = "_casehistnum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      // casehistnum is the only primary column and the only one with a nonzero MaxNumKey.
      // IsIdentity is false, which matches the key being set in SetMaxnumKey.
      columns[0].MaxNumKey = 1286;
      columns[1] = new ColumnDefinition("usernum", DataType.INTEGER);
      columns[1].Property = "_usernum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("registernum", DataType.INTEGER);
      columns[2].Property = "_registernum";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      // This is the only DATETIME column and pairs with the DateTime field _logdate.
      columns[3] = new ColumnDefinition("logdate", DataType.DATETIME);
      columns[3].Property = "_logdate";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("actionnum", DataType.INTEGER);
      columns[4].Property = "_actionnum";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new ColumnDefinition("subactionnum", DataType.INTEGER);
      columns[5].Property = "_subactionnum";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      // The only text column is a CHAR of width 200; the remaining columns are integers or the
      // date.
      columns[6] = new ColumnDefinition("messagetext", DataType.CHAR, 200);
      columns[6].Property = "_messagetext";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;
      columns[7] = new ColumnDefinition("severityflag", DataType.INTEGER);
      columns[7].Property = "_severityflag";
      columns[7].IsPrimary = false;
      columns[7].IsIdentity = false;
      columns[7].MaxNumKey = 0;
      columns[8] = new ColumnDefinition("tracelvl", DataType.INTEGER);
      columns[8].Property = "_tracelvl";
      columns[8].IsPrimary = false;
      columns[8].IsIdentity = false;
      columns[8].MaxNumKey = 0;
      columns[9] = new ColumnDefinition("extrainfo1", DataType.INTEGER);
      columns[9].Property = "_extrainfo1";
      columns[9].IsPrimary = false;
      columns[9].IsIdentity = false;
      columns[9].MaxNumKey = 0;
      columns[10] = new ColumnDefinition("extrainfo2", DataType.INTEGER);
      columns[10].Property = "_extrainfo2";
      columns[10].IsPrimary = false;
      columns[10].IsIdentity = false;
      columns[10].MaxNumKey = 0;
      columns[11] = new ColumnDefinition("flags", DataType.INTEGER);
      columns[11].Property = "_flags";
      columns[11].IsPrimary = false;
      columns[11].IsIdentity = false;
      columns[11].MaxNumKey = 0;
      columns[12] = new ColumnDefinition("caseinstancenum", DataType.INTEGER);
      columns[12].Property = "_caseinstancenum";
      columns[12].IsPrimary = false;
      columns[12].IsIdentity = false;
      columns[12].MaxNumKey = 0;

      IndexDefinition[] indexes = new IndexDefinition[2];
      // casehistory1 covers casehistnum alone and is set unique on the next line, so each key
      // value can occur once.
      indexes[0] = new IndexDefinition ("casehistory1", new ColumnDefinition[] {columns[0]}, DbSpace._36kInt); 
      indexes[0].IsUnique = true;
      // casehistory2 covers caseinstancenum alone and is not marked unique here, so many history
      // rows can share one caseinstancenum.
      indexes[1] = new IndexDefinition ("casehistory2", new ColumnDefinition[] {columns[12]}, DbSpace._36kInt); 

      // Both indexes and the table use the same DbSpace value. The definition bundles the table
      // name, columns, indexes and mapped type.
      return new TableDefinition("casehistory", columns, indexes, DbSpace._36kInt, typeof(casehistory), "dranerel" );
    }
  }
  // ReSharper restore All
}
