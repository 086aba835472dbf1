/*
 * Maps rows of the schedfolderorphansxtype table, three integer columns pairing a schedprocnum
 * with a foldertypenum and a flags value, onto an object. InitializeColumns binds the three fields
 * to their columns, and initTableDef builds the shared schema once during static initialization.
 * No key is generated and no column is primary, so both link values come from the caller.
 */
using Meldanix.Data;
using System;

// Common Imports
using FenteLor.Common;

namespace FenteLor
{
[Serializable()]
public sealed class schedfolderorphansxtype : DataObject
{
    /// <summary>
    /// Indexed by schedfolderorphansxtype1.
    /// </summary>
    private long _schedprocnum;
    /// <summary>
    /// Indexed by schedfolderorphansxtype2, so rows can be looked up by either link column.
    /// </summary>
    private long _foldertypenum;
    private long _flags;
    /// <summary>
    /// Shared schema built by initTableDef during static initialization, before any Columns
    /// descriptor reads it.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    private static String _tableName;

    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    public static class Columns
    {
        // must static initialize in order for table def to be referenced
        public static readonly IntegerColumn SCHEDPROCNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("schedprocnum", _tableDef);
        public static readonly IntegerColumn FOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
        public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        /// <summary>
        /// Same order as the cols array and the MapColumn calls; keep all three aligned when adding
        /// a column.
        /// </summary>
        public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {SCHEDPROCNUM, FOLDERTYPENUM, FLAGS});
    }

    public static class ColumnNames
    {
        public const String SCHEDPROCNUM = "schedprocnum";
        public const String FOLDERTYPENUM = "foldertypenum";
        public const String FLAGS = "flags";
    }

    /// <summary>
    /// Each setter routes through the inherited setFieldIfDifferent with the matching column name.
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


    /// <summary>
    /// Resolves to schedfolderorphansxtype from the getter's ReflectedType and is cached after the
    /// first read.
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
    /// Maps the three fields by reference, in table order.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
            objectMapper.MapColumn(ref _schedprocnum, Columns.SCHEDPROCNUM);
            objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }
    

    /// <summary>
    /// Empty, so nothing here assigns schedprocnum.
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

    internal static TableDefinition initTableDef()
    {
        ColumnDefinition[] cols = new ColumnDefinition[3];
        cols[0] = new ColumnDefinition("schedprocnum",DataType.Integer);
        cols[0].Property = "_schedprocnum";
        cols[0].IsPrimary = false;
        cols[0].IsIdentity = false;
        cols[0].MaxNumKey = 0;
        cols[1] = new ColumnDefinition("foldertypenum",DataType.Integer);
        cols[1].Property = "_foldertypenum";
        cols[1].IsPrimary = false;
        cols[1].IsIdentity = false;
        cols[1].MaxNumKey = 0;
        cols[2] = new ColumnDefinition("flags",DataType.Integer);
        cols[2].Property = "_flags";
        cols[2].IsPrimary = false;
        cols[2].IsIdentity = false;
        cols[2].MaxNumKey = 0;
        // Two single-column indexes, one on each link column. Unlike the other tables, neither
        // sets IsUnique, so uniqueness is left to IndexDefinition's default.
        IndexDefinition[] indexes = new IndexDefinition[2];
        indexes[0] = new IndexDefinition("schedfolderorphansxtype1", new ColumnDefinition[] {cols[0]},DbSpace.DRANEREL_HIDDEN_INDEXES);
        indexes[1] = new IndexDefinition("schedfolderorphansxtype2", new ColumnDefinition[] {cols[1]},DbSpace.DRANEREL_HIDDEN_INDEXES);
        return new TableDefinition("schedfolderorphansxtype", cols, indexes, DbSpace.DRANEREL_HIDDEN_INDEXES, typeof(FenteLor.schedfolderorphansxtype),"dranerel");
    }
}
}
