/*
 * Maps rows of the lbexceptreason table, which has three columns: a generated key, a code and a
 * description. Properties write through setFieldIfDifferent, InitializeColumns binds the fields to
 * their columns by reference, and the static definition from initTableDef backs the Columns
 * handles. SetMaxnumKey fills exreasonnum from KeyGenerator only when it is still zero.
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
  public sealed class lbexceptreason : DataObject
  {
    /// <summary>
    /// Primary key; 0 means unassigned, which is the condition SetMaxnumKey checks.
    /// </summary>
    private long _exreasonnum;
    private long _exreasoncode;
    /// <summary>
    /// Starts from the shared default string constant rather than null.
    /// </summary>
    private string _exreasondesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition()
    {
      return lbexceptreason._tableDef;
    }

    public static class Columns
    {
      public static readonly IntegerColumn EXREASONNUM = DatabaseColumn.Create<IntegerColumn>("exreasonnum", lbexceptreason._tableDef);
      public static readonly IntegerColumn EXREASONCODE = DatabaseColumn.Create<IntegerColumn>("exreasoncode", lbexceptreason._tableDef);
      public static readonly CharColumn EXREASONDESC = DatabaseColumn.Create<CharColumn>("exreasondesc", lbexceptreason._tableDef);
      /// <summary>
      /// All lists the three columns in the order they are defined.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] { lbexceptreason.Columns.EXREASONNUM, lbexceptreason.Columns.EXREASONCODE, lbexceptreason.Columns.EXREASONDESC });
    }

    public static class ColumnNames
    {
      public const string EXREASONNUM = "exreasonnum";
      public const string EXREASONCODE = "exreasoncode";
      public const string EXREASONDESC = "exreasondesc";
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

    public long exreasoncode
    {
      get
      {
        return this._exreasoncode;
      }
      set
      {
        this.setFieldIfDifferent<long>(ref this._exreasoncode, value, "exreasoncode");
      }
    }

    public string exreasondesc
    {
      get
      {
        return this._exreasondesc;
      }
      set
      {
        this.setFieldIfDifferent<string>(ref this._exreasondesc, value, "exreasondesc");
      }
    }

    /// <summary>
    /// Lazily cached type name, so the table name reads "lbexceptreason".
    /// </summary>
    public static string TableName
    {
      get
      {
        if (lbexceptreason._tableName == null)
          lbexceptreason._tableName = typeof (lbexceptreason).Name;
        return lbexceptreason._tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((Action<IDataObjectMapper>) (objectMapper =>
      {
        objectMapper.MapColumn(ref this._exreasonnum, lbexceptreason.Columns.EXREASONNUM);
        objectMapper.MapColumn(ref this._exreasoncode, lbexceptreason.Columns.EXREASONCODE);
        objectMapper.MapColumn(ref this._exreasondesc, lbexceptreason.Columns.EXREASONDESC);
      }));
    }

    /// <summary>
    /// Leaves any nonzero key alone. For 0, it takes a legacy key for LegacyKeys.LBExceptReason
    /// from KeyGenerator for the named data source and writes it through the property setter.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if (this.exreasonnum != 0L)
        return;
      this.exreasonnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LBExceptReason);
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Only exreasonnum is primary and has a nonzero MaxNumKey; exreasondesc is a Char column
    /// defined with 100 as its extra size argument.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] columns = new ColumnDefinition[3]
      {
        new ColumnDefinition("exreasonnum", DataType.Integer)
        {
          Property = "_exreasonnum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 127
        },
        new ColumnDefinition("exreasoncode", DataType.Integer)
        {
          Property = "_exreasoncode",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("exreasondesc", DataType.Char, 100L)
        {
          Property = "_exreasondesc",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        }
      };
      // Passes an empty index array, so this table gets no secondary index.
      return new TableDefinition(lbexceptreason.TableName, columns, new IndexDefinition[0], DbSpace.Space8, typeof (lbexceptreason), "dranerel");
    }

    /// <summary>
    /// Built once during static initialization, before the Columns handles that read it.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = lbexceptreason.initTableDef();
  }
}
