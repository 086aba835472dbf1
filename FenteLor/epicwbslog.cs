/*
 * Defines the epicwbslog record as a DataObject with thirteen fields, each with a typed column
 * handle, a name constant, a property and a column definition. initTableDef builds the column and
 * index layout once into the static _tableDef, which the Columns handles and GetTableDefinition
 * both read. InitializeColumns ties each private field to its column handle through the mapper,
 * and every property setter passes its change to setFieldIfDifferent. SetMaxnumKey fills the
 * epicwbslognum key from the key generator, but only while that key is still zero. That column is
 * the only one marked primary, the only one with a nonzero MaxNumKey, and the only one with a
 * unique index.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
/// <summary>
/// Each instance holds one row. Its values live in the private fields below and are linked to the
/// table's columns through the map action set in InitializeColumns.
/// </summary>
[Serializable()]
public sealed class epicwbslog : DataObject
{
    /// <summary>
    /// These typed column handles are each built from a column name and the shared _tableDef. They
    /// read _tableDef during their own static setup, so initTableDef must never touch Columns. If
    /// it did, the handles would be created while _tableDef is still null.
    /// </summary>
    public static class Columns
    {
        public static readonly IntegerColumn EPICWBSLOGNUM = DatabaseColumn.Create<IntegerColumn>("epicwbslognum", _tableDef);
        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
        public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
        public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
        public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
        public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
        public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
        /// <summary>
        /// In initTableDef the message column is defined as CHAR with a length of 200.
        /// </summary>
        public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
        public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
        public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
        public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
        public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

        /// <summary>
        /// All groups the thirteen handles in the same order as the column definitions. A column
        /// added elsewhere must also be added here, or All will not include it.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(EPICWBSLOGNUM,
                                                                      ITEMNUM,
                                                                      USERNUM,
                                                                      REGISTERNUM,
                                                                      LOGDATE,
                                                                      ACTIONNUM,
                                                                      SUBACTIONNUM,
                                                                      MESSAGETEXT,
                                                                      SEVERITYFLAG,
                                                                      TRACELVL,
                                                                      EXTRAINFO1,
                                                                      EXTRAINFO2,
                                                                      FLAGS);
    }

    /// <summary>
    /// These are plain string constants for the same thirteen column names. They are not tied to
    /// the Columns handles, the setters or initTableDef, so a rename has to be repeated in every
    /// one of those places.
    /// </summary>
    public static class ColumnNames
    {
        public const string EPICWBSLOGNUM = "epicwbslognum";
        public const string ITEMNUM = "itemnum";
        public const string USERNUM = "usernum";
        public const string REGISTERNUM = "registernum";
        public const string LOGDATE = "logdate";
        public const string ACTIONNUM = "actionnum";
        public const string SUBACTIONNUM = "subactionnum";
        public const string MESSAGETEXT = "messagetext";
        public const string SEVERITYFLAG = "severityflag";
        public const string TRACELVL = "tracelvl";
        public const string EXTRAINFO1 = "extrainfo1";
        public const string EXTRAINFO2 = "extrainfo2";
        public const string FLAGS = "flags";
    }

    /// <summary>
    /// This is built once, when the class is first used, and is shared by every instance, the
    /// Columns handles and GetTableDefinition.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// New objects start with zero numbers. A zero epicwbslognum is what lets SetMaxnumKey assign a
    /// generated key.
    /// </summary>
    private long _epicwbslognum = default(long);
    private long _itemnum = default(long);
    private long _usernum = default(long);
    private long _registernum = default(long);
    /// <summary>
    /// The date and the message text start from shared values in FenteLor.Common.Default rather
    /// than from their type's default.
    /// </summary>
    private DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _actionnum = default(long);
    private long _subactionnum = default(long);
    private string _messagetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _severityflag = default(long);
    private long _tracelvl = default(long);
    private long _extrainfo1 = default(long);
    private long _extrainfo2 = default(long);
    private long _flags = default(long);

    /// <summary>
    /// epicwbslognum property
    /// </summary>
    public long epicwbslognum {
        get {  return _epicwbslognum;  }
        // Every setter passes its field by reference, together with its column name written out as
        // a separate literal. A column rename must therefore be made in the setter as well.
        set {  setFieldIfDifferent(ref _epicwbslognum, value, "epicwbslognum");  }
    }
    /// <summary>
    /// itemnum property
    /// </summary>
    public long itemnum {
        get {  return _itemnum;  }
        set {  setFieldIfDifferent(ref _itemnum, value, "itemnum");  }
    }
    /// <summary>
    /// usernum property
    /// </summary>
    public long usernum {
        get {  return _usernum;  }
        set {  setFieldIfDifferent(ref _usernum, value, "usernum");  }
    }
    /// <summary>
    /// registernum property
    /// </summary>
    public long registernum {
        get {  return _registernum;  }
        set {  setFieldIfDifferent(ref _registernum, value, "registernum");  }
    }
    /// <summary>
    /// logdate property
    /// </summary>
    public DateTime logdate {
        get {  return _logdate;  }
        set {  setFieldIfDifferent(ref _logdate, value, "logdate");  }
    }
    /// <summary>
    /// actionnum property
    /// </summary>
    public long actionnum {
        get {  return _actionnum;  }
        set {  setFieldIfDifferent(ref _actionnum, value, "actionnum");  }
    }
    /// <summary>
    /// subactionnum property
    /// </summary>
    public long subactionnum {
        get {  return _subactionnum;  }
        set {  setFieldIfDifferent(ref _subactionnum, value, "subactionnum");  }
    }
    /// <summary>
    /// messagetext property
    /// </summary>
    public string messagetext {
        get {  return _messagetext;  }
        set {  setFieldIfDifferent(ref _messagetext, value, "messagetext");  }
    }
    /// <summary>
    /// severityflag property
    /// </summary>
    public long severityflag {
        get {  return _severityflag;  }
        set {  setFieldIfDifferent(ref _severityflag, value, "severityflag");  }
    }
    /// <summary>
    /// tracelvl property
    /// </summary>
    public long tracelvl {
        get {  return _tracelvl;  }
        set {  setFieldIfDifferent(ref _tracelvl, value, "tracelvl");  }
    }
    /// <summary>
    /// extrainfo1 property
    /// </summary>
    public long extrainfo1 {
        get {  return _extrainfo1;  }
        set {  setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");  }
    }
    /// <summary>
    /// extrainfo2 property
    /// </summary>
    public long extrainfo2 {
        get {  return _extrainfo2;  }
        set {  setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2");  }
    }
    /// <summary>
    /// flags property
    /// </summary>
    public long flags {
        get {  return _flags;  }
        set {  setFieldIfDifferent(ref _flags, value, "flags");  }
    }

    private static string _tableName;

    /// <summary>
    /// The name is computed from the class name on first read and then cached. It matches the
    /// literal table name given to TableDefinition only while the class keeps the name epicwbslog.
    /// </summary>
    public static string TableName {
        get {
            if (_tableName == null)
            {
                _tableName = typeof(epicwbslog).Name;
            }
            return _tableName;
        }
    }

    /// <summary>
    /// Registers one action that pairs each field, by reference, with its column handle, so the
    /// mapper can read or fill the fields directly. A field left out here is not linked to any
    /// column by this class.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        builder.SetMapAction(objectMapper => {
            objectMapper.MapColumn(ref _epicwbslognum, Columns.EPICWBSLOGNUM);
            objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
            objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
            objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
            objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
            objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
            objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
            objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
            objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
            objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }

    /// <summary>
    /// Assigns the primary key only while epicwbslognum still holds its starting value of zero. For
    /// example, a new log entry gets a number from GenerateLegacyKey for the given data source and
    /// the EpicWebBlobLogNum key, while an entry whose key was already set to 42 keeps 42.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        // Zero doubles as the "no key yet" marker. A key of zero set by hand would therefore be
        // replaced by a generated one.
        if (this.epicwbslognum == 0) {
            epicwbslognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EpicWebBlobLogNum);
        }
    }

    /// <summary>
    /// Returns false, so this class reports that it uses the standard key generation path.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }

    /// <summary>
    /// Builds the table layout in three steps. First come thirteen column definitions in mapping
    /// order, then indexes that pick columns by their position in that array, and finally the
    /// TableDefinition that ties the table name, columns, indexes and space to this class.
    /// </summary>
    internal static TableDefinition initTableDef() {
        var columns = new ColumnDefinition[] {
            new ColumnDefinition("epicwbslognum", DataType.DATA_TYPE_INTEGER) {
                // The key column is the only one marked primary and the only one with a nonzero
                // MaxNumKey. It is the same column that SetMaxnumKey fills.
                Property = "_epicwbslognum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 1275
            },
            new ColumnDefinition("itemnum", DataType.DATA_TYPE_INTEGER) {
                Property = "_itemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("usernum", DataType.DATA_TYPE_INTEGER) {
                Property = "_usernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("registernum", DataType.DATA_TYPE_INTEGER) {
                Property = "_registernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("logdate", DataType.DATA_TYPE_DATETIME) {
                Property = "_logdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("actionnum", DataType.DATA_TYPE_INTEGER) {
                Property = "_actionnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("subactionnum", DataType.DATA_TYPE_INTEGER) {
                Property = "_subactionnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("messagetext", DataType.DATA_TYPE_CHAR, 200) {
                Property = "_messagetext",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("severityflag", DataType.DATA_TYPE_INTEGER) {
                Property = "_severityflag",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("tracelvl", DataType.DATA_TYPE_INTEGER) {
                Property = "_tracelvl",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("extrainfo1", DataType.DATA_TYPE_INTEGER) {
                Property = "_extrainfo1",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("extrainfo2", DataType.DATA_TYPE_INTEGER) {
                Property = "_extrainfo2",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("flags", DataType.DATA_TYPE_INTEGER) {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            }
        };
        // epicwbslog1 is unique on columns[0], the key. epicwbslog2 covers columns[1], itemnum,
        // without IsUnique. Reordering the columns array would point these indexes at other
        // columns without any error.
        var indexes = new IndexDefinition[] {
            new IndexDefinition("epicwbslog1", new ColumnDefinition[] { columns[0] }, DbSpace.ONBASE) {
                IsUnique = true
            }
,            new IndexDefinition("epicwbslog2", new ColumnDefinition[] { columns[1] }, DbSpace.ONBASE) {
            }

        };
        // The table is placed in the same DbSpace.ONBASE as both of its indexes.
        return new TableDefinition("epicwbslog", columns, indexes, DbSpace.ONBASE, typeof(epicwbslog), "dranerel");
    }
}


} // end namespace
