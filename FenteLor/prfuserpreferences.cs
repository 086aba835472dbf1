/*
 * Defines the prfuserpreferences record as a DataObject holding four integers per row: usernum,
 * prfdefaulttab, prfuserviewerflags and flags. initTableDef builds the static _tableDef once,
 * which the Columns handles and GetTableDefinition share, and InitializeColumns links each field
 * to its handle. No column is marked primary and SetMaxnumKey is empty, so the caller supplies
 * usernum. The unique index on usernum is what limits the table to one row per user.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
[Serializable()]
public sealed class prfuserpreferences : DataObject
{
    /// <summary>
    /// These handles are created from _tableDef during their static setup, so initTableDef must not
    /// reference Columns.
    /// </summary>
    public static class Columns
    {
        public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
        public static readonly IntegerColumn PRFDEFAULTTAB = DatabaseColumn.Create<IntegerColumn>("prfdefaulttab", _tableDef);
        public static readonly IntegerColumn PRFUSERVIEWERFLAGS = DatabaseColumn.Create<IntegerColumn>("prfuserviewerflags", _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

        public static readonly AllColumns All = DatabaseColumn.Create(USERNUM,
                                                                      PRFDEFAULTTAB,
                                                                      PRFUSERVIEWERFLAGS,
                                                                      FLAGS);
    }

    /// <summary>
    /// These literal names are kept in step by hand with the handles, the setters and the column
    /// definitions.
    /// </summary>
    public static class ColumnNames
    {
        public const string USERNUM = "usernum";
        public const string PRFDEFAULTTAB = "prfdefaulttab";
        public const string PRFUSERVIEWERFLAGS = "prfuserviewerflags";
        public const string FLAGS = "flags";
    }

    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// All four values start at zero, and nothing in this class assigns usernum.
    /// </summary>
    private long _usernum = default(long);
    private long _prfdefaulttab = default(long);
    private long _prfuserviewerflags = default(long);
    private long _flags = default(long);

    /// <summary>
    /// usernum property
    /// </summary>
    public long usernum {
        get {  return _usernum;  }
        set {  setFieldIfDifferent(ref _usernum, value, "usernum");  }
    }
    /// <summary>
    /// prfdefaulttab property
    /// </summary>
    public long prfdefaulttab {
        get {  return _prfdefaulttab;  }
        set {  setFieldIfDifferent(ref _prfdefaulttab, value, "prfdefaulttab");  }
    }
    /// <summary>
    /// prfuserviewerflags property
    /// </summary>
    public long prfuserviewerflags {
        get {  return _prfuserviewerflags;  }
        set {  setFieldIfDifferent(ref _prfuserviewerflags, value, "prfuserviewerflags");  }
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
    /// The class name is cached on first read. It equals the literal table name in initTableDef
    /// only while the two are kept the same.
    /// </summary>
    public static string TableName {
        get {
            if (_tableName == null)
            {
                _tableName = typeof(prfuserpreferences).Name;
            }
            return _tableName;
        }
    }

    /// <summary>
    /// Each MapColumn call pairs a field, by reference, with its handle. A field left out here is
    /// not tied to any column by this class.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        builder.SetMapAction(objectMapper => {
            objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref _prfdefaulttab, Columns.PRFDEFAULTTAB);
            objectMapper.MapColumn(ref _prfuserviewerflags, Columns.PRFUSERVIEWERFLAGS);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }

    /// <summary>
    /// This class generates no key. usernum is not assigned here and must already hold the user's
    /// number.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }

    /// <summary>
    /// Defines four columns, none of them primary. The index below refers to columns[0], so usernum
    /// must stay first in this array.
    /// </summary>
    internal static TableDefinition initTableDef() {
        var columns = new ColumnDefinition[] {
            new ColumnDefinition("usernum", DataType.DATA_TYPE_INTEGER) {
                Property = "_usernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("prfdefaulttab", DataType.DATA_TYPE_INTEGER) {
                Property = "_prfdefaulttab",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("prfuserviewerflags", DataType.DATA_TYPE_INTEGER) {
                Property = "_prfuserviewerflags",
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
        // prfuserpreferences1 is unique on usernum. A second row for the same user, for example a
        // second row with usernum 7, would conflict with this index.
        var indexes = new IndexDefinition[] {
            new IndexDefinition("prfuserpreferences1", new ColumnDefinition[] { columns[0] }, DbSpace.RAU) {
                IsUnique = true
            }

        };
        // The table shares DbSpace.RAU with its only index.
        return new TableDefinition("prfuserpreferences", columns, indexes, DbSpace.RAU, typeof(prfuserpreferences), "dranerel");
    }
}


} // end namespace
