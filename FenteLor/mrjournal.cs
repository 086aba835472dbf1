using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
  /// <summary>
  /// Data object for the mrjournal table.
  /// </summary>
  [Serializable]
  public sealed class mrjournal : DataObject
  {

    #region Columns

    public static class Columns
    {
      /// <summary>
      /// These fields read mrjournal._tableDef, which the outer class sets before they run.
      /// </summary>
      public static readonly IntegerColumn MRJOURNALNUM = DatabaseColumn.Create<IntegerColumn>("mrjournalnum", _tableDef);
      public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", _tableDef);
      public static readonly IntegerColumn OBJECTTYPEID = DatabaseColumn.Create<IntegerColumn>("objecttypeid", _tableDef);
      public static readonly VarcharColumn MRNOTETEXT = DatabaseColumn.Create<VarcharColumn>("mrnotetext", _tableDef);
      public static readonly IntegerColumn CREATEUSERNUM = DatabaseColumn.Create<IntegerColumn>("createusernum", _tableDef);
      public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(
        MRJOURNALNUM,
        OBJECTID,
        OBJECTTYPEID,
        MRNOTETEXT,
        CREATEUSERNUM,
        DATECREATED);
    }

    public static class ColumnNames
    {
      public const string MRJOURNALNUM = "mrjournalnum";
      public const string OBJECTID = "objectid";
      public const string OBJECTTYPEID = "objecttypeid";
      public const string MRNOTETEXT = "mrnotetext";
      public const string CREATEUSERNUM = "createusernum";
      public const string DATECREATED = "datecreated";
    }

    #endregion

    #region Member Variables

    // Primary Keys

    private long _mrjournalnum;

    // Foreign Keys

    private long _objectid;
    /// <summary>
    /// Together, objectid and objecttypeid say which row a note belongs to. Each has its own index,
    /// but no index covers the pair.
    /// </summary>
    private long _objecttypeid;

    // Other Columns

    private string _mrnotetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

    private long _createusernum;

    /// <summary>
    /// An unset creation date holds the shared default date, not the current time. Callers must set
    /// it when writing a note.
    /// </summary>
    private DateTime _datecreated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

    private static string _tableName;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the mrjournalnum.
    /// </summary>
    public long mrjournalnum
    {
      get
      {
        return _mrjournalnum;
      }

      set
      {
        setFieldIfDifferent(ref _mrjournalnum, value, nameof(mrjournalnum));
      }
    }

    /// <summary>
    /// Gets or sets the objectid.
    /// </summary>
    public long objectid
    {
      get
      {
        return _objectid;
      }

      set
      {
        setFieldIfDifferent(ref _objectid, value, nameof(objectid));
      }
    }

    /// <summary>
    /// Gets or sets the objecttypeid.
    /// </summary>
    public long objecttypeid
    {
      get
      {
        return _objecttypeid;
      }

      set
      {
        setFieldIfDifferent(ref _objecttypeid, value, nameof(objecttypeid));
      }
    }

    /// <summary>
    /// Gets or sets the mrnotetext.
    /// </summary>
    public string mrnotetext
    {
      get
      {
        return _mrnotetext;
      }

      set
      {
        // Note text is stored in a VarChar of up to 64000 characters. Longer text is handled by
        // the database, not checked here.
        setFieldIfDifferent(ref _mrnotetext, value, nameof(mrnotetext));
      }
    }

    /// <summary>
    /// Gets or sets the createusernum.
    /// </summary>
    public long createusernum
    {
      get
      {
        return _createusernum;
      }

      set
      {
        setFieldIfDifferent(ref _createusernum, value, nameof(createusernum));
      }
    }

    /// <summary>
    /// Gets or sets the datecreated.
    /// </summary>
    public DateTime datecreated
    {
      get
      {
        return _datecreated;
      }

      set
      {
        setFieldIfDifferent(ref _datecreated, value, nameof(datecreated));
      }
    }

    #endregion

    #region Methods

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Filled in on first use from the type name. A race stores the same value.
          _tableName = typeof(mrjournal).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _mrjournalnum, Columns.MRJOURNALNUM);
        objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
        objectMapper.MapColumn(ref _objecttypeid, Columns.OBJECTTYPEID);
        objectMapper.MapColumn(ref _mrnotetext, Columns.MRNOTETEXT);
        objectMapper.MapColumn(ref _createusernum, Columns.CREATEUSERNUM);
        objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
      });
    }

    /// <summary>
    /// Sets the MaxNum key value for a single generated Primary Key.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // A journal number is taken from the MRJournalNum counter only while the key is still zero,
      // so a loaded note keeps its number.
      if (mrjournalnum == 0)
      {
        mrjournalnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MRJournalNum);
      }
    }

    /// <summary>
    /// Return true if this class uses a non-standard key generation scheme,
    /// false if it uses the standard generation.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    #endregion

    // Creates the table definition objects for this dataObject.
    internal static TableDefinition initTableDef()
    {
      // columns belonging to pri key
      ColumnDefinition mrjournalnum = new ColumnDefinition("mrjournalnum", DataType.Integer)
      {
        Property = "_mrjournalnum",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 587
      };

      // columns belonging to fks
      ColumnDefinition objectid = new ColumnDefinition("objectid", DataType.Integer)
      {
        Property = "_objectid"
      };
      ColumnDefinition objecttypeid = new ColumnDefinition("objecttypeid", DataType.Integer)
      {
        Property = "_objecttypeid"
      };

      // other columns
      ColumnDefinition mrnotetext = new ColumnDefinition("mrnotetext", DataType.String, 64000)
      {
        Property = "_mrnotetext"
      };
      ColumnDefinition createusernum = new ColumnDefinition("createusernum", DataType.Integer)
      {
        Property = "_createusernum"
      };
      ColumnDefinition datecreated = new ColumnDefinition("datecreated", DataType.DateTime)
      {
        Property = "_datecreated"
      };

      // indexes
      IndexDefinition indexPri = new IndexDefinition("mrjournal1", new[] { mrjournalnum }, DbSpace.Default)
      {
        IsUnique = true
      };
      // Neither object index is unique, so one object may have many notes.
      IndexDefinition indexObjectid = new IndexDefinition("mrjournal2", new[] { objectid }, DbSpace.Default);
      IndexDefinition indexObjecttypeid = new IndexDefinition("mrjournal3", new[] { objecttypeid }, DbSpace.Default);


      // Create TableDefinition Object
      TableDefinition def = new TableDefinition("mrjournal", new[]
      {
        mrjournalnum,
        // foreign keys
        objectid,
        objecttypeid,
        // others
        mrnotetext,
        createusernum,
        datecreated
      }, new[]
      {
        indexPri,
        // user index
        indexObjectid,
        indexObjecttypeid
      }, DbSpace.Default, typeof(mrjournal), "dranerel");
      return def;
    }

    /// <summary>
    /// The table definition information for this object's schema,
    /// this gives us magic SQL generation for CRUD ops.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = mrjournal.initTableDef();
  }
} // FenteLor
