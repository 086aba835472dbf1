/*
 * Maps one row of the schedexecwindtemplate table onto an object. Eight private fields hold the
 * column values. Public properties read them and route every write through setFieldIfDifferent.
 * InitializeColumns binds each field by reference to its column descriptor, so the DataObject
 * machinery can fill and read the object. The schema is built once by initTableDef during static
 * initialization and shared by all instances through GetTableDefinition and the Columns
 * descriptors. The primary key execwindtemplnum is filled by SetMaxnumKey from the legacy key
 * generator, but only while it still holds 0.
 */
using Meldanix.Data;
using System;

// Common Imports
using FenteLor.Common;

namespace FenteLor
{
[Serializable()]
public sealed class schedexecwindtemplate : DataObject
{
    /// <summary>
    /// Starts at 0, which SetMaxnumKey treats as "no key assigned yet".
    /// </summary>
    private long _execwindtemplnum;
    /// <summary>
    /// Text and date fields start at the shared library defaults instead of null or
    /// DateTime.MinValue, so an object that was never loaded still holds those defaults.
    /// </summary>
    private String _execwindtemplname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private String _execwindtempldesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _flags;
    private long _createduser;
    private DateTime _createddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _updateduser;
    private DateTime _updateddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// Built by initTableDef when this class's static fields are initialized, and never reassigned
    /// afterwards, so every instance and every Columns descriptor shares this one schema object.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Null until TableName is first read, then cached for all later reads.
    /// </summary>
    private static String _tableName;

    /// <summary>
    /// Returns the shared static schema, so every instance reports the same columns, index and
    /// storage space.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// Each descriptor pairs a column name with _tableDef. Reading _tableDef from this nested class
    /// forces the outer class's static fields, and so initTableDef, to run first.
    /// </summary>
    public static class Columns
    {
        // must static initialize in order for table def to be referenced
        public static readonly IntegerColumn EXECWINDTEMPLNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("execwindtemplnum", _tableDef);
        public static readonly CharColumn EXECWINDTEMPLNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("execwindtemplname", _tableDef);
        public static readonly CharColumn EXECWINDTEMPLDESC = Meldanix.Data.DatabaseColumn.Create<CharColumn>("execwindtempldesc", _tableDef);
        public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        public static readonly IntegerColumn CREATEDUSER = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("createduser", _tableDef);
        public static readonly DateTimeColumn CREATEDDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
        public static readonly IntegerColumn UPDATEDUSER = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("updateduser", _tableDef);
        public static readonly DateTimeColumn UPDATEDDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("updateddate", _tableDef);
        /// <summary>
        /// Lists the eight descriptors in the same order as the cols array in initTableDef and the
        /// MapColumn calls in InitializeColumns.
        /// </summary>
        public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {EXECWINDTEMPLNUM, EXECWINDTEMPLNAME, EXECWINDTEMPLDESC, FLAGS, CREATEDUSER, CREATEDDATE, UPDATEDUSER, UPDATEDDATE});
    }

    /// <summary>
    /// Compile-time constants, so code that only needs a column name never touches _tableDef or
    /// triggers static initialization. Renaming a column means changing it here, in Columns, in
    /// InitializeColumns and in initTableDef.
    /// </summary>
    public static class ColumnNames
    {
        public const String EXECWINDTEMPLNUM = "execwindtemplnum";
        public const String EXECWINDTEMPLNAME = "execwindtemplname";
        public const String EXECWINDTEMPLDESC = "execwindtempldesc";
        public const String FLAGS = "flags";
        public const String CREATEDUSER = "createduser";
        public const String CREATEDDATE = "createddate";
        public const String UPDATEDUSER = "updateduser";
        public const String UPDATEDDATE = "updateddate";
    }

    /// <summary>
    /// Each setter passes its backing field by reference, plus a name string that matches the
    /// ColumnNames entry, to the inherited setFieldIfDifferent instead of assigning the field
    /// directly.
    /// </summary>
    public long execwindtemplnum
    {
        get
        {
            return _execwindtemplnum;
        }
        set
        {
            setFieldIfDifferent(ref _execwindtemplnum, value, "execwindtemplnum");
        }
    }

    /// <summary>
    /// initTableDef declares this column as Char of width 100. The setter itself does no length
    /// check.
    /// </summary>
    public String execwindtemplname
    {
        get
        {
            return _execwindtemplname;
        }
        set
        {
            setFieldIfDifferent(ref _execwindtemplname, value, "execwindtemplname");
        }
    }

