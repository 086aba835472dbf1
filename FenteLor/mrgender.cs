using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
  /// <summary>
  /// Data object for the mrgender table.
  /// </summary>
  [Serializable]
  public sealed class mrgender : DataObject
  {

    #region Columns

    public static class Columns
    {
      /// <summary>
      /// As in the other tables, these fields read mrgender._tableDef, which the outer class sets
      /// before they run.
      /// </summary>
      public static readonly IntegerColumn MRGENDERNUM = DatabaseColumn.Create<IntegerColumn>("mrgendernum", _tableDef);
      public static readonly CharColumn MRGENDERCODE = DatabaseColumn.Create<CharColumn>("mrgendercode", _tableDef);
      public static readonly CharColumn MRGENDERNAME = DatabaseColumn.Create<CharColumn>("mrgendername", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(
        MRGENDERNUM,
        MRGENDERCODE,
        MRGENDERNAME,
        FLAGS);
    }

    public static class ColumnNames
    {
      public const string MRGENDERNUM = "mrgendernum";
      public const string MRGENDERCODE = "mrgendercode";
      public const string MRGENDERNAME = "mrgendername";
      public const string FLAGS = "flags";
    }

    #endregion

    #region Member Variables

    // Primary Keys

    private long _mrgendernum;

    // Other Columns

    private string _mrgendercode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Code and name start at the shared default string. Because both columns carry unique indexes,
    /// two unsaved rows left at that default would clash on insert.
    /// </summary>
    private string _mrgendername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

    private long _flags;

    private static string _tableName;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the mrgendernum.
    /// </summary>
    public long mrgendernum
    {
      get
      {
        return _mrgendernum;
      }

      set
      {
        setFieldIfDifferent(ref _mrgendernum, value, nameof(mrgendernum));
      }
    }

    /// <summary>
    /// Gets or sets the mrgendercode.
    /// </summary>
    public string mrgendercode
    {
      get
      {
        return _mrgendercode;
      }

      set
      {
        // String values go through the same change recording as the numeric fields.
        setFieldIfDifferent(ref _mrgendercode, value, nameof(mrgendercode));
      }
    }

    /// <summary>
    /// Gets or sets the mrgendername.
    /// </summary>
    public string mrgendername
    {
      get
      {
        return _mrgendername;
      }

      set
      {
        setFieldIfDifferent(ref _mrgendername, value, nameof(mrgendername));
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
          _tableName = typeof(mrgender).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _mrgendernum, Columns.MRGENDERNUM);
        objectMapper.MapColumn(ref _mrgendercode, Columns.MRGENDERCODE);
        objectMapper.MapColumn(ref _mrgendername, Columns.MRGENDERNAME);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Sets the MaxNum key value for a single generated Primary Key.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // A key is drawn from the MRGenderNum legacy counter only while mrgendernum is still zero.
      if (mrgendernum == 0)
      {
        mrgendernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MRGenderNum);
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
      ColumnDefinition mrgendernum = new ColumnDefinition("mrgendernum", DataType.Integer)
      {
        Property = "_mrgendernum",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 1379
      };

      // other columns
      ColumnDefinition mrgendercode = new ColumnDefinition("mrgendercode", DataType.Char, 20)
      {
        Property = "_mrgendercode"
      };
      // The code is 20 characters and the name 50, both fixed-width Char columns. Longer values
      // are cut or rejected by the database, not by this class.
      ColumnDefinition mrgendername = new ColumnDefinition("mrgendername", DataType.Char, 50)
      {
        Property = "_mrgendername"
      };
      ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer)
      {
        Property = "_flags"
      };

      // indexes
      IndexDefinition indexPri = new IndexDefinition("mrgender1", new[] { mrgendernum }, DbSpace.Default)
      {
        IsUnique = true
      };
      // Both the code and the name are unique. Inserting a duplicate of either fails at the
      // database.
      IndexDefinition indexMrgendercode = new IndexDefinition("mrgender2", new[] { mrgendercode }, DbSpace.Default)
      {
        IsUnique = true
      };
      IndexDefinition indexMrgendername = new IndexDefinition("mrgender3", new[] { mrgendername }, DbSpace.Default)
      {
        IsUnique = true
      };


      // Create TableDefinition Object
      return new TableDefinition("mrgender", new[]
      {
        mrgendernum,
        mrgendercode,
        mrgendername,
        flags
      }, new[]
      {
        indexPri,
        indexMrgendercode,
        indexMrgendername
      }, DbSpace.Default, typeof(mrgender), "dranerel");
    }

    /// <summary>
    /// The table definition information for this object's schema,
    /// this gives us magic SQL generation for CRUD ops.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = mrgender.initTableDef();
  }
} // FenteLor
