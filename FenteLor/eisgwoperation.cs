/*
 * Maps one row of the eisgwoperation table onto an object with eleven private fields. Each field
 * is exposed through a property whose setter passes the field, the new value and the column name
 * to setFieldIfDifferent. A static definition built once by initTableDef backs both the nested
 * Columns objects and the by-reference field binding in InitializeColumns, while ColumnNames
 * repeats the names as constants. The primary key, eisgwoperationnum, has the same name and long
 * type as a column in eisgwonrampoptions. SetMaxnumKey draws a key from the EISWOperationNum
 * legacy sequence only while that key is still zero.
 */
using System;
using Common = FenteLor.Common;
using Meldanix.Data;

namespace FenteLor 
{
  /// <summary>
  /// OnRamp Management Mode and Monitoring Settings
  /// </summary>
  [Serializable]
  public sealed class eisgwoperation : DataObject
  {
    /// <summary>
		/// OnRamp Management Mode and Monitoring Settings table definition.
		/// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Primary key. It stays 0 until a caller sets it or SetMaxnumKey fills it.
    /// </summary>
    private long _eisgwoperationnum;
    /// <summary>
    /// Both string fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null.
    /// </summary>
    private string _weboperationname = Common.Default.ONBASE_DEFAULT_STRING;
    private long _objecttype;
    private long _objectid;
    private long _operationtypenum;
    private long _eisgwversion;
    private string _canonicalname = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Starts at the library's default date instead of default(DateTime). No code in this class
    /// refreshes it, so lastmodified changes only when a caller assigns it.
    /// </summary>
    private DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _flags;
    private long _subobjectid;
    private long _responseoperationnum;

    /// <summary>
    /// Returns the single static definition shared by every instance.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Table Columns

        /// <summary>
        /// OnRamp Management Mode and Monitoring Settings primary key.
        /// </summary>
        public long eisgwoperationnum
        {
          get 
          { 
            return _eisgwoperationnum; 
          }
          set
          {
            // As with every setter here, the column name string must match the one in ColumnNames
            // and initTableDef.
            setFieldIfDifferent(ref _eisgwoperationnum, value, "eisgwoperationnum");
          }
        }

        public string weboperationname
        {
          get 
          { 
            return _weboperationname; 
          }
          set
          {
            setFieldIfDifferent(ref _weboperationname, value, "weboperationname");
          }
        }

        public long objecttype
        {
          get 
          { 
            return _objecttype; 
          }
          set
          {
            setFieldIfDifferent(ref _objecttype, value, "objecttype");
          }
        }

        public long objectid
        {
          get 
          { 
            return _objectid; 
          }
          set
          {
            setFieldIfDifferent(ref _objectid, value, "objectid");
          }
        }

        public long operationtypenum
        {
          get 
          { 
            return _operationtypenum; 
          }
          set
          {
            setFieldIfDifferent(ref _operationtypenum, value, "operationtypenum");
          }
        }

        public long eisgwversion
        {
          get 
          { 
            return _eisgwversion; 
          }
          set
          {
            setFieldIfDifferent(ref _eisgwversion, value, "eisgwversion");
          }
        }

        public string canonicalname
        {
          get 
          { 
            return _canonicalname; 
          }
          set
          {
            setFieldIfDifferent(ref _canonicalname, value, "canonicalname");
          }
        }

        public DateTime lastmodified
        {
          get 
          { 
            return _lastmodified; 
          }
          set
          {
            // The DateTime column uses the same setFieldIfDifferent path as the long and string
            // columns, with DateTime as the value type.
            setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
          }
        }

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

        public long subobjectid
        {
          get 
          { 
            return _subobjectid; 
          }
          set
          {
            setFieldIfDifferent(ref _subobjectid, value, "subobjectid");
          }
        }

        public long responseoperationnum
        {
          get 
          { 
            return _responseoperationnum; 
          }
          set
          {
            // responseoperationnum is a plain long column; this class does not look up or check
            // any row it might refer to.
            setFieldIfDifferent(ref _responseoperationnum, value, "responseoperationnum");
          }
        }

    #endregion

