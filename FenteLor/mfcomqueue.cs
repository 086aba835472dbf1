/*
 * Maps rows of the mfcomqueue table onto a sealed data object. Each row holds a numeric key,
 * processed and downloaded timestamps, a file name of up to 13 characters, a flag, a path of up to
 * 255 characters and a type. initTableDef builds one static definition used by GetTableDefinition,
 * Columns and the field map in InitializeColumns. mfnum is the primary key under a unique index,
 * and SetMaxnumKey fills it from the legacy key generator only while it is zero. Table and index
 * are placed in the MhsiData4 and BhsiIndex4 spaces.
 */
using System;
using Meldanix.ADCU;
using FenteLor.Common;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
  [Serializable]
  public sealed class mfcomqueue : DataObject
  {
    private long _mfnum;
    private long _mfflag;
    private long _mftype;
    private static string _tableName;

    /// <summary>
    /// Returns the single static definition, so all instances describe the same table.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    

    /// <summary>
    /// The DateTime and string fields start at the shared constants from Default. An object whose
    /// fields are never assigned carries those values rather than the language defaults.
    /// </summary>
    private DateTime _mfdateprocessed = Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _mfdatedown = Default.ONBASE_DEFAULT_DATETIME;
    private string _mffilename = Default.ONBASE_DEFAULT_STRING;
    private string _mfpath = Default.ONBASE_DEFAULT_STRING;


    public long mfnum
    {
      get { return _mfnum; }
      set { setFieldIfDifferent(ref _mfnum, value, "mfnum"); }
    }

    /// <summary>date/time processed</summary>
    public DateTime mfdateprocessed
    {
      get { return _mfdateprocessed; }
      set { setFieldIfDifferent(ref _mfdateprocessed, value, "mfdateprocessed"); }
    }

    /// <summary>date downloaded</summary>
    public DateTime mfdatedown
    {
      get { return _mfdatedown; }
      set { setFieldIfDifferent(ref _mfdatedown, value, "mfdatedown"); }
    }

    /// <summary>file name</summary>
    public string mffilename
    {
      // Values have to fit the 13-character column declared in initTableDef; the setter passes
      // them on as given.
      get { return _mffilename; }
      set { setFieldIfDifferent(ref _mffilename, value, "mffilename"); }
    }

    /// <summary>flag</summary>
    public long mfflag
    {
      get { return _mfflag; }
      set { setFieldIfDifferent(ref _mfflag, value, "mfflag"); }
    }

    /// <summary>path</summary>
    public string mfpath
    {
      get { return _mfpath; }
      set { setFieldIfDifferent(ref _mfpath, value, "mfpath"); }
    }

    public long mftype
    {
      get { return _mftype; }
      set { setFieldIfDifferent(ref _mftype, value, "mftype"); }
    }




    /// <summary>
    /// Lazily set to "mfcomqueue", the class name, which equals the table name passed to
    /// TableDefinition.
    /// </summary>
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          _tableName = typeof(mfcomqueue).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Binds all seven backing fields in definition order. The two DateTime fields go to
    /// DateTimeColumn handles, the two strings to CharColumn handles and the rest to integer
    /// handles.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _mfnum, Columns.MFNUM);
        objectMapper.MapColumn(ref _mfdateprocessed, Columns.MFDATEPROCESSED);
        objectMapper.MapColumn(ref _mfdatedown, Columns.MFDATEDOWN);
        objectMapper.MapColumn(ref _mffilename, Columns.MFFILENAME);
        objectMapper.MapColumn(ref _mfflag, Columns.MFFLAG);
        objectMapper.MapColumn(ref _mfpath, Columns.MFPATH);
        objectMapper.MapColumn(ref _mftype, Columns.MFTYPE);      });

    }

    /// <summary>
    /// A zero mfnum is replaced with the next legacy MFComQueue key from the given data source. A
    /// nonzero value, for example 500, is kept. Call it before storing a new row that relies on a
    /// generated key.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if(mfnum == 0)
      {
        mfnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MFComQueue);
      }
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    /// <summary>
    /// mfnum is the only column with a nonzero MaxNumKey, and it is the column SetMaxnumKey fills.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      var tableColumns = new ColumnDefinition[]
      {
        new ColumnDefinition("mfnum", DataType.Integer)
          { Property = "_mfnum", IsPrimary = (true), IsIdentity = (false), MaxNumKey = (40)},
        new ColumnDefinition("mfdateprocessed", DataType.DateTime)
          { Property = "_mfdateprocessed", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("mfdatedown", DataType.DateTime)
          { Property = "_mfdatedown", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("mffilename", DataType.Char, 13)
          { Property = "_mffilename", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("mfflag", DataType.Integer)
          { Property = "_mfflag", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("mfpath", DataType.Char, 255)
          { Property = "_mfpath", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("mftype", DataType.Integer)
          { Property = "_mftype", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)}
      };
      // The index covers mfnum alone and is marked unique.
      var tableIndexes = new IndexDefinition[]
      {
        new IndexDefinition("mfcomqueue1", new[]
                             {
                                 tableColumns[0]
                            }        , DbSpace.BhsiIndex4) { IsUnique = true }
      };

      // The "dranerel" value passed here is the same one every mapping in these files uses.
      return new TableDefinition("mfcomqueue", tableColumns,
                                                     tableIndexes, DbSpace.MhsiData4, typeof(mfcomqueue), "dranerel");
    }

    /// <summary>
    /// Each handle's type mirrors the DataType of its ColumnDefinition. Changing a column's type in
    /// initTableDef needs the matching handle type here.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn MFNUM = DatabaseColumn.Create<IntegerColumn>("mfnum", _tableDef);
      public static readonly DateTimeColumn MFDATEPROCESSED = DatabaseColumn.Create<DateTimeColumn>("mfdateprocessed", _tableDef);
      public static readonly DateTimeColumn MFDATEDOWN = DatabaseColumn.Create<DateTimeColumn>("mfdatedown", _tableDef);
      public static readonly CharColumn MFFILENAME = DatabaseColumn.Create<CharColumn>("mffilename", _tableDef);
      public static readonly IntegerColumn MFFLAG = DatabaseColumn.Create<IntegerColumn>("mfflag", _tableDef);
      public static readonly CharColumn MFPATH = DatabaseColumn.Create<CharColumn>("mfpath", _tableDef);
      public static readonly IntegerColumn MFTYPE = DatabaseColumn.Create<IntegerColumn>("mftype", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(MFNUM, MFDATEPROCESSED, MFDATEDOWN, MFFILENAME, MFFLAG, MFPATH, MFTYPE);
    }

    public static class ColumnNames
    {
      public const string MFNUM = "mfnum";
      public const string MFDATEPROCESSED = "mfdateprocessed";
      public const string MFDATEDOWN = "mfdatedown";
      public const string MFFILENAME = "mffilename";
      public const string MFFLAG = "mfflag";
      public const string MFPATH = "mfpath";
      public const string MFTYPE = "mftype";
    }

    /// <summary>
    /// Assigned no later than the first read of the field, so Columns and GetTableDefinition both
    /// see the finished definition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    public mfcomqueue() : base()
    {}


  }
}
