/*
 * Maps one row of the x12n835moa table onto a serializable DataObject with sixteen fields: five
 * long numbers and positions, the string loopid, seven text MOA elements and three currency
 * amounts. Each public property reads its private field directly and routes writes through the
 * inherited setFieldIfDifferent, together with the column name. InitializeColumns binds every
 * field by reference to a static column object in Columns. Those column objects are built from the
 * static _tableDef, which initTableDef assembles once per type. The table has no primary or
 * identity column and carries three single-column indexes, on st835num, clp835num and batchnum.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor{

/// <summary>
/// x12n835moa
/// </summary>
[System.Serializable]
public sealed class x12n835moa : DataObject
{

    /// <summary>
    /// Numeric fields start at zero and string fields at Default.ONBASE_DEFAULT_STRING, so a newly
    /// constructed object holds those values until it is loaded or set.
    /// </summary>
    private long    _batchnum;
    private long    _st835num;
    private long    _clp835num;
    private string  _loopid                = Default.ONBASE_DEFAULT_STRING;
    private long    _segposition;
    private long    _setposition;
    /// <summary>
    /// moa01reimburserate is kept as text rather than as a number, because its column is Char with
    /// width 10; any numeric handling is left to callers.
    /// </summary>
    private string  _moa01reimburserate    = Default.ONBASE_DEFAULT_STRING;
    private string  _moa02hcpcspayableamt  = Default.ONBASE_DEFAULT_STRING;
    private string  _moa03remarkcode       = Default.ONBASE_DEFAULT_STRING;
    private string  _moa04remarkcode       = Default.ONBASE_DEFAULT_STRING;
    private string  _moa05remarkcode       = Default.ONBASE_DEFAULT_STRING;
    private string  _moa06remarkcode       = Default.ONBASE_DEFAULT_STRING;
    private string  _moa07remarkcode       = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// The three decimal fields map to Currency columns. moa02hcpcspayableamtr sits beside the
    /// Char(18) field moa02hcpcspayableamt, and the two are mapped separately, so setting one
    /// leaves the other unchanged.
    /// </summary>
    private decimal _moa08esrdpayamt;
    private decimal _moa09nonpayprofamt;
    private decimal _moa02hcpcspayableamtr;

    /// <summary>
    /// Empty Constructor
    /// </summary>
    public x12n835moa()
    {
    }


    /// <summary> Provides virtual access to the TableDefinition stored in the class' static storage.
    ///
    /// This is used to simulate virtual statics because C# doesn't believe in them (yet).
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        // Returns the single static definition shared by every instance, so the table layout is
        // built once per type and not once per object.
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
            // _tableName starts as null and is filled on the first read. Two threads that read at
            // the same moment may both assign it, but each writes the same string.
            if (_tableName == null)
            {
                // Takes the class name. This equals the table name given to TableDefinition in
                // initTableDef only while both read x12n835moa; renaming the class changes this
                // value but not the table name.
                _tableName = typeof(x12n835moa).Name;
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
            // The column name literal passed here is the same one used in Columns, ColumnNames and
            // initTableDef, so when a column is renamed, every copy has to change together.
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
    /// clp835num
    /// </summary>
    public long clp835num
    {
        get
        {
            return _clp835num;
        }
        set
        {
            setFieldIfDifferent(ref _clp835num, value, "clp835num");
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
            // loopid is a Char column of width 5 in initTableDef, and this setter passes longer
            // values on without trimming them.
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
            // segposition and setposition are plain longs, and the setter does no range check, so
            // zero or negative positions pass through unchanged.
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
    /// moa01reimburserate
    /// </summary>
    public string moa01reimburserate
    {
        get
        {
            return _moa01reimburserate;
        }
        set
        {
            setFieldIfDifferent(ref _moa01reimburserate, value, "moa01reimburserate");
        }
    }
     
    /// <summary>
    /// moa02hcpcspayableamt
    /// </summary>
    public string moa02hcpcspayableamt
    {
        get
        {
            return _moa02hcpcspayableamt;
        }
        set
        {
            // Unlike moa02hcpcspayableamtr, this value is a string bound for a Char(18) column, so
            // no decimal parsing happens on the way in.
            setFieldIfDifferent(ref _moa02hcpcspayableamt, value, "moa02hcpcspayableamt");
        }
    }
     
    /// <summary>
    /// moa03remarkcode
    /// </summary>
    public string moa03remarkcode
    {
        get
        {
            return _moa03remarkcode;
        }
        set
        {
            setFieldIfDifferent(ref _moa03remarkcode, value, "moa03remarkcode");
        }
    }
     
    /// <summary>
    /// moa04remarkcode
    /// </summary>
    public string moa04remarkcode
    {
        get
        {
            return _moa04remarkcode;
        }
        set
        {
            setFieldIfDifferent(ref _moa04remarkcode, value, "moa04remarkcode");
        }
    }
     
    /// <summary>
    /// moa05remarkcode
    /// </summary>
    public string moa05remarkcode
    {
        get
        {
            return _moa05remarkcode;
        }
        set
        {
            setFieldIfDifferent(ref _moa05remarkcode, value, "moa05remarkcode");
        }
    }
     
    /// <summary>
    /// moa06remarkcode
    /// </summary>
    public string moa06remarkcode
    {
        get
        {
            return _moa06remarkcode;
        }
        set
        {
            setFieldIfDifferent(ref _moa06remarkcode, value, "moa06remarkcode");
        }
    }
     
    /// <summary>
    /// moa07remarkcode
    /// </summary>
    public string moa07remarkcode
    {
        get
        {
            return _moa07remarkcode;
        }
        set
        {
            setFieldIfDifferent(ref _moa07remarkcode, value, "moa07remarkcode");
        }
    }
     
    /// <summary>
    /// moa08esrdpayamt
    /// </summary>
    public decimal moa08esrdpayamt
    {
        get
        {
            return _moa08esrdpayamt;
        }
        set
        {
            setFieldIfDifferent(ref _moa08esrdpayamt, value, "moa08esrdpayamt");
        }
    }
     
    /// <summary>
    /// moa09nonpayprofamt
    /// </summary>
    public decimal moa09nonpayprofamt
    {
        get
        {
            return _moa09nonpayprofamt;
        }
        set
        {
            setFieldIfDifferent(ref _moa09nonpayprofamt, value, "moa09nonpayprofamt");
        }
    }
     
    /// <summary>
    /// moa02hcpcspayableamtr
    /// </summary>
    public decimal moa02hcpcspayableamtr
    {
        get
        {
            return _moa02hcpcspayableamtr;
        }
        set
        {
            // Writes only the currency field; the text field moa02hcpcspayableamt is left as it
            // was.
            setFieldIfDifferent(ref _moa02hcpcspayableamtr, value, "moa02hcpcspayableamtr");
        }
    }


#endregion


    /// <summary> Defines all of the DatabaseColumns with their related C# Property names
    /// 
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The anonymous delegate captures this instance, so whenever the mapper runs it, the ref
        // arguments point at this object's own fields.
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
        {
            // Each pairing matches the field type to the column kind declared in Columns: long
            // with IntegerColumn, string with CharColumn and decimal with CurrencyColumn.
            objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
            objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
            objectMapper.MapColumn(ref _clp835num, Columns.CLP835NUM);
            objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
            objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
            objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
            objectMapper.MapColumn(ref _moa01reimburserate, Columns.MOA01REIMBURSERATE);
            objectMapper.MapColumn(ref _moa02hcpcspayableamt, Columns.MOA02HCPCSPAYABLEAMT);
            objectMapper.MapColumn(ref _moa03remarkcode, Columns.MOA03REMARKCODE);
            objectMapper.MapColumn(ref _moa04remarkcode, Columns.MOA04REMARKCODE);
            objectMapper.MapColumn(ref _moa05remarkcode, Columns.MOA05REMARKCODE);
            objectMapper.MapColumn(ref _moa06remarkcode, Columns.MOA06REMARKCODE);
            objectMapper.MapColumn(ref _moa07remarkcode, Columns.MOA07REMARKCODE);
            objectMapper.MapColumn(ref _moa08esrdpayamt, Columns.MOA08ESRDPAYAMT);
            objectMapper.MapColumn(ref _moa09nonpayprofamt, Columns.MOA09NONPAYPROFAMT);
            // The last pairing ties the currency field to MOA02HCPCSPAYABLEAMTR, which is a
            // different column from the Char column MOA02HCPCSPAYABLEAMT mapped above.
            objectMapper.MapColumn(ref _moa02hcpcspayableamtr, Columns.MOA02HCPCSPAYABLEAMTR);
        });
    }
    
    /// <summary>
    /// Contains static (shared) database column definitions.
    /// </summary>
    public static class Columns
    {
        
        /// <summary>
        /// Reading _tableDef from this nested class first runs the outer type's static
        /// initialization, so the definition already exists when the first column is created from
        /// it.
        /// </summary>
        public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);

        public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);

        public static readonly IntegerColumn CLP835NUM = DatabaseColumn.Create<IntegerColumn>("clp835num", _tableDef);

        /// <summary>
        /// Char columns take their widths from initTableDef; loopid is 5 characters wide.
        /// </summary>
        public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>("loopid", _tableDef);

        public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);

        public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);

        public static readonly CharColumn MOA01REIMBURSERATE = DatabaseColumn.Create<CharColumn>("moa01reimburserate", _tableDef);

        public static readonly CharColumn MOA02HCPCSPAYABLEAMT = DatabaseColumn.Create<CharColumn>("moa02hcpcspayableamt", _tableDef);

        public static readonly CharColumn MOA03REMARKCODE = DatabaseColumn.Create<CharColumn>("moa03remarkcode", _tableDef);

        public static readonly CharColumn MOA04REMARKCODE = DatabaseColumn.Create<CharColumn>("moa04remarkcode", _tableDef);

        public static readonly CharColumn MOA05REMARKCODE = DatabaseColumn.Create<CharColumn>("moa05remarkcode", _tableDef);

        public static readonly CharColumn MOA06REMARKCODE = DatabaseColumn.Create<CharColumn>("moa06remarkcode", _tableDef);

        public static readonly CharColumn MOA07REMARKCODE = DatabaseColumn.Create<CharColumn>("moa07remarkcode", _tableDef);

        /// <summary>
        /// The Currency columns are the only ones bound to decimal fields; they hold no width of
        /// their own in initTableDef.
        /// </summary>
        public static readonly CurrencyColumn MOA08ESRDPAYAMT = DatabaseColumn.Create<CurrencyColumn>("moa08esrdpayamt", _tableDef);

        public static readonly CurrencyColumn MOA09NONPAYPROFAMT = DatabaseColumn.Create<CurrencyColumn>("moa09nonpayprofamt", _tableDef);

        public static readonly CurrencyColumn MOA02HCPCSPAYABLEAMTR = DatabaseColumn.Create<CurrencyColumn>("moa02hcpcspayableamtr", _tableDef);

        /// <summary>
        /// Lists all sixteen columns in the same order as the fields, the map action and
        /// initTableDef. A new column has to be added here as well as in those three places.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{BATCHNUM, ST835NUM, CLP835NUM, LOOPID, SEGPOSITION, SETPOSITION, MOA01REIMBURSERATE, MOA02HCPCSPAYABLEAMT, MOA03REMARKCODE, MOA04REMARKCODE, MOA05REMARKCODE, MOA06REMARKCODE, MOA07REMARKCODE, MOA08ESRDPAYAMT, MOA09NONPAYPROFAMT, MOA02HCPCSPAYABLEAMTR});
    }

    /// <summary>
    /// Contains string constants that are used to access columns.
    /// </summary>
    /// <remarks>These constants are obsolete, use x12n835moa.Columns to access columns.</remarks>
    public static class ColumnNames
    {
        
        /// <summary>
        /// These constants repeat the column name literals. Because they are const, their values
        /// are copied into calling code at compile time, so a change here reaches callers only when
        /// those callers are rebuilt.
        /// </summary>
        public const string BATCHNUM = "batchnum";

        public const string ST835NUM = "st835num";

        public const string CLP835NUM = "clp835num";

        public const string LOOPID = "loopid";

        public const string SEGPOSITION = "segposition";

        public const string SETPOSITION = "setposition";

        public const string MOA01REIMBURSERATE = "moa01reimburserate";

        public const string MOA02HCPCSPAYABLEAMT = "moa02hcpcspayableamt";

        public const string MOA03REMARKCODE = "moa03remarkcode";

        public const string MOA04REMARKCODE = "moa04remarkcode";

        public const string MOA05REMARKCODE = "moa05remarkcode";

        public const string MOA06REMARKCODE = "moa06remarkcode";

        public const string MOA07REMARKCODE = "moa07remarkcode";

        public const string MOA08ESRDPAYAMT = "moa08esrdpayamt";

        public const string MOA09NONPAYPROFAMT = "moa09nonpayprofamt";

        /// <summary>
        /// Holds the name of the currency column, which differs from the Char column
        /// MOA02HCPCSPAYABLEAMT above by its final letter.
        /// </summary>
        public const string MOA02HCPCSPAYABLEAMTR = "moa02hcpcspayableamtr";
    }

    /// <summary>
    /// Returns true if this object uses non-standard key generation.  
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
        get
        {
            // Returns false. No ColumnDefinition in initTableDef sets MaxNumKey above 0, which
            // fits the empty SetMaxnumKey below.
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
        // Builds sixteen definitions in field order, and Property names the private backing field
        // rather than the public property. Widths are loopid 5, moa01 10, moa02 18 and 50 for each
        // remark code. Every column has IsPrimary and IsIdentity set to false.
        var columnDefinitions = new[] { new ColumnDefinition("batchnum", DataType.Integer) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("st835num", DataType.Integer) { Property = "_st835num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("clp835num", DataType.Integer) { Property = "_clp835num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("loopid", DataType.Char, 5L) { Property = "_loopid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("segposition", DataType.Integer) { Property = "_segposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("setposition", DataType.Integer) { Property = "_setposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("moa01reimburserate", DataType.Char, 10L) { Property = "_moa01reimburserate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("moa02hcpcspayableamt", DataType.Char, 18L) { Property = "_moa02hcpcspayableamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("moa03remarkcode", DataType.Char, 50L) { Property = "_moa03remarkcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("moa04remarkcode", DataType.Char, 50L) { Property = "_moa04remarkcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("moa05remarkcode", DataType.Char, 50L) { Property = "_moa05remarkcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("moa06remarkcode", DataType.Char, 50L) { Property = "_moa06remarkcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("moa07remarkcode", DataType.Char, 50L) { Property = "_moa07remarkcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("moa08esrdpayamt", DataType.Currency) { Property = "_moa08esrdpayamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("moa09nonpayprofamt", DataType.Currency) { Property = "_moa09nonpayprofamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("moa02hcpcspayableamtr", DataType.Currency) { Property = "_moa02hcpcspayableamtr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0} };
        // The index positions point into the array above: [1] is st835num for x12n835moa1, [2] is
        // clp835num for x12n835moa2, and [0] is batchnum for x12n835moa3. Reordering
        // columnDefinitions would silently move these indexes onto other columns.
        var indexDefinitions = new[] { new IndexDefinition("x12n835moa1", new ColumnDefinition[]{columnDefinitions[1]}, DbSpace.Data), new IndexDefinition("x12n835moa2", new ColumnDefinition[]{columnDefinitions[2]}, DbSpace.Data), new IndexDefinition("x12n835moa3", new ColumnDefinition[]{columnDefinitions[0]}, DbSpace.Data) };
        // The table name is written here as its own literal, separate from
        // typeof(x12n835moa).Name, and the type passed alongside it ties the definition to this
        // class.
        return new TableDefinition("x12n835moa", columnDefinitions, indexDefinitions, DbSpace.Data, typeof(x12n835moa), "dranerel");
    }

    /// <summary>
    /// The definition is static, so it belongs to the type and not to any serialized instance; each
    /// deserialized object reaches the same definition through GetTableDefinition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Lazily filled cache behind TableName; null means it has not been read yet.
    /// </summary>
    private static string _tableName;
}

/* END OF GENERATED CODE */  
}
