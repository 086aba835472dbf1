/*
 * Maps one row of the eisgwonrampoptions table onto an object. Eleven private fields hold the
 * column values, and each public property setter hands its field, the new value and the column's
 * name to setFieldIfDifferent. initTableDef builds the static table definition once, when the type
 * is first used. The nested Columns class builds its column objects against that same definition,
 * and InitializeColumns binds those columns to the backing fields by reference. A column rename
 * has to be made in several places: the field's Property string, both nested classes and the
 * setter. SetMaxnumKey fills in the primary key from a legacy key sequence, but only while it is
 * still zero.
 */
using System;
using Common = FenteLor.Common;
using Meldanix.Data;

namespace FenteLor 
{
  /// <summary>
  /// OnBase XML Processing (OnRamp Platform) Configuration
  /// </summary>
  [Serializable]
  public sealed class eisgwonrampoptions : DataObject
  {
    /// <summary>
		/// OnBase XML Processing (OnRamp Platform) Configuration table definition.
		/// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Primary key value. Zero means no key has been assigned yet, which is the condition
    /// SetMaxnumKey checks before drawing one.
    /// </summary>
    private long _eisonrampoptnsnum;
    private long _eisgwoperationnum;
    /// <summary>
    /// Starts at Common.Default.ONBASE_DEFAULT_STRING instead of null, so a fresh object already
    /// holds the library default for this Char column; every long field below starts at 0.
    /// </summary>
    private string _onrampname = Common.Default.ONBASE_DEFAULT_STRING;
    private long _lcnum;
    private long _normalizescriptid;
    private long _nonxmlmsgitemtypenum;
    private long _defaultmsgitemtypenum;
    private long _flags;
    private long _objecttype;
    private long _objectid;
    private long _convertertype;

    /// <summary>
    /// Returns the one shared static definition, so every instance describes the table with the
    /// same object rather than building its own.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Table Columns

        /// <summary>
        /// OnBase XML Processing (OnRamp Platform) Configuration primary key.
        /// </summary>
        public long eisonrampoptnsnum
        {
          get 
          { 
            return _eisonrampoptnsnum; 
          }
          set
          {
            // Each setter in this region passes its backing field by reference together with a
            // column name string; that string must match the name used in ColumnNames and
            // initTableDef.
            setFieldIfDifferent(ref _eisonrampoptnsnum, value, "eisonrampoptnsnum");
          }
        }

        /// <summary>
        /// OnRamp Management Mode and Monitoring Settings foreign key.
        /// </summary>
        public long eisgwoperationnum
        {
          get 
          { 
            return _eisgwoperationnum; 
          }
          set
          {
            setFieldIfDifferent(ref _eisgwoperationnum, value, "eisgwoperationnum");
          }
        }

        /// <summary>
        /// Web service name.
        /// </summary>
        public string onrampname
        {
          get 
          { 
            return _onrampname; 
          }
          set
          {
            // onrampname is declared as a Char column of length 60 in initTableDef, and this
            // setter does not trim or check the length of value before handing it on.
            setFieldIfDifferent(ref _onrampname, value, "onrampname");
          }
        }

        /// <summary>
        /// Legacy license mask.
        /// </summary>
        public long lcnum
        {
          get 
          { 
            return _lcnum; 
          }
          set
          {
            setFieldIfDifferent(ref _lcnum, value, "lcnum");
          }
        }

        /// <summary>
        /// Attribute script in the incoming non-XML message item type to normalize and validate the incoming message, and ensure that the message can be evaluated by EIS.
        /// </summary>
        public long normalizescriptid
        {
          get 
          { 
            return _normalizescriptid; 
          }
          set
          {
            setFieldIfDifferent(ref _normalizescriptid, value, "normalizescriptid");
          }
        }

        /// <summary>
        /// Expected non-XML input message item type number.
        /// </summary>
        public long nonxmlmsgitemtypenum
        {
          get 
          { 
            return _nonxmlmsgitemtypenum; 
          }
          set
          {
            setFieldIfDifferent(ref _nonxmlmsgitemtypenum, value, "nonxmlmsgitemtypenum");
          }
        }

