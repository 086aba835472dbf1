/*
 * Maps a tempcache row onto a serializable DataObject; the row records a named folder on disk for
 * temporarily cached files, with its institution, cache type, subfolder, retention policy and
 * flags. initTableDef builds the static schema once: nine columns, with tempcachenum as the
 * primary key, and four indexes. The nested Columns class turns that schema into typed handles,
 * and InitializeColumns binds every private field to its handle by reference. New rows receive a
 * key from SetMaxnumKey, which draws from the legacy key generator only while tempcachenum is
 * still 0.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Stores folders used to store and load temporary cached files.
  /// </summary>
  [System.Serializable]
  public sealed class tempcache : DataObject
  {
    /// <summary>
    /// Configuration space is applied to every index and to the table itself, unlike tempcacheitem,
    /// which uses the default space.
    /// </summary>
    private const DbSpace _dbSpaceType = DbSpace.Configuration;

    /// <summary>
    /// Created during type initialization, before any Columns handle exists, since each handle is
    /// built from this definition.
    /// </summary>
    [NonSerialized]
    private static readonly TableDefinition _tableDef = initTableDef();

    private static string _tableName;

    private long _tempcachenum;
    /// <summary>
    /// String fields start at the shared default string instead of null, so a new object that never
    /// sets them still carries a defined value for the mapper.
    /// </summary>
    private string _cachename = Common.Default.ONBASE_DEFAULT_STRING;
    private string _cachedir = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// institution, cachetype, subfoldernum, retentionpolicy, flags and keyidentifier are plain
    /// integers; nothing in this class checks their ranges or how they relate.
    /// </summary>
    private long _institution;
    private long _cachetype;
    private long _subfoldernum;
    private long _retentionpolicy;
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
    public long tempcachenum
    {
      get
      {
        return _tempcachenum;
      }
      set
      {
        // Setters pass the column name text, which matches ColumnNames; keep the two aligned when
        // renaming.
        setFieldIfDifferent(ref _tempcachenum, value, "tempcachenum");
      }
    }

    /// <summary>
    /// Name for temporary cache.
    /// </summary>
    public string cachename
    {
      get
      {
        return _cachename;
      }
      set
      {
        setFieldIfDifferent(ref _cachename, value, "cachename");
      }
    }

    /// <summary>
    /// Path that represents the temporary cache on disk.
    /// </summary>
    public string cachedir
    {
      get
      {
        return _cachedir;
      }
      set
      {
        // The value is stored as given, with no path checks here; the schema gives the column 255
        // characters.
        setFieldIfDifferent(ref _cachedir, value, "cachedir");
      }
    }

    /// <summary>
    /// Institution this user is a member of.
    /// </summary>
    public long institution
    {
      get
      {
        return _institution;
      }
      set
      {
        setFieldIfDifferent(ref _institution, value, "institution");
      }
    }

    /// <summary>
    /// Type of cache.  Provides ability to store different caches based on content.
    /// </summary>
    public long cachetype
    {
      get
      {
        return _cachetype;
      }
      set
      {
        setFieldIfDifferent(ref _cachetype, value, "cachetype");
      }
    }

    /// <summary>
    /// Optional sub folder name where cached files are stored.
    /// </summary>
    public long subfoldernum
    {
      get
      {
        return _subfoldernum;
      }
      set
      {
        setFieldIfDifferent(ref _subfoldernum, value, "subfoldernum");
      }
    }

    /// <summary>
    /// Value provides policy on how long temporary files are persisted.
    /// </summary>
    public long retentionpolicy
    {
      get
      {
        return _retentionpolicy;
      }
      set
      {
        setFieldIfDifferent(ref _retentionpolicy, value, "retentionpolicy");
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
        // The first read caches the type name; later reads return the same string, which equals
        // the literal passed to TableDefinition.
        if (_tableName == null)
        {
          _tableName = typeof(tempcache).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each MapColumn pairs a field with the handle for the same column, in the order of the
      // column array in initTableDef. The field types match the handles: long for IntegerColumn
      // and string for CharColumn.
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _tempcachenum, Columns.TEMPCACHENUM);
        objectMapper.MapColumn(ref _cachename, Columns.CACHENAME);
        objectMapper.MapColumn(ref _cachedir, Columns.CACHEDIR);
        objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
        objectMapper.MapColumn(ref _cachetype, Columns.CACHETYPE);
        objectMapper.MapColumn(ref _subfoldernum, Columns.SUBFOLDERNUM);
        objectMapper.MapColumn(ref _retentionpolicy, Columns.RETENTIONPOLICY);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _keyidentifier, Columns.KEYIDENTIFIER);
      });
    }

    #region max key handling

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Only an unset key is replaced: a new object at 0 gets the next legacy key, while one
      // already holding 12 keeps 12. Calling again after assignment changes nothing, because the
      // value is no longer 0.
      if (tempcachenum == 0)
      {
        long tempCacheNum;

        tempCacheNum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TempCacheNum);

        // Assigned through the property setter rather than the field, so the change goes through
        // setFieldIfDifferent like any other edit.
        tempcachenum = tempCacheNum;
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

      ColumnDefinition tempcachenum = new ColumnDefinition("tempcachenum", DataType.IntType);
      tempcachenum.Property = "_tempcachenum";
      tempcachenum.IsPrimary = true;
      // The key column is the only one given a MaxNumKey; SetMaxnumKey draws from
      // LegacyKeys.TempCacheNum, and nothing in this class checks the two against each other.
      tempcachenum.MaxNumKey = 955;

      // cachename holds up to 100 characters and cachedir up to 255; the other columns are
      // integers and have no length.
      ColumnDefinition cachename = new ColumnDefinition("cachename", DataType.CharType, 100L);
      cachename.Property = "_cachename";

      ColumnDefinition cachedir = new ColumnDefinition("cachedir", DataType.CharType, 255L);
      cachedir.Property = "_cachedir";

      ColumnDefinition institution = new ColumnDefinition("institution", DataType.IntType);
      institution.Property = "_institution";

      ColumnDefinition cachetype = new ColumnDefinition("cachetype", DataType.IntType);
      cachetype.Property = "_cachetype";

      ColumnDefinition subfoldernum = new ColumnDefinition("subfoldernum", DataType.IntType);
      subfoldernum.Property = "_subfoldernum";

      ColumnDefinition retentionpolicy = new ColumnDefinition("retentionpolicy", DataType.IntType);
      retentionpolicy.Property = "_retentionpolicy";

      ColumnDefinition flags = new ColumnDefinition("flags", DataType.IntType);
      flags.Property = "_flags";

      ColumnDefinition keyidentifier = new ColumnDefinition("keyidentifier", DataType.IntType);
      keyidentifier.Property = "_keyidentifier";

      #endregion Table Columns

      #region Table Indexes

      IndexDefinition tempcache1 = new IndexDefinition("tempcache1",
                                                       new ColumnDefinition[] { tempcachenum },
                                                       tempcache._dbSpaceType);
      // Only the key index is unique; the institution and cache type indexes allow many caches per
      // value.
      tempcache1.IsUnique = true;

      IndexDefinition tempcache2 = new IndexDefinition("tempcache2",
                                                       new ColumnDefinition[] { institution },
                                                       tempcache._dbSpaceType);

      IndexDefinition tempcache3 = new IndexDefinition("tempcache3",
                                                       new ColumnDefinition[] { cachetype },
                                                       tempcache._dbSpaceType);

      // Composite index ordered cachetype then institution, for lookups that filter on both;
      // tempcache3 covers cachetype alone.
      IndexDefinition tempcache4 = new IndexDefinition("tempcache4",
                                                       new ColumnDefinition[] { cachetype, institution },
                                                       tempcache._dbSpaceType);

      #endregion Table Indexes

      // The column order here sets the table's column order and matches both the map action and
      // Columns.All; the last argument is passed as it stands.
      return new TableDefinition("tempcache",
                                                 new ColumnDefinition[] { tempcachenum, cachename, cachedir, institution, cachetype, subfoldernum, retentionpolicy, flags, keyidentifier },
                                                 new IndexDefinition[] { tempcache1, tempcache2, tempcache3, tempcache4 },
                                                 tempcache._dbSpaceType,
                                                 typeof(tempcache),
                                                 "dranerel");
    }

    #endregion Initialize TableDefinition

    public static class Columns
    {
      /// <summary>
      /// Each handle is created by name from _tableDef: CharColumn for the two character columns
      /// and IntegerColumn for the rest, matching the DataType chosen in initTableDef.
      /// </summary>
      public static readonly IntegerColumn TEMPCACHENUM = DatabaseColumn.Create<IntegerColumn>("tempcachenum", _tableDef);
      public static readonly CharColumn CACHENAME = DatabaseColumn.Create<CharColumn>("cachename", _tableDef);
      public static readonly CharColumn CACHEDIR = DatabaseColumn.Create<CharColumn>("cachedir", _tableDef);
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
      public static readonly IntegerColumn CACHETYPE = DatabaseColumn.Create<IntegerColumn>("cachetype", _tableDef);
      public static readonly IntegerColumn SUBFOLDERNUM = DatabaseColumn.Create<IntegerColumn>("subfoldernum", _tableDef);
      public static readonly IntegerColumn RETENTIONPOLICY = DatabaseColumn.Create<IntegerColumn>("retentionpolicy", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly IntegerColumn KEYIDENTIFIER = DatabaseColumn.Create<IntegerColumn>("keyidentifier", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { TEMPCACHENUM,
                                                                    CACHENAME,
                                                                    CACHEDIR,
                                                                    INSTITUTION,
                                                                    CACHETYPE,
                                                                    SUBFOLDERNUM,
                                                                    RETENTIONPOLICY,
                                                                    FLAGS,
                                                                    KEYIDENTIFIER });
    }

    public static class ColumnNames
    {
      /// <summary>
      /// Constant copies of the column names, usable in constant expressions such as switch cases
      /// or attribute arguments.
      /// </summary>
      public const string TEMPCACHENUM = "tempcachenum";
      public const string CACHENAME = "cachename";
      public const string CACHEDIR = "cachedir";
      public const string INSTITUTION = "institution";
      public const string CACHETYPE = "cachetype";
      public const string SUBFOLDERNUM = "subfoldernum";
      public const string RETENTIONPOLICY = "retentionpolicy";
      public const string FLAGS = "flags";
      public const string KEYIDENTIFIER = "keyidentifier";
    }

    #endregion Table Definition
  }
}
