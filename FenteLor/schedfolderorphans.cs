/*
 * Maps rows of the schedfolderorphans table onto an object. It has the same six integer columns as
 * schedfoldermaint plus a seventh, foldernum. Properties read the private fields and route writes
 * through setFieldIfDifferent. InitializeColumns binds the seven fields to their columns, and
 * initTableDef builds the shared schema once when the class's statics initialize. No key is
 * generated: SetMaxnumKey is empty and no column is primary, so schedprocnum comes from the
 * caller. A unique index on schedprocnum is the only constraint.
 */
using Meldanix.Data;
using System;

// Common Imports
using FenteLor.Common;

namespace FenteLor
{
[Serializable()]
public sealed class schedfolderorphans : DataObject
{
    /// <summary>
    /// Indexed uniquely in initTableDef, so it identifies at most one row in this table.
    /// </summary>
    private long _schedprocnum;
    private long _flags;
    private long _maxfolders;
    private long _maxtime;
    private long _minfolderage;
    private long _foldertypenum;
    /// <summary>
    /// Because the unique index covers only schedprocnum, each row holds a single foldernum for its
    /// process. A second row with the same schedprocnum but another foldernum would collide on that
    /// index.
    /// </summary>
    private long _foldernum;
    /// <summary>
    /// Built once during static initialization and shared by all instances and all Columns
    /// descriptors.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    private static String _tableName;

    /// <summary>
    /// Returns the shared schema, the same object for every instance.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// Reading _tableDef here forces the outer class's static initializer, and so initTableDef, to
    /// run first.
    /// </summary>
    public static class Columns
    {
        // must static initialize in order for table def to be referenced
        public static readonly IntegerColumn SCHEDPROCNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("schedprocnum", _tableDef);
        public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        public static readonly IntegerColumn MAXFOLDERS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("maxfolders", _tableDef);
        public static readonly IntegerColumn MAXTIME = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("maxtime", _tableDef);
        public static readonly IntegerColumn MINFOLDERAGE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("minfolderage", _tableDef);
        public static readonly IntegerColumn FOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
        public static readonly IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
        /// <summary>
        /// The seven descriptors appear in the same order as the cols array and the MapColumn
        /// calls, with FOLDERNUM last.
        /// </summary>
        public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {SCHEDPROCNUM, FLAGS, MAXFOLDERS, MAXTIME, MINFOLDERAGE, FOLDERTYPENUM, FOLDERNUM});
    }

    /// <summary>
    /// Constants usable without triggering schema construction. They must stay in step with Columns
    /// and initTableDef.
    /// </summary>
    public static class ColumnNames
    {
        public const String SCHEDPROCNUM = "schedprocnum";
        public const String FLAGS = "flags";
        public const String MAXFOLDERS = "maxfolders";
        public const String MAXTIME = "maxtime";
        public const String MINFOLDERAGE = "minfolderage";
        public const String FOLDERTYPENUM = "foldertypenum";
        public const String FOLDERNUM = "foldernum";
    }

    /// <summary>
    /// Each setter passes its field by reference and its column name to the inherited
    /// setFieldIfDifferent rather than assigning directly.
    /// </summary>
    public long schedprocnum
    {
        get
        {
            return _schedprocnum;
        }
        set
        {
            setFieldIfDifferent(ref _schedprocnum, value, "schedprocnum");
        }
    }

    public long flags
    {
        get
        {
            return _flags;
        }
        set
        {
            setFieldIfDifferent(ref _flags, value, "flags");
        }
    }

    public long maxfolders
    {
        get
        {
            return _maxfolders;
        }
        set
        {
            setFieldIfDifferent(ref _maxfolders, value, "maxfolders");
        }
    }

    public long maxtime
    {
        get
        {
            return _maxtime;
        }
        set
        {
            setFieldIfDifferent(ref _maxtime, value, "maxtime");
        }
    }

    public long minfolderage
    {
        get
        {
            return _minfolderage;
        }
        set
        {
            setFieldIfDifferent(ref _minfolderage, value, "minfolderage");
        }
    }

