using System;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor{

/// <summary>
/// x12n835n1
/// </summary>
[System.Serializable]
public sealed class x12n835n1 : DataObject
{

    /// <summary>
    /// String fields start at Default.ONBASE_DEFAULT_STRING and numeric fields start at zero, so
    /// unset values are stored as those defaults.
    /// </summary>
    private long   _batchnum;
    private long   _st835num;
    private string _loopid       = Default.ONBASE_DEFAULT_STRING;
    private long   _segposition;
    private long   _setposition;
    /// <summary>
    /// Column widths in initTableDef are 3 for the entity id, 60 for the name, 2 for the id code
    /// qualifier and 80 for the id code. Callers must keep values within these widths.
    /// </summary>
    private string _n101entityid = Default.ONBASE_DEFAULT_STRING;
    private string _n102name     = Default.ONBASE_DEFAULT_STRING;
    private string _n103idcodeq  = Default.ONBASE_DEFAULT_STRING;
    private string _n104idcode   = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Empty Constructor
    /// </summary>
    public x12n835n1()
    {
    }


    /// <summary> Provides virtual access to the TableDefinition stored in the class' static storage.
    ///
    /// This is used to simulate virtual statics because C# doesn't believe in them (yet).
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        // Returns the shared static definition, so all instances describe the same table.
        return _tableDef;
    }

    
    /// <summary>
    /// This method will give you the table name, provided you have not renamed the class from it's generated name.
    /// If you've renamed the class, please use _tableDef.Name.
    /// </summary>
    public static string TableName
    {
        get
        {
            // The cached value is the class name, and concurrent first calls store the same
            // string.
            if (_tableName == null)
            {
                _tableName = typeof(x12n835n1).Name;
            }
            return _tableName;
        }
    }

    #region Column Properties

     
    /// <summary>
    /// batchnum
    /// </summary>
    public long batchnum
    {
        get
        {
            return _batchnum;
        }
        set
        {
            // The column name passed here must match the column name in Columns and initTableDef
            // for change tracking to point at the right column. Every setter below follows the
            // same rule.
            setFieldIfDifferent(ref _batchnum, value, "batchnum");
        }
    }
     
    /// <summary>
    /// st835num
    /// </summary>
    public long st835num
    {
        get
        {
            return _st835num;
        }
        set
        {
            setFieldIfDifferent(ref _st835num, value, "st835num");
        }
    }
     
    /// <summary>
    /// loopid
    /// </summary>
    public string loopid
    {
        get
        {
            return _loopid;
        }
        set
        {
            setFieldIfDifferent(ref _loopid, value, "loopid");
        }
    }
     
    /// <summary>
    /// segposition
    /// </summary>
    public long segposition
    {
        get
        {
            return _segposition;
        }
        set
        {
            setFieldIfDifferent(ref _segposition, value, "segposition");
        }
    }
     
    /// <summary>
    /// setposition
    /// </summary>
    public long setposition
    {
        get
        {
            return _setposition;
        }
        set
        {
            setFieldIfDifferent(ref _setposition, value, "setposition");
        }
    }
     
    /// <summary>
    /// n101entityid
    /// </summary>
    public string n101entityid
    {
        get
        {
            return _n101entityid;
        }
        set
        {
            setFieldIfDifferent(ref _n101entityid, value, "n101entityid");
        }
    }
     
    /// <summary>
    /// n102name
    /// </summary>
    public string n102name
    {
        get
        {
            return _n102name;
        }
        set
        {
            setFieldIfDifferent(ref _n102name, value, "n102name");
        }
    }
     
    /// <summary>
    /// n103idcodeq
    /// </summary>
    public string n103idcodeq
    {
        get
        {
            return _n103idcodeq;
        }
        set
        {
            setFieldIfDifferent(ref _n103idcodeq, value, "n103idcodeq");
        }
    }
     
    /// <summary>
    /// n104idcode
    /// </summary>
    public string n104idcode
    {
        get
        {
            return _n104idcode;
        }
        set
        {
            setFieldIfDifferent(ref _n104idcode, value, "n104idcode");
        }
    }


#endregion


    /// <summary> Defines all of the DatabaseColumns with their related C# Property names
    /// 
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // Fields are bound by reference, so the mapper reads and writes them without going through
        // the setters, and loaded values are not flagged as changed.
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
        {
            objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
            objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
            objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
            objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
            objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
            objectMapper.MapColumn(ref _n101entityid, Columns.N101ENTITYID);
            objectMapper.MapColumn(ref _n102name, Columns.N102NAME);
            objectMapper.MapColumn(ref _n103idcodeq, Columns.N103IDCODEQ);
            objectMapper.MapColumn(ref _n104idcode, Columns.N104IDCODE);
        });
    }
    
    /// <summary>
    /// Contains static (shared) database column definitions.
    /// </summary>
    public static class Columns
    {
        
        /// <summary>
        /// These initializers read the outer _tableDef, which forces the outer static initializer
        /// to run before the columns are built.
        /// </summary>
        public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);

        public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);

        public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>("loopid", _tableDef);

        public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);

        public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);

        public static readonly CharColumn N101ENTITYID = DatabaseColumn.Create<CharColumn>("n101entityid", _tableDef);

        public static readonly CharColumn N102NAME = DatabaseColumn.Create<CharColumn>("n102name", _tableDef);

        public static readonly CharColumn N103IDCODEQ = DatabaseColumn.Create<CharColumn>("n103idcodeq", _tableDef);

        public static readonly CharColumn N104IDCODE = DatabaseColumn.Create<CharColumn>("n104idcode", _tableDef);

        /// <summary>
        /// Keep this list in step with the column definitions; a column missing here is missing
        /// from operations that use All.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{BATCHNUM, ST835NUM, LOOPID, SEGPOSITION, SETPOSITION, N101ENTITYID, N102NAME, N103IDCODEQ, N104IDCODE});
    }

    /// <summary>
    /// Contains string constants that are used to access columns.
    /// </summary>
    /// <remarks>These constants are obsolete, use x12n835n1.Columns to access columns.</remarks>
    public static class ColumnNames
    {
        
        /// <summary>
        /// These literals must equal the names in Columns and initTableDef, since lookups by string
        /// depend on them.
        /// </summary>
        public const string BATCHNUM = "batchnum";

        public const string ST835NUM = "st835num";

        public const string LOOPID = "loopid";

        public const string SEGPOSITION = "segposition";

        public const string SETPOSITION = "setposition";

        public const string N101ENTITYID = "n101entityid";

        public const string N102NAME = "n102name";

        public const string N103IDCODEQ = "n103idcodeq";

        public const string N104IDCODE = "n104idcode";
    }

    /// <summary>
    /// Returns true if this object uses non-standard key generation.  
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
        get
        {
            // Standard key generation is used, so SetMaxnumKey below has nothing to do.
            return false;
        }
    }


    /// <summary>
    /// Sets the Max key field for manual key generation; this object has none, so nothing is done.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    
    /// <summary> Initializes the table definition variable
    /// 
    /// This is used to simulate virtual statics because C# doesn't believe in them (yet).
    /// </summary>
    internal static TableDefinition initTableDef()
    {
        // Each Property must equal the name of its backing field. There is no primary or identity
        // column, so rows have no key of their own.
        var columnDefinitions = new[] { new ColumnDefinition("batchnum", DataType.Integer) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("st835num", DataType.Integer) { Property = "_st835num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("loopid", DataType.Char, 5L) { Property = "_loopid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("segposition", DataType.Integer) { Property = "_segposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("setposition", DataType.Integer) { Property = "_setposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("n101entityid", DataType.Char, 3L) { Property = "_n101entityid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("n102name", DataType.Char, 60L) { Property = "_n102name", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("n103idcodeq", DataType.Char, 2L) { Property = "_n103idcodeq", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("n104idcode", DataType.Char, 80L) { Property = "_n104idcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0} };
        // The indexes refer to columns by position: [1] is st835num and [0] is batchnum. Inserting
        // or reordering definitions shifts these indexes onto other columns.
        var indexDefinitions = new[] { new IndexDefinition("x12n835n11", new ColumnDefinition[]{columnDefinitions[1]}, DbSpace.Data), new IndexDefinition("x12n835n12", new ColumnDefinition[]{columnDefinitions[0]}, DbSpace.Data) };
        // This string is the real table name, while TableName above only follows the class name.
        return new TableDefinition("x12n835n1", columnDefinitions, indexDefinitions, DbSpace.Data, typeof(x12n835n1), "dranerel");
    }

    /// <summary>
    /// The definition is static and rebuilt in each process, so it is not part of an instance's
    /// serialized state.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private static string _tableName;
}

/* END OF GENERATED CODE */  
}
