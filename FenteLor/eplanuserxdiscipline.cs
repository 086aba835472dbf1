/*
 * Maps a row of eplanuserxdiscipline, linking a user number to a discipline number, with a flags
 * value. Both numbers are marked primary and together form the key. A unique index covers the
 * pair, and a second index covers the discipline number alone. initTableDef builds this schema in
 * the static initializer, and the Columns class creates its column objects from it by the names in
 * ColumnNames. Setters route through setFieldIfDifferent, and InitializeColumns maps loaded values
 * directly into the fields.
 */
using System;
using System.Linq;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class eplanuserxdiscipline : DataObject
  {
    // Declaration of class attribute fields and their default values
    private long _usernum;
    private long _epdisciplinenum;
    /// <summary>
    /// A long holding flags; this class defines no meaning for individual values or bits.
    /// </summary>
    private long _flags;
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
      /// Accessing the outer _tableDef guarantees that initTableDef has run before these columns
      /// are created.
      /// </summary>
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(eplanuserxdiscipline.ColumnNames.USERNUM, _tableDef);
      public static readonly IntegerColumn EPDISCIPLINENUM = DatabaseColumn.Create<IntegerColumn>(eplanuserxdiscipline.ColumnNames.EPDISCIPLINENUM, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(eplanuserxdiscipline.ColumnNames.FLAGS, _tableDef);

      /// <summary>
      /// Order matters: All must follow the three fields it references, or it would capture null
      /// entries.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
          Columns.USERNUM, Columns.EPDISCIPLINENUM, Columns.FLAGS
        });
    };

    public static class ColumnNames
    {
      /// <summary>
      /// Must match the column strings passed to ColumnDefinition in initTableDef.
      /// </summary>
      public const string USERNUM = "usernum";
      public const string EPDISCIPLINENUM = "epdisciplinenum";
      public const string FLAGS = "flags";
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

    public long epdisciplinenum
    {
      get
      {
        return _epdisciplinenum;
      }
      set
      {
        setFieldIfDifferent(ref _epdisciplinenum, value, "epdisciplinenum");
      }
    }

    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        setFieldIfDifferent(ref _flags, value, "flags");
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
          _tableName = typeof(eplanuserxdiscipline).Name;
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
    /// Constructs a new instance of the <see cref="eplanuserxdiscipline" /> class.
    /// </summary>
    public eplanuserxdiscipline() { }

    #region DataObject Column Initialization
    //Declaration of class Map Action (how to read each column in TableDefinition)
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Mapping by ref writes the fields directly, so setters and setFieldIfDifferent are skipped
      // when a row is loaded.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _epdisciplinenum, Columns.EPDISCIPLINENUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }
    #endregion

    /// <summary>
    /// Empty: neither key part is generated here.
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
      // Each Property string must match a private field name exactly, for example "_flags" for
      // _flags.
      ColumnDefinition[] columns = new ColumnDefinition[3];
      columns[0] = new ColumnDefinition("usernum", DataType.Integer);
      columns[0].Property = "_usernum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("epdisciplinenum", DataType.Integer);
      columns[1].Property = "_epdisciplinenum";
      columns[1].IsPrimary = true;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("flags", DataType.Integer);
      columns[2].Property = "_flags";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      // Two indexes: one over the pair in key order, and one over the discipline number alone.
      IndexDefinition[] indexes = new IndexDefinition[2];
      indexes[0] = new IndexDefinition("eplanuserxdiscipline1", new ColumnDefinition[2] { columns[0], columns[1] }, DbSpace.Indexes);
      // Only the pair index is unique; the one-column index below must allow the same discipline
      // number under many users.
      indexes[0].IsUnique = true;
      // Because the pair index leads with usernum, a filter on epdisciplinenum alone cannot use it
      // as a prefix, so this index serves that case.
      indexes[1] = new IndexDefinition("eplanuserxdiscipline3", new ColumnDefinition[1] { columns[1] }, DbSpace.Indexes);
      return new TableDefinition("eplanuserxdiscipline", columns, indexes, DbSpace.Indexes, typeof(eplanuserxdiscipline), "dranerel");
    }
    #endregion
  }
}
