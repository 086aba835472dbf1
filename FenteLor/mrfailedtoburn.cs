/*
 * Maps one row of the mrfailedtoburn table onto a DataObject. Each column has a backing field of
 * type long or DateTime, exposed through a property whose setter calls setFieldIfDifferent. A
 * single static TableDefinition is built once by initTableDef and describes the columns, the
 * primary key and the indexes. The typed Columns entries are created against that definition, and
 * InitializeColumns binds each backing field by reference to its Columns entry. Adding or renaming
 * a column means keeping Columns, ColumnNames, the fields, the properties, the map action and
 * initTableDef in step.
 */
using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
  /// <summary>
  /// Data object for the mrfailedtoburn table.
  /// </summary>
  [Serializable]
  public sealed class mrfailedtoburn : DataObject
  {

    #region Columns

    /// <summary>
    /// Typed column handles, each created against _tableDef. Reading that static field first runs
    /// the outer class's static initializer, so the definition is already built before any handle
    /// is made.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn FAILEDBURNNUM = DatabaseColumn.Create<IntegerColumn>("failedburnnum", _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly IntegerColumn DFCYNUM = DatabaseColumn.Create<IntegerColumn>("dfcynum", _tableDef);
      public static readonly IntegerColumn NOTENUM = DatabaseColumn.Create<IntegerColumn>("notenum", _tableDef);
      public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn FAILUREREASON = DatabaseColumn.Create<IntegerColumn>("failurereason", _tableDef);
      public static readonly DateTimeColumn FAILUREDATE = DatabaseColumn.Create<DateTimeColumn>("failuredate", _tableDef);
      public static readonly IntegerColumn FAILURECOUNT = DatabaseColumn.Create<IntegerColumn>("failurecount", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

      /// <summary>
      /// Holds all ten columns in the same order that InitializeColumns and initTableDef use. A new
      /// column has to be added here as well.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        FAILEDBURNNUM,
        ITEMNUM,
        DFCYNUM,
        NOTENUM,
        FACILITYNUM,
        USERNUM,
        FAILUREREASON,
        FAILUREDATE,
        FAILURECOUNT,
        FLAGS);
    }

    /// <summary>
    /// Plain string constants for the same columns. Each must match the name passed to
    /// DatabaseColumn.Create in Columns and to ColumnDefinition in initTableDef, because nothing in
    /// this class checks that they agree.
    /// </summary>
    public static class ColumnNames
    {
      public const string FAILEDBURNNUM = "failedburnnum";
      public const string ITEMNUM = "itemnum";
      public const string DFCYNUM = "dfcynum";
      public const string NOTENUM = "notenum";
      public const string FACILITYNUM = "facilitynum";
      public const string USERNUM = "usernum";
      public const string FAILUREREASON = "failurereason";
      public const string FAILUREDATE = "failuredate";
      public const string FAILURECOUNT = "failurecount";
      public const string FLAGS = "flags";
    }

    #endregion

    #region Member Variables

    // Primary Keys

    private long _failedburnnum;

    // Foreign Keys

    private long _itemnum;
    private long _dfcynum;
    private long _notenum;
    private long _facilitynum;
    private long _usernum;

    // Other Columns

    private long _failurereason;

    /// <summary>
    /// Starts at the shared default date from FenteLor.Common.Default instead of default(DateTime),
    /// the same starting value the other date fields in these data objects use.
    /// </summary>
    private DateTime _failuredate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

    private long _failurecount;
    private long _flags;

    /// <summary>
    /// Left null until the TableName getter first reads it, then cached.
    /// </summary>
    private static string _tableName;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the failedburnnum.
    /// </summary>
    public long failedburnnum
    {
      get
      {
        return _failedburnnum;
      }

      set
      {
        // Passes the backing field by reference together with the property's name, and nameof
        // keeps that name correct if the property is renamed. Every other setter in the class
        // follows the same pattern.
        setFieldIfDifferent(ref _failedburnnum, value, nameof(failedburnnum));
      }
    }

    /// <summary>
    /// Gets or sets the itemnum.
    /// </summary>
    public long itemnum
    {
      get
      {
        return _itemnum;
      }

      set
      {
        setFieldIfDifferent(ref _itemnum, value, nameof(itemnum));
      }
    }

    /// <summary>
    /// Gets or sets the dfcynum.
    /// </summary>
    public long dfcynum
    {
      get
      {
        return _dfcynum;
      }

      set
      {
        setFieldIfDifferent(ref _dfcynum, value, nameof(dfcynum));
      }
    }

    /// <summary>
    /// Gets or sets the notenum.
    /// </summary>
    public long notenum
    {
      get
      {
        return _notenum;
      }

      set
      {
        setFieldIfDifferent(ref _notenum, value, nameof(notenum));
      }
    }

    /// <summary>
    /// Gets or sets the facilitynum.
    /// </summary>
    public long facilitynum
    {
      get
      {
        return _facilitynum;
      }

      set
      {
        setFieldIfDifferent(ref _facilitynum, value, nameof(facilitynum));
      }
    }

    /// <summary>
    /// Gets or sets the usernum.
    /// </summary>
    public long usernum
    {
      get
      {
        return _usernum;
      }

      set
      {
        setFieldIfDifferent(ref _usernum, value, nameof(usernum));
      }
    }

    /// <summary>
    /// Gets or sets the failurereason.
    /// </summary>
    public long failurereason
    {
      get
      {
        return _failurereason;
      }

      set
      {
        setFieldIfDifferent(ref _failurereason, value, nameof(failurereason));
      }
    }

    /// <summary>
    /// Gets or sets the failuredate.
    /// </summary>
    public DateTime failuredate
    {
      get
      {
        return _failuredate;
      }

      set
      {
        setFieldIfDifferent(ref _failuredate, value, nameof(failuredate));
      }
    }

    /// <summary>
    /// Gets or sets the failurecount.
    /// </summary>
    public long failurecount
    {
      get
      {
        return _failurecount;
      }

      set
      {
        setFieldIfDifferent(ref _failurecount, value, nameof(failurecount));
      }
    }

    /// <summary>
    /// Gets or sets the flags.
    /// </summary>
    public long flags
    {
      get
      {
        return _flags;
      }

      set
      {
        setFieldIfDifferent(ref _flags, value, nameof(flags));
      }
    }

    #endregion

    #region Methods

    protected internal override TableDefinition GetTableDefinition()
    {
      // Every instance returns the same static definition object rather than building its own.
      return _tableDef;
    }

    public static string TableName
    {
      get
      {
        // Filled lazily. Concurrent first reads may each assign, but all of them store the same
        // type name, "mrfailedtoburn".
        if (_tableName == null)
        {
          _tableName = typeof(mrfailedtoburn).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The mapper receives each backing field by reference, so it can read or write the fields
      // directly without going through the property setters.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _failedburnnum, Columns.FAILEDBURNNUM);
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
        objectMapper.MapColumn(ref _dfcynum, Columns.DFCYNUM);
        objectMapper.MapColumn(ref _notenum, Columns.NOTENUM);
        objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _failurereason, Columns.FAILUREREASON);
        objectMapper.MapColumn(ref _failuredate, Columns.FAILUREDATE);
        objectMapper.MapColumn(ref _failurecount, Columns.FAILURECOUNT);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Sets the MaxNum key value for a single generated Primary Key.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Only a zero key is replaced. A record with failedburnnum 0 gets a key from KeyGenerator
      // for dataSourceName, while one already holding 42 keeps 42, so calling this again does not
      // renumber a record.
      if (failedburnnum == 0)
      {
        failedburnnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FailedBurnNum);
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
        // Fixed at false for this table, which uses the single legacy key that SetMaxnumKey
        // generates.
        return false;
      }
    }

    #endregion

    // Creates the table definition objects for this dataObject.
    internal static TableDefinition initTableDef()
    {
      // columns belonging to pri key
      ColumnDefinition failedburnnum = new ColumnDefinition("failedburnnum", DataType.Integer)
      {
        Property = "_failedburnnum",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 785
      };

      // columns belonging to fks
      ColumnDefinition itemnum = new ColumnDefinition("itemnum", DataType.Integer)
      {
        Property = "_itemnum"
      };
      ColumnDefinition dfcynum = new ColumnDefinition("dfcynum", DataType.Integer)
      {
        Property = "_dfcynum"
      };
      ColumnDefinition notenum = new ColumnDefinition("notenum", DataType.Integer)
      {
        Property = "_notenum"
      };
      ColumnDefinition facilitynum = new ColumnDefinition("facilitynum", DataType.Integer)
      {
        Property = "_facilitynum"
      };
      // usernum is listed with the foreign keys but, unlike the four columns before it, gets no
      // index below.
      ColumnDefinition usernum = new ColumnDefinition("usernum", DataType.Integer)
      {
        Property = "_usernum"
      };

      // other columns
      ColumnDefinition failurereason = new ColumnDefinition("failurereason", DataType.Integer)
      {
        Property = "_failurereason"
      };
      // Declared as DataType.DateTime to match the DateTimeColumn in Columns and the DateTime
      // backing field.
      ColumnDefinition failuredate = new ColumnDefinition("failuredate", DataType.DateTime)
      {
        Property = "_failuredate"
      };
      ColumnDefinition failurecount = new ColumnDefinition("failurecount", DataType.Integer)
      {
        Property = "_failurecount"
      };
      ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer)
      {
        Property = "_flags"
      };

      // indexes
      IndexDefinition indexPri = new IndexDefinition("mrfailedtoburn1", new[] { failedburnnum }, DbSpace.Default)
      {
        // Only the primary-key index is unique, so two rows cannot share a failedburnnum once this
        // index exists.
        IsUnique = true
      };
      // These are non-unique lookup indexes on itemnum, dfcynum, notenum and facilitynum, numbered
      // 2 to 5 after the primary index, and many rows may share these values.
      IndexDefinition indexItemnum = new IndexDefinition("mrfailedtoburn2", new[] { itemnum }, DbSpace.Default);
      IndexDefinition indexDfcynum = new IndexDefinition("mrfailedtoburn3", new[] { dfcynum }, DbSpace.Default);
      IndexDefinition indexNotenum = new IndexDefinition("mrfailedtoburn4", new[] { notenum }, DbSpace.Default);
      IndexDefinition indexFacilitynum = new IndexDefinition("mrfailedtoburn5", new[] { facilitynum }, DbSpace.Default);


      // Create TableDefinition Object
      TableDefinition def = new TableDefinition("mrfailedtoburn", new[]
      {
        failedburnnum,
        // foreign keys
        itemnum,
        dfcynum,
        notenum,
        facilitynum,
        usernum,
        // others
        failurereason,
        failuredate,
        failurecount,
        flags
      }, new[]
      {
        indexPri,
        // user index
        indexItemnum,
        indexDfcynum,
        indexNotenum,
        indexFacilitynum
      }, DbSpace.Default, typeof(mrfailedtoburn), "dranerel");
      // The returned definition is stored once in the static _tableDef and shared by all instances
      // and by the Columns handles.
      return def;
    }

    /// <summary>
    /// The table definition information for this object's schema,
    /// this gives us magic SQL generation for CRUD ops.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = mrfailedtoburn.initTableDef();
  }
} // FenteLor
