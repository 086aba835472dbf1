/*
 * Maps the rcmvalstatusmaster table to an object keyed by rcmvalstatnum, with four text fields and
 * an integer flags column. Each property writes its private field through setFieldIfDifferent.
 * InitializeColumns binds those fields by reference to the column objects in Columns, all of which
 * resolve against the single static definition from initTableDef. That definition makes
 * rcmvalstatnum the primary key with a unique index, and SetMaxnumKey assigns the key from the
 * legacy key generator only while it is still zero.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable()]
  public sealed class rcmvalstatusmaster : DataObject
  {
    #region Constructors
    public rcmvalstatusmaster() : base()
    {
    }
    #endregion Constructors

    #region Primary Key
    #endregion Primary Key

    #region Properties
    /// <summary>
    /// Primary key; zero is read as not yet assigned.
    /// </summary>
    private long _rcmvalstatnum;
    [Category("rcmvalstatusmaster")]
    [Description("")]
    public long rcmvalstatnum
    {
      get { return _rcmvalstatnum; }
      set { base.setFieldIfDifferent<long>(ref _rcmvalstatnum, value, nameof(rcmvalstatnum)); }
    }

    /// <summary>
    /// All four text fields start at the shared default string constant and are defined with length
    /// 128 in initTableDef.
    /// </summary>
    private string _rcmvalstatusid = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// NVARCHAR(128)
    /// </summary>
    [Category("rcmvalstatusmaster")]
    [Description("")]
    public string rcmvalstatusid
    {
      get { return _rcmvalstatusid; }
      set { base.setFieldIfDifferent<string>(ref _rcmvalstatusid, value, nameof(rcmvalstatusid)); }
    }

    private string _rcmerrormsg = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// NVARCHAR(128)
    /// </summary>
    [Category("rcmvalstatusmaster")]
    [Description("")]
    public string rcmerrormsg
    {
      get { return _rcmerrormsg; }
      set { base.setFieldIfDifferent<string>(ref _rcmerrormsg, value, nameof(rcmerrormsg)); }
    }

    private string _rcmdescription = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// NVARCHAR(128)
    /// </summary>
    [Category("rcmvalstatusmaster")]
    [Description("")]
    public string rcmdescription
    {
      get { return _rcmdescription; }
      set { base.setFieldIfDifferent<string>(ref _rcmdescription, value, nameof(rcmdescription)); }
    }

    private string _rcmerrormsgov = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// NVARCHAR(128)
    /// </summary>
    [Category("rcmvalstatusmaster")]
    [Description("")]
    public string rcmerrormsgov
    {
      get { return _rcmerrormsgov; }
      set { base.setFieldIfDifferent<string>(ref _rcmerrormsgov, value, nameof(rcmerrormsgov)); }
    }

    /// <summary>
    /// Held as a single integer; this type does not read or set individual bits.
    /// </summary>
    private long _flags;
    [Category("rcmvalstatusmaster")]
    [Description("")]
    public long flags
    {
      get { return _flags; }
      set { base.setFieldIfDifferent<long>(ref _flags, value, nameof(flags)); }
    }

    /// <summary>
    /// Created once by initTableDef during type initialization and shared by all instances; it must
    /// exist before Columns builds its objects, which the static initialization order ensures.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    private static string _tableName;
    public static string TableName
    {
      get
      {
        // Computed from the type name on first access, yielding "rcmvalstatusmaster", which
        // matches the name passed to TableDefinition; a class rename would change only this value.
        if(_tableName == null)
        {
          _tableName = typeof(rcmvalstatusmaster).Name;
        }

        return _tableName;
      }
    }
    #endregion Properties

    #region Column Information
    /// <summary>
    /// Each column is created by name against _tableDef, so every name here must also appear in
    /// initTableDef.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn RCMVALSTATNUM = DatabaseColumn.Create<IntegerColumn>("rcmvalstatnum", _tableDef);
      public static readonly CharColumn RCMVALSTATUSID = DatabaseColumn.Create<CharColumn>("rcmvalstatusid", _tableDef);
      public static readonly CharColumn RCMERRORMSG = DatabaseColumn.Create<CharColumn>("rcmerrormsg", _tableDef);
      public static readonly CharColumn RCMDESCRIPTION = DatabaseColumn.Create<CharColumn>("rcmdescription", _tableDef);
      public static readonly CharColumn RCMERRORMSGOV = DatabaseColumn.Create<CharColumn>("rcmerrormsgov", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(
      //** Add columns
        RCMVALSTATNUM,
        RCMVALSTATUSID,
        RCMERRORMSG,
        RCMDESCRIPTION,
        RCMERRORMSGOV,
        FLAGS
      //** End add columns
      );
    }

    /// <summary>
    /// Constant copies of the column names; they repeat the literals in Columns and initTableDef,
    /// so a rename has to touch all three places.
    /// </summary>
    public static class ColumnNames
    {
      public const string RCMVALSTATNUM = "rcmvalstatnum";
      public const string RCMVALSTATUSID = "rcmvalstatusid";
      public const string RCMERRORMSG = "rcmerrormsg";
      public const string RCMDESCRIPTION = "rcmdescription";
      public const string RCMERRORMSGOV = "rcmerrormsgov";
      public const string FLAGS = "flags";
    }
    //** Add maps
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // By-ref binding lets the mapper write the fields directly; values loaded this way do not
      // pass through setFieldIfDifferent.
      builder.SetMapAction((objectMapper =>
      {
        objectMapper.MapColumn(ref _rcmvalstatnum, Columns.RCMVALSTATNUM);
        objectMapper.MapColumn(ref _rcmvalstatusid, Columns.RCMVALSTATUSID);
        objectMapper.MapColumn(ref _rcmerrormsg, Columns.RCMERRORMSG);
        objectMapper.MapColumn(ref _rcmdescription, Columns.RCMDESCRIPTION);
        objectMapper.MapColumn(ref _rcmerrormsgov, Columns.RCMERRORMSGOV);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      }));
    }
    //** End add maps

    #endregion Column Information

    #region Maxnum Key
    /// <summary>
    /// Sets the maxnum key for the corresponding table
    /// </summary>
    /// <param name="dataSourceName">Data source that the maxnum is retrieved from</param>
    public override void SetMaxnumKey(string dataSourceName)
    {
      //** Check if pkey is Maxnum key
      if(rcmvalstatnum == 0)
      {
        // Runs only when the key is zero, so a caller-supplied key survives, and a second call
        // after generation leaves the key unchanged because it is no longer zero.
        rcmvalstatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementValidationStatusNum);
      }
      //** End check if pkey is Maxnum key
    }

    /// <summary>
    /// Indicates if Nonstandard Key Generation is used
    /// </summary>
    /// <returns>If UseNonStandardKeyGeneration is used</returns>
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    #endregion Maxnum Key

    #region TableDefinition
    internal static TableDefinition initTableDef()
    {
      // The key column comes first and is the only one with IsPrimary and a nonzero MaxNumKey; the
      // index below refers to it as columnDefinitions[0].
      ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
        //** Add columns
        new ColumnDefinition("rcmvalstatnum", DataType.Integer){Property = "_rcmvalstatnum", IsPrimary=true, IsIdentity=false, MaxNumKey=994},
        new ColumnDefinition("rcmvalstatusid", DataType.NChar, 128L){Property = "_rcmvalstatusid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("rcmerrormsg", DataType.NChar, 128L){Property = "_rcmerrormsg", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("rcmdescription", DataType.NChar, 128L){Property = "_rcmdescription", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("rcmerrormsgov", DataType.NChar, 128L){Property = "_rcmerrormsgov", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("flags", DataType.Integer){Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
        //** End add columns
      };

      // A single unique index on the key only; reordering columnDefinitions would move this index
      // onto another column without any error here.
      var indexes = new IndexDefinition[] {
        //** Add indexes
        new IndexDefinition("rcmvalstatusmaster1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.ConfigurationTable) { IsUnique = true },
        //** End add indexes
      };

      return new TableDefinition("rcmvalstatusmaster", columnDefinitions, indexes, DbSpace.ConfigurationTable, typeof(rcmvalstatusmaster), "dranerel");
    }
    #endregion TableDefinition
  }
}
