/*
 * Maps the obxmlformat table onto a serializable DataObject: an xmlformatnum primary key,
 * itemtypenum, two 40-wide character columns and filetypenum. The shared definition from
 * initTableDef declares the key, its MaxNumKey value and a unique index on it. InitializeColumns
 * pairs each private field with its column by reference. SetMaxnumKey treats a zero xmlformatnum
 * as unkeyed and fills it from the legacy key generator, so the key must be left at 0 when one
 * should be generated.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor {
  [Serializable]
  public sealed class obxmlformat : DataObject {

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    public static class Columns {
      public static readonly IntegerColumn XMLFORMATNUM = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.XMLFORMATNUM, _tableDef);
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.ITEMTYPENUM, _tableDef);
      public static readonly CharColumn EDINAME = DatabaseColumn.Create<CharColumn>(
          ColumnNames.EDINAME, _tableDef);
      public static readonly CharColumn XMLDATEFORMAT = DatabaseColumn.Create<CharColumn>(
          ColumnNames.XMLDATEFORMAT, _tableDef);
      public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.FILETYPENUM, _tableDef);


      public static readonly AllColumns All = DatabaseColumn.Create(
          (IEnumerable<DatabaseColumn>)new DatabaseColumn[] { XMLFORMATNUM, ITEMTYPENUM, EDINAME, XMLDATEFORMAT, FILETYPENUM });
    }

    public static class ColumnNames {
      public const string XMLFORMATNUM = "xmlformatnum";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string EDINAME = "ediname";
      public const string XMLDATEFORMAT = "xmldateformat";
      public const string FILETYPENUM = "filetypenum";
    }

    private long _xmlformatnum;


    private long _itemtypenum;


    /// <summary>
    /// String fields start at the shared default string constant rather than null, so a fresh
    /// object carries that value until it is set or mapped from a row.
    /// </summary>
    private string _ediname = Common.Default.ONBASE_DEFAULT_STRING;


    private string _xmldateformat = Common.Default.ONBASE_DEFAULT_STRING;


    private long _filetypenum;


    private static string _tableName = null;

    public long xmlformatnum {
      set { setFieldIfDifferent(ref _xmlformatnum, value, "xmlformatnum"); }
      get { return _xmlformatnum; }
    }

    public long itemtypenum {
      set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
      get { return _itemtypenum; }
    }

    public string ediname {
      set { setFieldIfDifferent(ref _ediname, value, "ediname"); }
      get { return _ediname; }
    }

    public string xmldateformat {
      set { setFieldIfDifferent(ref _xmldateformat, value, "xmldateformat"); }
      get { return _xmldateformat; }
    }

    public long filetypenum {
      set { setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
      get { return _filetypenum; }
    }

    public static string TableName {
      get {
        return _tableName ?? (_tableName = typeof(obxmlformat).Name);
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      // Each MapColumn call passes the field by reference together with its Columns entry, so the
      // mapper can read and write it directly. Every column listed in All appears here.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
        objectMapper.MapColumn(ref _xmlformatnum, Columns.XMLFORMATNUM);
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _ediname, Columns.EDINAME);
        objectMapper.MapColumn(ref _xmldateformat, Columns.XMLDATEFORMAT);
        objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
      });
    }

    public override void SetMaxnumKey(string dataSourceName) {
      // Example: a new object has xmlformatnum 0, so it gets a key from GenerateLegacyKey for the
      // given data source. An object already holding 42 keeps 42, and a second call leaves a
      // generated key in place. The write goes through the property setter, not the field.
      if (xmlformatnum == 0) {
        xmlformatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.XMLFormatNum);
      }
    }


    public override bool UseNonStandardKeyGeneration {
      get {
        return false;
      }
    }

    internal static TableDefinition initTableDef() {
      var columns = new [] {
        new ColumnDefinition("xmlformatnum", DataType.Integer) {
          // Primary key with MaxNumKey 289. Its value is filled by SetMaxnumKey when it is left at
          // 0.
          Property = "_xmlformatnum"
          , IsPrimary = true
          , MaxNumKey = 289
        }
        , new ColumnDefinition("itemtypenum", DataType.Integer) {
          Property = "_itemtypenum"
        }
        , new ColumnDefinition("ediname", DataType.Char, 40) {
          Property = "_ediname"
        }
        , new ColumnDefinition("xmldateformat", DataType.Char, 40) {
          Property = "_xmldateformat"
        }
        , new ColumnDefinition("filetypenum", DataType.Integer) {
          Property = "_filetypenum"
        }
      };
      // The index refers to columns by position. Inserting a column ahead of xmlformatnum would
      // move this unique index onto a different column.
      var indexes = new [] {
        new IndexDefinition("obxmlformat1", new [] { columns[0] }, DbSpace.HypersearchIndex) { IsUnique = true }
      };
      // Stored in HypersearchIndex with the "dranerel" prefix, like the view link tables.
      return new TableDefinition("obxmlformat", columns, indexes, DbSpace.HypersearchIndex, typeof(obxmlformat), "dranerel");
    }
  }
}
