/*
 * Maps one row of the ailayouts table onto an object, with twelve backing fields, one per column,
 * each exposed through a property whose setter calls setFieldIfDifferent with the field by ref,
 * the new value and the column name. The static definition built by initTableDef is shared by
 * every instance and by the Columns helpers, which are created against it. InitializeColumns binds
 * each field to its column object for the mapper. SetMaxnumKey assigns a generated ailayoutnum
 * only when none has been set. Column names appear as separate literals in Columns, ColumnNames,
 * the setters and initTableDef, so renaming a column means changing all of them.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
  [Serializable()]
  public sealed class ailayouts : Meldanix.Data.DataObject
  {
    /// <summary>
    /// Typed column objects, each created from its name against _tableDef. Reading any of them
    /// reads the outer class's static field, which makes the runtime run the outer type initializer
    /// first, so initTableDef has already filled _tableDef when these are created.
    /// </summary>
    public static class Columns
    {
      public static readonly Meldanix.Data.IntegerColumn AILAYOUTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ailayoutnum", _tableDef);
      public static readonly Meldanix.Data.CharColumn AGGREGATEGUID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("aggregateguid", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
      public static readonly Meldanix.Data.CharColumn AILAYOUTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ailayoutname", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn LANGUAGETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("languagetype", _tableDef);
      public static readonly Meldanix.Data.CharColumn AILAYOUTLABEL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ailayoutlabel", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn AICONFIGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("aiconfignum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn AIERPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("aierpnum", _tableDef);
      public static readonly Meldanix.Data.CharColumn AILAYOUTENTITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ailayoutentity", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", _tableDef);
      /// <summary>
      /// All lists the twelve columns in the same order as the columns array in initTableDef and
      /// the map action in InitializeColumns.
      /// </summary>
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(AILAYOUTNUM, AGGREGATEGUID, ITEMTYPENUM, AILAYOUTNAME, KEYTYPENUM, FLAGS, LANGUAGETYPE, AILAYOUTLABEL, AICONFIGNUM, AIERPNUM, AILAYOUTENTITY, STATUS);
    }

    /// <summary>
    /// Compile-time string constants that need no table definition. They are separate literals from
    /// those in Columns and initTableDef, so they stay correct only while the spellings agree.
    /// </summary>
    public static class ColumnNames
    {
      public const string AILAYOUTNUM = "ailayoutnum";
      public const string AGGREGATEGUID = "aggregateguid";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string AILAYOUTNAME = "ailayoutname";
      public const string KEYTYPENUM = "keytypenum";
      public const string FLAGS = "flags";
      public const string LANGUAGETYPE = "languagetype";
      public const string AILAYOUTLABEL = "ailayoutlabel";
      public const string AICONFIGNUM = "aiconfignum";
      public const string AIERPNUM = "aierpnum";
      public const string AILAYOUTENTITY = "ailayoutentity";
      public const string STATUS = "status";
    }

    /// <summary>
    /// Returns the one shared definition rather than building a new one, so every instance reports
    /// the same columns and indexes.
    /// </summary>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// Built once when the type is initialized, then shared by all instances and by the Columns
    /// class.
    /// </summary>
    [NonSerialized()]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Primary key value. 0 means no key has been assigned yet, which is the case SetMaxnumKey
    /// checks for.
    /// </summary>
    long _ailayoutnum = 0;
    public long ailayoutnum
    {
      get
      {
        return this._ailayoutnum;
      }
      set
      {
        // Every setter in this class goes through setFieldIfDifferent and passes the column name,
        // rather than writing the backing field directly.
        this.setFieldIfDifferent(ref _ailayoutnum, value, "ailayoutnum");
      }
    }

    /// <summary>
    /// String fields start from the shared default string instead of null. Its column definition
    /// limits aggregateguid to 50 characters.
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

    /// <summary>
    /// Its column definition limits this field to 255 characters, as it does for ailayoutlabel and
    /// ailayoutentity.
    /// </summary>
    private string _ailayoutname = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    public string ailayoutname
    {
      get
      {
        return this._ailayoutname;
      }
      set
      {
        this.setFieldIfDifferent(ref _ailayoutname, value, "ailayoutname");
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

    long _flags = 0;
    public long flags
    {
      get
      {
        return this._flags;
      }
      set
      {
        this.setFieldIfDifferent(ref _flags, value, "flags");
      }
    }

    long _languagetype = 0;
    public long languagetype
    {
      get
      {
        return this._languagetype;
      }
      set
      {
        this.setFieldIfDifferent(ref _languagetype, value, "languagetype");
      }
    }

    private string _ailayoutlabel = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    public string ailayoutlabel
    {
      get
      {
        return this._ailayoutlabel;
      }
      set
      {
        this.setFieldIfDifferent(ref _ailayoutlabel, value, "ailayoutlabel");
      }
    }

    long _aiconfignum = 0;
    public long aiconfignum
    {
      get
      {
        return this._aiconfignum;
      }
      set
      {
        this.setFieldIfDifferent(ref _aiconfignum, value, "aiconfignum");
      }
    }

    /// <summary>
    /// aierpnum belongs to the second unique index, together with ailayoutnum and status.
    /// </summary>
    long _aierpnum = 0;
    public long aierpnum
    {
      get
      {
        return this._aierpnum;
      }
      set
      {
        this.setFieldIfDifferent(ref _aierpnum, value, "aierpnum");
      }
    }

    private string _ailayoutentity = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    public string ailayoutentity
    {
      get
      {
        return this._ailayoutentity;
      }
      set
      {
        this.setFieldIfDifferent(ref _ailayoutentity, value, "ailayoutentity");
      }
    }

    long _status = 0;
    public long status
    {
      get
      {
        return this._status;
      }
      set
      {
        this.setFieldIfDifferent(ref _status, value, "status");
      }
    }

    /// <summary>
    /// Cached on first read from the class name, so it gives "ailayouts" only while the class keeps
    /// that name. The table name passed in initTableDef is a separate literal and does not follow a
    /// rename.
    /// </summary>
    private static string _tableName = null;
    public static string TableName
    {
      get
      { 
        if (_tableName == null)
          _tableName = typeof(ailayouts).Name;
        return _tableName;
      }
    }

    /// <summary>
    /// Registers one action that pairs each backing field, by ref, with its column object. The
    /// mapper can then read and write the fields themselves without going through the property
    /// setters.
    /// </summary>
    protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(
            objectMapper => {
              objectMapper.MapColumn(ref _ailayoutnum, Columns.AILAYOUTNUM);
              objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
              objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
              objectMapper.MapColumn(ref _ailayoutname, Columns.AILAYOUTNAME);
              objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
              objectMapper.MapColumn(ref _flags, Columns.FLAGS);
              objectMapper.MapColumn(ref _languagetype, Columns.LANGUAGETYPE);
              objectMapper.MapColumn(ref _ailayoutlabel, Columns.AILAYOUTLABEL);
              objectMapper.MapColumn(ref _aiconfignum, Columns.AICONFIGNUM);
              objectMapper.MapColumn(ref _aierpnum, Columns.AIERPNUM);
              objectMapper.MapColumn(ref _ailayoutentity, Columns.AILAYOUTENTITY);
              objectMapper.MapColumn(ref _status, Columns.STATUS);
            });
    }

    /// <summary>
    /// Fills ailayoutnum only while it is still 0, so a key the caller set before this call is
    /// kept. The new value comes from KeyGenerator.GenerateLegacyKey for the named data source and
    /// the AILayoutNum legacy key, and it is stored through the property setter.
    /// </summary>
    public override void SetMaxnumKey(String dataSourceName)
    {
      if (this.ailayoutnum == 0)
      {
        this.ailayoutnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AILayoutNum);
      }
    }

    /// <summary>
    /// Fixed at false for this table, so the standard key path, which includes SetMaxnumKey above,
    /// is the one this class reports.
    /// </summary>
    public override Boolean UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }


    /// <summary>
    /// Builds the twelve column definitions in the same order as Columns.All, then the two indexes
    /// over them. Each Property string names a backing field and must match that field's name
    /// exactly.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] columns = new ColumnDefinition[12];

      // This is the only primary column. Its MaxNumKey is the only non-zero one in the table;
      // every other column sets 0.
      columns[0] = new ColumnDefinition("ailayoutnum", Meldanix.Data.DataType.Integer);
      columns[0].Property = "_ailayoutnum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 728;

      // Char columns carry a length: 50 here, and 255 for the name, label and entity columns.
      columns[1] = new ColumnDefinition("aggregateguid", Meldanix.Data.DataType.Char, 50);
      columns[1].Property = "_aggregateguid";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;

      columns[2] = new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
      columns[2].Property = "_itemtypenum";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;

      columns[3] = new ColumnDefinition("ailayoutname", Meldanix.Data.DataType.Char, 255);
      columns[3].Property = "_ailayoutname";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;

      columns[4] = new ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer);
      columns[4].Property = "_keytypenum";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;

      columns[5] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
      columns[5].Property = "_flags";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;

      columns[6] = new ColumnDefinition("languagetype", Meldanix.Data.DataType.Integer);
      columns[6].Property = "_languagetype";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;

      columns[7] = new ColumnDefinition("ailayoutlabel", Meldanix.Data.DataType.Char, 255);
      columns[7].Property = "_ailayoutlabel";
      columns[7].IsPrimary = false;
      columns[7].IsIdentity = false;
      columns[7].MaxNumKey = 0;

      columns[8] = new ColumnDefinition("aiconfignum", Meldanix.Data.DataType.Integer);
      columns[8].Property = "_aiconfignum";
      columns[8].IsPrimary = false;
      columns[8].IsIdentity = false;
      columns[8].MaxNumKey = 0;

      columns[9] = new ColumnDefinition("aierpnum", Meldanix.Data.DataType.Integer);
      columns[9].Property = "_aierpnum";
      columns[9].IsPrimary = false;
      columns[9].IsIdentity = false;
      columns[9].MaxNumKey = 0;

      columns[10] = new ColumnDefinition("ailayoutentity", Meldanix.Data.DataType.Char, 255);
      columns[10].Property = "_ailayoutentity";
      columns[10].IsPrimary = false;
      columns[10].IsIdentity = false;
      columns[10].MaxNumKey = 0;

      columns[11] = new ColumnDefinition("status", Meldanix.Data.DataType.Integer);
      columns[11].Property = "_status";
      columns[11].IsPrimary = false;
      columns[11].IsIdentity = false;
      columns[11].MaxNumKey = 0;

      IndexDefinition[] indexes = new IndexDefinition[2];
      // ailayouts1 is unique on ailayoutnum alone.
      indexes[0] = new IndexDefinition("ailayouts1", new ColumnDefinition[]{ columns[0] } , Meldanix.Data.DbSpace.dranerel_data);
      indexes[0].IsUnique = true;

      // ailayouts2 is unique over ailayoutnum, aierpnum and status. It reuses the ColumnDefinition
      // objects at array positions 0, 9 and 11, so a change to one of those columns also reaches
      // this index.
      indexes[1] = new IndexDefinition("ailayouts2", new ColumnDefinition[]{ columns[0], columns[9], columns[11] } , Meldanix.Data.DbSpace.dranerel_data);
      indexes[1].IsUnique = true;

      // Table name, owning data-object type and the "dranerel" value are fixed here. The table and both
      // indexes all use the dranerel_data space.
      return new TableDefinition("ailayouts", columns, indexes, Meldanix.Data.DbSpace.dranerel_data, typeof(ailayouts), "dranerel");
    }

    /// <summary>
    /// Does nothing itself. The fields keep their initializer values: 0 for the numbers and the
    /// shared default string for the text.
    /// </summary>
    public ailayouts()
    {
    }
  }
}
