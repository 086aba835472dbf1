/*
 * Maps one row of the forgeviewable table onto an object holding five long values. The static
 * initializer builds the table definition once through initTableDef, and both GetTableDefinition
 * and the Columns fields use that one definition. InitializeColumns binds each backing field by
 * reference to its column, and the property setters send changes through setFieldIfDifferent.
 * SetMaxnumKey fills the primary key from the legacy key generator only while it is still zero.
 */
using System;

namespace FenteLor
{
  [Serializable]
  public sealed class forgeviewable : Meldanix.Data.DataObject
  {
    private long _forgeviewablenum;
    private long _forgeitemnum;
    private long _rootitemnum;
    private long _rootdocrevnum;
    private long _childitemvalue;
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    private static string _tableName;

    protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

    public long forgeviewablenum
    {
      get { return _forgeviewablenum; }
      // Each setter passes the column name as a string along with the value. That string is
      // spelled as in ColumnNames and initTableDef, so a renamed column has to change in all three
      // places.
      set { setFieldIfDifferent(ref _forgeviewablenum, value, "forgeviewablenum"); }
    }


    public long forgeitemnum
    {
      get { return _forgeitemnum; }
      set { setFieldIfDifferent(ref _forgeitemnum, value, "forgeitemnum"); }
    }


    public long rootitemnum
    {
      get { return _rootitemnum; }
      set { setFieldIfDifferent(ref _rootitemnum, value, "rootitemnum"); }
    }


    public long rootdocrevnum
    {
      get { return _rootdocrevnum; }
      set { setFieldIfDifferent(ref _rootdocrevnum, value, "rootdocrevnum"); }
    }


    public long childitemvalue
    {
      get { return _childitemvalue; }
      set { setFieldIfDifferent(ref _childitemvalue, value, "childitemvalue"); }
    }


    public static string TableName
    {
      get
      {
        // Lazily taken from the class name, so the result is "forgeviewable", the same string
        // initTableDef passes as the table name. Renaming the class would change this value but
        // not the definition.
        if (_tableName == null)
        {
          _tableName = typeof(forgeviewable).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
    {
      // The map action gets each backing field by reference, so the mapper can read and write the
      // field directly. Fields are mapped in the same order as Columns.All and the initTableDef
      // column array.
      builder.SetMapAction(objectMapper =>
          {
            objectMapper.MapColumn(ref _forgeviewablenum, Columns.FORGEVIEWABLENUM);
            objectMapper.MapColumn(ref _forgeitemnum, Columns.FORGEITEMNUM);
            objectMapper.MapColumn(ref _rootitemnum, Columns.ROOTITEMNUM);
            objectMapper.MapColumn(ref _rootdocrevnum, Columns.ROOTDOCREVNUM);
            objectMapper.MapColumn(ref _childitemvalue, Columns.CHILDITEMVALUE);
          });
    }

    public static class Columns
    {
      public static readonly Meldanix.Data.IntegerColumn FORGEVIEWABLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("forgeviewablenum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FORGEITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("forgeitemnum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn ROOTITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rootitemnum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn ROOTDOCREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rootdocrevnum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn CHILDITEMVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("childitemvalue", _tableDef);
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {FORGEVIEWABLENUM, FORGEITEMNUM, ROOTITEMNUM, ROOTDOCREVNUM, CHILDITEMVALUE});
    }

    public static class ColumnNames
    {
      public const string FORGEVIEWABLENUM = "forgeviewablenum";
      public const string FORGEITEMNUM = "forgeitemnum";
      public const string ROOTITEMNUM = "rootitemnum";
      public const string ROOTDOCREVNUM = "rootdocrevnum";
      public const string CHILDITEMVALUE = "childitemvalue";
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero means the key is not yet assigned. A zero key gets a value from the generator for the
      // named data source. A nonzero key is kept, so a second call after a key is set changes
      // nothing.
      if (this.forgeviewablenum == 0)
      {
        this.forgeviewablenum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.ForgeViewableNum);
      }
    }

    public override bool UseNonStandardKeyGeneration { get { return false; } }

    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      Meldanix.Data.ColumnDefinition columndef0 = new Meldanix.Data.ColumnDefinition("forgeviewablenum", Meldanix.Data.DataType.LongInteger);
      columndef0.Property = "_forgeviewablenum";
      columndef0.IsPrimary = true;
      columndef0.IsIdentity = false;
      // Only the primary key column has a nonzero MaxNumKey; every other column here sets it to 0.
      columndef0.MaxNumKey = 1332;

      Meldanix.Data.ColumnDefinition columndef1 = new Meldanix.Data.ColumnDefinition("forgeitemnum", Meldanix.Data.DataType.LongInteger);
      columndef1.Property = "_forgeitemnum";
      columndef1.IsPrimary = false;
      columndef1.IsIdentity = false;
      columndef1.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef2 = new Meldanix.Data.ColumnDefinition("rootitemnum", Meldanix.Data.DataType.LongInteger);
      columndef2.Property = "_rootitemnum";
      columndef2.IsPrimary = false;
      columndef2.IsIdentity = false;
      columndef2.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef3 = new Meldanix.Data.ColumnDefinition("rootdocrevnum", Meldanix.Data.DataType.LongInteger);
      columndef3.Property = "_rootdocrevnum";
      columndef3.IsPrimary = false;
      columndef3.IsIdentity = false;
      columndef3.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef4 = new Meldanix.Data.ColumnDefinition("childitemvalue", Meldanix.Data.DataType.LongInteger);
      columndef4.Property = "_childitemvalue";
      columndef4.IsPrimary = false;
      columndef4.IsIdentity = false;
      columndef4.MaxNumKey = 0;


      Meldanix.Data.IndexDefinition indexdef0 = new Meldanix.Data.IndexDefinition("forgeviewable1", new Meldanix.Data.ColumnDefinition[] {columndef0}, Meldanix.Data.DbSpace.Default);
      indexdef0.IsUnique = true;

      // Unique composite index over rootitemnum and rootdocrevnum, so each pair may appear in at
      // most one row. For example, rootitemnum 7 with rootdocrevnum 2 may occur once, and 7 with 3
      // is a separate allowed row. forgeitemnum and childitemvalue are in no index.
      Meldanix.Data.IndexDefinition indexdef1 = new Meldanix.Data.IndexDefinition("forgeviewable2", new Meldanix.Data.ColumnDefinition[] {columndef2, columndef3}, Meldanix.Data.DbSpace.Default);
      indexdef1.IsUnique = true;

      // The table and both indexes are placed in DbSpace.Default.
      return new Meldanix.Data.TableDefinition("forgeviewable", new Meldanix.Data.ColumnDefinition[] {columndef0, columndef1, columndef2, columndef3, columndef4}, new Meldanix.Data.IndexDefinition[] {indexdef0, indexdef1}, Meldanix.Data.DbSpace.Default, typeof(forgeviewable), "dranerel");
    }
  }
}
