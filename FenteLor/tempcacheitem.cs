/*
 * Maps a tempcacheitem row onto a serializable DataObject; each row is one cached file with its
 * original name, stored path, owning cache number, date added and flags. initTableDef builds the
 * static schema of seven columns and three indexes, with tempcacheitemnum as the primary key.
 * Columns turns that schema into typed handles, including a DateTimeColumn for dateadded, and
 * InitializeColumns binds each private field to its handle by reference. SetMaxnumKey assigns a
 * legacy key only while tempcacheitemnum is 0.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Stores the files held in a temporary cache.
  /// </summary>
  [System.Serializable]
  public sealed class tempcacheitem : DataObject
  {
    /// <summary>
    /// Default space, not the Configuration space used by tempcache, so item rows and their cache
    /// rows are defined in different spaces.
    /// </summary>
    private const DbSpace _dbSpaceType = DbSpace.Default;

    /// <summary>
    /// Built once during type initialization; GetTableDefinition and every Columns handle read this
    /// instance.
    /// </summary>
    [NonSerialized]
    private static readonly TableDefinition _tableDef = initTableDef();

    private static string _tableName;

    private long _tempcacheitemnum;
    /// <summary>
    /// Both string fields begin at the shared default string and dateadded begins at the shared
    /// default date, so a new object has defined values before any setter runs.
    /// </summary>
    private string _originalfilename = Common.Default.ONBASE_DEFAULT_STRING;
    private string _fullfilepath = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Holds the number of a tempcache row; nothing here checks that such a row exists.
    /// </summary>
    private long _tempcachenum;
    private DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _flags;
    private long _keyidentifier;

    #region Data Object

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Column Members

    /// <summary>
    /// Key column for this table. Identifier for this record.
    /// </summary>
    public long tempcacheitemnum
    {
      get
      {
        return _tempcacheitemnum;
      }
      set
      {
        setFieldIfDifferent(ref _tempcacheitemnum, value, "tempcacheitemnum");
      }
    }

    /// <summary>
    /// User provided filename with all snippets removed.
    /// </summary>
    public string originalfilename
    {
      get
      {
        return _originalfilename;
      }
      set
      {
        // Stored as given; nothing in this class strips or checks the name before it goes to the
        // 255-character column.
        setFieldIfDifferent(ref _originalfilename, value, "originalfilename");
      }
    }

    /// <summary>
    /// Relative path used to store the file under the temporary cache.
    /// </summary>
    public string fullfilepath
    {
      get
      {
        return _fullfilepath;
      }
      set
      {
        // Stored as given, with no path handling; the column holds up to 255 characters.
        setFieldIfDifferent(ref _fullfilepath, value, "fullfilepath");
      }
    }

    /// <summary>
    /// Temporary cache used to store and load file.
    /// </summary>
    public long tempcachenum
    {
      get
      {
        return _tempcachenum;
      }
      set
      {
        setFieldIfDifferent(ref _tempcachenum, value, "tempcachenum");
      }
    }

    /// <summary>
    /// Date this record was created. Can be used to block temporary file deletion.
    /// </summary>
    public DateTime dateadded
    {
      get
      {
        return _dateadded;
      }
      set
      {
        // Stored exactly as set; no time zone conversion happens in this class.
        setFieldIfDifferent(ref _dateadded, value, "dateadded");
      }
    }

    /// <summary>
    /// System use only.
    /// </summary>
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
    /// For globally unique keys. Allows mapping to sites between the same customer. 0 means no globally unique key was assigned.
    /// </summary>
    public long keyidentifier
    {
      get
      {
        return _keyidentifier;
      }
      set
      {
        setFieldIfDifferent(ref _keyidentifier, value, "keyidentifier");
      }
    }

    #endregion Column Members

    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Lazily cached type name, equal to the table name literal used in initTableDef.
          _tableName = typeof(tempcacheitem).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Field order follows the column array in initTableDef; _dateadded maps to a DateTimeColumn,
      // and the others map to IntegerColumn or CharColumn by type.
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _tempcacheitemnum, Columns.TEMPCACHEITEMNUM);
        objectMapper.MapColumn(ref _originalfilename, Columns.ORIGINALFILENAME);
        objectMapper.MapColumn(ref _fullfilepath, Columns.FULLFILEPATH);
        objectMapper.MapColumn(ref _tempcachenum, Columns.TEMPCACHENUM);
        objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _keyidentifier, Columns.KEYIDENTIFIER);
      });
    }

    #region max key handling

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Generates a key only for an unset row. With tempcacheitemnum at 0, a new legacy key is
      // drawn from LegacyKeys.TempCacheItemNum; with 7 already set, the call returns and leaves 7
      // in place.
      if (tempcacheitemnum == 0)
      {
        long tempCacheItemNum;

        tempCacheItemNum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TempCacheItemNum);

        // Set through the property, so the change goes through setFieldIfDifferent with its column
        // name.
        tempcacheitemnum = tempCacheItemNum;
      }
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #endregion max key handling

    #endregion Data Object

    #region Table Definition

    #region Initialize TableDefinition

    /// <summary>
    /// Initialize database table schema and validate it against the data object members.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      #region Table Columns

      ColumnDefinition tempcacheitemnum = new ColumnDefinition("tempcacheitemnum", DataType.IntType);
      tempcacheitemnum.Property = "_tempcacheitemnum";
      tempcacheitemnum.IsPrimary = true;
      // Only the key column carries a MaxNumKey, and its value differs from the one on tempcache's
      // key.
      tempcacheitemnum.MaxNumKey = 956;

      ColumnDefinition originalfilename = new ColumnDefinition("originalfilename", DataType.CharType, 255L);
      originalfilename.Property = "_originalfilename";

      ColumnDefinition fullfilepath = new ColumnDefinition("fullfilepath", DataType.CharType, 255L);
      fullfilepath.Property = "_fullfilepath";

      ColumnDefinition tempcachenum = new ColumnDefinition("tempcachenum", DataType.IntType);
      tempcachenum.Property = "_tempcachenum";

      // DataType.DateTime here matches the DateTimeColumn handle and the DateTime field.
      ColumnDefinition dateadded = new ColumnDefinition("dateadded", DataType.DateTime);
      dateadded.Property = "_dateadded";

      ColumnDefinition flags = new ColumnDefinition("flags", DataType.IntType);
      flags.Property = "_flags";

      ColumnDefinition keyidentifier = new ColumnDefinition("keyidentifier", DataType.IntType);
      keyidentifier.Property = "_keyidentifier";

      #endregion Table Columns

      #region Table Indexes

      IndexDefinition tempcacheitem1 = new IndexDefinition("tempcacheitem1",
                                                           new ColumnDefinition[] { tempcacheitemnum },
                                                           tempcacheitem._dbSpaceType);
      // Unique only on the key; tempcacheitem2 allows many items per cache number.
      tempcacheitem1.IsUnique = true;

      IndexDefinition tempcacheitem2 = new IndexDefinition("tempcacheitem2",
                                                           new ColumnDefinition[] { tempcachenum },
                                                           tempcacheitem._dbSpaceType);

      // Index on dateadded alone, for lookups by when items were added.
      IndexDefinition tempcacheitem3 = new IndexDefinition("tempcacheitem3",
                                                           new ColumnDefinition[] { dateadded },
                                                           tempcacheitem._dbSpaceType);

      #endregion Table Indexes

      // The column array order matches the map action and Columns.All; the trailing argument is
      // passed as it stands.
      return new TableDefinition("tempcacheitem",
                                                 new ColumnDefinition[] { tempcacheitemnum, originalfilename, fullfilepath, tempcachenum, dateadded, flags, keyidentifier },
                                                 new IndexDefinition[] { tempcacheitem1, tempcacheitem2, tempcacheitem3 },
                                                 tempcacheitem._dbSpaceType,
                                                 typeof(tempcacheitem),
                                                 "dranerel");
    }

    #endregion Initialize TableDefinition

    public static class Columns
    {
      /// <summary>
      /// Each handle is created with the same name used in initTableDef; changing a name means
      /// changing it here, in ColumnNames and in the setter too.
      /// </summary>
      public static readonly IntegerColumn TEMPCACHEITEMNUM = DatabaseColumn.Create<IntegerColumn>("tempcacheitemnum", _tableDef);
      public static readonly CharColumn ORIGINALFILENAME = DatabaseColumn.Create<CharColumn>("originalfilename", _tableDef);
      public static readonly CharColumn FULLFILEPATH = DatabaseColumn.Create<CharColumn>("fullfilepath", _tableDef);
      public static readonly IntegerColumn TEMPCACHENUM = DatabaseColumn.Create<IntegerColumn>("tempcachenum", _tableDef);
      public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly IntegerColumn KEYIDENTIFIER = DatabaseColumn.Create<IntegerColumn>("keyidentifier", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { TEMPCACHEITEMNUM,
                                                                    ORIGINALFILENAME,
                                                                    FULLFILEPATH,
                                                                    TEMPCACHENUM,
                                                                    DATEADDED,
                                                                    FLAGS,
                                                                    KEYIDENTIFIER });
    }

    public static class ColumnNames
    {
      /// <summary>
      /// Constant string copies of the column names, for use in constant expressions.
      /// </summary>
      public const string TEMPCACHEITEMNUM = "tempcacheitemnum";
      public const string ORIGINALFILENAME = "originalfilename";
      public const string FULLFILEPATH = "fullfilepath";
      public const string TEMPCACHENUM = "tempcachenum";
      public const string DATEADDED = "dateadded";
      public const string FLAGS = "flags";
      public const string KEYIDENTIFIER = "keyidentifier";
    }

    #endregion Table Definition
  }
}
