/*
 * Maps rows of the itemdataxccbundleobject table, four columns pairing an itemnum with a file
 * name, a process id and a process number. As in the other record types, a static TableDefinition
 * built by initTableDef backs the Columns handles. InitializeColumns binds each private field by
 * reference to its handle, and property setters route through setFieldIfDifferent. No column is
 * marked primary and SetMaxnumKey does nothing, so this type never generates a key.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Meldanix.Data;

namespace FenteLor {
  [Serializable]
  public sealed class itemdataxccbundleobject : DataObject {
    #region TableDefinition

    /// <summary>
    /// Created during type initialization before Columns reads it in its own initializers;
    /// initTableDef must not touch Columns.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    public static class Columns {
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly CharColumn CCFILENAME = DatabaseColumn.Create<CharColumn>("ccfilename", _tableDef);
      public static readonly CharColumn CCPROCESSID = DatabaseColumn.Create<CharColumn>("ccprocessid", _tableDef);
      public static readonly IntegerColumn CCPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("ccprocessnum", _tableDef);

      public static readonly AllColumns All =
          DatabaseColumn.Create(
              new DatabaseColumn[] { ITEMNUM, CCFILENAME, CCPROCESSID, CCPROCESSNUM }
          );
    }

    public static class ColumnNames {
      public const string ITEMNUM = "itemnum";
      public const string CCFILENAME = "ccfilename";
      public const string CCPROCESSID = "ccprocessid";
      public const string CCPROCESSNUM = "ccprocessnum";
    }

    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
    #endregion

    #region constructors


    #endregion

    #region fields
    private long _itemnum;
    /// <summary>
    /// The two string fields start at the shared default string, and the long fields at 0.
    /// </summary>
    private string _ccfilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _ccprocessid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _ccprocessnum;
    private static string _tableName;
    #endregion

    #region properties
    public long itemnum {
      get { return _itemnum; }
      set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
    }

    public string ccfilename {
      get { return _ccfilename; }
      set { setFieldIfDifferent(ref _ccfilename, value, "ccfilename"); }
    }

    public string ccprocessid {
      get { return _ccprocessid; }
      set { setFieldIfDifferent(ref _ccprocessid, value, "ccprocessid"); }
    }

    public long ccprocessnum {
      get { return _ccprocessnum; }
      set { setFieldIfDifferent(ref _ccprocessnum, value, "ccprocessnum"); }
    }

    /// <summary>
    /// Cached type name, equal to the table name string passed in initTableDef.
    /// </summary>
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(itemdataxccbundleobject).Name;
        }
        return _tableName;
      }
    }
    #endregion

    #region methods
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(
	      delegate(IDataObjectMapper objectMapper) {
		        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
		        objectMapper.MapColumn(ref _ccfilename, Columns.CCFILENAME);
		        objectMapper.MapColumn(ref _ccprocessid, Columns.CCPROCESSID);
		        objectMapper.MapColumn(ref _ccprocessnum, Columns.CCPROCESSNUM);
		      }
        );
    }

    /// <summary>
    /// Left empty: no column here is marked primary, so nothing is generated and a new object keeps
    /// whatever values were set on it.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
    }

    public override bool UseNonStandardKeyGeneration {
      get { return false; }
    }
    #endregion

    #region TableDefinition

    /// <summary>
    /// Both Char columns are 255 long; all four columns are non-primary with MaxNumKey 0.
    /// </summary>
    internal static TableDefinition initTableDef() {
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("itemnum", DataType.BigInteger) {
          Property = "_itemnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("ccfilename", DataType.Char, 255L) {
          Property = "_ccfilename",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("ccprocessid", DataType.Char, 255L) {
          Property = "_ccprocessid",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("ccprocessnum", DataType.BigInteger) {
          Property = "_ccprocessnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        }
      };

      // The one index covers columns[3], which is ccprocessnum, not itemnum; its name ends in 3
      // although it is the only index defined. Reordering the columns array would change which
      // column it covers.
      IndexDefinition[] indexes = new IndexDefinition[] {
        new IndexDefinition("itemdataxccbundleobject3", new ColumnDefinition[] { columns[3] }, DbSpace.Primary){
        }
      };

      return new TableDefinition("itemdataxccbundleobject", columns, indexes, DbSpace.Primary, typeof(itemdataxccbundleobject), "dranerel");
    }

    #endregion
  }
}
