/*
 * Maps one row of the rcmvalidationrule table to an object with a numeric key, a name, a procedure
 * name and three integer settings. Each public property stores into a private field through the
 * base setFieldIfDifferent call. InitializeColumns binds those same fields by reference to the
 * column objects in Columns, so the mapper can fill or read them directly. The column objects and
 * the key logic both rely on the static table definition built by initTableDef, which makes
 * rcmvalrulenum the primary key with a unique index. SetMaxnumKey fills that key from the legacy
 * key generator only while it is still zero.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable()]
  public sealed class rcmvalidationrule : DataObject
  {
    #region Constructors
    public rcmvalidationrule() : base()
    {
    }
    #endregion Constructors

    #region Primary Key
    #endregion Primary Key

    #region Properties
    /// <summary>
    /// Primary key; a value of 0 means not yet assigned, which is the state SetMaxnumKey checks
    /// for.
    /// </summary>
    private long _rcmvalrulenum;
    [Category("rcmvalidationrule")]
    [Description("")]
    public long rcmvalrulenum
    {
      get { return _rcmvalrulenum; }
      // The property name is passed through nameof, so a property rename keeps that string in
      // step; the column name is a separate literal and does not follow a rename.
      set { base.setFieldIfDifferent<long>(ref _rcmvalrulenum, value, nameof(rcmvalrulenum)); }
    }

    /// <summary>
    /// Starts at the shared default string constant rather than the language default, as do the
    /// other string fields in this type.
    /// </summary>
    private string _rcmvalrulename = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// NVARCHAR(255)
    /// </summary>
    [Category("rcmvalidationrule")]
    [Description("")]
    public string rcmvalrulename
    {
      get { return _rcmvalrulename; }
      set { base.setFieldIfDifferent<string>(ref _rcmvalrulename, value, nameof(rcmvalrulename)); }
    }

    private string _rcmruleprocname = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// NVARCHAR(100)
    /// </summary>
    [Category("rcmvalidationrule")]
    [Description("")]
    public string rcmruleprocname
    {
      get { return _rcmruleprocname; }
      set { base.setFieldIfDifferent<string>(ref _rcmruleprocname, value, nameof(rcmruleprocname)); }
    }

    private long _contexttype;
    [Category("rcmvalidationrule")]
    [Description("")]
    public long contexttype
    {
      get { return _contexttype; }
      set { base.setFieldIfDifferent<long>(ref _contexttype, value, nameof(contexttype)); }
    }

    private long _rcmruletypeflag;
    [Category("rcmvalidationrule")]
    [Description("")]
    public long rcmruletypeflag
    {
      get { return _rcmruletypeflag; }
      set { base.setFieldIfDifferent<long>(ref _rcmruletypeflag, value, nameof(rcmruletypeflag)); }
    }

    private long _rcmlevel;
    [Category("rcmvalidationrule")]
    [Description("")]
    public long rcmlevel
    {
      get { return _rcmlevel; }
      set { base.setFieldIfDifferent<long>(ref _rcmlevel, value, nameof(rcmlevel)); }
    }

    /// <summary>
    /// Built once by initTableDef during the type's static initialization and shared by every
    /// instance. Columns reads it, and reaching it from Columns runs this type's initializer first,
    /// so it exists before any column object is created.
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
        // Filled lazily from the type name, so it yields "rcmvalidationrule", the same text passed
        // to the TableDefinition; renaming the class would change this value but not the
        // definition.
        if(_tableName == null)
        {
          _tableName = typeof(rcmvalidationrule).Name;
        }

        return _tableName;
      }
    }
    #endregion Properties

    #region Column Information
    /// <summary>
    /// Column objects created by name against _tableDef. Each name must match a ColumnDefinition
    /// name in initTableDef, and All lists them in the same order as the definitions.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn RCMVALRULENUM = DatabaseColumn.Create<IntegerColumn>("rcmvalrulenum", _tableDef);
      public static readonly CharColumn RCMVALRULENAME = DatabaseColumn.Create<CharColumn>("rcmvalrulename", _tableDef);
      public static readonly CharColumn RCMRULEPROCNAME = DatabaseColumn.Create<CharColumn>("rcmruleprocname", _tableDef);
      public static readonly IntegerColumn CONTEXTTYPE = DatabaseColumn.Create<IntegerColumn>("contexttype", _tableDef);
      public static readonly IntegerColumn RCMRULETYPEFLAG = DatabaseColumn.Create<IntegerColumn>("rcmruletypeflag", _tableDef);
      public static readonly IntegerColumn RCMLEVEL = DatabaseColumn.Create<IntegerColumn>("rcmlevel", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(
      //** Add columns
        RCMVALRULENUM,
        RCMVALRULENAME,
        RCMRULEPROCNAME,
        CONTEXTTYPE,
        RCMRULETYPEFLAG,
        RCMLEVEL
      //** End add columns
      );
    }

    /// <summary>
    /// The same column names as compile-time constants; keep them equal to the literals in Columns
    /// and initTableDef, since nothing ties the three together.
    /// </summary>
    public static class ColumnNames
    {
      public const string RCMVALRULENUM = "rcmvalrulenum";
      public const string RCMVALRULENAME = "rcmvalrulename";
      public const string RCMRULEPROCNAME = "rcmruleprocname";
      public const string CONTEXTTYPE = "contexttype";
      public const string RCMRULETYPEFLAG = "rcmruletypeflag";
      public const string RCMLEVEL = "rcmlevel";
    }
    //** Add maps
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each MapColumn call receives the backing field by ref, so the mapper can read or write the
      // field directly without going through the property setter.
      builder.SetMapAction((objectMapper =>
      {
        objectMapper.MapColumn(ref _rcmvalrulenum, Columns.RCMVALRULENUM);
        objectMapper.MapColumn(ref _rcmvalrulename, Columns.RCMVALRULENAME);
        objectMapper.MapColumn(ref _rcmruleprocname, Columns.RCMRULEPROCNAME);
        objectMapper.MapColumn(ref _contexttype, Columns.CONTEXTTYPE);
        objectMapper.MapColumn(ref _rcmruletypeflag, Columns.RCMRULETYPEFLAG);
        objectMapper.MapColumn(ref _rcmlevel, Columns.RCMLEVEL);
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
      if(rcmvalrulenum == 0)
      {
        // Only a zero key is replaced, so a key set beforehand is kept. The new value comes from
        // the named data source, and a second call after that does nothing because the key is no
        // longer zero.
        rcmvalrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementValidationRuleNum);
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
      // Order matters: the index below picks its column by array position, so columnDefinitions[0]
      // must stay the key column. Only the key column carries IsPrimary and a nonzero MaxNumKey;
      // the two string columns carry lengths 255 and 100.
      ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
        //** Add columns
        new ColumnDefinition("rcmvalrulenum", DataType.Integer){Property = "_rcmvalrulenum", IsPrimary=true, IsIdentity=false, MaxNumKey=995},
        new ColumnDefinition("rcmvalrulename", DataType.NChar, 255L){Property = "_rcmvalrulename", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("rcmruleprocname", DataType.NChar, 100L){Property = "_rcmruleprocname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("contexttype", DataType.Integer){Property = "_contexttype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("rcmruletypeflag", DataType.Integer){Property = "_rcmruletypeflag", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("rcmlevel", DataType.Integer){Property = "_rcmlevel", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
        //** End add columns
      };

      // One unique index on the key column alone, placed in the same configuration space as the
      // table.
      var indexes = new IndexDefinition[] {
        //** Add indexes
        new IndexDefinition("rcmvalidationrule1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.ConfigurationTable) { IsUnique = true },
        //** End add indexes
      };

      // The table lives in the configuration space, with "dranerel" passed as its owner.
      return new TableDefinition("rcmvalidationrule", columnDefinitions, indexes, DbSpace.ConfigurationTable, typeof(rcmvalidationrule), "dranerel");
    }
    #endregion TableDefinition
  }
}