        /// <summary>
        /// Item type to which any non-normalized, supported input is "auto-converted".
        /// </summary>
        public long defaultmsgitemtypenum
        {
          get 
          { 
            return _defaultmsgitemtypenum; 
          }
          set
          {
            setFieldIfDifferent(ref _defaultmsgitemtypenum, value, "defaultmsgitemtypenum");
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
            // flags, objecttype, objectid and convertertype are plain long columns; nothing in
            // this class reads or combines their values.
            setFieldIfDifferent(ref _flags, value, "flags");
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

        public long convertertype
        {
          get 
          { 
            return _convertertype; 
          }
          set
          {
            setFieldIfDifferent(ref _convertertype, value, "convertertype");
          }
        }

    #endregion

    #region Table Definition Initialization
    /// <summary>
    /// Cache for TableName, which stays null until the property is first read.
    /// </summary>
    private static string _tableName;
		/// <summary>
		/// OnBase XML Processing (OnRamp Platform) Configuration database table name.
		/// </summary>
    public static string TableName
    {
      get
      {
        // The first read fills the cache from the class name, giving "eisgwonrampoptions", the
        // same text initTableDef passes to TableDefinition. Renaming the class would change this
        // value but not that literal.
        if (_tableName == null)
        {
          _tableName = typeof(eisgwonrampoptions).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// OnBase XML Processing (OnRamp Platform) Configuration database table column names.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// Reading eisgwonrampoptions._tableDef runs the outer class's static initializer first, so
      /// these column objects are always created against a built definition.
      /// </summary>
      public static readonly IntegerColumn EISONRAMPOPTNSNUM = DatabaseColumn.Create<IntegerColumn>("eisonrampoptnsnum", eisgwonrampoptions._tableDef);
      public static readonly IntegerColumn EISGWOPERATIONNUM = DatabaseColumn.Create<IntegerColumn>("eisgwoperationnum", eisgwonrampoptions._tableDef);
      public static readonly CharColumn ONRAMPNAME = DatabaseColumn.Create<CharColumn>("onrampname", eisgwonrampoptions._tableDef);
      public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", eisgwonrampoptions._tableDef);
      public static readonly IntegerColumn NORMALIZESCRIPTID = DatabaseColumn.Create<IntegerColumn>("normalizescriptid", eisgwonrampoptions._tableDef);
      public static readonly IntegerColumn NONXMLMSGITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("nonxmlmsgitemtypenum", eisgwonrampoptions._tableDef);
      public static readonly IntegerColumn DEFAULTMSGITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("defaultmsgitemtypenum", eisgwonrampoptions._tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", eisgwonrampoptions._tableDef);
      public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", eisgwonrampoptions._tableDef);
      public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", eisgwonrampoptions._tableDef);
      public static readonly IntegerColumn CONVERTERTYPE = DatabaseColumn.Create<IntegerColumn>("convertertype", eisgwonrampoptions._tableDef);
      /// <summary>
      /// All groups the eleven columns in the same order as the cols array and the map action in
      /// InitializeColumns.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
              EISONRAMPOPTNSNUM,
              EISGWOPERATIONNUM,
              ONRAMPNAME,
              LCNUM,
              NORMALIZESCRIPTID,
              NONXMLMSGITEMTYPENUM,
              DEFAULTMSGITEMTYPENUM,
              FLAGS,
              OBJECTTYPE,
              OBJECTID,
              CONVERTERTYPE);
    }

    /// <summary>
    /// OnBase XML Processing (OnRamp Platform) Configuration database table column name constants.
    /// These are provided to map the string column names to C# code more easily.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// These are compile-time constants, so unlike the Columns objects they can be used where C#
      /// requires a constant string, such as switch cases or attribute arguments.
      /// </summary>
      public const string EISONRAMPOPTNSNUM = "eisonrampoptnsnum";
      public const string EISGWOPERATIONNUM = "eisgwoperationnum";
      public const string ONRAMPNAME = "onrampname";
      public const string LCNUM = "lcnum";
      public const string NORMALIZESCRIPTID = "normalizescriptid";
      public const string NONXMLMSGITEMTYPENUM = "nonxmlmsgitemtypenum";
      public const string DEFAULTMSGITEMTYPENUM = "defaultmsgitemtypenum";
      public const string FLAGS = "flags";
      public const string OBJECTTYPE = "objecttype";
      public const string OBJECTID = "objectid";
      public const string CONVERTERTYPE = "convertertype";
    }

    internal static TableDefinition initTableDef()
    {
      // The array size must equal the number of columns defined below; slot 0 holds the primary
      // key.
      ColumnDefinition[] cols = new ColumnDefinition[11];
      cols[0] = new ColumnDefinition("eisonrampoptnsnum", DataType.Integer);
      // Property spells the private backing field's name exactly, so renaming a field means
      // updating this string as well.
      cols[0].Property = "_eisonrampoptnsnum";
      cols[0].IsPrimary = true;
      cols[0].IsIdentity = false;
      // Only the primary key column gets a nonzero MaxNumKey; every other column below sets it to
      // 0.
      cols[0].MaxNumKey = 1248;
      cols[1] = new ColumnDefinition("eisgwoperationnum", DataType.Integer);
      cols[1].Property = "_eisgwoperationnum";
      cols[1].IsPrimary = false;
      cols[1].IsIdentity = false;
      cols[1].MaxNumKey = 0;
      // The only Char column in this table, with length 60; the other ten are Integer.
      cols[2] = new ColumnDefinition("onrampname", DataType.Char, 60);
      cols[2].Property = "_onrampname";
      cols[2].IsPrimary = false;
      cols[2].IsIdentity = false;
      cols[2].MaxNumKey = 0;
      cols[3] = new ColumnDefinition("lcnum", DataType.Integer);
      cols[3].Property = "_lcnum";
      cols[3].IsPrimary = false;
      cols[3].IsIdentity = false;
      cols[3].MaxNumKey = 0;
      cols[4] = new ColumnDefinition("normalizescriptid", DataType.Integer);
      cols[4].Property = "_normalizescriptid";
      cols[4].IsPrimary = false;
      cols[4].IsIdentity = false;
      cols[4].MaxNumKey = 0;
      cols[5] = new ColumnDefinition("nonxmlmsgitemtypenum", DataType.Integer);
      cols[5].Property = "_nonxmlmsgitemtypenum";
      cols[5].IsPrimary = false;
      cols[5].IsIdentity = false;
      cols[5].MaxNumKey = 0;
      cols[6] = new ColumnDefinition("defaultmsgitemtypenum", DataType.Integer);
      cols[6].Property = "_defaultmsgitemtypenum";
      cols[6].IsPrimary = false;
      cols[6].IsIdentity = false;
      cols[6].MaxNumKey = 0;
      cols[7] = new ColumnDefinition("flags", DataType.Integer);
      cols[7].Property = "_flags";
      cols[7].IsPrimary = false;
      cols[7].IsIdentity = false;
      cols[7].MaxNumKey = 0;
      cols[8] = new ColumnDefinition("objecttype", DataType.Integer);
      cols[8].Property = "_objecttype";
      cols[8].IsPrimary = false;
      cols[8].IsIdentity = false;
      cols[8].MaxNumKey = 0;
      cols[9] = new ColumnDefinition("objectid", DataType.Integer);
      cols[9].Property = "_objectid";
      cols[9].IsPrimary = false;
      cols[9].IsIdentity = false;
      cols[9].MaxNumKey = 0;
      cols[10] = new ColumnDefinition("convertertype", DataType.Integer);
      cols[10].Property = "_convertertype";
      cols[10].IsPrimary = false;
      cols[10].IsIdentity = false;
      cols[10].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[1];
      // The table's single index covers only the primary key column and is declared unique, in the
      // same DataSmall space as the table.
      indexes[0] = new IndexDefinition("eisgwonrampoptions1", new ColumnDefinition[] {cols[0]}, DbSpace.DataSmall);
      indexes[0].IsUnique = true;
      // The table name literal, the column and index arrays, the storage space and this class's
      // type are combined into one definition, which _tableDef keeps for the life of the process.
      return new TableDefinition("eisgwonrampoptions", cols, indexes, DbSpace.DataSmall, typeof(eisgwonrampoptions), "dranerel");
    }

    #endregion

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The mapper receives each field by reference, so anything it reads or writes touches the
      // field directly, without going through the property setters and setFieldIfDifferent.
      builder.SetMapAction(objectMapper =>
      {
        // One MapColumn call per column, in the same order as Columns and the cols array; a new
        // column needs a matching line here.
        objectMapper.MapColumn(ref _eisonrampoptnsnum, Columns.EISONRAMPOPTNSNUM);
        objectMapper.MapColumn(ref _eisgwoperationnum, Columns.EISGWOPERATIONNUM);
        objectMapper.MapColumn(ref _onrampname, Columns.ONRAMPNAME);
        objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
        objectMapper.MapColumn(ref _normalizescriptid, Columns.NORMALIZESCRIPTID);
        objectMapper.MapColumn(ref _nonxmlmsgitemtypenum, Columns.NONXMLMSGITEMTYPENUM);
        objectMapper.MapColumn(ref _defaultmsgitemtypenum, Columns.DEFAULTMSGITEMTYPENUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
        objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
        objectMapper.MapColumn(ref _convertertype, Columns.CONVERTERTYPE);
      });
    }


    // Generate Maxnum Key
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Only an unset key triggers generation. A new object whose eisonrampoptnsnum is 0 receives
      // the next legacy key, while one already holding, say, 42 keeps 42 and this call changes
      // nothing.
      if (eisonrampoptnsnum == 0)
      {
        // The key comes from the legacy key sequence named by EISOnRampOptionsNum, scoped to the
        // given data source.
        // Setting the value through the property passes it to setFieldIfDifferent, the same path
        // every other column setter uses.
        eisonrampoptnsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISOnRampOptionsNum);

      }
    }

    /// <summary>
    /// Fixed to false for every instance of this class.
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