    #region Table Definition Initialization
    /// <summary>
    /// Cache for TableName, null until the first read.
    /// </summary>
    private static string _tableName;
		/// <summary>
		/// OnRamp Management Mode and Monitoring Settings database table name.
		/// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Fills the cache from the class name, "eisgwoperation", which matches the literal
          // passed to TableDefinition only as long as the class keeps this name.
          _tableName = typeof(eisgwoperation).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// OnRamp Management Mode and Monitoring Settings database table column names.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// Touching eisgwoperation._tableDef runs the outer static initializer first, so every column
      /// here is created against a built definition.
      /// </summary>
      public static readonly IntegerColumn EISGWOPERATIONNUM = DatabaseColumn.Create<IntegerColumn>("eisgwoperationnum", eisgwoperation._tableDef);
      public static readonly CharColumn WEBOPERATIONNAME = DatabaseColumn.Create<CharColumn>("weboperationname", eisgwoperation._tableDef);
      public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", eisgwoperation._tableDef);
      public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", eisgwoperation._tableDef);
      public static readonly IntegerColumn OPERATIONTYPENUM = DatabaseColumn.Create<IntegerColumn>("operationtypenum", eisgwoperation._tableDef);
      public static readonly IntegerColumn EISGWVERSION = DatabaseColumn.Create<IntegerColumn>("eisgwversion", eisgwoperation._tableDef);
      public static readonly CharColumn CANONICALNAME = DatabaseColumn.Create<CharColumn>("canonicalname", eisgwoperation._tableDef);
      /// <summary>
      /// The one DateTimeColumn; the other columns are IntegerColumn or CharColumn, matching their
      /// DataType in initTableDef.
      /// </summary>
      public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", eisgwoperation._tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", eisgwoperation._tableDef);
      public static readonly IntegerColumn SUBOBJECTID = DatabaseColumn.Create<IntegerColumn>("subobjectid", eisgwoperation._tableDef);
      public static readonly IntegerColumn RESPONSEOPERATIONNUM = DatabaseColumn.Create<IntegerColumn>("responseoperationnum", eisgwoperation._tableDef);
      /// <summary>
      /// All lists the eleven columns in the same order as the cols array and InitializeColumns.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
              EISGWOPERATIONNUM,
              WEBOPERATIONNAME,
              OBJECTTYPE,
              OBJECTID,
              OPERATIONTYPENUM,
              EISGWVERSION,
              CANONICALNAME,
              LASTMODIFIED,
              FLAGS,
              SUBOBJECTID,
              RESPONSEOPERATIONNUM);
    }

    /// <summary>
    /// OnRamp Management Mode and Monitoring Settings database table column name constants.
    /// These are provided to map the string column names to C# code more easily.
    /// </summary>
    public static class ColumnNames
    {
      public const string EISGWOPERATIONNUM = "eisgwoperationnum";
      public const string WEBOPERATIONNAME = "weboperationname";
      public const string OBJECTTYPE = "objecttype";
      public const string OBJECTID = "objectid";
      public const string OPERATIONTYPENUM = "operationtypenum";
      public const string EISGWVERSION = "eisgwversion";
      public const string CANONICALNAME = "canonicalname";
      public const string LASTMODIFIED = "lastmodified";
      public const string FLAGS = "flags";
      public const string SUBOBJECTID = "subobjectid";
      public const string RESPONSEOPERATIONNUM = "responseoperationnum";
    }

    internal static TableDefinition initTableDef()
    {
      // The array size must match the eleven columns defined below, with the primary key in slot
      // 0.
      ColumnDefinition[] cols = new ColumnDefinition[11];
      cols[0] = new ColumnDefinition("eisgwoperationnum", DataType.Integer);
      cols[0].Property = "_eisgwoperationnum";
      cols[0].IsPrimary = true;
      cols[0].IsIdentity = false;
      // Only the primary key column is given a nonzero MaxNumKey; every other column sets 0.
      cols[0].MaxNumKey = 881;
      // weboperationname is Char with length 60, and canonicalname below is Char with length 120;
      // the setters do not check either limit.
      cols[1] = new ColumnDefinition("weboperationname", DataType.Char, 60);
      cols[1].Property = "_weboperationname";
      cols[1].IsPrimary = false;
      cols[1].IsIdentity = false;
      cols[1].MaxNumKey = 0;
      cols[2] = new ColumnDefinition("objecttype", DataType.Integer);
      cols[2].Property = "_objecttype";
      cols[2].IsPrimary = false;
      cols[2].IsIdentity = false;
      cols[2].MaxNumKey = 0;
      cols[3] = new ColumnDefinition("objectid", DataType.Integer);
      cols[3].Property = "_objectid";
      cols[3].IsPrimary = false;
      cols[3].IsIdentity = false;
      cols[3].MaxNumKey = 0;
      cols[4] = new ColumnDefinition("operationtypenum", DataType.Integer);
      cols[4].Property = "_operationtypenum";
      cols[4].IsPrimary = false;
      cols[4].IsIdentity = false;
      cols[4].MaxNumKey = 0;
      cols[5] = new ColumnDefinition("eisgwversion", DataType.Integer);
      cols[5].Property = "_eisgwversion";
      cols[5].IsPrimary = false;
      cols[5].IsIdentity = false;
      cols[5].MaxNumKey = 0;
      cols[6] = new ColumnDefinition("canonicalname", DataType.Char, 120);
      cols[6].Property = "_canonicalname";
      cols[6].IsPrimary = false;
      cols[6].IsIdentity = false;
      cols[6].MaxNumKey = 0;
      // The only DateTime column in the table.
      cols[7] = new ColumnDefinition("lastmodified", DataType.DateTime);
      cols[7].Property = "_lastmodified";
      cols[7].IsPrimary = false;
      cols[7].IsIdentity = false;
      cols[7].MaxNumKey = 0;
      cols[8] = new ColumnDefinition("flags", DataType.Integer);
      cols[8].Property = "_flags";
      cols[8].IsPrimary = false;
      cols[8].IsIdentity = false;
      cols[8].MaxNumKey = 0;
      cols[9] = new ColumnDefinition("subobjectid", DataType.Integer);
      cols[9].Property = "_subobjectid";
      cols[9].IsPrimary = false;
      cols[9].IsIdentity = false;
      cols[9].MaxNumKey = 0;
      cols[10] = new ColumnDefinition("responseoperationnum", DataType.Integer);
      cols[10].Property = "_responseoperationnum";
      cols[10].IsPrimary = false;
      cols[10].IsIdentity = false;
      cols[10].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[1];
      // A single unique index over the primary key column alone, stored in the same DataSmall
      // space as the table.
      indexes[0] = new IndexDefinition("eisgwoperation1", new ColumnDefinition[] {cols[0]}, DbSpace.DataSmall);
      indexes[0].IsUnique = true;
      return new TableDefinition("eisgwoperation", cols, indexes, DbSpace.DataSmall, typeof(eisgwoperation), "dranerel");
    }

    #endregion

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each field is passed by reference, so the mapper works on the fields directly and does not
      // go through the setters.
      builder.SetMapAction(objectMapper =>
      {
        // One line per column, in the same order as Columns; a new column needs a matching
        // MapColumn here.
        objectMapper.MapColumn(ref _eisgwoperationnum, Columns.EISGWOPERATIONNUM);
        objectMapper.MapColumn(ref _weboperationname, Columns.WEBOPERATIONNAME);
        objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
        objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
        objectMapper.MapColumn(ref _operationtypenum, Columns.OPERATIONTYPENUM);
        objectMapper.MapColumn(ref _eisgwversion, Columns.EISGWVERSION);
        objectMapper.MapColumn(ref _canonicalname, Columns.CANONICALNAME);
        objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _subobjectid, Columns.SUBOBJECTID);
        objectMapper.MapColumn(ref _responseoperationnum, Columns.RESPONSEOPERATIONNUM);
      });
    }


    // Generate Maxnum Key
    public override void SetMaxnumKey(string dataSourceName)
    {
      // A nonzero key is left alone. A new object with 0 receives the next EISWOperationNum value,
      // while one holding, say, 7 keeps 7.
      if (eisgwoperationnum == 0)
      {
        // The value is assigned through the property, so it takes the same setFieldIfDifferent
        // path as any caller-set key.
        eisgwoperationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISWOperationNum);

      }
    }

    /// <summary>
    /// Fixed to false for every instance, the same as in eisgwonrampoptions.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }
  }
}
