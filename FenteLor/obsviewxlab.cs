/*
 * Maps the obsviewxlab table onto a serializable DataObject: three integer columns that link an
 * obsviewnum to an obslabnum, plus a flags value. The static definition from initTableDef is
 * created on first use of the type, and the Columns helpers bind to it. InitializeColumns hands
 * the framework a map action that reads and writes the three private fields by reference. Unlike
 * obsviewxit, it declares neither a primary key nor any index, and SetMaxnumKey is empty, so no
 * key is generated.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor {
  [Serializable]
  public sealed class obsviewxlab : DataObject {

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    public static class Columns {
      public static readonly IntegerColumn OBSVIEWNUM = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.OBSVIEWNUM, _tableDef);
      public static readonly IntegerColumn OBSLABNUM = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.OBSLABNUM, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(
          ColumnNames.FLAGS, _tableDef);


      public static readonly AllColumns All = DatabaseColumn.Create(
          (IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OBSVIEWNUM, OBSLABNUM, FLAGS });
    }

    public static class ColumnNames {
      public const string OBSVIEWNUM = "obsviewnum";
      public const string OBSLABNUM = "obslabnum";
      public const string FLAGS = "flags";
    }

    private long _obsviewnum;


    private long _obslabnum;


    private long _flags;


    private static string _tableName = null;

    public long obsviewnum {
      set { setFieldIfDifferent(ref _obsviewnum, value, "obsviewnum"); }
      get { return _obsviewnum; }
    }

    public long obslabnum {
      set { setFieldIfDifferent(ref _obslabnum, value, "obslabnum"); }
      get { return _obslabnum; }
    }

    public long flags {
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
      get { return _flags; }
    }

    public static string TableName {
      get {
        // Caches the class name on first read; it matches the table name given in initTableDef.
        // Renaming the class changes this value.
        return _tableName ?? (_tableName = typeof(obsviewxlab).Name);
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
        objectMapper.MapColumn(ref _obsviewnum, Columns.OBSVIEWNUM);
        objectMapper.MapColumn(ref _obslabnum, Columns.OBSLABNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
          // Property matches the private field's name, so keep the string in step if the field is
          // renamed.
          Property = "_obsviewnum"
        }
        , new ColumnDefinition("obslabnum", DataType.Integer) {
          Property = "_obslabnum"
        }
        , new ColumnDefinition("flags", DataType.Integer) {
          Property = "_flags"
        }
      };
      // An empty array rather than null, so the table is defined with no indexes.
      var indexes = new IndexDefinition[] {};
      return new TableDefinition("obsviewxlab", columns, indexes, DbSpace.HypersearchIndex, typeof(obsviewxlab), "dranerel");
    }
  }
}
