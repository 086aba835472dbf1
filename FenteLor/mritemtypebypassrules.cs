using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
  /// <summary>
  /// Data object for the mritemtypebypassrules table.
  /// </summary>
  [Serializable]
  public sealed class mritemtypebypassrules : DataObject
  {

    #region Columns

    public static class Columns
    {
      /// <summary>
      /// These fields depend on mritemtypebypassrules._tableDef being set first, which the outer
      /// class's static initialization ensures.
      /// </summary>
      public static readonly IntegerColumn ITEMTYPERULENUM = DatabaseColumn.Create<IntegerColumn>("itemtyperulenum", _tableDef);
      public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(
        ITEMTYPERULENUM,
        FACILITYNUM,
        ITEMTYPENUM,
        FLAGS);
    }

    public static class ColumnNames
    {
      public const string ITEMTYPERULENUM = "itemtyperulenum";
      public const string FACILITYNUM = "facilitynum";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string FLAGS = "flags";
    }

    #endregion

    #region Member Variables

    // Primary Keys

    private long _itemtyperulenum;

    // Foreign Keys

    private long _facilitynum;
    /// <summary>
    /// A bypass rule pairs a facility with an item type. No unique index covers the pair, so the
    /// same pair can be stored more than once.
    /// </summary>
    private long _itemtypenum;

    // Other Columns

    private long _flags;

    private static string _tableName;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the itemtyperulenum.
    /// </summary>
    public long itemtyperulenum
    {
      get
      {
        return _itemtyperulenum;
      }

      set
      {
        setFieldIfDifferent(ref _itemtyperulenum, value, nameof(itemtyperulenum));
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
    /// Gets or sets the itemtypenum.
    /// </summary>
    public long itemtypenum
    {
      get
      {
        return _itemtypenum;
      }

      set
      {
        // The change is recorded through setFieldIfDifferent, like every other property.
        setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum));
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
      return _tableDef;
    }

    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Filled in on first use from the type name. A race stores the same value.
          _tableName = typeof(mritemtypebypassrules).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _itemtyperulenum, Columns.ITEMTYPERULENUM);
        objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Sets the MaxNum key value for a single generated Primary Key.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero marks an unsaved rule. Only then is a number taken from the ItemTypeRuleNum counter.
      if (itemtyperulenum == 0)
      {
        itemtyperulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ItemTypeRuleNum);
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
      ColumnDefinition itemtyperulenum = new ColumnDefinition("itemtyperulenum", DataType.Integer)
      {
        Property = "_itemtyperulenum",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 200
      };

      // columns belonging to fks
      ColumnDefinition facilitynum = new ColumnDefinition("facilitynum", DataType.Integer)
      {
        Property = "_facilitynum"
      };
      ColumnDefinition itemtypenum = new ColumnDefinition("itemtypenum", DataType.Integer)
      {
        Property = "_itemtypenum"
      };

      // other columns
      ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer)
      {
        Property = "_flags"
      };

      // indexes
      IndexDefinition indexPri = new IndexDefinition("mritemtypebypassrules1", new[] { itemtyperulenum }, DbSpace.DRANEREL)
      {
        IsUnique = true
      };
      // Only facilitynum is indexed. Lookups by itemtypenum alone have no index.
      IndexDefinition indexFacilitynum = new IndexDefinition("mritemtypebypassrules2", new[] { facilitynum }, DbSpace.DRANEREL);


      // Create TableDefinition Object
      TableDefinition def = new TableDefinition("mritemtypebypassrules", new[]
      {
        itemtyperulenum,
        // foreign keys
        facilitynum,
        itemtypenum,
        // others
        flags
      }, new[]
      {
        indexPri,
        // user index
        indexFacilitynum
      }, DbSpace.DRANEREL, typeof(mritemtypebypassrules), "dranerel");
      return def;
    }

    /// <summary>
    /// The table definition information for this object's schema,
    /// this gives us magic SQL generation for CRUD ops.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = mritemtypebypassrules.initTableDef();
  }
} // FenteLor
