/*
 * Maps one row of the "mpixaddress" table onto a serializable data object. Eleven private fields
 * hold the column values, and each is exposed by a property whose setter goes through
 * setFieldIfDifferent with the column's name. A static table definition, built once by
 * initTableDef, describes the column types, widths, primary key and two indexes, and
 * GetTableDefinition hands it to the base class. InitializeColumns passes each field by reference
 * to its typed column in Columns, so column mapping does not go through the property setters.
 * SetMaxnumKey fills the primary key from the key generator only while it is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;
using FenteLor.Common;

namespace FenteLor {
[Serializable]
public sealed class mpixaddress : DataObject {
    private Int64 _mpinum;
    private Int64 _status;
    private Int64 _ptaddresstype;
    /// <summary>
    /// String fields start at Default.ONBASE_DEFAULT_STRING and DateTime fields at
    /// Default.ONBASE_DEFAULT_DATETIME rather than the language defaults; the Int64 fields start at
    /// 0, which SetMaxnumKey reads as "no key yet" for _mpixaddressnum.
    /// </summary>
    private String _ptstreet = Default.ONBASE_DEFAULT_STRING;
    private String _ptcity = Default.ONBASE_DEFAULT_STRING;
    private String _ptstate = Default.ONBASE_DEFAULT_STRING;
    private String _ptzip = Default.ONBASE_DEFAULT_STRING;
    private String _countrycode = Default.ONBASE_DEFAULT_STRING;
    private DateTime _startdate = Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _stopdate = Default.ONBASE_DEFAULT_DATETIME;
    private Int64 _mpixaddressnum;
    /// <summary>
    /// Filled on the first read of TableName from the CLR type name, not from _tableDef.
    /// </summary>
    private static String _tableName;

    /// <summary>
    /// Returns the one static definition, so every instance reports the same table layout.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
        return _tableDef;
    }

    public Int64 mpinum {
        get {
            return _mpinum;
        }
        set {
            // The name string passed here matches the ColumnNames constant and the initTableDef
            // column name; renaming a column means changing the literal in each setter, in
            // Columns, in ColumnNames and in initTableDef together.
            setFieldIfDifferent(ref _mpinum, value, "mpinum");
        }
    }

    public Int64 status {
        get {
            return _status;
        }
        set {
            setFieldIfDifferent(ref _status, value, "status");
        }
    }

    public Int64 ptaddresstype {
        get {
            return _ptaddresstype;
        }
        set {
            setFieldIfDifferent(ref _ptaddresstype, value, "ptaddresstype");
        }
    }

    public String ptstreet {
        get {
            return _ptstreet;
        }
        set {
            setFieldIfDifferent(ref _ptstreet, value, "ptstreet");
        }
    }

    public String ptcity {
        get {
            return _ptcity;
        }
        set {
            setFieldIfDifferent(ref _ptcity, value, "ptcity");
        }
    }

    public String ptstate {
        get {
            return _ptstate;
        }
        set {
            setFieldIfDifferent(ref _ptstate, value, "ptstate");
        }
    }

    public String ptzip {
        get {
            return _ptzip;
        }
        set {
            setFieldIfDifferent(ref _ptzip, value, "ptzip");
        }
    }

    public String countrycode {
        get {
            return _countrycode;
        }
        set {
            setFieldIfDifferent(ref _countrycode, value, "countrycode");
        }
    }

    public DateTime startdate {
        get {
            return _startdate;
        }
        set {
            setFieldIfDifferent(ref _startdate, value, "startdate");
        }
    }

    public DateTime stopdate {
        get {
            return _stopdate;
        }
        set {
            setFieldIfDifferent(ref _stopdate, value, "stopdate");
        }
    }

    public Int64 mpixaddressnum {
        get {
            return _mpixaddressnum;
        }
        set {
            setFieldIfDifferent(ref _mpixaddressnum, value, "mpixaddressnum");
        }
    }
    
    public static String TableName {
        get {
            // The cache is unsynchronized, but concurrent first reads all store the same
            // typeof(mpixaddress).Name value, so a race only repeats the assignment.
            if (_tableName == null) {
                _tableName = typeof(mpixaddress).Name;
            }
            return _tableName;
        }
    }
    
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        // Fields are bound in the same order as Columns.All and the initTableDef column array,
        // which keeps the three lists easy to check against each other when a column is added.
        builder.SetMapAction(objectMapper => {
            objectMapper.MapColumn(ref _mpinum, mpixaddress.Columns.MPINUM);
            objectMapper.MapColumn(ref _status, mpixaddress.Columns.STATUS);
            objectMapper.MapColumn(ref _ptaddresstype, mpixaddress.Columns.PTADDRESSTYPE);
            objectMapper.MapColumn(ref _ptstreet, mpixaddress.Columns.PTSTREET);
            objectMapper.MapColumn(ref _ptcity, mpixaddress.Columns.PTCITY);
            objectMapper.MapColumn(ref _ptstate, mpixaddress.Columns.PTSTATE);
            objectMapper.MapColumn(ref _ptzip, mpixaddress.Columns.PTZIP);
            objectMapper.MapColumn(ref _countrycode, mpixaddress.Columns.COUNTRYCODE);
            objectMapper.MapColumn(ref _startdate, mpixaddress.Columns.STARTDATE);
            objectMapper.MapColumn(ref _stopdate, mpixaddress.Columns.STOPDATE);
            objectMapper.MapColumn(ref _mpixaddressnum, mpixaddress.Columns.MPIXADDRESSNUM);
        });
    }

    /// <summary>
    /// Each column is created against _tableDef; reading that static field from this nested class
    /// runs mpixaddress's static initializer first if it has not run yet, so the definition exists
    /// before any column is created.
    /// </summary>
    public static class Columns {
        public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum",_tableDef);
        public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status",_tableDef);
        public static readonly IntegerColumn PTADDRESSTYPE = DatabaseColumn.Create<IntegerColumn>("ptaddresstype",_tableDef);
        public static readonly CharColumn PTSTREET = DatabaseColumn.Create<CharColumn>("ptstreet",_tableDef);
        public static readonly CharColumn PTCITY = DatabaseColumn.Create<CharColumn>("ptcity",_tableDef);
        public static readonly CharColumn PTSTATE = DatabaseColumn.Create<CharColumn>("ptstate",_tableDef);
        public static readonly CharColumn PTZIP = DatabaseColumn.Create<CharColumn>("ptzip",_tableDef);
        public static readonly CharColumn COUNTRYCODE = DatabaseColumn.Create<CharColumn>("countrycode",_tableDef);
        public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>("startdate",_tableDef);
        public static readonly DateTimeColumn STOPDATE = DatabaseColumn.Create<DateTimeColumn>("stopdate",_tableDef);
        public static readonly IntegerColumn MPIXADDRESSNUM = DatabaseColumn.Create<IntegerColumn>("mpixaddressnum",_tableDef);
        /// <summary>
        /// All lists the eleven columns in definition order, for operations that need every column
        /// at once.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MPINUM, STATUS, PTADDRESSTYPE, PTSTREET, PTCITY, PTSTATE, PTZIP, COUNTRYCODE, STARTDATE, STOPDATE, MPIXADDRESSNUM });
    }

    /// <summary>
    /// Compile-time constants, usable where C# requires a constant, unlike the readonly column
    /// objects in Columns.
    /// </summary>
    public static class ColumnNames {
        public const String MPINUM = "mpinum";
        public const String STATUS = "status";
        public const String PTADDRESSTYPE = "ptaddresstype";
        public const String PTSTREET = "ptstreet";
        public const String PTCITY = "ptcity";
        public const String PTSTATE = "ptstate";
        public const String PTZIP = "ptzip";
        public const String COUNTRYCODE = "countrycode";
        public const String STARTDATE = "startdate";
        public const String STOPDATE = "stopdate";
        public const String MPIXADDRESSNUM = "mpixaddressnum";
    }

    public override void SetMaxnumKey(String dataSourceName) {
        // Because the key is generated only when it is 0, calling this twice or on a row that
        // already has a key keeps the existing value; the assignment goes through the property
        // setter like any other change.
        if (mpixaddressnum == 0) {
            mpixaddressnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPIxAddressNum);
        }
    }

    public override bool UseNonStandardKeyGeneration {
        get
        {
            return false;
        }
    }

    
    /// <summary>
    /// Built once during static initialization of mpixaddress and shared by every instance and by
    /// every Columns entry.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
        

    
    /// <summary>
    /// Columns are typed Longint, Char with a width, or DateTime; for example ptzip holds up to 12
    /// characters and countrycode up to 3. mpixaddressnum is the only column marked IsPrimary, and
    /// none is an identity column, so the key comes from SetMaxnumKey rather than from the
    /// database.
    /// </summary>
    internal static TableDefinition initTableDef() {
        ColumnDefinition[] columns = new ColumnDefinition[] {
                            new ColumnDefinition("mpinum", DataType.Longint) {
                                    // Every column except mpixaddressnum has MaxNumKey 0; only the
                                    // primary key carries a nonzero value.
                                    Property="_mpinum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("status", DataType.Longint) {
                                    Property="_status", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("ptaddresstype", DataType.Longint) {
                                    Property="_ptaddresstype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("ptstreet", DataType.Char, 255) {
                                    Property="_ptstreet", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("ptcity", DataType.Char, 50) {
                                    Property="_ptcity", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("ptstate", DataType.Char, 50) {
                                    Property="_ptstate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("ptzip", DataType.Char, 12) {
                                    Property="_ptzip", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("countrycode", DataType.Char, 3) {
                                    Property="_countrycode", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("startdate", DataType.DateTime) {
                                    Property="_startdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("stopdate", DataType.DateTime) {
                                    Property="_stopdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("mpixaddressnum", DataType.Longint) {
                                    Property="_mpixaddressnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1240}
        };
        // Indexes refer to columns by array position: mpixaddress1 covers columns[0], [1] and [2]
        // (mpinum, status, ptaddresstype), and mpixaddress2 covers columns[10] (mpixaddressnum).
        // Inserting or reordering a column above shifts these positions and silently changes what
        // each index covers.
        IndexDefinition[] indexes = new IndexDefinition[] {
                        new IndexDefinition("mpixaddress1", new ColumnDefinition[] {
                                    columns[0], columns[1], columns[2]}, DbSpace.Table),
                        new IndexDefinition("mpixaddress2", new ColumnDefinition[] { columns[10]}, DbSpace.Table)
        };
        // Combines the columns and indexes under the table name "mpixaddress" and ties the
        // definition to typeof(mpixaddress).
        return new TableDefinition(
                        "mpixaddress", columns, indexes, DbSpace.Table, typeof(mpixaddress), "dranerel");
    }
}

}