    public long foldertypenum
    {
        get
        {
            return _foldertypenum;
        }
        set
        {
            setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum");
        }
    }

    /// <summary>
    /// The only column this table has beyond those of schedfoldermaint. It is mapped last in
    /// InitializeColumns and is cols[6] in initTableDef.
    /// </summary>
    public long foldernum
    {
        get
        {
            return _foldernum;
        }
        set
        {
            setFieldIfDifferent(ref _foldernum, value, "foldernum");
        }
    }


    /// <summary>
    /// Yields the class name schedfolderorphans from the getter's ReflectedType, and caches it
    /// after the first read.
    /// </summary>
    public static string TableName
    {
        get
        {
            if (_tableName == null) {
                _tableName = System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name;
            }
            return _tableName;
        }
    }

    /// <summary>
    /// Each MapColumn call gets a private field by reference, so the mapper running this delegate
    /// can read or fill all seven.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
            objectMapper.MapColumn(ref _schedprocnum, Columns.SCHEDPROCNUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _maxfolders, Columns.MAXFOLDERS);
            objectMapper.MapColumn(ref _maxtime, Columns.MAXTIME);
            objectMapper.MapColumn(ref _minfolderage, Columns.MINFOLDERAGE);
            objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
            objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
        });
    }
    

    /// <summary>
    /// Empty, so a row keeps whatever schedprocnum the caller set, or 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        
    }
    
    public override bool UseNonStandardKeyGeneration
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Builds seven integer columns, none primary and all with MaxNumKey 0, then one unique index
    /// on cols[0]. Both the index and the table go in DRANEREL_HIDDEN_INDEXES.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
        ColumnDefinition[] cols = new ColumnDefinition[7];
        cols[0] = new ColumnDefinition("schedprocnum",DataType.Integer);
        cols[0].Property = "_schedprocnum";
        cols[0].IsPrimary = false;
        cols[0].IsIdentity = false;
        cols[0].MaxNumKey = 0;
        cols[1] = new ColumnDefinition("flags",DataType.Integer);
        cols[1].Property = "_flags";
        cols[1].IsPrimary = false;
        cols[1].IsIdentity = false;
        cols[1].MaxNumKey = 0;
        cols[2] = new ColumnDefinition("maxfolders",DataType.Integer);
        cols[2].Property = "_maxfolders";
        cols[2].IsPrimary = false;
        cols[2].IsIdentity = false;
        cols[2].MaxNumKey = 0;
        cols[3] = new ColumnDefinition("maxtime",DataType.Integer);
        cols[3].Property = "_maxtime";
        cols[3].IsPrimary = false;
        cols[3].IsIdentity = false;
        cols[3].MaxNumKey = 0;
        cols[4] = new ColumnDefinition("minfolderage",DataType.Integer);
        cols[4].Property = "_minfolderage";
        cols[4].IsPrimary = false;
        cols[4].IsIdentity = false;
        cols[4].MaxNumKey = 0;
        cols[5] = new ColumnDefinition("foldertypenum",DataType.Integer);
        cols[5].Property = "_foldertypenum";
        cols[5].IsPrimary = false;
        cols[5].IsIdentity = false;
        cols[5].MaxNumKey = 0;
        cols[6] = new ColumnDefinition("foldernum",DataType.Integer);
        cols[6].Property = "_foldernum";
        cols[6].IsPrimary = false;
        cols[6].IsIdentity = false;
        cols[6].MaxNumKey = 0;
        IndexDefinition[] indexes = new IndexDefinition[1];
        indexes[0] = new IndexDefinition("schedfolderorphans1", new ColumnDefinition[] {cols[0]},DbSpace.DRANEREL_HIDDEN_INDEXES);
        indexes[0].IsUnique = true;
        // The typeof argument binds the schema to this class.
        return new TableDefinition("schedfolderorphans", cols, indexes, DbSpace.DRANEREL_HIDDEN_INDEXES, typeof(FenteLor.schedfolderorphans),"dranerel");
    }
}
}
