/*
 * Maps rows of the itemdataxstatus table, which hold batch and status numbers, a sub-status name
 * and set identifiers for an itemnum. The static TableDefinition from initTableDef is built first
 * and shared, and Columns creates typed handles against it. InitializeColumns binds each of the
 * nine private fields by reference to its handle, and each property setter passes through
 * setFieldIfDifferent with its column name. No column is primary and SetMaxnumKey is empty.
 * itemnum carries the only unique index, and three further indexes cover batchnum with itemnum,
 * statusstepnum with substatus, and documentsetnum.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Meldanix.Data;

namespace FenteLor {
  [Serializable]
  public sealed class itemdataxstatus : DataObject {
    #region TableDefinition

    /// <summary>
    /// Set by initTableDef during type initialization; Columns reads it in its own initializers, so
    /// the order only works while initTableDef does not read Columns.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    public static class Columns {
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
      public static readonly IntegerColumn BATCHSTATUS = DatabaseColumn.Create<IntegerColumn>("batchstatus", _tableDef);
      public static readonly IntegerColumn SUBSTATUS = DatabaseColumn.Create<IntegerColumn>("substatus", _tableDef);
      public static readonly CharColumn SUBSTATUSNAME = DatabaseColumn.Create<CharColumn>("substatusname", _tableDef);
      public static readonly IntegerColumn STATUSSTEPNUM = DatabaseColumn.Create<IntegerColumn>("statusstepnum", _tableDef);
      public static readonly IntegerColumn SCANPROCESSXSQNUM = DatabaseColumn.Create<IntegerColumn>("scanprocessxsqnum", _tableDef);
      public static readonly CharColumn UNIQUESETNUM = DatabaseColumn.Create<CharColumn>("uniquesetnum", _tableDef);
      public static readonly IntegerColumn DOCUMENTSETNUM = DatabaseColumn.Create<IntegerColumn>("documentsetnum", _tableDef);

      /// <summary>
      /// Nine handles in the same order as the columns array in initTableDef, whose indexes refer
      /// to columns by that position.
      /// </summary>
      public static readonly AllColumns All =
          DatabaseColumn.Create(
              new DatabaseColumn[] { ITEMNUM, BATCHNUM, BATCHSTATUS, SUBSTATUS, SUBSTATUSNAME, STATUSSTEPNUM, SCANPROCESSXSQNUM, UNIQUESETNUM, DOCUMENTSETNUM }
          );
    }

    public static class ColumnNames {
      public const string ITEMNUM = "itemnum";
      public const string BATCHNUM = "batchnum";
      public const string BATCHSTATUS = "batchstatus";
      public const string SUBSTATUS = "substatus";
      public const string SUBSTATUSNAME = "substatusname";
      public const string STATUSSTEPNUM = "statusstepnum";
      public const string SCANPROCESSXSQNUM = "scanprocessxsqnum";
      public const string UNIQUESETNUM = "uniquesetnum";
      public const string DOCUMENTSETNUM = "documentsetnum";
    }

    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
    #endregion

    #region constructors


    #endregion

    #region fields
    private long _itemnum;
    private long _batchnum;
    private long _batchstatus;
    private long _substatus;
    /// <summary>
    /// substatusname and uniquesetnum are strings starting at the shared default, and uniquesetnum
    /// is a Char(40) column despite its name; every other field is a long starting at 0.
    /// </summary>
    private string _substatusname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _statusstepnum;
    private long _scanprocessxsqnum;
    private string _uniquesetnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _documentsetnum;
    private static string _tableName;
    #endregion

    #region properties
    /// <summary>
    /// Each setter gives the field by reference, the value and its column name to
    /// setFieldIfDifferent; renaming a column means changing this string too.
    /// </summary>
    public long itemnum {
      get { return _itemnum; }
      set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
    }

    public long batchnum {
      get { return _batchnum; }
      set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
    }

    public long batchstatus {
      get { return _batchstatus; }
      set { setFieldIfDifferent(ref _batchstatus, value, "batchstatus"); }
    }

    public long substatus {
      get { return _substatus; }
      set { setFieldIfDifferent(ref _substatus, value, "substatus"); }
    }

    public string substatusname {
      get { return _substatusname; }
      set { setFieldIfDifferent(ref _substatusname, value, "substatusname"); }
    }

    public long statusstepnum {
      get { return _statusstepnum; }
      set { setFieldIfDifferent(ref _statusstepnum, value, "statusstepnum"); }
    }

    public long scanprocessxsqnum {
      get { return _scanprocessxsqnum; }
      set { setFieldIfDifferent(ref _scanprocessxsqnum, value, "scanprocessxsqnum"); }
    }

    public string uniquesetnum {
      get { return _uniquesetnum; }
      set { setFieldIfDifferent(ref _uniquesetnum, value, "uniquesetnum"); }
    }

    public long documentsetnum {
      get { return _documentsetnum; }
      set { setFieldIfDifferent(ref _documentsetnum, value, "documentsetnum"); }
    }

    /// <summary>
    /// Cached on first read from the type name, which matches the table name passed in
    /// initTableDef.
    /// </summary>
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(itemdataxstatus).Name;
        }
        return _tableName;
      }
    }
    #endregion

    #region methods
    /// <summary>
    /// Binds all nine fields to their handles through the mapper, in the same order as Columns.All;
    /// a column missing from this list has no field bound.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(
	      delegate(IDataObjectMapper objectMapper) {
		        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
		        objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
		        objectMapper.MapColumn(ref _batchstatus, Columns.BATCHSTATUS);
		        objectMapper.MapColumn(ref _substatus, Columns.SUBSTATUS);
		        objectMapper.MapColumn(ref _substatusname, Columns.SUBSTATUSNAME);
		        objectMapper.MapColumn(ref _statusstepnum, Columns.STATUSSTEPNUM);
		        objectMapper.MapColumn(ref _scanprocessxsqnum, Columns.SCANPROCESSXSQNUM);
		        objectMapper.MapColumn(ref _uniquesetnum, Columns.UNIQUESETNUM);
		        objectMapper.MapColumn(ref _documentsetnum, Columns.DOCUMENTSETNUM);
		      }
        );
    }

    /// <summary>
    /// Empty: no column is marked primary, so nothing is generated here; itemnum keeps whatever the
    /// caller set, and the unique index on it allows one row per itemnum.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
    }

    public override bool UseNonStandardKeyGeneration {
      get { return false; }
    }
    #endregion

    #region TableDefinition

    /// <summary>
    /// Nine columns, two of them Char: substatusname with length 100 and uniquesetnum with length
    /// 40. All have IsPrimary false and MaxNumKey 0.
    /// </summary>
    internal static TableDefinition initTableDef() {
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("itemnum", DataType.BigInteger) {
          Property = "_itemnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("batchnum", DataType.BigInteger) {
          Property = "_batchnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("batchstatus", DataType.BigInteger) {
          Property = "_batchstatus",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("substatus", DataType.BigInteger) {
          Property = "_substatus",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("substatusname", DataType.Char, 100L) {
          Property = "_substatusname",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("statusstepnum", DataType.BigInteger) {
          Property = "_statusstepnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("scanprocessxsqnum", DataType.BigInteger) {
          Property = "_scanprocessxsqnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("uniquesetnum", DataType.Char, 40L) {
          Property = "_uniquesetnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        },
        new ColumnDefinition("documentsetnum", DataType.BigInteger) {
          Property = "_documentsetnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0
        }
      };

      // Indexes name columns by array position: columns[0] is itemnum, [1] batchnum, [3]
      // substatus, [5] statusstepnum and [8] documentsetnum. Reordering the columns array would
      // silently change what each index covers.
      IndexDefinition[] indexes = new IndexDefinition[] {
        new IndexDefinition("itemdataxstatus1", new ColumnDefinition[] { columns[0] }, DbSpace.Primary){
          // The only index marked unique; because it covers itemnum alone, it permits at most one
          // row per itemnum.
          IsUnique = true
        },
        new IndexDefinition("itemdataxstatus2", new ColumnDefinition[] { columns[1], columns[0] }, DbSpace.Primary){
        },
        new IndexDefinition("itemdataxstatus3", new ColumnDefinition[] { columns[5], columns[3] }, DbSpace.Primary){
        },
        new IndexDefinition("itemdataxstatus4", new ColumnDefinition[] { columns[8] }, DbSpace.Primary){
        }
      };

      return new TableDefinition("itemdataxstatus", columns, indexes, DbSpace.Primary, typeof(itemdataxstatus), "dranerel");
    }

    #endregion
  }
}
