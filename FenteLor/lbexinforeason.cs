/*
 * Maps rows of the lbexinforeason table, each a pair of numbers joining exceptinfonum to
 * exreasonnum; the two columns together form the primary key. Properties write through
 * setFieldIfDifferent, InitializeColumns binds both fields by reference, and the static definition
 * from initTableDef backs the Columns handles. No key value is generated here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable]
  public sealed class lbexinforeason : DataObject
  {
    /// <summary>
    /// Both fields are key parts, so a row is identified by the pair; for example, (5, 2) and (5,
    /// 3) are distinct rows.
    /// </summary>
    private long _exceptinfonum;
    private long _exreasonnum;
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition()
    {
      return lbexinforeason._tableDef;
    }

    public static class Columns
    {
      public static readonly IntegerColumn EXCEPTINFONUM = DatabaseColumn.Create<IntegerColumn>("exceptinfonum", lbexinforeason._tableDef);
      public static readonly IntegerColumn EXREASONNUM = DatabaseColumn.Create<IntegerColumn>("exreasonnum", lbexinforeason._tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] { lbexinforeason.Columns.EXCEPTINFONUM, lbexinforeason.Columns.EXREASONNUM });
    }

    public static class ColumnNames
    {
      public const string EXCEPTINFONUM = "exceptinfonum";
      public const string EXREASONNUM = "exreasonnum";
    }

    public long exceptinfonum
    {
      get
      {
        return this._exceptinfonum;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._exceptinfonum, value, "exceptinfonum");
      }
    }

    public long exreasonnum
    {
      get
      {
        return this._exreasonnum;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._exreasonnum, value, "exreasonnum");
      }
    }

    /// <summary>
    /// Lazily cached type name, "lbexinforeason", used as the table name.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (lbexinforeason._tableName == null)
          lbexinforeason._tableName = typeof (lbexinforeason).Name;
        return lbexinforeason._tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((Action<IDataObjectMapper>) (objectMapper =>
      {
        objectMapper.MapColumn(ref this._exceptinfonum, lbexinforeason.Columns.EXCEPTINFONUM);
        objectMapper.MapColumn(ref this._exreasonnum, lbexinforeason.Columns.EXREASONNUM);
      }));
    }

    /// <summary>
    /// Does nothing: neither key column is filled here, so both values come only from whoever sets
    /// the properties.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Both columns are marked primary with MaxNumKey 0, which gives a composite key with no
    /// generated part.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] columns = new ColumnDefinition[2]
      {
        new ColumnDefinition("exceptinfonum", DataType.Integer)
        {
          Property = "_exceptinfonum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("exreasonnum", DataType.Integer)
        {
          Property = "_exreasonnum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 0
        }
      };
      // Index lbexinforeason1 covers only columns[0], exceptinfonum, the first part of the
      // composite key.
      IndexDefinition[] indexes = new IndexDefinition[1]
      {
        new IndexDefinition("lbexinforeason1", new ColumnDefinition[] { columns[0] }, DbSpace.Space1)
      };
      // The table and its index both use DbSpace.Space1.
      return new TableDefinition(lbexinforeason.TableName, columns, indexes, DbSpace.Space1, typeof (lbexinforeason), "dranerel");
    }

    [NonSerialized]
    private static TableDefinition _tableDef = lbexinforeason.initTableDef();
  }
}
