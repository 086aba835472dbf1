/*
 * Defines the prfpendingsetxitem record as a DataObject with seven integer fields, each with a
 * column handle, a name constant, a property and a column definition. initTableDef fills the
 * static _tableDef once, and the Columns handles and GetTableDefinition both read it.
 * InitializeColumns links each field to its handle for the mapper. No column is marked primary and
 * SetMaxnumKey does nothing, so every value, including prfpendingsetnum and seqnum, has to come
 * from the caller.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
[Serializable()]
public sealed class prfpendingsetxitem : DataObject
{
    /// <summary>
    /// These handles read _tableDef while they initialize, so initTableDef must not refer back to
    /// Columns.
    /// </summary>
    public static class Columns
    {
        public static readonly IntegerColumn PRFPENDINGSETNUM = DatabaseColumn.Create<IntegerColumn>("prfpendingsetnum", _tableDef);
        public static readonly IntegerColumn PRFPACKETNUM = DatabaseColumn.Create<IntegerColumn>("prfpacketnum", _tableDef);
        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
        public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
        public static readonly IntegerColumn DUALSIGNATURE = DatabaseColumn.Create<IntegerColumn>("dualsignature", _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

        /// <summary>
        /// All lists the seven handles in the same order as the column definitions.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(PRFPENDINGSETNUM,
                                                                      PRFPACKETNUM,
                                                                      ITEMNUM,
                                                                      SEQNUM,
                                                                      DUALSIGNATURE,
                                                                      FLAGS,
                                                                      STATUS);
    }

    /// <summary>
    /// These name strings are repeated by hand. Keep them in step with Columns, the setters and
    /// initTableDef.
    /// </summary>
    public static class ColumnNames
    {
        public const string PRFPENDINGSETNUM = "prfpendingsetnum";
        public const string PRFPACKETNUM = "prfpacketnum";
        public const string ITEMNUM = "itemnum";
        public const string SEQNUM = "seqnum";
        public const string DUALSIGNATURE = "dualsignature";
        public const string FLAGS = "flags";
        public const string STATUS = "status";
    }

    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// All fields start at zero, and SetMaxnumKey never changes them.
    /// </summary>
    private long _prfpendingsetnum = default(long);
    private long _prfpacketnum = default(long);
    private long _itemnum = default(long);
    private long _seqnum = default(long);
    private long _dualsignature = default(long);
    private long _flags = default(long);
    private long _status = default(long);

    /// <summary>
    /// prfpendingsetnum property
    /// </summary>
    public long prfpendingsetnum {
        get {  return _prfpendingsetnum;  }
        // The setter passes the field by reference, with its column name as a separate literal.
        set {  setFieldIfDifferent(ref _prfpendingsetnum, value, "prfpendingsetnum");  }
    }
    /// <summary>
    /// prfpacketnum property
    /// </summary>
    public long prfpacketnum {
        get {  return _prfpacketnum;  }
        set {  setFieldIfDifferent(ref _prfpacketnum, value, "prfpacketnum");  }
    }
    /// <summary>
    /// itemnum property
    /// </summary>
    public long itemnum {
        get {  return _itemnum;  }
        set {  setFieldIfDifferent(ref _itemnum, value, "itemnum");  }
    }
    /// <summary>
    /// seqnum property
    /// </summary>
    public long seqnum {
        get {  return _seqnum;  }
        set {  setFieldIfDifferent(ref _seqnum, value, "seqnum");  }
    }
    /// <summary>
    /// dualsignature property
    /// </summary>
    public long dualsignature {
        get {  return _dualsignature;  }
        set {  setFieldIfDifferent(ref _dualsignature, value, "dualsignature");  }
    }
    /// <summary>
    /// flags property
    /// </summary>
    public long flags {
        get {  return _flags;  }
        set {  setFieldIfDifferent(ref _flags, value, "flags");  }
    }
    /// <summary>
    /// status property
    /// </summary>
    public long status {
        get {  return _status;  }
        set {  setFieldIfDifferent(ref _status, value, "status");  }
    }

    private static string _tableName;

    /// <summary>
    /// The name is cached from the class name on first read. Renaming the class changes this value
    /// but not the literal table name in initTableDef.
    /// </summary>
    public static string TableName {
        get {
            if (_tableName == null)
            {
                _tableName = typeof(prfpendingsetxitem).Name;
            }
            return _tableName;
        }
    }

    /// <summary>
    /// Pairs each field, by reference, with its column handle inside one map action that the mapper
    /// can call against this instance.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        builder.SetMapAction(objectMapper => {
            objectMapper.MapColumn(ref _prfpendingsetnum, Columns.PRFPENDINGSETNUM);
            objectMapper.MapColumn(ref _prfpacketnum, Columns.PRFPACKETNUM);
            objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            objectMapper.MapColumn(ref _dualsignature, Columns.DUALSIGNATURE);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _status, Columns.STATUS);
        });
    }

    /// <summary>
    /// This method is empty because the table has no generated key. No column here carries a
    /// nonzero MaxNumKey.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }

    /// <summary>
    /// Defines seven columns, none of them primary and all with a MaxNumKey of 0. The indexes below
    /// pick columns by their position in this array.
    /// </summary>
    internal static TableDefinition initTableDef() {
        var columns = new ColumnDefinition[] {
            new ColumnDefinition("prfpendingsetnum", DataType.DATA_TYPE_INTEGER) {
                Property = "_prfpendingsetnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("prfpacketnum", DataType.DATA_TYPE_INTEGER) {
                Property = "_prfpacketnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("itemnum", DataType.DATA_TYPE_INTEGER) {
                Property = "_itemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("seqnum", DataType.DATA_TYPE_INTEGER) {
                Property = "_seqnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("dualsignature", DataType.DATA_TYPE_INTEGER) {
                Property = "_dualsignature",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("flags", DataType.DATA_TYPE_INTEGER) {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("status", DataType.DATA_TYPE_INTEGER) {
                Property = "_status",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            }
        };
        // prfpendingsetxitem1 covers columns[0] and then columns[3], that is prfpendingsetnum and
        // then seqnum, so the rows of one pending set sit together in sequence order.
        // prfpendingsetxitem2 covers columns[2], itemnum. Neither index sets IsUnique, and moving
        // a column within the array above would change what these indexes cover.
        var indexes = new IndexDefinition[] {
            new IndexDefinition("prfpendingsetxitem1", new ColumnDefinition[] { columns[0], columns[3] }, DbSpace.RAU) {
            }
,            new IndexDefinition("prfpendingsetxitem2", new ColumnDefinition[] { columns[2] }, DbSpace.RAU) {
            }

        };
        // The table and both of its indexes use DbSpace.RAU, whereas epicwbslog uses ONBASE.
        return new TableDefinition("prfpendingsetxitem", columns, indexes, DbSpace.RAU, typeof(prfpendingsetxitem), "dranerel");
    }
}


} // end namespace
