/*
 * Maps a row of eplanuserxdepartment, which pairs a user number with a department number and
 * carries an isdefault value. usernum and epdepartmentnum are both marked primary, forming a
 * two-column key, and one index covers the same pair in DbSpace.Indexes. initTableDef builds this
 * schema in the static initializer, and Columns creates its column objects from it through
 * ColumnNames. Setters go through setFieldIfDifferent, and the map action loads values straight
 * into the fields. SetMaxnumKey is empty, so both key parts come from whoever fills the object.
 */
using System;
using System.Linq;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class eplanuserxdepartment : DataObject
  {
    // Declaration of class attribute fields and their default values
    private long _usernum;
    private long _epdepartmentnum;
    /// <summary>
    /// Held as a long, not a bool; nothing in this class limits it to particular values.
    /// </summary>
    private long _isdefault;
    //End declaration of fields

    //Declaration of table properties
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Filled lazily by TableName on its first read.
    /// </summary>
    private static string _tableName;
    //End declaration of table properties

    //Declaration of class columns
    public static class Columns
    {
      /// <summary>
      /// Reading _tableDef here forces the outer type's static initializer to run first, so the
      /// schema exists when these columns are created.
      /// </summary>
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(eplanuserxdepartment.ColumnNames.USERNUM, _tableDef);
      public static readonly IntegerColumn EPDEPARTMENTNUM = DatabaseColumn.Create<IntegerColumn>(eplanuserxdepartment.ColumnNames.EPDEPARTMENTNUM, _tableDef);
      public static readonly IntegerColumn ISDEFAULT = DatabaseColumn.Create<IntegerColumn>(eplanuserxdepartment.ColumnNames.ISDEFAULT, _tableDef);

      /// <summary>
      /// Must stay after the three columns it lists, because static initializers run top to bottom
      /// and would otherwise capture nulls.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
          Columns.USERNUM, Columns.EPDEPARTMENTNUM, Columns.ISDEFAULT
        });
    };

    public static class ColumnNames
    {
      /// <summary>
      /// Keep these names equal to the column strings in initTableDef.
      /// </summary>
      public const string USERNUM = "usernum";
      public const string EPDEPARTMENTNUM = "epdepartmentnum";
      public const string ISDEFAULT = "isdefault";
    };
    //End declaration of columns

    //Declaration of class properties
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

    public long epdepartmentnum
    {
      get
      {
        return _epdepartmentnum;
      }
      set
      {
        setFieldIfDifferent(ref _epdepartmentnum, value, "epdepartmentnum");
      }
    }

    public long isdefault
    {
      get
      {
        return _isdefault;
      }
      set
      {
        setFieldIfDifferent(ref _isdefault, value, "isdefault");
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
          _tableName = typeof(eplanuserxdepartment).Name;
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
    /// Constructs a new instance of the <see cref="eplanuserxdepartment" /> class.
    /// </summary>
    public eplanuserxdepartment() { }

    #region DataObject Column Initialization
    //Declaration of class Map Action (how to read each column in TableDefinition)
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Fields are written by ref, so loading a row does not go through the setters.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _epdepartmentnum, Columns.EPDEPARTMENTNUM);
        objectMapper.MapColumn(ref _isdefault, Columns.ISDEFAULT);
      });
    }
    #endregion

    /// <summary>
    /// Empty: neither part of the composite key is generated, and both are kept as set on the
    /// object.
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
      // Marking both usernum and epdepartmentnum as primary makes the pair the key. A user may
      // therefore appear with several departments, and a department with several users, but each
      // pair appears only once.
      ColumnDefinition[] columns = new ColumnDefinition[3];
      columns[0] = new ColumnDefinition("usernum", DataType.Integer);
      columns[0].Property = "_usernum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("epdepartmentnum", DataType.Integer);
      columns[1].Property = "_epdepartmentnum";
      columns[1].IsPrimary = true;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("isdefault", DataType.Integer);
      columns[2].Property = "_isdefault";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[1];
      // The index covers the same pair in key order, but IsUnique is not set on it, unlike the
      // pair index in eplanuserxdiscipline.
      indexes[0] = new IndexDefinition("eplanuserxdepartment1", new ColumnDefinition[2] { columns[0], columns[1] }, DbSpace.Indexes);
      // The table and its index both live in DbSpace.Indexes.
      return new TableDefinition("eplanuserxdepartment", columns, indexes, DbSpace.Indexes, typeof(eplanuserxdepartment), "dranerel");
    }
    #endregion
  }
}