    /// <summary>
    /// initTableDef declares this column as Char of width 255, and nothing here trims longer text.
    /// </summary>
    public String execwindtempldesc
    {
        get
        {
            return _execwindtempldesc;
        }
        set
        {
            setFieldIfDifferent(ref _execwindtempldesc, value, "execwindtempldesc");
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

    public long createduser
    {
        get
        {
            return _createduser;
        }
        set
        {
            setFieldIfDifferent(ref _createduser, value, "createduser");
        }
    }

    public DateTime createddate
    {
        get
        {
            return _createddate;
        }
        set
        {
            setFieldIfDifferent(ref _createddate, value, "createddate");
        }
    }

    public long updateduser
    {
        get
        {
            return _updateduser;
        }
        set
        {
            setFieldIfDifferent(ref _updateduser, value, "updateduser");
        }
    }

    public DateTime updateddate
    {
        get
        {
            return _updateddate;
        }
        set
        {
            setFieldIfDifferent(ref _updateddate, value, "updateddate");
        }
    }


    /// <summary>
    /// GetCurrentMethod returns this getter, and its ReflectedType is schedexecwindtemplate, so the
    /// cached value is the class name. That name equals the table name passed to TableDefinition in
    /// initTableDef. Renaming the class would change this value but not the schema's name.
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
    /// Registers a delegate instead of mapping immediately. Each MapColumn call receives a private
    /// field by reference, so a mapper that later runs the delegate can both read the field and
    /// fill it.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
            objectMapper.MapColumn(ref _execwindtemplnum, Columns.EXECWINDTEMPLNUM);
            objectMapper.MapColumn(ref _execwindtemplname, Columns.EXECWINDTEMPLNAME);
            objectMapper.MapColumn(ref _execwindtempldesc, Columns.EXECWINDTEMPLDESC);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _createduser, Columns.CREATEDUSER);
            objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
            objectMapper.MapColumn(ref _updateduser, Columns.UPDATEDUSER);
            objectMapper.MapColumn(ref _updateddate, Columns.UPDATEDDATE);
        });
    }
    

    /// <summary>
    /// For example, a new template still at 0 gets a generated key, assigned through the property
    /// setter. One already holding 57 keeps 57. The key kind is
    /// LegacyKeys.ExecutionWindowTemplateNum, and dataSourceName is passed on unchanged.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        if (this.execwindtemplnum == 0) { this.execwindtemplnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExecutionWindowTemplateNum); }
    }
    
    public override bool UseNonStandardKeyGeneration
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Builds eight column definitions whose Property strings are the private field names, marks
    /// only the first as primary, and adds one index. Everything is placed in the DRANEREL space.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
        ColumnDefinition[] cols = new ColumnDefinition[8];
        cols[0] = new ColumnDefinition("execwindtemplnum",DataType.Integer);
        cols[0].Property = "_execwindtemplnum";
        cols[0].IsPrimary = true;
        cols[0].IsIdentity = false;
        // This is the only column in the table with a nonzero MaxNumKey; every other column sets
        // 0.
        cols[0].MaxNumKey = 1012;
        cols[1] = new ColumnDefinition("execwindtemplname", DataType.Char, 100);
        cols[1].Property = "_execwindtemplname";
        cols[1].IsPrimary = false;
        cols[1].IsIdentity = false;
        cols[1].MaxNumKey = 0;
        cols[2] = new ColumnDefinition("execwindtempldesc", DataType.Char, 255);
        cols[2].Property = "_execwindtempldesc";
        cols[2].IsPrimary = false;
        cols[2].IsIdentity = false;
        cols[2].MaxNumKey = 0;
        cols[3] = new ColumnDefinition("flags",DataType.Integer);
        cols[3].Property = "_flags";
        cols[3].IsPrimary = false;
        cols[3].IsIdentity = false;
        cols[3].MaxNumKey = 0;
        cols[4] = new ColumnDefinition("createduser",DataType.Integer);
        cols[4].Property = "_createduser";
        cols[4].IsPrimary = false;
        cols[4].IsIdentity = false;
        cols[4].MaxNumKey = 0;
        cols[5] = new ColumnDefinition("createddate",DataType.DateTime);
        cols[5].Property = "_createddate";
        cols[5].IsPrimary = false;
        cols[5].IsIdentity = false;
        cols[5].MaxNumKey = 0;
        cols[6] = new ColumnDefinition("updateduser",DataType.Integer);
        cols[6].Property = "_updateduser";
        cols[6].IsPrimary = false;
        cols[6].IsIdentity = false;
        cols[6].MaxNumKey = 0;
        cols[7] = new ColumnDefinition("updateddate",DataType.DateTime);
        cols[7].Property = "_updateddate";
        cols[7].IsPrimary = false;
        cols[7].IsIdentity = false;
        cols[7].MaxNumKey = 0;
        IndexDefinition[] indexes = new IndexDefinition[1];
        // The index covers only cols[0], and IsUnique is set on the next line, so it allows one
        // row per execwindtemplnum.
        indexes[0] = new IndexDefinition("schedexecwindtemplate1", new ColumnDefinition[] {cols[0]},DbSpace.DRANEREL);
        indexes[0].IsUnique = true;
        // The typeof argument ties this schema to this class, the same type whose fields
        // InitializeColumns maps.
        return new TableDefinition("schedexecwindtemplate", cols, indexes, DbSpace.DRANEREL, typeof(FenteLor.schedexecwindtemplate),"dranerel");
    }
}
}
