/*
 * Maps one row of the airulesconfigured table onto an object with eleven backing fields, each
 * exposed through a property whose setter calls setFieldIfDifferent with the field by ref, the
 * value and the column name. A single static definition from initTableDef is shared by every
 * instance and by the Columns helpers. Unlike ailayouts, no column here is marked primary, every
 * MaxNumKey is 0 and SetMaxnumKey is empty. Because of that, rulenum and the other numbers keep
 * whatever the caller or the mapper sets. InitializeColumns binds each field by ref to its column
 * object for the mapper.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
  [Serializable()]
  public sealed class airulesconfigured : Meldanix.Data.DataObject
  {
    /// <summary>
    /// Typed column objects created against _tableDef. Reading that static field makes the runtime
    /// run the outer type initializer first, so the definition exists before these are built.
    /// </summary>
    public static class Columns
    {
      public static readonly Meldanix.Data.IntegerColumn RULENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rulenum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn RULEORDER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ruleorder", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn RULECONFIDENCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ruleconfidence", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn PROPERTYPARAMETER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("propertyparameter", _tableDef);
      public static readonly Meldanix.Data.CharColumn DESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("description", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn RULEPROPERTY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ruleproperty", _tableDef);
      public static readonly Meldanix.Data.CharColumn MATCHEXPRESSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("matchexpression", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn ZONEREGEXNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("zoneregexnum", _tableDef);
      public static readonly Meldanix.Data.CharColumn AGGREGATEGUID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("aggregateguid", _tableDef);
      /// <summary>
      /// All lists the eleven columns in the same order as initTableDef's array and the map action
      /// in InitializeColumns.
      /// </summary>
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(RULENUM, ITEMTYPENUM, KEYTYPENUM, RULEORDER, RULECONFIDENCE, PROPERTYPARAMETER, DESCRIPTION, RULEPROPERTY, MATCHEXPRESSION, ZONEREGEXNUM, AGGREGATEGUID);
    }

    /// <summary>
    /// Compile-time constants, kept separate from the literals in Columns and initTableDef, so they
    /// stay correct only while the spellings agree.
    /// </summary>
    public static class ColumnNames
    {
      public const string RULENUM = "rulenum";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string KEYTYPENUM = "keytypenum";
      public const string RULEORDER = "ruleorder";
      public const string RULECONFIDENCE = "ruleconfidence";
      public const string PROPERTYPARAMETER = "propertyparameter";
      public const string DESCRIPTION = "description";
      public const string RULEPROPERTY = "ruleproperty";
      public const string MATCHEXPRESSION = "matchexpression";
      public const string ZONEREGEXNUM = "zoneregexnum";
      public const string AGGREGATEGUID = "aggregateguid";
    }

    /// <summary>
    /// Returns the single shared definition, so every instance reports the same columns and index.
    /// </summary>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// Built once during type initialization and shared by all instances and by the Columns class.
    /// </summary>
    [NonSerialized()]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Stays 0 unless it is set, because SetMaxnumKey in this class assigns nothing.
    /// </summary>
    long _rulenum = 0;
    public long rulenum
    {
      get
      {
        return this._rulenum;
      }
      set
      {
        // As with every setter here, the change goes through setFieldIfDifferent with the column
        // name rather than writing the field directly.
        this.setFieldIfDifferent(ref _rulenum, value, "rulenum");
      }
    }

    long _itemtypenum = 0;
    public long itemtypenum
    {
      get
      {
        return this._itemtypenum;
      }
      set
      {
        this.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
      }
    }

    long _keytypenum = 0;
    public long keytypenum
    {
      get
      {
        return this._keytypenum;
      }
      set
      {
        this.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
      }
    }

    long _ruleorder = 0;
    public long ruleorder
    {
      get
      {
        return this._ruleorder;
      }
      set
      {
        this.setFieldIfDifferent(ref _ruleorder, value, "ruleorder");
      }
    }

    long _ruleconfidence = 0;
    public long ruleconfidence
    {
      get
      {
        return this._ruleconfidence;
      }
      set
      {
        this.setFieldIfDifferent(ref _ruleconfidence, value, "ruleconfidence");
      }
    }

    long _propertyparameter = 0;
    public long propertyparameter
    {
      get
      {
        return this._propertyparameter;
      }
      set
      {
        this.setFieldIfDifferent(ref _propertyparameter, value, "propertyparameter");
      }
    }

    /// <summary>
    /// Text fields start from the shared default string instead of null. The column definition
    /// limits description to 255 characters.
    /// </summary>
    private string _description = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    public string description
    {
      get
      {
        return this._description;
      }
      set
      {
        this.setFieldIfDifferent(ref _description, value, "description");
      }
    }

    long _ruleproperty = 0;
    public long ruleproperty
    {
      get
      {
        return this._ruleproperty;
      }
      set
      {
        this.setFieldIfDifferent(ref _ruleproperty, value, "ruleproperty");
      }
    }

    /// <summary>
    /// Limited to 255 characters by its column definition.
    /// </summary>
    private string _matchexpression = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    public string matchexpression
    {
      get
      {
        return this._matchexpression;
      }
      set
      {
        this.setFieldIfDifferent(ref _matchexpression, value, "matchexpression");
      }
    }

    long _zoneregexnum = 0;
    public long zoneregexnum
    {
      get
      {
        return this._zoneregexnum;
      }
      set
      {
        this.setFieldIfDifferent(ref _zoneregexnum, value, "zoneregexnum");
      }
    }

    /// <summary>
    /// Limited to 50 characters, the same length ailayouts uses for its aggregateguid column.
    /// </summary>
    private string _aggregateguid = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    public string aggregateguid
    {
      get
      {
        return this._aggregateguid;
      }
      set
      {
        this.setFieldIfDifferent(ref _aggregateguid, value, "aggregateguid");
      }
    }

    /// <summary>
    /// Cached on first read from the class name, so it follows a class rename. The
    /// "airulesconfigured" literal in initTableDef does not.
    /// </summary>
    private static string _tableName = null;
    public static string TableName
    {
      get
      { 
        if (_tableName == null)
          _tableName = typeof(airulesconfigured).Name;
        return _tableName;
      }
    }

    /// <summary>
    /// Pairs each backing field, by ref, with its column object in the same order as Columns.All.
    /// This lets the mapper fill the fields without going through the setters.
    /// </summary>
    protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(
            objectMapper => {
              objectMapper.MapColumn(ref _rulenum, Columns.RULENUM);
              objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
              objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
              objectMapper.MapColumn(ref _ruleorder, Columns.RULEORDER);
              objectMapper.MapColumn(ref _ruleconfidence, Columns.RULECONFIDENCE);
              objectMapper.MapColumn(ref _propertyparameter, Columns.PROPERTYPARAMETER);
              objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
              objectMapper.MapColumn(ref _ruleproperty, Columns.RULEPROPERTY);
              objectMapper.MapColumn(ref _matchexpression, Columns.MATCHEXPRESSION);
              objectMapper.MapColumn(ref _zoneregexnum, Columns.ZONEREGEXNUM);
              objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
            });
    }

    /// <summary>
    /// Leaves every field unchanged, so this class never assigns a generated key, whatever data
    /// source name is passed.
    /// </summary>
    public override void SetMaxnumKey(String dataSourceName)
    {
    }

    /// <summary>
    /// Fixed at false, the same value ailayouts returns.
    /// </summary>
    public override Boolean UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }


    /// <summary>
    /// Builds the eleven column definitions, each naming its backing field in Property, followed by
    /// one index. A Property string must match its field name exactly.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] columns = new ColumnDefinition[11];

      // rulenum is not primary and has MaxNumKey 0, like every other column in this table.
      columns[0] = new ColumnDefinition("rulenum", Meldanix.Data.DataType.Integer);
      columns[0].Property = "_rulenum";
      columns[0].IsPrimary = false;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;

      columns[1] = new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
      columns[1].Property = "_itemtypenum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;

      columns[2] = new ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer);
      columns[2].Property = "_keytypenum";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;

      columns[3] = new ColumnDefinition("ruleorder", Meldanix.Data.DataType.Integer);
      columns[3].Property = "_ruleorder";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;

      columns[4] = new ColumnDefinition("ruleconfidence", Meldanix.Data.DataType.Integer);
      columns[4].Property = "_ruleconfidence";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;

      columns[5] = new ColumnDefinition("propertyparameter", Meldanix.Data.DataType.Integer);
      columns[5].Property = "_propertyparameter";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;

      // Char columns carry a length: 255 for description and matchexpression, and 50 for
      // aggregateguid.
      columns[6] = new ColumnDefinition("description", Meldanix.Data.DataType.Char, 255);
      columns[6].Property = "_description";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;

      columns[7] = new ColumnDefinition("ruleproperty", Meldanix.Data.DataType.Integer);
      columns[7].Property = "_ruleproperty";
      columns[7].IsPrimary = false;
      columns[7].IsIdentity = false;
      columns[7].MaxNumKey = 0;

      columns[8] = new ColumnDefinition("matchexpression", Meldanix.Data.DataType.Char, 255);
      columns[8].Property = "_matchexpression";
      columns[8].IsPrimary = false;
      columns[8].IsIdentity = false;
      columns[8].MaxNumKey = 0;

      columns[9] = new ColumnDefinition("zoneregexnum", Meldanix.Data.DataType.Integer);
      columns[9].Property = "_zoneregexnum";
      columns[9].IsPrimary = false;
      columns[9].IsIdentity = false;
      columns[9].MaxNumKey = 0;

      columns[10] = new ColumnDefinition("aggregateguid", Meldanix.Data.DataType.Char, 50);
      columns[10].Property = "_aggregateguid";
      columns[10].IsPrimary = false;
      columns[10].IsIdentity = false;
      columns[10].MaxNumKey = 0;

      // One index over rulenum, itemtypenum and keytypenum, in that order. IsUnique is left unset
      // here, while both ailayouts indexes set it to true.
      IndexDefinition[] indexes = new IndexDefinition[1];
      indexes[0] = new IndexDefinition("airulesconfigured1", new ColumnDefinition[]{ columns[0], columns[1], columns[2] } , Meldanix.Data.DbSpace.dranerel_data);

      // Same "dranerel" value and dranerel_data space as ailayouts. The type argument ties rows back to this
      // class.
      return new TableDefinition("airulesconfigured", columns, indexes, Meldanix.Data.DbSpace.dranerel_data, typeof(airulesconfigured), "dranerel");
    }

    /// <summary>
    /// Does nothing itself. The fields keep their initializer values: 0 for the numbers and the
    /// shared default string for the text.
    /// </summary>
    public airulesconfigured()
    {
    }
  }
}
