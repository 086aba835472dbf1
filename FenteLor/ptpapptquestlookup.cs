/*
 * Maps a row of ptpapptquestlookup, which holds a question number, an order value and a type
 * string of up to 25 characters. No column is primary and SetMaxnumKey is empty, so the class
 * defines no key of its own. The only index is on ptpappttype, so lookups by type can use it; any
 * ordering by ptpquestionorder is left to the query. initTableDef builds the schema in the static
 * initializer, Columns and ColumnNames create column objects against it, and loads go through the
 * map action into the fields.
 */
using System;
using System.Linq;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class ptpapptquestlookup : DataObject
  {
    // Declaration of class attribute fields and their default values
    private long _ptpquestionnum;
    private long _ptpquestionorder;
    /// <summary>
    /// Starts from the shared default string in Default, while the two long fields start at 0.
    /// </summary>
    private string _ptpappttype = Default.ONBASE_DEFAULT_STRING;
    //End declaration of fields

    //Declaration of table properties
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Cached by TableName on its first read.
    /// </summary>
    private static string _tableName;
    //End declaration of table properties

    //Declaration of class columns
    public static class Columns
    {
      /// <summary>
      /// Creating these reads _tableDef, so the outer static initializer has already built the
      /// schema by then.
      /// </summary>
      public static readonly IntegerColumn PTPQUESTIONNUM = DatabaseColumn.Create<IntegerColumn>(ptpapptquestlookup.ColumnNames.PTPQUESTIONNUM, _tableDef);
      public static readonly IntegerColumn PTPQUESTIONORDER = DatabaseColumn.Create<IntegerColumn>(ptpapptquestlookup.ColumnNames.PTPQUESTIONORDER, _tableDef);
      /// <summary>
      /// ptpappttype is a CharColumn, matching DataType.Char in initTableDef; the two numeric
      /// columns use IntegerColumn to match DataType.Integer.
      /// </summary>
      public static readonly CharColumn PTPAPPTTYPE = DatabaseColumn.Create<CharColumn>(ptpapptquestlookup.ColumnNames.PTPAPPTTYPE, _tableDef);

      /// <summary>
      /// Keep All below the columns it lists; static initializers run in textual order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
          Columns.PTPQUESTIONNUM, Columns.PTPQUESTIONORDER, Columns.PTPAPPTTYPE
        });
    };

    public static class ColumnNames
    {
      /// <summary>
      /// Each name must equal its ColumnDefinition string in initTableDef.
      /// </summary>
      public const string PTPQUESTIONNUM = "ptpquestionnum";
      public const string PTPQUESTIONORDER = "ptpquestionorder";
      public const string PTPAPPTTYPE = "ptpappttype";
    };
    //End declaration of columns

    //Declaration of class properties
    public long ptpquestionnum
    {
      get
      {
        return _ptpquestionnum;
      }
      set
      {
        setFieldIfDifferent(ref _ptpquestionnum, value, "ptpquestionnum");
      }
    }

    public long ptpquestionorder
    {
      get
      {
        return _ptpquestionorder;
      }
      set
      {
        setFieldIfDifferent(ref _ptpquestionorder, value, "ptpquestionorder");
      }
    }

    public string ptpappttype
    {
      get
      {
        return _ptpappttype;
      }
      set
      {
        setFieldIfDifferent(ref _ptpappttype, value, "ptpappttype");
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
          _tableName = typeof(ptpapptquestlookup).Name;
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
    /// Constructs a new instance of the <see cref="ptpapptquestlookup" /> class.
    /// </summary>
    public ptpapptquestlookup() { }

    #region DataObject Column Initialization
    //Declaration of class Map Action (how to read each column in TableDefinition)
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Loads write the fields by ref and so bypass the setters.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _ptpquestionnum, Columns.PTPQUESTIONNUM);
        objectMapper.MapColumn(ref _ptpquestionorder, Columns.PTPQUESTIONORDER);
        objectMapper.MapColumn(ref _ptpappttype, Columns.PTPAPPTTYPE);
      });
    }
    #endregion

    /// <summary>
    /// Empty: no column value is generated for this table.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) { }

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
      ColumnDefinition[] columns = new ColumnDefinition[3];
      columns[0] = new ColumnDefinition("ptpquestionnum", DataType.Integer);
      columns[0].Property = "_ptpquestionnum";
      columns[0].IsPrimary = false;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("ptpquestionorder", DataType.Integer);
      columns[1].Property = "_ptpquestionorder";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      // Declared as Char with length 25, the only sized column here.
      columns[2] = new ColumnDefinition("ptpappttype", DataType.Char, 25L);
      columns[2].Property = "_ptpappttype";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[1];
      // A single index on ptpappttype, not flagged unique, so several questions may share one
      // type.
      indexes[0] = new IndexDefinition("ptpapptquestlookup1", new ColumnDefinition[1] { columns[2] }, DbSpace.Indexes);
      return new TableDefinition("ptpapptquestlookup", columns, indexes, DbSpace.Indexes, typeof(ptpapptquestlookup), "dranerel");
    }
    #endregion
  }
}
