/*
 * Maps the obsviewxit link table, which pairs an obsviewnum with an itemtypenum, onto a
 * serializable DataObject. initTableDef builds one static TableDefinition for the type. It
 * declares both integer columns and an index on itemtypenum that is not flagged unique. The
 * Columns helpers are bound to that definition, and InitializeColumns pairs each private field
 * with its column by reference. No column is marked primary and SetMaxnumKey is empty, so neither
 * value is generated here.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor {
  [Serializable]
  public sealed class obsviewxit : DataObject {

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    public static class Columns {
      public static readonly IntegerColumn OBSVIEWNUM = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.OBSVIEWNUM, _tableDef);
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.ITEMTYPENUM, _tableDef);


      /// <summary>
      /// The cast picks the Create overload that takes a sequence. A new column must be added here
      /// as well as to the field, the property, ColumnNames, initTableDef and the map action.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
          (IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OBSVIEWNUM, ITEMTYPENUM });
    }

    public static class ColumnNames {
      public const string OBSVIEWNUM = "obsviewnum";
      public const string ITEMTYPENUM = "itemtypenum";
    }

    private long _obsviewnum;


    private long _itemtypenum;


    private static string _tableName = null;

    public long obsviewnum {
      set { setFieldIfDifferent(ref _obsviewnum, value, "obsviewnum"); }
      get { return _obsviewnum; }
    }

    public long itemtypenum {
      set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
      get { return _itemtypenum; }
    }

    public static string TableName {
      get {
        return _tableName ?? (_tableName = typeof(obsviewxit).Name);
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
        objectMapper.MapColumn(ref _obsviewnum, Columns.OBSVIEWNUM);
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
      });
    }

    public override void SetMaxnumKey(string dataSourceName) {
    }


    public override bool UseNonStandardKeyGeneration {
      get {
        return false;
      }
    }

    internal static TableDefinition initTableDef() {
      var columns = new [] {
        new ColumnDefinition("obsviewnum", DataType.Integer) {
          Property = "_obsviewnum"
        }
        , new ColumnDefinition("itemtypenum", DataType.Integer) {
          Property = "_itemtypenum"
        }
      };
      var indexes = new [] {
        new IndexDefinition("obsviewxit1", new [] { columns[1] }, DbSpace.HypersearchIndex)
      };
      // Table and its index live in the HypersearchIndex space under the "dranerel" prefix.
      return new TableDefinition("obsviewxit", columns, indexes, DbSpace.HypersearchIndex, typeof(obsviewxit), "dranerel");
    }
  }
}
