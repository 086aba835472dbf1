/*
 * Maps one row of the raraw837linedata table onto a serializable object with seven columns, keyed
 * by raraw837lndatanum. The shared TableDefinition is built once per type by initTableDef from the
 * ColumnNames constants, and the nested Columns class then creates its typed column objects
 * against that same definition. Each property setter hands its new value and column name to the
 * inherited setFieldIfDifferent, and InitializeColumns binds every backing field by reference to
 * its Columns entry for the base class mapper. SetMaxnumKey fills the primary key from the key
 * generator only while it is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
[Serializable()]
public sealed class raraw837linedata : DataObject
{
    /// <summary>
    /// Every instance returns the same static definition, so all rows of this type report one set
    /// of columns and indexes.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    public long raraw837lndatanum
    {
        get
        {
            return _raraw837lndatanum;
        }
        set
        {
            // The setter passes the column name to the inherited helper instead of assigning the
            // field; writing _raraw837lndatanum directly would skip that call.
            setFieldIfDifferent<long>(ref _raraw837lndatanum, value, ColumnNames.RARAW837LNDATANUM);
        }
    }

    public long raptbillinglnnum
    {
        get
        {
            return _raptbillinglnnum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _raptbillinglnnum, value, ColumnNames.RAPTBILLINGLNNUM);
        }
    }

    public System.DateTime datebilled
    {
        get
        {
            return _datebilled;
        }
        set
        {
            setFieldIfDifferent<System.DateTime>(ref _datebilled, value, ColumnNames.DATEBILLED);
        }
    }
	
    public System.Decimal totalcharges
    {
        get
        {
            return _totalcharges;
        }
        set
        {
            setFieldIfDifferent<System.Decimal>(ref _totalcharges, value, ColumnNames.TOTALCHARGES);
        }
    }
	
    public string revenuecode
    {
        get
        {
            return _revenuecode;
        }
        set
        {
            setFieldIfDifferent<string>(ref _revenuecode, value, ColumnNames.REVENUECODE);
        }
    }

    public string diagnosiscode
    {
        get
        {
            return _diagnosiscode;
        }
        set
        {
            setFieldIfDifferent<string>(ref _diagnosiscode, value, ColumnNames.DIAGNOSISCODE);
        }
    }

    public long diagnosiscodeid
    {
        get
        {
            return _diagnosiscodeid;
        }
        set
        {
            setFieldIfDifferent<long>(ref _diagnosiscodeid, value, ColumnNames.DIAGNOSISCODEID);
        }
    }

    public static string TableName
    {
        get
        {
            // Caches the class name, which matches the table name given to TableDefinition; two
            // threads racing here would each store the same string.
            if (_tableName == null)
            {
                _tableName = typeof(raraw837linedata).Name;
            }

            return _tableName;
        }
    }

    /// <summary>
    /// A new column needs a MapColumn line here as well as a field, property, ColumnNames constant,
    /// Columns entry and ColumnDefinition, because the mapper sees only the fields listed in this
    /// delegate.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction
        (
		 objectMapper =>
            { 
                objectMapper.MapColumn(ref _raraw837lndatanum, Columns.RARAW837LNDATANUM);
                objectMapper.MapColumn(ref _raptbillinglnnum, Columns.RAPTBILLINGLNNUM);
                objectMapper.MapColumn(ref _datebilled, Columns.DATEBILLED);
                objectMapper.MapColumn(ref _totalcharges, Columns.TOTALCHARGES);
                objectMapper.MapColumn(ref _revenuecode, Columns.REVENUECODE);
                objectMapper.MapColumn(ref _diagnosiscode, Columns.DIAGNOSISCODE);
                objectMapper.MapColumn(ref _diagnosiscodeid, Columns.DIAGNOSISCODEID);
			}
        );
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
        // Zero is the field's starting value, so it marks a key not yet assigned: a fresh object
        // gets a generated key, while one already set to, say, 42 keeps 42, and a second call
        // generates nothing.
        if (raraw837lndatanum == 0L)
        {
            this.raraw837lndatanum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RARaw837lnDataNum);
        }
    }

    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }

    private long _raraw837lndatanum;
    private long _raptbillinglnnum;
    /// <summary>
    /// DateTime and string fields start at the shared Common.Default values rather than
    /// DateTime.MinValue or null, while the long and decimal fields start at zero.
    /// </summary>
    private System.DateTime _datebilled = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.Decimal _totalcharges;
    private string _revenuecode = Common.Default.ONBASE_DEFAULT_STRING;
    private string _diagnosiscode = Common.Default.ONBASE_DEFAULT_STRING;
    private long _diagnosiscodeid;
    private static string _tableName;

    public raraw837linedata() { }

    /// <summary>
    /// Built by a static initializer, so initTableDef runs once, before any instance or the Columns
    /// class can read the definition.
    /// </summary>
    [field: NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();


    // ************************
    // Column/Constraint Names
    // ************************

    public static class Columns
    {
        /// <summary>
        /// Reading the outer _tableDef here first runs the outer type's static initializer, so
        /// these columns are always created against a built definition.
        /// </summary>
        public static readonly IntegerColumn RARAW837LNDATANUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RARAW837LNDATANUM, _tableDef);
        public static readonly IntegerColumn RAPTBILLINGLNNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAPTBILLINGLNNUM, _tableDef);
        public static readonly DateTimeColumn DATEBILLED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEBILLED, _tableDef);
        public static readonly CurrencyColumn TOTALCHARGES = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.TOTALCHARGES, _tableDef);
        public static readonly CharColumn REVENUECODE = DatabaseColumn.Create<CharColumn>(ColumnNames.REVENUECODE, _tableDef);
        public static readonly CharColumn DIAGNOSISCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.DIAGNOSISCODE, _tableDef);
        public static readonly IntegerColumn DIAGNOSISCODEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DIAGNOSISCODEID, _tableDef);
        /// <summary>
        /// All lists the columns in the same order as the mapping delegate and the table
        /// definition.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RARAW837LNDATANUM, RAPTBILLINGLNNUM, DATEBILLED, TOTALCHARGES,
              REVENUECODE, DIAGNOSISCODE, DIAGNOSISCODEID});
    }

    // Provides a short-hand for the name of each column (primarily for internal use).
    public static class ColumnNames
    {
        public const string RARAW837LNDATANUM = "raraw837lndatanum";
        public const string RAPTBILLINGLNNUM = "raptbillinglnnum";
        public const string DATEBILLED = "datebilled";
        public const string TOTALCHARGES = "totalcharges";
        public const string REVENUECODE = "revenuecode";
        public const string DIAGNOSISCODE = "diagnosiscode";
        public const string DIAGNOSISCODEID = "diagnosiscodeid";
    }


    /// <summary>
    /// Uses only ColumnNames, whose members are compile-time constants; touching Columns from here
    /// would run its initializers while _tableDef is still null.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
        ColumnDefinition raraw837lndatanum = new ColumnDefinition(ColumnNames.RARAW837LNDATANUM , DataType.Integer);
        // The backing field name is held as text, so renaming _raraw837lndatanum does not update
        // this string.
        raraw837lndatanum.Property="_raraw837lndatanum";
        raraw837lndatanum.IsPrimary=true;
        raraw837lndatanum.IsIdentity=false;
        // Only the primary key column carries a nonzero MaxNumKey; every other column here sets it
        // to 0.
        raraw837lndatanum.MaxNumKey=590;
        ColumnDefinition raptbillinglnnum = new ColumnDefinition(ColumnNames.RAPTBILLINGLNNUM , DataType.Integer);
        raptbillinglnnum.Property="_raptbillinglnnum";
        raptbillinglnnum.IsPrimary=false;
        raptbillinglnnum.IsIdentity=false;
        raptbillinglnnum.MaxNumKey=0;
        ColumnDefinition datebilled = new ColumnDefinition(ColumnNames.DATEBILLED , DataType.DateTime);
        datebilled.Property="_datebilled";
        datebilled.IsPrimary=false;
        datebilled.IsIdentity=false;
        datebilled.MaxNumKey=0;
        ColumnDefinition totalcharges = new ColumnDefinition(ColumnNames.TOTALCHARGES , DataType.Currency);
        totalcharges.Property="_totalcharges";
        totalcharges.IsPrimary=false;
        totalcharges.IsIdentity=false;
        totalcharges.MaxNumKey=0;
        // revenuecode is a character column of length 10, and diagnosiscode below is one of length
        // 20.
        ColumnDefinition revenuecode = new ColumnDefinition(ColumnNames.REVENUECODE , DataType.Char,10L);
        revenuecode.Property="_revenuecode";
        revenuecode.IsPrimary=false;
        revenuecode.IsIdentity=false;
        revenuecode.MaxNumKey=0;
        ColumnDefinition diagnosiscode = new ColumnDefinition(ColumnNames.DIAGNOSISCODE , DataType.Char,20L);
        diagnosiscode.Property="_diagnosiscode";
        diagnosiscode.IsPrimary=false;
        diagnosiscode.IsIdentity=false;
        diagnosiscode.MaxNumKey=0;
        ColumnDefinition diagnosiscodeid = new ColumnDefinition(ColumnNames.DIAGNOSISCODEID , DataType.Integer);
        diagnosiscodeid.Property="_diagnosiscodeid";
        diagnosiscodeid.IsPrimary=false;
        diagnosiscodeid.IsIdentity=false;
        diagnosiscodeid.MaxNumKey=0;
        IndexDefinition Index1 = new IndexDefinition("raraw837linedata1", new ColumnDefinition[] {raraw837lndatanum}, DbSpace.DATA_1K);
        Index1.IsUnique = true;
        // The second index covers raptbillinglnnum and leaves IsUnique unset, unlike the unique
        // index on the primary key.
        IndexDefinition Index2 = new IndexDefinition("raraw837linedata2", new ColumnDefinition[] {raptbillinglnnum}, DbSpace.DATA_1K);
        return new TableDefinition ("raraw837linedata", new ColumnDefinition[] {raraw837lndatanum, raptbillinglnnum, datebilled, totalcharges, revenuecode, diagnosiscode, diagnosiscodeid}, new IndexDefinition[] { Index1, Index2}, DbSpace.DATA_1K, typeof (raraw837linedata), "dranerel");
    }
	
}
}
