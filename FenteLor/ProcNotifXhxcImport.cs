/*
 * Maps a two-column link table in which each row pairs a procnotifnum value with an hxcprocessnum
 * value, and the pair together is the key. initTableDef builds one static TableDefinition that
 * holds both columns and a unique index over them. The nested Columns objects are created from
 * that definition, and InitializeColumns binds the two backing fields to those objects. No number
 * is generated here, so callers supply both values.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class procnotifxhxcimport : DataObject
  {
    #region Table Definition
    /// <summary>
    /// Not serialized; the shared definition is rebuilt on type load.
    /// </summary>
    [NonSerialized]
    static private TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Hands the base class the one static definition, so every instance describes the same table.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    #endregion
    #region Property
    private long _procnotifnum;
    public long procnotifnum
    {
      get
      {
        return _procnotifnum;
      }
      set
      {
        // Passes the property name, while the column definition's Property names the backing
        // field, "_procnotifnum".
        setFieldIfDifferent(ref _procnotifnum, value, nameof(procnotifnum));
      }
    }

    private long _hxcprocessnum;
    public long hxcprocessnum
    {
      get
      {
        return _hxcprocessnum;
      }
      set
      {
        setFieldIfDifferent(ref _hxcprocessnum, value, nameof(hxcprocessnum));
      }
    }

    /// <summary>
    /// Lazily taken from the class name, so renaming the class changes the table name.
    /// </summary>
    static private string _tableName;
    static public string TableName
    {
      get
      {
        // Not synchronized, but concurrent first reads all compute the same "procnotifxhxcimport",
        // which equals the nameof used in initTableDef.
        if (_tableName == null)
        {
          _tableName = typeof(procnotifxhxcimport).Name;
        }
        return _tableName;
      }
    }
    #endregion
    #region Init Columns
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        // Binds each field by reference to its column object. Adding a column needs a field, a
        // colDef entry, Columns and ColumnNames entries and a MapColumn line here.
        objectMapper.MapColumn(ref _procnotifnum, Columns.PROCNOTIFNUM);
        objectMapper.MapColumn(ref _hxcprocessnum, Columns.HXCPROCESSNUM);
      });
    }
    #endregion
    /// <summary>
    /// Empty because both key columns point at rows numbered elsewhere; the caller must set both
    /// values before saving.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration => false;

#region initTableDef()
    static internal TableDefinition initTableDef()
    {
      ColumnDefinition[] colDef = new ColumnDefinition[]
      {
        new ColumnDefinition(ColumnNames.PROCNOTIFNUM, DataType.Integer)
        {
          // Both columns are primary, so a link row is identified by the notification and process
          // pair together; neither alone is unique.
          Property = nameof(_procnotifnum),
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition(ColumnNames.HXCPROCESSNUM, DataType.Integer)
        {
          Property = nameof(_hxcprocessnum),
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 0,
        },
      }
      ;

      // The single index is named "procnotifxhxcimport1" and covers colDef[0] then colDef[1], so
      // it repeats the primary key pair as a unique index.
      IndexDefinition[] indexDef = new IndexDefinition[1]
      {
        new IndexDefinition(nameof(procnotifxhxcimport) + "1", new ColumnDefinition[] { colDef[0], colDef[1] }, /*space*/DbSpace.Default) { IsUnique = true },
      }
      ;

      return new TableDefinition(nameof(procnotifxhxcimport), colDef, indexDef, DbSpace.Default, typeof(procnotifxhxcimport), "dranerel");
    }
    #endregion

    #region Column Names and Columns

    public static class Columns
    {
      #region Column Definitions

      /// <summary>
      /// Built from its name and _tableDef, so the string must match a colDef name. Reading
      /// _tableDef here makes the outer type's static initializer run first.
      /// </summary>
      public static readonly IntegerColumn PROCNOTIFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCNOTIFNUM, _tableDef);
      public static readonly IntegerColumn HXCPROCESSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HXCPROCESSNUM, _tableDef);
      #endregion

      #region All Columns

      public static readonly AllColumns All = DatabaseColumn.Create(
          PROCNOTIFNUM,
          HXCPROCESSNUM
          );
      #endregion
    }

    public static class ColumnNames
    {
      public const string PROCNOTIFNUM = "procnotifnum";
      public const string HXCPROCESSNUM = "hxcprocessnum";
    }

    #endregion
  }
}
