/*
 * Defines the prfuserprefform record as a DataObject linking a usernum to a ufformnum, with a
 * flags value. initTableDef builds the shared static _tableDef that the Columns handles and
 * GetTableDefinition use, and InitializeColumns links the three fields to their handles. usernum
 * and ufformnum are both marked primary, so together they form the key. SetMaxnumKey is empty
 * because both parts of that key come from the caller.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
[Serializable()]
public sealed class prfuserprefform : DataObject
{
    /// <summary>
    /// These handles are built from _tableDef, so initTableDef must not refer back to Columns.
    /// </summary>
    public static class Columns
    {
        public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
        public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

        public static readonly AllColumns All = DatabaseColumn.Create(USERNUM,
                                                                      UFFORMNUM,
                                                                      FLAGS);
    }

    public static class ColumnNames
    {
        public const string USERNUM = "usernum";
        public const string UFFORMNUM = "ufformnum";
        public const string FLAGS = "flags";
    }

    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// Both key parts start at zero, and this class never fills them in.
    /// </summary>
    private long _usernum = default(long);
    private long _ufformnum = default(long);
    private long _flags = default(long);

    /// <summary>
    /// usernum property
    /// </summary>
    public long usernum {
        get {  return _usernum;  }
        set {  setFieldIfDifferent(ref _usernum, value, "usernum");  }
    }
    /// <summary>
    /// ufformnum property
    /// </summary>
    public long ufformnum {
        get {  return _ufformnum;  }
        set {  setFieldIfDifferent(ref _ufformnum, value, "ufformnum");  }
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
    /// The name is cached from the class name on first read. It is separate from the literal table
    /// name in initTableDef.
    /// </summary>
    public static string TableName {
        get {
            if (_tableName == null)
            {
                _tableName = typeof(prfuserprefform).Name;
            }
            return _tableName;
        }
    }

    /// <summary>
    /// Links the three fields, by reference, to their handles in the same order as the column
    /// definitions.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        builder.SetMapAction(objectMapper => {
            objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }

    /// <summary>
    /// The first two definitions are both primary, so the key is the pair of values. For example,
    /// user 7 can hold forms 3 and 4, but cannot hold form 3 twice.
    /// </summary>
    internal static TableDefinition initTableDef() {
        var columns = new ColumnDefinition[] {
            new ColumnDefinition("usernum", DataType.DATA_TYPE_INTEGER) {
                Property = "_usernum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0
            },
            new ColumnDefinition("ufformnum", DataType.DATA_TYPE_INTEGER) {
                Property = "_ufformnum",
                IsPrimary = true,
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
        // prfuserprefform1 covers columns[0], usernum, on its own and sets no IsUnique, because
        // one user appears in one row per form. Keep usernum first in the array so the index keeps
        // pointing at it.
        var indexes = new IndexDefinition[] {
            new IndexDefinition("prfuserprefform1", new ColumnDefinition[] { columns[0] }, DbSpace.ONBASE) {
            }

        };
        return new TableDefinition("prfuserprefform", columns, indexes, DbSpace.ONBASE, typeof(prfuserprefform), "dranerel");
    }
}


} // end namespace
