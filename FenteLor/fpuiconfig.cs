/*
 * Maps a row of fpuiconfig, four long columns, onto an object. Its primary key is the pair
 * uicontext and keytypenum rather than one generated number, and SetMaxnumKey does nothing, so
 * callers supply both key values. initTableDef builds the one shared definition, and
 * InitializeColumns binds each field to its column by reference.
 */
using System;


#pragma warning disable

namespace FenteLor
{
  [Serializable]
  public sealed class fpuiconfig : Meldanix.Data.DataObject
  {
    private long _uicontext;
    private long _keytypenum;
    private long _seqnum;
    private long _flags;
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    private static string _tableName;

    protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

    public long uicontext
    {
      get { return _uicontext; }
      set { setFieldIfDifferent(ref _uicontext, value, "uicontext"); }
    }


    public long keytypenum
    {
      get { return _keytypenum; }
      set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
    }


    public long seqnum
    {
      get { return _seqnum; }
      set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
    }


    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }


    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(fpuiconfig).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
          {
            objectMapper.MapColumn(ref _uicontext, Columns.UICONTEXT);
            objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
            objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
          });
    }

    public static class Columns
    {
      public static readonly Meldanix.Data.IntegerColumn UICONTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("uicontext", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {UICONTEXT, KEYTYPENUM, SEQNUM, FLAGS});
    }

    public static class ColumnNames
    {
      public const string UICONTEXT = "uicontext";
      public const string KEYTYPENUM = "keytypenum";
      public const string SEQNUM = "seqnum";
      public const string FLAGS = "flags";
    }

    /// <summary>
    /// Left empty: no key is generated here. A new object keeps whatever uicontext and keytypenum
    /// the caller assigned, or zero for both if none were set.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration { get { return false; } }

    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      Meldanix.Data.ColumnDefinition columndef0 = new Meldanix.Data.ColumnDefinition("uicontext", Meldanix.Data.DataType.LongInteger);
      columndef0.Property = "_uicontext";
      // uicontext and keytypenum both set IsPrimary, forming a composite key. For example,
      // uicontext 3 with keytypenum 10 and uicontext 3 with keytypenum 11 are two distinct keys.
      columndef0.IsPrimary = true;
      columndef0.IsIdentity = false;
      // Every column in this table sets MaxNumKey to 0, which matches the empty SetMaxnumKey.
      columndef0.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef1 = new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.LongInteger);
      columndef1.Property = "_keytypenum";
      columndef1.IsPrimary = true;
      columndef1.IsIdentity = false;
      columndef1.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef2 = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.LongInteger);
      columndef2.Property = "_seqnum";
      columndef2.IsPrimary = false;
      columndef2.IsIdentity = false;
      // seqnum and flags are plain values outside the key.
      columndef2.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef3 = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LongInteger);
      columndef3.Property = "_flags";
      columndef3.IsPrimary = false;
      columndef3.IsIdentity = false;
      columndef3.MaxNumKey = 0;


      // Index over uicontext alone that does not set IsUnique. Several rows sharing one uicontext,
      // each with a different keytypenum, fit this index.
      Meldanix.Data.IndexDefinition indexdef0 = new Meldanix.Data.IndexDefinition("fpuiconfig1", new Meldanix.Data.ColumnDefinition[] {columndef0}, Meldanix.Data.DbSpace.Index);

      // The table and its index are placed in DbSpace.Index.
      return new Meldanix.Data.TableDefinition("fpuiconfig", new Meldanix.Data.ColumnDefinition[] {columndef0, columndef1, columndef2, columndef3}, new Meldanix.Data.IndexDefinition[] {indexdef0}, Meldanix.Data.DbSpace.Index, typeof(fpuiconfig), "dranerel");
    }
  }
}
