using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
//***************************************************************************
// rcmbai16availdist Class
//***************************************************************************
/// <summary>
/// Available distribution
/// </summary>
[Serializable]
public sealed class rcmbai16availdist : DataObject
{
    #region Columns
    /// <summary>
    /// A list of column definitions for the rcmbai16availdist table
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// These column objects are created from _tableDef, the static table definition declared
        /// further down. They rely on that field being set by the time this nested class is first
        /// used, so keep _tableDef as a static field initializer and do not make it lazy.
        /// </summary>
        public static readonly IntegerColumn BAIAVAILDIST16NUM = DatabaseColumn.Create<IntegerColumn>("baiavaildist16num", _tableDef);
        public static readonly IntegerColumn RCMBAI16NUM = DatabaseColumn.Create<IntegerColumn>("rcmbai16num", _tableDef);
        public static readonly IntegerColumn RCMBAI01NUM = DatabaseColumn.Create<IntegerColumn>("rcmbai01num", _tableDef);
        public static readonly IntegerColumn BAIAVAILDAYS = DatabaseColumn.Create<IntegerColumn>("baiavaildays", _tableDef);
        public static readonly CurrencyColumn BAIAVAILAMT = DatabaseColumn.Create<CurrencyColumn>("baiavailamt", _tableDef);
        /// <summary>
        /// All columns
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                BAIAVAILDIST16NUM,
                RCMBAI16NUM,
                RCMBAI01NUM,
                BAIAVAILDAYS,
                BAIAVAILAMT
            });
    }
    #endregion
    #region Constructors
    /// <summary>
    /// Creates a new instance of the <see cref='rcmbai16availdist'/> class.
    /// </summary>
    public rcmbai16availdist() {}
    #endregion
	#region Properties
	
	/// <summary>
	/// Maps to the <see cref='baiavaildist16num'/> field
	/// </summary>
	public long baiavaildist16num {
		get { return _baiavaildist16num; }
		// The setter records a change only when the new value differs from the current one.
		// Assigning the same value again does not mark the field as changed.
		set { setFieldIfDifferent<long>(ref _baiavaildist16num, value, "baiavaildist16num"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='rcmbai16num'/> field
	/// </summary>
	public long rcmbai16num {
		get { return _rcmbai16num; }
		set { setFieldIfDifferent<long>(ref _rcmbai16num, value, "rcmbai16num"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='rcmbai01num'/> field
	/// </summary>
	public long rcmbai01num {
		get { return _rcmbai01num; }
		set { setFieldIfDifferent<long>(ref _rcmbai01num, value, "rcmbai01num"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='baiavaildays'/> field
	/// </summary>
	public long baiavaildays {
		get { return _baiavaildays; }
		set { setFieldIfDifferent<long>(ref _baiavaildays, value, "baiavaildays"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='baiavailamt'/> field
	/// </summary>
	public decimal baiavailamt {
		get { return _baiavailamt; }
		set { setFieldIfDifferent<decimal>(ref _baiavailamt, value, "baiavailamt"); }
	}

    /// <summary>
    /// The name of the table in the database
    /// </summary>
    static string _tableName;
    /// <summary>
    /// Gets the name of the table in the database
    /// </summary>
    public static string TableName
    {
        // The name is taken from the class name, so renaming the class also changes TableName. It
        // matches the table name passed to TableDefinition only while the two are the same string.
        get { return _tableName ?? (_tableName = typeof(rcmbai16availdist).Name); }
    }
	#endregion

    #region Initialization
    /// <summary>
    /// Creates the column objects and ties them to the corresponding property.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The map action ties each backing field, by reference, to its column object. Every
        // persisted field needs one MapColumn call here, or it will not be read or written.
        builder.SetMapAction((objectMapper) =>
        {
            objectMapper.MapColumn(ref _baiavaildist16num,Columns.BAIAVAILDIST16NUM);
            objectMapper.MapColumn(ref _rcmbai16num,Columns.RCMBAI16NUM);
            objectMapper.MapColumn(ref _rcmbai01num,Columns.RCMBAI01NUM);
            objectMapper.MapColumn(ref _baiavaildays,Columns.BAIAVAILDAYS);
            objectMapper.MapColumn(ref _baiavailamt,Columns.BAIAVAILAMT);
        });
    }
    #endregion
    #region DbEventHandlers
    /// <summary>
    /// Generates the primary key when none is set
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        // Zero is the default value of a long and means no key has been set yet. A key that is
        // already set is never replaced, so rows that were loaded or keyed by the caller keep
        // their identity. A new row whose key is left at zero always gets a generated key.
        if(baiavaildist16num == 0)
        {
            // Each table asks for keys from its own legacy counter. Sharing another table's
            // counter would hand out numbers that may already be in use here.
            baiavaildist16num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BankAdministrationInstituteAvailableDist16Num);
        }
    }

    /// <summary>
    /// False keeps the standard key path, in which SetMaxnumKey assigns the key from the legacy
    /// generator.
    /// </summary>
    public override bool UseNonStandardKeyGeneration => false;

    #endregion

    #region Schema
    /// <summary>
    /// Not serialized with instances: each class builds its table definition once, in the static
    /// initializer, and every instance shares it through GetTableDefinition.
    /// </summary>
    [NonSerialized]
    static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Returns the <see cref='TableDefinition'/> corresponding to the <see cref='rcmbai16availdist'/> table
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// Creates a <see cref='TableDefinition'/> which represents the layout of the ONBASE.rcmbai16availdist table
    /// </summary>
    internal static TableDefinition initTableDef()
    {
        ColumnDefinition[] columns = new ColumnDefinition[]
        {
            new ColumnDefinition("baiavaildist16num", DataType.Integer)
                {
                // Property must name the private backing field exactly as it is declared below,
                // including the leading underscore. If a field is renamed, this string has to
                // change as well.
                Property = ("_baiavaildist16num"),
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 1074
                },
            new ColumnDefinition("rcmbai16num", DataType.Integer)
                {
                Property = ("_rcmbai16num"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("rcmbai01num", DataType.Integer)
                {
                Property = ("_rcmbai01num"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("baiavaildays", DataType.Integer)
                {
                Property = ("_baiavaildays"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("baiavailamt", DataType.Currency)
                {
                Property = ("_baiavailamt"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                }
        };
        
        // Each index holds columns by position in the array above. Reordering that array changes
        // which column each index covers. Here the unique index is on column 0, the primary key,
        // and the other two indexes cover the two parent references.
        IndexDefinition[] indexes = new IndexDefinition[]
        {
            new IndexDefinition("rcmbai16availdist2", new ColumnDefinition[] { columns[1] }, DbSpace.Configuration),
            new IndexDefinition("rcmbai16availdist3", new ColumnDefinition[] { columns[2] }, DbSpace.Configuration),
            new IndexDefinition("rcmbai16availdist4", new ColumnDefinition[] { columns[0] }, DbSpace.Configuration)
            {
                // Uniqueness is enforced on the primary key column only. The parent reference
                // columns are indexed for lookup and may repeat across rows.
                IsUnique = true
            }
        };
        
        return new TableDefinition("rcmbai16availdist", columns, indexes, DbSpace.Configuration, typeof(rcmbai16availdist), "dranerel");
    }
    #endregion
	#region Member Variables
	private long _baiavaildist16num;
	private long _rcmbai16num;
	private long _rcmbai01num;
	private long _baiavaildays;
	private decimal _baiavailamt;
	#endregion

    /// <summary>
    /// These constants repeat the column name strings. They must stay in step with the names in
    /// Columns and initTableDef.
    /// </summary>
    public static class ColumnNames
    {
        public const string BAIAVAILDIST16NUM = "baiavaildist16num";
        public const string RCMBAI16NUM = "rcmbai16num";
        public const string RCMBAI01NUM = "rcmbai01num";
        public const string BAIAVAILDAYS = "baiavaildays";
        public const string BAIAVAILAMT = "baiavailamt";
    }
}


//***************************************************************************
// rcmbai49 Class
//***************************************************************************
/// <summary>
/// BAI 49 details
/// </summary>
[Serializable]
public sealed class rcmbai49 : DataObject
{
    #region Columns
    /// <summary>
    /// A list of column definitions for the rcmbai49 table
    /// </summary>
    public static class Columns
    {
        public static readonly IntegerColumn RCMBAI49NUM = DatabaseColumn.Create<IntegerColumn>("rcmbai49num", _tableDef);
        public static readonly IntegerColumn RCMBAI02NUM = DatabaseColumn.Create<IntegerColumn>("rcmbai02num", _tableDef);
        public static readonly IntegerColumn RCMBAI01NUM = DatabaseColumn.Create<IntegerColumn>("rcmbai01num", _tableDef);
        public static readonly IntegerColumn BAIRECORDCODE = DatabaseColumn.Create<IntegerColumn>("bairecordcode", _tableDef);
        public static readonly CurrencyColumn BAIACCTCTRLTOTAL = DatabaseColumn.Create<CurrencyColumn>("baiacctctrltotal", _tableDef);
        public static readonly IntegerColumn BAINUMBEROFRECORDS = DatabaseColumn.Create<IntegerColumn>("bainumberofrecords", _tableDef);
        public static readonly CharColumn BAIRAWTXT = DatabaseColumn.Create<CharColumn>("bairawtxt", _tableDef);
        /// <summary>
        /// All columns
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                RCMBAI49NUM,
                RCMBAI02NUM,
                RCMBAI01NUM,
                BAIRECORDCODE,
                BAIACCTCTRLTOTAL,
                BAINUMBEROFRECORDS,
                BAIRAWTXT
            });
    }
    #endregion
    #region Constructors
    /// <summary>
    /// Creates a new instance of the <see cref='rcmbai49'/> class.
    /// </summary>
    public rcmbai49() {}
    #endregion
	#region Properties
	
	/// <summary>
	/// Maps to the <see cref='rcmbai49num'/> field
	/// </summary>
	public long rcmbai49num {
		get { return _rcmbai49num; }
		set { setFieldIfDifferent<long>(ref _rcmbai49num, value, "rcmbai49num"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='rcmbai02num'/> field
	/// </summary>
	public long rcmbai02num {
		get { return _rcmbai02num; }
		set { setFieldIfDifferent<long>(ref _rcmbai02num, value, "rcmbai02num"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='rcmbai01num'/> field
	/// </summary>
	public long rcmbai01num {
		get { return _rcmbai01num; }
		set { setFieldIfDifferent<long>(ref _rcmbai01num, value, "rcmbai01num"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='bairecordcode'/> field
	/// </summary>
	public long bairecordcode {
		get { return _bairecordcode; }
		set { setFieldIfDifferent<long>(ref _bairecordcode, value, "bairecordcode"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='baiacctctrltotal'/> field
	/// </summary>
	public decimal baiacctctrltotal {
		get { return _baiacctctrltotal; }
		set { setFieldIfDifferent<decimal>(ref _baiacctctrltotal, value, "baiacctctrltotal"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='bainumberofrecords'/> field
	/// </summary>
	public long bainumberofrecords {
		get { return _bainumberofrecords; }
		set { setFieldIfDifferent<long>(ref _bainumberofrecords, value, "bainumberofrecords"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='bairawtxt'/> field
	/// </summary>
	public string bairawtxt {
		get { return _bairawtxt; }
		set { setFieldIfDifferent<string>(ref _bairawtxt, value, "bairawtxt"); }
	}

    /// <summary>
    /// The name of the table in the database
    /// </summary>
    static string _tableName;
    /// <summary>
    /// Gets the name of the table in the database
    /// </summary>
    public static string TableName
    {
        get { return _tableName ?? (_tableName = typeof(rcmbai49).Name); }
    }
	#endregion

    #region Initialization
    /// <summary>
    /// Creates the column objects and ties them to the corresponding property.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction((objectMapper) =>
        {
            objectMapper.MapColumn(ref _rcmbai49num,Columns.RCMBAI49NUM);
            objectMapper.MapColumn(ref _rcmbai02num,Columns.RCMBAI02NUM);
            objectMapper.MapColumn(ref _rcmbai01num,Columns.RCMBAI01NUM);
            objectMapper.MapColumn(ref _bairecordcode,Columns.BAIRECORDCODE);
            objectMapper.MapColumn(ref _baiacctctrltotal,Columns.BAIACCTCTRLTOTAL);
            objectMapper.MapColumn(ref _bainumberofrecords,Columns.BAINUMBEROFRECORDS);
            objectMapper.MapColumn(ref _bairawtxt,Columns.BAIRAWTXT);
        });
    }
    #endregion
    #region DbEventHandlers
    /// <summary>
    /// Generates the primary key when none is set
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        // A zero key means the row is new. Only then is a key taken from this table's own counter,
        // so an existing key is never overwritten.
        if(rcmbai49num == 0)
        {
            rcmbai49num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BankAdministrationInstitute49Num);
        }
    }

    public override bool UseNonStandardKeyGeneration => false;

    #endregion

    #region Schema
    /// <summary>
    /// The table definition is static and shared, and it is left out of serialization. A
    /// deserialized instance uses the definition already built for its type.
    /// </summary>
    [NonSerialized]
    static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Returns the <see cref='TableDefinition'/> corresponding to the <see cref='rcmbai49'/> table
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// Creates a <see cref='TableDefinition'/> which represents the layout of the ONBASE.rcmbai49 table
    /// </summary>
    internal static TableDefinition initTableDef()
    {
        ColumnDefinition[] columns = new ColumnDefinition[]
        {
            new ColumnDefinition("rcmbai49num", DataType.Integer)
                {
                Property = ("_rcmbai49num"),
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 1075
                },
            new ColumnDefinition("rcmbai02num", DataType.Integer)
                {
                Property = ("_rcmbai02num"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("rcmbai01num", DataType.Integer)
                {
                Property = ("_rcmbai01num"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("bairecordcode", DataType.Integer)
                {
                Property = ("_bairecordcode"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("baiacctctrltotal", DataType.Currency)
                {
                Property = ("_baiacctctrltotal"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("bainumberofrecords", DataType.Integer)
                {
                Property = ("_bainumberofrecords"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("bairawtxt", DataType.Char, 255)
                {
                Property = ("_bairawtxt"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                }
        };
        
        // The unique index is on column 0, the primary key. The other indexes cover the
        // rcmbai02num and rcmbai01num references, which may repeat across rows.
        IndexDefinition[] indexes = new IndexDefinition[]
        {
            new IndexDefinition("rcmbai491", new ColumnDefinition[] { columns[0] }, DbSpace.Configuration)
            {
                IsUnique = true
            },
            new IndexDefinition("rcmbai492", new ColumnDefinition[] { columns[1] }, DbSpace.Configuration),
            new IndexDefinition("rcmbai493", new ColumnDefinition[] { columns[2] }, DbSpace.Configuration)
        };
        
        return new TableDefinition("rcmbai49", columns, indexes, DbSpace.Configuration, typeof(rcmbai49), "dranerel");
    }
    #endregion
	#region Member Variables
	private long _rcmbai49num;
	private long _rcmbai02num;
	private long _rcmbai01num;
	private long _bairecordcode;
	private decimal _baiacctctrltotal;
	private long _bainumberofrecords;
	/// <summary>
	/// The string field starts at the library default rather than null, so a new row that never
	/// sets this text still has a defined value to store.
	/// </summary>
	private string _bairawtxt = Default.ONBASE_DEFAULT_STRING;
	#endregion

    public static class ColumnNames
    {
        public const string RCMBAI49NUM = "rcmbai49num";
        public const string RCMBAI02NUM = "rcmbai02num";
        public const string RCMBAI01NUM = "rcmbai01num";
        public const string BAIRECORDCODE = "bairecordcode";
        public const string BAIACCTCTRLTOTAL = "baiacctctrltotal";
        public const string BAINUMBEROFRECORDS = "bainumberofrecords";
        public const string BAIRAWTXT = "bairawtxt";
    }
}


//***************************************************************************
// rcmbai98 Class
//***************************************************************************
/// <summary>
/// BAI 98 details
/// </summary>
[Serializable]
public sealed class rcmbai98 : DataObject
{
    #region Columns
    /// <summary>
    /// A list of column definitions for the rcmbai98 table
    /// </summary>
    public static class Columns
    {
        public static readonly IntegerColumn RCMBAI98NUM = DatabaseColumn.Create<IntegerColumn>("rcmbai98num", _tableDef);
        public static readonly IntegerColumn RCMBAI01NUM = DatabaseColumn.Create<IntegerColumn>("rcmbai01num", _tableDef);
        public static readonly IntegerColumn BAIRECORDCODE = DatabaseColumn.Create<IntegerColumn>("bairecordcode", _tableDef);
        public static readonly CurrencyColumn BAIGRPCTRLTOTAL = DatabaseColumn.Create<CurrencyColumn>("baigrpctrltotal", _tableDef);
        public static readonly IntegerColumn BAINUMBEROFACCTS = DatabaseColumn.Create<IntegerColumn>("bainumberofaccts", _tableDef);
        public static readonly IntegerColumn BAINUMBEROFRECORDS = DatabaseColumn.Create<IntegerColumn>("bainumberofrecords", _tableDef);
        public static readonly CharColumn BAIRAWTXT = DatabaseColumn.Create<CharColumn>("bairawtxt", _tableDef);
        /// <summary>
        /// All columns
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                RCMBAI98NUM,
                RCMBAI01NUM,
                BAIRECORDCODE,
                BAIGRPCTRLTOTAL,
                BAINUMBEROFACCTS,
                BAINUMBEROFRECORDS,
                BAIRAWTXT
            });
    }
    #endregion
    #region Constructors
    /// <summary>
    /// Creates a new instance of the <see cref='rcmbai98'/> class.
    /// </summary>
    public rcmbai98() {}
    #endregion
	#region Properties
	
	/// <summary>
	/// Maps to the <see cref='rcmbai98num'/> field
	/// </summary>
	public long rcmbai98num {
		get { return _rcmbai98num; }
		set { setFieldIfDifferent<long>(ref _rcmbai98num, value, "rcmbai98num"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='rcmbai01num'/> field
	/// </summary>
	public long rcmbai01num {
		get { return _rcmbai01num; }
		set { setFieldIfDifferent<long>(ref _rcmbai01num, value, "rcmbai01num"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='bairecordcode'/> field
	/// </summary>
	public long bairecordcode {
		get { return _bairecordcode; }
		set { setFieldIfDifferent<long>(ref _bairecordcode, value, "bairecordcode"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='baigrpctrltotal'/> field
	/// </summary>
	public decimal baigrpctrltotal {
		get { return _baigrpctrltotal; }
		set { setFieldIfDifferent<decimal>(ref _baigrpctrltotal, value, "baigrpctrltotal"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='bainumberofaccts'/> field
	/// </summary>
	public long bainumberofaccts {
		get { return _bainumberofaccts; }
		set { setFieldIfDifferent<long>(ref _bainumberofaccts, value, "bainumberofaccts"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='bainumberofrecords'/> field
	/// </summary>
	public long bainumberofrecords {
		get { return _bainumberofrecords; }
		set { setFieldIfDifferent<long>(ref _bainumberofrecords, value, "bainumberofrecords"); }
	}
	
	/// <summary>
	/// Maps to the <see cref='bairawtxt'/> field
	/// </summary>
	public string bairawtxt {
		get { return _bairawtxt; }
		set { setFieldIfDifferent<string>(ref _bairawtxt, value, "bairawtxt"); }
	}

    /// <summary>
    /// The name of the table in the database
    /// </summary>
    static string _tableName;
    /// <summary>
    /// Gets the name of the table in the database
    /// </summary>
    public static string TableName
    {
        get { return _tableName ?? (_tableName = typeof(rcmbai98).Name); }
    }
	#endregion

    #region Initialization
    /// <summary>
    /// Creates the column objects and ties them to the corresponding property.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction((objectMapper) =>
        {
            objectMapper.MapColumn(ref _rcmbai98num,Columns.RCMBAI98NUM);
            objectMapper.MapColumn(ref _rcmbai01num,Columns.RCMBAI01NUM);
            objectMapper.MapColumn(ref _bairecordcode,Columns.BAIRECORDCODE);
            objectMapper.MapColumn(ref _baigrpctrltotal,Columns.BAIGRPCTRLTOTAL);
            objectMapper.MapColumn(ref _bainumberofaccts,Columns.BAINUMBEROFACCTS);
            objectMapper.MapColumn(ref _bainumberofrecords,Columns.BAINUMBEROFRECORDS);
            objectMapper.MapColumn(ref _bairawtxt,Columns.BAIRAWTXT);
        });
    }
    #endregion
    #region DbEventHandlers
    /// <summary>
    /// Generates the primary key when none is set
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        // A zero key marks a new row. Only then is a key generated, from the counter for this
        // table.
        if(rcmbai98num == 0)
        {
            rcmbai98num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BankAdministrationInstitute98Num);
        }
    }

    public override bool UseNonStandardKeyGeneration => false;

    #endregion

    #region Schema
    [NonSerialized]
    static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Returns the <see cref='TableDefinition'/> corresponding to the <see cref='rcmbai98'/> table
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// Creates a <see cref='TableDefinition'/> which represents the layout of the ONBASE.rcmbai98 table
    /// </summary>
    internal static TableDefinition initTableDef()
    {
        ColumnDefinition[] columns = new ColumnDefinition[]
        {
            new ColumnDefinition("rcmbai98num", DataType.Integer)
                {
                Property = ("_rcmbai98num"),
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 1076
                },
            new ColumnDefinition("rcmbai01num", DataType.Integer)
                {
                Property = ("_rcmbai01num"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("bairecordcode", DataType.Integer)
                {
                Property = ("_bairecordcode"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("baigrpctrltotal", DataType.Currency)
                {
                Property = ("_baigrpctrltotal"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("bainumberofaccts", DataType.Integer)
                {
                Property = ("_bainumberofaccts"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("bainumberofrecords", DataType.Integer)
                {
                Property = ("_bainumberofrecords"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                },
            new ColumnDefinition("bairawtxt", DataType.Char, 255)
                {
                Property = ("_bairawtxt"),
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
                }
        };
        
        // There is a single non-unique index, on rcmbai01num. Unlike the account trailer, this
        // table has no rcmbai02num column.
        IndexDefinition[] indexes = new IndexDefinition[]
        {
            new IndexDefinition("rcmbai981", new ColumnDefinition[] { columns[0] }, DbSpace.Configuration)
            {
                IsUnique = true
            },
            new IndexDefinition("rcmbai982", new ColumnDefinition[] { columns[1] }, DbSpace.Configuration)
        };
        
        return new TableDefinition("rcmbai98", columns, indexes, DbSpace.Configuration, typeof(rcmbai98), "dranerel");
    }
    #endregion
	#region Member Variables
	private long _rcmbai98num;
	private long _rcmbai01num;
	private long _bairecordcode;
	private decimal _baigrpctrltotal;
	private long _bainumberofaccts;
	private long _bainumberofrecords;
	/// <summary>
	/// The field starts at the library default string rather than null, so an unset text value
	/// still maps to a defined column value.
	/// </summary>
	private string _bairawtxt = Default.ONBASE_DEFAULT_STRING;
	#endregion

    public static class ColumnNames
    {
        public const string RCMBAI98NUM = "rcmbai98num";
        public const string RCMBAI01NUM = "rcmbai01num";
        public const string BAIRECORDCODE = "bairecordcode";
        public const string BAIGRPCTRLTOTAL = "baigrpctrltotal";
        public const string BAINUMBEROFACCTS = "bainumberofaccts";
        public const string BAINUMBEROFRECORDS = "bainumberofrecords";
        public const string BAIRAWTXT = "bairawtxt";
    }
}

            
}
