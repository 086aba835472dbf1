/*
 * Maps rows of the schedfoldermaint table, six integer columns, onto an object. InitializeColumns
 * binds each private field to its column, and initTableDef builds the shared schema once during
 * static initialization. No column is marked primary, and SetMaxnumKey is empty, so schedprocnum
 * is never generated here. It stays 0 unless the caller sets it. The unique index on schedprocnum
 * is the only constraint this schema declares.
 */
using Meldanix.Data;
using System;

// Common Imports
using FenteLor.Common;

namespace FenteLor
{
[Serializable()]
public sealed class schedfoldermaint : DataObject
{
    /// <summary>
    /// The only indexed column in this table. This class never assigns it except through the
    /// property setter.
    /// </summary>
    private long _schedprocnum;
    private long _flags;
    /// <summary>
    /// maxfolders, maxtime and minfolderage are plain longs with no range checks here. Their
    /// default of 0 is saved as is unless a caller sets them.
    /// </summary>
    private long _maxfolders;
    private long _maxtime;
    private long _minfolderage;
    private long _foldertypenum;
    /// <summary>
    /// Created by initTableDef during static field initialization and shared by every instance,
    /// both through GetTableDefinition and through the Columns descriptors.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    private static String _tableName;

    /// <summary>
    /// Returns the single static schema, so all instances describe the same six columns and index.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// Touching any descriptor here reads _tableDef, which runs the outer class's static
    /// initializer, and so initTableDef, first.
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
        /// <summary>
        /// Same order as the cols array and the MapColumn calls. A new column has to be added in
        /// all three places, plus ColumnNames.
        /// </summary>
        public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {SCHEDPROCNUM, FLAGS, MAXFOLDERS, MAXTIME, MINFOLDERAGE, FOLDERTYPENUM});
    }

    /// <summary>
    /// Constants need no static initialization, so code can use these names without building the
    /// schema.
    /// </summary>
    public static class ColumnNames
    {
        public const String SCHEDPROCNUM = "schedprocnum";
        public const String FLAGS = "flags";
        public const String MAXFOLDERS = "maxfolders";
        public const String MAXTIME = "maxtime";
        public const String MINFOLDERAGE = "minfolderage";
        public const String FOLDERTYPENUM = "foldertypenum";
    }

    /// <summary>
    /// Each setter hands its field by reference, with the matching ColumnNames string, to the
    /// inherited setFieldIfDifferent.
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
    /// Resolves to the class name schedfoldermaint through the getter's ReflectedType, matching the
    /// name given in initTableDef. It is cached after the first read.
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
    /// The delegate maps all six fields by reference, in column order. Any field left out here
    /// would not be bound to its column by this delegate.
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
        });
    }
    

    /// <summary>
    /// Empty, so no key is generated for this table. A row's schedprocnum comes only from the
    /// caller, and is 0 otherwise.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        
    }
    
    /// <summary>
    /// Reports false, as the template table does.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Builds six integer columns, none primary, none identity, and every MaxNumKey 0, then one
    /// index on cols[0].
    /// </summary>
    internal static TableDefinition initTableDef()
    {
        ColumnDefinition[] cols = new ColumnDefinition[6];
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
        IndexDefinition[] indexes = new IndexDefinition[1];
        // Unique on schedprocnum, so each scheduled process has at most one clean-up row here.
        // Both the index and the table are placed in the hidden-indexes space rather than the DRANEREL
        // space used by the templates.
        indexes[0] = new IndexDefinition("schedfoldermaint1", new ColumnDefinition[] {cols[0]},DbSpace.DRANEREL_HIDDEN_INDEXES);
        indexes[0].IsUnique = true;
        // The typeof argument binds this schema to schedfoldermaint, the same type whose fields
        // InitializeColumns maps.
        return new TableDefinition("schedfoldermaint", cols, indexes, DbSpace.DRANEREL_HIDDEN_INDEXES, typeof(FenteLor.schedfoldermaint),"dranerel");
    }
}
}
