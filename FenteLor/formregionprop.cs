/*
 * Maps a row of formregionprop, with four long values and one string, onto an object. initTableDef
 * builds the table definition once, and both the Columns fields and GetTableDefinition use it.
 * Reads and writes go through the field references handed out in InitializeColumns. SetMaxnumKey
 * assigns formregionpropnum from the legacy key generator only when it is still zero.
 */
using System;
using FenteLor.Common;


#pragma warning disable

namespace FenteLor
{
  [Serializable]
  public sealed class formregionprop : Meldanix.Data.DataObject
  {
    private long _formregionpropnum;
    private long _formregionnum;
    private long _proptype;
    /// <summary>
    /// Initialized to Default.ONBASE_DEFAULT_STRING, so a new object holds that value rather than
    /// the language default until a setter or the mapper writes it.
    /// </summary>
    private string _propvalue = Default.ONBASE_DEFAULT_STRING;
    private long _imageformrevnum;
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    private static string _tableName;

    protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

    public long formregionpropnum
    {
      get { return _formregionpropnum; }
      set { setFieldIfDifferent(ref _formregionpropnum, value, "formregionpropnum"); }
    }


    public long formregionnum
    {
      get { return _formregionnum; }
      set { setFieldIfDifferent(ref _formregionnum, value, "formregionnum"); }
    }


    public long proptype
    {
      get { return _proptype; }
      set { setFieldIfDifferent(ref _proptype, value, "proptype"); }
    }


    public string propvalue
    {
      get { return _propvalue; }
      set { setFieldIfDifferent(ref _propvalue, value, "propvalue"); }
    }


    public long imageformrevnum
    {
      get { return _imageformrevnum; }
      set { setFieldIfDifferent(ref _imageformrevnum, value, "imageformrevnum"); }
    }


    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(formregionprop).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
          {
            objectMapper.MapColumn(ref _formregionpropnum, Columns.FORMREGIONPROPNUM);
            objectMapper.MapColumn(ref _formregionnum, Columns.FORMREGIONNUM);
            objectMapper.MapColumn(ref _proptype, Columns.PROPTYPE);
            // propvalue is the only string column and maps to a CharColumn; the other four map to
            // IntegerColumn.
            objectMapper.MapColumn(ref _propvalue, Columns.PROPVALUE);
            objectMapper.MapColumn(ref _imageformrevnum, Columns.IMAGEFORMREVNUM);
          });
    }

    public static class Columns
    {
      public static readonly Meldanix.Data.IntegerColumn FORMREGIONPROPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("formregionpropnum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FORMREGIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("formregionnum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn PROPTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("proptype", _tableDef);
      public static readonly Meldanix.Data.CharColumn PROPVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propvalue", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn IMAGEFORMREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("imageformrevnum", _tableDef);
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {FORMREGIONPROPNUM, FORMREGIONNUM, PROPTYPE, PROPVALUE, IMAGEFORMREVNUM});
    }

    public static class ColumnNames
    {
      public const string FORMREGIONPROPNUM = "formregionpropnum";
      public const string FORMREGIONNUM = "formregionnum";
      public const string PROPTYPE = "proptype";
      public const string PROPVALUE = "propvalue";
      public const string IMAGEFORMREVNUM = "imageformrevnum";
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Only a zero key draws a new number for dataSourceName. A key the caller already set
      // survives the call unchanged.
      if (this.formregionpropnum == 0)
      {
        this.formregionpropnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.FormRegionPropNum);
      }
    }

    public override bool UseNonStandardKeyGeneration { get { return false; } }

    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      Meldanix.Data.ColumnDefinition columndef0 = new Meldanix.Data.ColumnDefinition("formregionpropnum", Meldanix.Data.DataType.LongInteger);
      columndef0.Property = "_formregionpropnum";
      columndef0.IsPrimary = true;
      columndef0.IsIdentity = false;
      // Primary key column, and the only one with a nonzero MaxNumKey.
      columndef0.MaxNumKey = 820;

      Meldanix.Data.ColumnDefinition columndef1 = new Meldanix.Data.ColumnDefinition("formregionnum", Meldanix.Data.DataType.LongInteger);
      columndef1.Property = "_formregionnum";
      columndef1.IsPrimary = false;
      columndef1.IsIdentity = false;
      columndef1.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef2 = new Meldanix.Data.ColumnDefinition("proptype", Meldanix.Data.DataType.LongInteger);
      columndef2.Property = "_proptype";
      columndef2.IsPrimary = false;
      columndef2.IsIdentity = false;
      columndef2.MaxNumKey = 0;

      // Declared as Char with length 255, the only sized column in this table.
      Meldanix.Data.ColumnDefinition columndef3 = new Meldanix.Data.ColumnDefinition("propvalue", Meldanix.Data.DataType.Char, 255L);
      columndef3.Property = "_propvalue";
      columndef3.IsPrimary = false;
      columndef3.IsIdentity = false;
      columndef3.MaxNumKey = 0;

      Meldanix.Data.ColumnDefinition columndef4 = new Meldanix.Data.ColumnDefinition("imageformrevnum", Meldanix.Data.DataType.LongInteger);
      columndef4.Property = "_imageformrevnum";
      columndef4.IsPrimary = false;
      columndef4.IsIdentity = false;
      columndef4.MaxNumKey = 0;


      // Unique index on the primary key, so no two rows share a formregionpropnum.
      Meldanix.Data.IndexDefinition indexdef0 = new Meldanix.Data.IndexDefinition("formregionprop1", new Meldanix.Data.ColumnDefinition[] {columndef0}, Meldanix.Data.DbSpace.Index);
      indexdef0.IsUnique = true;

      // Index on imageformrevnum that does not set IsUnique, so it is not declared unique the way
      // formregionprop1 is. formregionnum has no index.
      Meldanix.Data.IndexDefinition indexdef1 = new Meldanix.Data.IndexDefinition("formregionprop2", new Meldanix.Data.ColumnDefinition[] {columndef4}, Meldanix.Data.DbSpace.Index);

      // The table and both of its indexes are placed in DbSpace.Index, not DbSpace.Default.
      return new Meldanix.Data.TableDefinition("formregionprop", new Meldanix.Data.ColumnDefinition[] {columndef0, columndef1, columndef2, columndef3, columndef4}, new Meldanix.Data.IndexDefinition[] {indexdef0, indexdef1}, Meldanix.Data.DbSpace.Index, typeof(formregionprop), "dranerel");
    }
  }
}
