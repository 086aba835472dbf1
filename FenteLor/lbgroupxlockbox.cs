/*
 * Maps rows of the lbgroupxlockbox table, each pairing a lockboxgroupnum with a lockboxnum. The
 * two columns together are the primary key, so only the pair must be unique: one lockbox may sit
 * under several groups, and a group may hold several lockboxes. Properties write through
 * setFieldIfDifferent, InitializeColumns binds both fields by reference, and initTableDef builds
 * the static definition behind the Columns handles.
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
  public sealed class lbgroupxlockbox : DataObject
  {
    /// <summary>
    /// Key parts; for example, (1, 10) and (2, 10) can both exist because only the pair is unique.
    /// </summary>
    private long _lockboxgroupnum;
    private long _lockboxnum;
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition()
    {
      return lbgroupxlockbox._tableDef;
    }

    public static class Columns
    {
      public static readonly IntegerColumn LOCKBOXGROUPNUM = DatabaseColumn.Create<IntegerColumn>("lockboxgroupnum", lbgroupxlockbox._tableDef);
      public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", lbgroupxlockbox._tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] { lbgroupxlockbox.Columns.LOCKBOXGROUPNUM, lbgroupxlockbox.Columns.LOCKBOXNUM });
    }

    public static class ColumnNames
    {
      public const string LOCKBOXGROUPNUM = "lockboxgroupnum";
      public const string LOCKBOXNUM = "lockboxnum";
    }

    public long lockboxgroupnum
    {
      get
      {
        return this._lockboxgroupnum;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._lockboxgroupnum, value, "lockboxgroupnum");
      }
    }

    public long lockboxnum
    {
      get
      {
        return this._lockboxnum;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._lockboxnum, value, "lockboxnum");
      }
    }

    /// <summary>
    /// Lazily cached type name, "lbgroupxlockbox", used as the table name.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (lbgroupxlockbox._tableName == null)
          lbgroupxlockbox._tableName = typeof (lbgroupxlockbox).Name;
        return lbgroupxlockbox._tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((Action<IDataObjectMapper>) (objectMapper =>
      {
        objectMapper.MapColumn(ref this._lockboxgroupnum, lbgroupxlockbox.Columns.LOCKBOXGROUPNUM);
        objectMapper.MapColumn(ref this._lockboxnum, lbgroupxlockbox.Columns.LOCKBOXNUM);
      }));
    }

    /// <summary>
    /// No-op: neither column has a MaxNumKey, so nothing is generated and both values must be set
    /// through the properties.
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
    /// Both definitions are marked primary with MaxNumKey 0.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] columns = new ColumnDefinition[2]
      {
        new ColumnDefinition("lockboxgroupnum", DataType.Integer)
        {
          Property = "_lockboxgroupnum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("lockboxnum", DataType.Integer)
        {
          Property = "_lockboxnum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 0
        }
      };
      // Index lbgroupxlockbox1 covers columns[0], lockboxgroupnum, the leading part of the key.
      IndexDefinition[] indexes = new IndexDefinition[1]
      {
        new IndexDefinition("lbgroupxlockbox1", new ColumnDefinition[] { columns[0] }, DbSpace.Space10)
      };
      return new TableDefinition(lbgroupxlockbox.TableName, columns, indexes, DbSpace.Space10, typeof (lbgroupxlockbox), "dranerel");
    }

    /// <summary>
    /// Initialized with the type, before the Columns class reads it.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = lbgroupxlockbox.initTableDef();
  }
}
