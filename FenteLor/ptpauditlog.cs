/*
 * Maps a row of ptpauditlog, an audit entry with a number, comment, type, user number, date and
 * medical record number. Its number column is the primary key, and SetMaxnumKey fills it from a
 * legacy key counter while it is still zero. initTableDef builds the schema in the static
 * initializer, placing the table and all indexes in DbSpace.Logs. Columns and ColumnNames create
 * column objects against that schema. Setters pass through setFieldIfDifferent, while loads use
 * the map action. To get a generated number, call SetMaxnumKey with the data source name before
 * the entry is saved.
 */
using System;
using System.Linq;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class ptpauditlog : DataObject
  {
    // Declaration of class attribute fields and their default values
    private long _ptpauditlognum;
    /// <summary>
    /// The three string fields start from the shared default string and logdate from the shared
    /// default date; the two long fields start at 0.
    /// </summary>
    private string _ptplogcomment = Default.ONBASE_DEFAULT_STRING;
    private string _ptptype = Default.ONBASE_DEFAULT_STRING;
    private long _usernum;
    private DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
    private string _medrecnumber = Default.ONBASE_DEFAULT_STRING;
    //End declaration of fields

    //Declaration of table properties
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Set lazily by TableName.
    /// </summary>
    private static string _tableName;
    //End declaration of table properties

    //Declaration of class columns
    public static class Columns
    {
      /// <summary>
      /// Reading _tableDef triggers the outer static initializer, so initTableDef has run before
      /// these columns are made.
      /// </summary>
      public static readonly IntegerColumn PTPAUDITLOGNUM = DatabaseColumn.Create<IntegerColumn>(ptpauditlog.ColumnNames.PTPAUDITLOGNUM, _tableDef);
      /// <summary>
      /// The three text columns are CharColumn, matching the DataType.Char definitions in
      /// initTableDef.
      /// </summary>
      public static readonly CharColumn PTPLOGCOMMENT = DatabaseColumn.Create<CharColumn>(ptpauditlog.ColumnNames.PTPLOGCOMMENT, _tableDef);
      public static readonly CharColumn PTPTYPE = DatabaseColumn.Create<CharColumn>(ptpauditlog.ColumnNames.PTPTYPE, _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ptpauditlog.ColumnNames.USERNUM, _tableDef);
      public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>(ptpauditlog.ColumnNames.LOGDATE, _tableDef);
      public static readonly CharColumn MEDRECNUMBER = DatabaseColumn.Create<CharColumn>(ptpauditlog.ColumnNames.MEDRECNUMBER, _tableDef);

      /// <summary>
      /// All must follow the six fields it lists; if it were moved above them, it would capture
      /// nulls.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
          Columns.PTPAUDITLOGNUM, Columns.PTPLOGCOMMENT, Columns.PTPTYPE, Columns.USERNUM, Columns.LOGDATE, Columns.MEDRECNUMBER
        });
    };

    public static class ColumnNames
    {
      /// <summary>
      /// Keep these equal to the column strings in initTableDef.
      /// </summary>
      public const string PTPAUDITLOGNUM = "ptpauditlognum";
      public const string PTPLOGCOMMENT = "ptplogcomment";
      public const string PTPTYPE = "ptptype";
      public const string USERNUM = "usernum";
      public const string LOGDATE = "logdate";
      public const string MEDRECNUMBER = "medrecnumber";
    };
    //End declaration of columns

    //Declaration of class properties
    public long ptpauditlognum
    {
      get
      {
        return _ptpauditlognum;
      }
      set
      {
        setFieldIfDifferent(ref _ptpauditlognum, value, "ptpauditlognum");
      }
    }

    public string ptplogcomment
    {
      get
      {
        return _ptplogcomment;
      }
      set
      {
        setFieldIfDifferent(ref _ptplogcomment, value, "ptplogcomment");
      }
    }

    public string ptptype
    {
      get
      {
        return _ptptype;
      }
      set
      {
        setFieldIfDifferent(ref _ptptype, value, "ptptype");
      }
    }

    public long usernum
    {
      get
      {
        return _usernum;
      }
      set
      {
        setFieldIfDifferent(ref _usernum, value, "usernum");
      }
    }

    public DateTime logdate
    {
      get
      {
        return _logdate;
      }
      set
      {
        setFieldIfDifferent(ref _logdate, value, "logdate");
      }
    }

    public string medrecnumber
    {
      get
      {
        return _medrecnumber;
      }
      set
      {
        setFieldIfDifferent(ref _medrecnumber, value, "medrecnumber");
      }
    }
    //End declaration of properties

    //Declaration of class table properties (includes getter for the class's TableDefinition)
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(ptpauditlog).Name;
        }

        return _tableName;
      }
    }

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    //End declaration of table properties

    /// <summary>
    /// Constructs a new instance of the <see cref="ptpauditlog" /> class.
    /// </summary>
    public ptpauditlog() { }

    #region DataObject Column Initialization
    //Declaration of class Map Action (how to read each column in TableDefinition)
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Fields are written by ref, so a loaded row does not go through setFieldIfDifferent.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _ptpauditlognum, Columns.PTPAUDITLOGNUM);
        objectMapper.MapColumn(ref _ptplogcomment, Columns.PTPLOGCOMMENT);
        objectMapper.MapColumn(ref _ptptype, Columns.PTPTYPE);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
        objectMapper.MapColumn(ref _medrecnumber, Columns.MEDRECNUMBER);
      });
    }
    #endregion

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero counts as no key yet. A nonzero key, whether loaded or set by hand, is kept, so a
      // second call draws no new number.
      if (this.ptpauditlognum == 0)
      {
        // The key comes from the legacy key counter named by LegacyKeys.PTPAuditLogNum for the
        // given data source, not from a database identity column.
        // Going through the property marks the field as changed, so the new key is written on
        // save.
        this.ptpauditlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PTPAuditLogNum);
      }
    }

    /// <summary>
    /// Stays false even though this class overrides SetMaxnumKey with real work.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    #region Declaration of TableDefinition Properties (generated from TableModel)

    /// <summary>
    /// Initializes the table def.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] columns = new ColumnDefinition[6];
      columns[0] = new ColumnDefinition("ptpauditlognum", DataType.Integer);
      columns[0].Property = "_ptpauditlognum";
      // ptpauditlognum is the only primary column and the only column here with a nonzero
      // MaxNumKey.
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 642;
      // The comment is declared as Char 255; the type and medical record number below are Char 20.
      columns[1] = new ColumnDefinition("ptplogcomment", DataType.Char, 255L);
      columns[1].Property = "_ptplogcomment";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("ptptype", DataType.Char, 20L);
      columns[2].Property = "_ptptype";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("usernum", DataType.Integer);
      columns[3].Property = "_usernum";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("logdate", DataType.DateTime);
      columns[4].Property = "_logdate";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new ColumnDefinition("medrecnumber", DataType.Char, 20L);
      columns[5].Property = "_medrecnumber";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[4];
      // The unique index on the key supports lookup by number. The other three indexes each cover
      // one column (type, date or medical record number) and are not unique; usernum and the
      // comment have no index.
      indexes[0] = new IndexDefinition("ptpauditlog1", new ColumnDefinition[1] { columns[0] }, DbSpace.Logs);
      indexes[0].IsUnique = true;
      indexes[1] = new IndexDefinition("ptpauditlog2", new ColumnDefinition[1] { columns[2] }, DbSpace.Logs);
      indexes[2] = new IndexDefinition("ptpauditlog3", new ColumnDefinition[1] { columns[4] }, DbSpace.Logs);
      indexes[3] = new IndexDefinition("ptpauditlog4", new ColumnDefinition[1] { columns[5] }, DbSpace.Logs);
      // The table and all four indexes use DbSpace.Logs, not the Tables or Indexes spaces used
      // elsewhere.
      return new TableDefinition("ptpauditlog", columns, indexes, DbSpace.Logs, typeof(ptpauditlog), "dranerel");
    }
    #endregion
  }
}
