/*
 * Maps one row of the eplanusercomment table to an object with five fields: a comment number,
 * text, a text date, a revision number and a page number. initTableDef builds the schema once, in
 * the static initializer. The nested Columns class then creates its column objects against that
 * schema, using the names in ColumnNames. Property setters pass each change to setFieldIfDifferent
 * with the column name, while the map action set in InitializeColumns loads values straight into
 * the backing fields. No column is marked primary and SetMaxnumKey is empty, so nothing in this
 * class assigns eplancommentnum.
 */
using System;
using System.Linq;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class eplanusercomment : DataObject
  {
    // Declaration of class attribute fields and their default values
    private long _eplancommentnum;
    /// <summary>
    /// String and date fields start from the shared defaults in Default, while the three long
    /// fields start at 0.
    /// </summary>
    private string _eptext = Default.ONBASE_DEFAULT_STRING;
    private DateTime _eptextdate = Default.ONBASE_DEFAULT_DATETIME;
    private long _docrevnum;
    private long _pagenum;
    //End declaration of fields

    //Declaration of table properties
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Stays null until the first read of TableName, which fills and caches it.
    /// </summary>
    private static string _tableName;
    //End declaration of table properties

    //Declaration of class columns
    public static class Columns
    {
      /// <summary>
      /// These initializers read the outer class's _tableDef, and that access makes the runtime run
      /// the outer static initializer first, so initTableDef has already built the schema when each
      /// column is created.
      /// </summary>
      public static readonly IntegerColumn EPLANCOMMENTNUM = DatabaseColumn.Create<IntegerColumn>(eplanusercomment.ColumnNames.EPLANCOMMENTNUM, _tableDef);
      public static readonly VarcharColumn EPTEXT = DatabaseColumn.Create<VarcharColumn>(eplanusercomment.ColumnNames.EPTEXT, _tableDef);
      public static readonly DateTimeColumn EPTEXTDATE = DatabaseColumn.Create<DateTimeColumn>(eplanusercomment.ColumnNames.EPTEXTDATE, _tableDef);
      public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>(eplanusercomment.ColumnNames.DOCREVNUM, _tableDef);
      public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>(eplanusercomment.ColumnNames.PAGENUM, _tableDef);

      /// <summary>
      /// All lists the five columns in schema order and must stay below them: static initializers
      /// run in textual order, so if it were moved above them it would capture null entries.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
          Columns.EPLANCOMMENTNUM, Columns.EPTEXT, Columns.EPTEXTDATE, Columns.DOCREVNUM, Columns.PAGENUM
        });
    };

    public static class ColumnNames
    {
      /// <summary>
      /// Each name must equal the string given to the matching ColumnDefinition in initTableDef,
      /// since Columns pairs these names with that schema; renaming one side alone leaves the two
      /// out of step.
      /// </summary>
      public const string EPLANCOMMENTNUM = "eplancommentnum";
      public const string EPTEXT = "eptext";
      public const string EPTEXTDATE = "eptextdate";
      public const string DOCREVNUM = "docrevnum";
      public const string PAGENUM = "pagenum";
    };
    //End declaration of columns

    //Declaration of class properties
    public long eplancommentnum
    {
      get
      {
        return _eplancommentnum;
      }
      set
      {
        // Each setter passes its own name as a literal, equal to the ColumnNames constant, so a
        // setter copied for a new column needs that string changed too.
        setFieldIfDifferent(ref _eplancommentnum, value, "eplancommentnum");
      }
    }

    public string eptext
    {
      get
      {
        return _eptext;
      }
      set
      {
        setFieldIfDifferent(ref _eptext, value, "eptext");
      }
    }

    public DateTime eptextdate
    {
      get
      {
        return _eptextdate;
      }
      set
      {
        setFieldIfDifferent(ref _eptextdate, value, "eptextdate");
      }
    }

    public long docrevnum
    {
      get
      {
        return _docrevnum;
      }
      set
      {
        setFieldIfDifferent(ref _docrevnum, value, "docrevnum");
      }
    }

    public long pagenum
    {
      get
      {
        return _pagenum;
      }
      set
      {
        setFieldIfDifferent(ref _pagenum, value, "pagenum");
      }
    }
    //End declaration of properties

    //Declaration of class table properties (includes getter for the class's TableDefinition)
    public static string TableName
    {
      get
      {
        // Two threads making the first call together may both assign, but both assign the same
        // type name, which equals the table name passed to TableDefinition in initTableDef.
        if (_tableName == null)
        {
          _tableName = typeof(eplanusercomment).Name;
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
    /// Constructs a new instance of the <see cref="eplanusercomment" /> class.
    /// </summary>
    public eplanusercomment() { }

    #region DataObject Column Initialization
    //Declaration of class Map Action (how to read each column in TableDefinition)
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // MapColumn takes the backing fields by ref, so loaded values are written directly and never
      // pass through the property setters or setFieldIfDifferent.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _eplancommentnum, Columns.EPLANCOMMENTNUM);
        objectMapper.MapColumn(ref _eptext, Columns.EPTEXT);
        objectMapper.MapColumn(ref _eptextdate, Columns.EPTEXTDATE);
        objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
        objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
      });
    }
    #endregion

    /// <summary>
    /// Left empty: no key is drawn for this table, and eplancommentnum keeps whatever value was set
    /// on the object.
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
      // Array slots follow the order of Columns.All, and each Property string names the private
      // field that holds that column, for example "_eptext" for _eptext.
      ColumnDefinition[] columns = new ColumnDefinition[5];
      columns[0] = new ColumnDefinition("eplancommentnum", DataType.Integer);
      columns[0].Property = "_eplancommentnum";
      columns[0].IsPrimary = false;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      // The comment body is declared as Varchar with a length of 64000, the only sized column in
      // this table.
      columns[1] = new ColumnDefinition("eptext", DataType.Varchar, 64000L);
      columns[1].Property = "_eptext";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("eptextdate", DataType.DateTime);
      columns[2].Property = "_eptextdate";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("docrevnum", DataType.Integer);
      columns[3].Property = "_docrevnum";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("pagenum", DataType.Integer);
      columns[4].Property = "_pagenum";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      // The single index, eplanusercomment1, covers eplancommentnum alone and is not flagged
      // IsUnique, so this definition does not rule out duplicate comment numbers.
      IndexDefinition[] indexes = new IndexDefinition[1];
      indexes[0] = new IndexDefinition("eplanusercomment1", new ColumnDefinition[1] { columns[0] }, DbSpace.Tables);
      // The table and its index are placed in DbSpace.Tables, and the trailing string is passed to
      // TableDefinition as given.
      return new TableDefinition("eplanusercomment", columns, indexes, DbSpace.Tables, typeof(eplanusercomment), "dranerel");
    }
    #endregion
  }
}
