/*
 * Maps one row of the tstestcategory table onto a DataObject with five fields: a long primary key,
 * a fixed-length name, a long description and two further long values. A static TableDefinition
 * built once by initTableDef describes the columns and a unique index on the key. The nested
 * Columns class builds typed column handles from that same definition, and InitializeColumns ties
 * each handle to its backing field. Setters route changes through the base class helper, and
 * SetMaxnumKey fills the key from KeyGenerator only while it is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
  [System.Serializable]
  public sealed class tstestcategory : DataObject
  {

    /// <summary>
    /// Built by initTableDef when the type is initialized. Columns reads this field, so touching
    /// any Columns member first runs this initializer, and the handles are created against a
    /// finished definition rather than null.
    /// </summary>
    [System.NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private long _tstestcategorynum;
    public long tstestcategorynum
    {
      get
      {
        return _tstestcategorynum;
      }
      set
      {
        // Assignment goes through the base helper with the column name instead of writing the
        // field directly, so the base class sees each change. An unset key stays at the long
        // default of 0, which SetMaxnumKey treats as unassigned.
        base.setFieldIfDifferent<long>(ref _tstestcategorynum, value, "tstestcategorynum");
      }
    }

    private string _tscategoryname = Default.ONBASE_DEFAULT_STRING;
    public string tscategoryname
    {
      get
      {
        return _tscategoryname;
      }
      set
      {
        base.setFieldIfDifferent<string>(ref _tscategoryname, value, "tscategoryname");
      }
    }

    private string _tscategorydesc = Default.ONBASE_DEFAULT_STRING;
    public string tscategorydesc
    {
      get
      {
        return _tscategorydesc;
      }
      set
      {
        base.setFieldIfDifferent<string>(ref _tscategorydesc, value, "tscategorydesc");
      }
    }

    private long _tscategorytype;
    public long tscategorytype
    {
      get
      {
        return _tscategorytype;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _tscategorytype, value, "tscategorytype");
      }
    }

    private long _authornum;
    public long authornum
    {
      get
      {
        return _authornum;
      }
      set
      {
        base.setFieldIfDifferent<long>(ref _authornum, value, "authornum");
      }
    }

    public tstestcategory()
    {
    }

    private static string _tableName;
    public static string TableName
    {
      get
      {
        // Computed on first read and then cached. typeof(tstestcategory).Name gives the same text
        // as the table name passed to TableDefinition, but a class rename would change this value
        // and not the table.
        if (_tableName == null)
        {
          _tableName = typeof(tstestcategory).Name;
        }
        return _tableName;
      }
    }

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public static class Columns
    {
      public static readonly IntegerColumn TSTESTCATEGORYNUM = DatabaseColumn.Create<IntegerColumn>("tstestcategorynum", _tableDef);
      public static readonly CharColumn TSCATEGORYNAME = DatabaseColumn.Create<CharColumn>("tscategoryname", _tableDef);
      public static readonly VarcharColumn TSCATEGORYDESC = DatabaseColumn.Create<VarcharColumn>("tscategorydesc", _tableDef);
      public static readonly IntegerColumn TSCATEGORYTYPE = DatabaseColumn.Create<IntegerColumn>("tscategorytype", _tableDef);
      public static readonly IntegerColumn AUTHORNUM = DatabaseColumn.Create<IntegerColumn>("authornum", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TSTESTCATEGORYNUM, TSCATEGORYNAME, TSCATEGORYDESC, TSCATEGORYTYPE, AUTHORNUM });
    }

    public static class ColumnNames
    {
      public const string TSTESTCATEGORYNUM = "tstestcategorynum";
      public const string TSCATEGORYNAME = "tscategoryname";
      public const string TSCATEGORYDESC = "tscategorydesc";
      public const string TSCATEGORYTYPE = "tscategorytype";
      public const string AUTHORNUM = "authornum";
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) 
    { 
      // The delegate captures this object, and each MapColumn call receives a backing field by
      // reference. The mapper can therefore read or write the fields directly, without going
      // through the property setters.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
      {
        objectMapper.MapColumn(ref _tstestcategorynum, tstestcategory.Columns.TSTESTCATEGORYNUM);
        objectMapper.MapColumn(ref _tscategoryname, tstestcategory.Columns.TSCATEGORYNAME);
        objectMapper.MapColumn(ref _tscategorydesc, tstestcategory.Columns.TSCATEGORYDESC);
        objectMapper.MapColumn(ref _tscategorytype, tstestcategory.Columns.TSCATEGORYTYPE);
        objectMapper.MapColumn(ref _authornum, tstestcategory.Columns.AUTHORNUM);
      });
    }


    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero, the long default, means no key has been assigned. A new object gets a generated key,
      // while one that already holds a key, say 42 after a load, keeps it.
      if (this.tstestcategorynum == 0)
      {
        this.tstestcategorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TSTestCategoryNum);
      }
    }
    
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }
    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[5];
      columns[0] = new Meldanix.Data.ColumnDefinition("tstestcategorynum", Meldanix.Data.DataType.Integer);
      // Property holds the backing field name as a plain string. The compiler will not catch a
      // field rename, so this text must be edited along with the field.
      columns[0].Property = "_tstestcategorynum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 669;
      columns[1] = new Meldanix.Data.ColumnDefinition("tscategoryname", Meldanix.Data.DataType.Char, (long)(100));
      columns[1].Property = "_tscategoryname";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new Meldanix.Data.ColumnDefinition("tscategorydesc", Meldanix.Data.DataType.String, (long)(64000));
      columns[2].Property = "_tscategorydesc";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new Meldanix.Data.ColumnDefinition("tscategorytype", Meldanix.Data.DataType.Integer);
      columns[3].Property = "_tscategorytype";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new Meldanix.Data.ColumnDefinition("authornum", Meldanix.Data.DataType.Integer);
      columns[4].Property = "_authornum";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[1];
      // The unique index covers only columns[0], which it picks by array position. Reordering the
      // columns array would move the index onto another column.
      indexes[0] = new IndexDefinition("tstestcategory1", new ColumnDefinition[1]{columns[0]}, DbSpace.Dranerel);
      indexes[0].IsUnique = true;
      return new Meldanix.Data.TableDefinition("tstestcategory", columns, indexes, DbSpace.Dranerel, typeof(tstestcategory), "dranerel");
    }

  }

}
