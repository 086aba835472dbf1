/*
 * Defines the data object for one mpixallergy row. Its twenty fields cover an mpinum, two allergy
 * numbers, four dates, numeric codes, free and fixed-width text, and a flags value. Values move
 * between the backing fields and the table through the column objects in Columns, which
 * InitializeColumns pairs with those fields. The schema itself lives in one static TableDefinition
 * built by initTableDef. Each column name appears as the same literal text in four places: the
 * setters, Columns, ColumnNames and initTableDef, and all four must stay equal. The only index
 * covers the first three columns and sits in the Table space.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;
using FenteLor.Common;

namespace FenteLor {
/// <summary>
/// Each instance is one row of the mpixallergy table. Unlike mpixaddress, it has no generated key
/// and no column is marked primary, so rows are told apart only by the values the caller supplies.
/// </summary>
[Serializable]
public sealed class mpixallergy : DataObject {
    /// <summary>
    /// Starts at 0, like every Int64 field here. initTableDef stores it as Longint and makes it the
    /// first column of the index.
    /// </summary>
    private Int64 _mpinum;
    /// <summary>
    /// Second column of the index mpixallergy1.
    /// </summary>
    private Int64 _allergynum1;
    /// <summary>
    /// Third and last column of that index.
    /// </summary>
    private Int64 _allergynum2;
    /// <summary>
    /// Dates and strings start from shared defaults instead of DateTime.MinValue or null. A row
    /// built in code and saved without these fields set therefore stores the default values.
    /// </summary>
    private DateTime _daterecognized = Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// severity, probability and reactioncode are plain Int64 codes. Their setters accept any long
    /// value, with no range check.
    /// </summary>
    private Int64 _severity;
    private Int64 _probability;
    private Int64 _reactioncode;
    /// <summary>
    /// The only Varchar column, with a width of 64000 in initTableDef; every other text field is a
    /// fixed Char column.
    /// </summary>
    private String _reactiontext = Default.ONBASE_DEFAULT_STRING;
    private Int64 _allergytype;
    /// <summary>
    /// reportername and drugdetail each get a Char width of 80 in initTableDef, and updatereason
    /// gets 200.
    /// </summary>
    private String _reportername = Default.ONBASE_DEFAULT_STRING;
    private String _drugdetail = Default.ONBASE_DEFAULT_STRING;
    private Int64 _routecode;
    /// <summary>
    /// Nothing here checks that enddate falls on or after startdate; each date is set and stored on
    /// its own.
    /// </summary>
    private DateTime _startdate = Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _enddate = Default.ONBASE_DEFAULT_DATETIME;
    private Int64 _drugtype;
    private Int64 _infosourcecode;
    private DateTime _onsetdate = Default.ONBASE_DEFAULT_DATETIME;
    private Int64 _allergyindicator;
    private String _updatereason = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// An Int64 stored in a Longint column. The meaning of its bits is not set in this class.
    /// </summary>
    private Int64 _flags;
    /// <summary>
    /// Has no initializer, so it stays null until the first read of TableName fills it.
    /// </summary>
    private static String _tableName;

    /// <summary>
    /// Every instance returns the one shared static definition. Nothing here builds a separate copy
    /// per object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
        return _tableDef;
    }

    /// <summary>
    /// The setter treats mpinum like any other field, even though it leads the index; nothing here
    /// blocks changing it on a loaded row.
    /// </summary>
    public Int64 mpinum {
        get {
            return _mpinum;
        }
        set {
            // Writes, and marks the field changed, only when the value differs. The string must
            // equal the column name in ColumnNames, and every setter below keeps that rule.
            setFieldIfDifferent(ref _mpinum, value, "mpinum");
        }
    }

    public Int64 allergynum1 {
        get {
            return _allergynum1;
        }
        set {
            // Uses a literal string rather than nameof, so renaming this property leaves the text
            // unchanged. The column name then stays fixed, and a rename alone cannot break the
            // match.
            setFieldIfDifferent(ref _allergynum1, value, "allergynum1");
        }
    }

    public Int64 allergynum2 {
        get {
            return _allergynum2;
        }
        set {
            setFieldIfDifferent(ref _allergynum2, value, "allergynum2");
        }
    }

    public DateTime daterecognized {
        get {
            return _daterecognized;
        }
        set {
            setFieldIfDifferent(ref _daterecognized, value, "daterecognized");
        }
    }

    public Int64 severity {
        get {
            return _severity;
        }
        set {
            setFieldIfDifferent(ref _severity, value, "severity");
        }
    }

    public Int64 probability {
        get {
            return _probability;
        }
        set {
            setFieldIfDifferent(ref _probability, value, "probability");
        }
    }

    public Int64 reactioncode {
        get {
            return _reactioncode;
        }
        set {
            setFieldIfDifferent(ref _reactioncode, value, "reactioncode");
        }
    }

    public String reactiontext {
        get {
            return _reactiontext;
        }
        set {
            // Passes the value on as given. This setter checks neither for null nor for a length
            // over the 64000 set in initTableDef.
            setFieldIfDifferent(ref _reactiontext, value, "reactiontext");
        }
    }

    public Int64 allergytype {
        get {
            return _allergytype;
        }
        set {
            setFieldIfDifferent(ref _allergytype, value, "allergytype");
        }
    }

    public String reportername {
        get {
            return _reportername;
        }
        set {
            setFieldIfDifferent(ref _reportername, value, "reportername");
        }
    }

    public String drugdetail {
        get {
            return _drugdetail;
        }
        set {
            setFieldIfDifferent(ref _drugdetail, value, "drugdetail");
        }
    }

    public Int64 routecode {
        get {
            return _routecode;
        }
        set {
            setFieldIfDifferent(ref _routecode, value, "routecode");
        }
    }

    public DateTime startdate {
        get {
            return _startdate;
        }
        set {
            // Set separately from enddate, so a caller changing a date range has to assign both.
            setFieldIfDifferent(ref _startdate, value, "startdate");
        }
    }

    public DateTime enddate {
        get {
            return _enddate;
        }
        set {
            setFieldIfDifferent(ref _enddate, value, "enddate");
        }
    }

    public Int64 drugtype {
        get {
            return _drugtype;
        }
        set {
            setFieldIfDifferent(ref _drugtype, value, "drugtype");
        }
    }

    public Int64 infosourcecode {
        get {
            return _infosourcecode;
        }
        set {
            setFieldIfDifferent(ref _infosourcecode, value, "infosourcecode");
        }
    }

    public DateTime onsetdate {
        get {
            return _onsetdate;
        }
        set {
            setFieldIfDifferent(ref _onsetdate, value, "onsetdate");
        }
    }

    public Int64 allergyindicator {
        get {
            return _allergyindicator;
        }
        set {
            setFieldIfDifferent(ref _allergyindicator, value, "allergyindicator");
        }
    }

    public String updatereason {
        get {
            return _updatereason;
        }
        set {
            setFieldIfDifferent(ref _updatereason, value, "updatereason");
        }
    }

    public Int64 flags {
        get {
            return _flags;
        }
        set {
            setFieldIfDifferent(ref _flags, value, "flags");
        }
    }
    
    /// <summary>
    /// Returns the class name, "mpixallergy", which is also the table name given to
    /// TableDefinition. The lazy assignment can run twice under concurrent first use, but it stores
    /// the same value each time.
    /// </summary>
    public static String TableName {
        get {
            if (_tableName == null) {
                _tableName = typeof(mpixallergy).Name;
            }
            return _tableName;
        }
    }
    
    /// <summary>
    /// Pairs each backing field, by reference, with its column object. There are twenty entries,
    /// one for each ColumnDefinition. Leaving one out means that column is neither loaded nor saved
    /// through this object.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        // Hands the builder a callback rather than mapping at once. Each entry reaches its column
        // through mpixallergy.Columns, and the first such use starts that class's initialization.
        builder.SetMapAction(objectMapper => {
            // mpinum is mapped first, matching its position as columns[0] in initTableDef and as
            // the lead index column.
            objectMapper.MapColumn(ref _mpinum, mpixallergy.Columns.MPINUM);
            objectMapper.MapColumn(ref _allergynum1, mpixallergy.Columns.ALLERGYNUM1);
            objectMapper.MapColumn(ref _allergynum2, mpixallergy.Columns.ALLERGYNUM2);
            objectMapper.MapColumn(ref _daterecognized, mpixallergy.Columns.DATERECOGNIZED);
            objectMapper.MapColumn(ref _severity, mpixallergy.Columns.SEVERITY);
            objectMapper.MapColumn(ref _probability, mpixallergy.Columns.PROBABILITY);
            objectMapper.MapColumn(ref _reactioncode, mpixallergy.Columns.REACTIONCODE);
            objectMapper.MapColumn(ref _reactiontext, mpixallergy.Columns.REACTIONTEXT);
            objectMapper.MapColumn(ref _allergytype, mpixallergy.Columns.ALLERGYTYPE);
            objectMapper.MapColumn(ref _reportername, mpixallergy.Columns.REPORTERNAME);
            objectMapper.MapColumn(ref _drugdetail, mpixallergy.Columns.DRUGDETAIL);
            objectMapper.MapColumn(ref _routecode, mpixallergy.Columns.ROUTECODE);
            objectMapper.MapColumn(ref _startdate, mpixallergy.Columns.STARTDATE);
            objectMapper.MapColumn(ref _enddate, mpixallergy.Columns.ENDDATE);
            objectMapper.MapColumn(ref _drugtype, mpixallergy.Columns.DRUGTYPE);
            objectMapper.MapColumn(ref _infosourcecode, mpixallergy.Columns.INFOSOURCECODE);
            objectMapper.MapColumn(ref _onsetdate, mpixallergy.Columns.ONSETDATE);
            objectMapper.MapColumn(ref _allergyindicator, mpixallergy.Columns.ALLERGYINDICATOR);
            objectMapper.MapColumn(ref _updatereason, mpixallergy.Columns.UPDATEREASON);
            objectMapper.MapColumn(ref _flags, mpixallergy.Columns.FLAGS);
        });
    }

    /// <summary>
    /// Unlike the modules class, these fields take their names from string literals, not from
    /// ColumnNames. Changing a ColumnNames constant therefore does not change what Columns looks
    /// up.
    /// </summary>
    public static class Columns {
        /// <summary>
        /// Each Create call reads _tableDef. If the outer type is not yet initialized, that read
        /// runs initTableDef first, so the definition exists before any column is bound to it.
        /// </summary>
        public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum",_tableDef);
        public static readonly IntegerColumn ALLERGYNUM1 = DatabaseColumn.Create<IntegerColumn>("allergynum1",_tableDef);
        public static readonly IntegerColumn ALLERGYNUM2 = DatabaseColumn.Create<IntegerColumn>("allergynum2",_tableDef);
        /// <summary>
        /// The column class follows the DataType in initTableDef: Longint gets IntegerColumn,
        /// DateTime gets DateTimeColumn, Char gets CharColumn and Varchar gets VarcharColumn.
        /// </summary>
        public static readonly DateTimeColumn DATERECOGNIZED = DatabaseColumn.Create<DateTimeColumn>("daterecognized",_tableDef);
        public static readonly IntegerColumn SEVERITY = DatabaseColumn.Create<IntegerColumn>("severity",_tableDef);
        public static readonly IntegerColumn PROBABILITY = DatabaseColumn.Create<IntegerColumn>("probability",_tableDef);
        public static readonly IntegerColumn REACTIONCODE = DatabaseColumn.Create<IntegerColumn>("reactioncode",_tableDef);
        public static readonly VarcharColumn REACTIONTEXT = DatabaseColumn.Create<VarcharColumn>("reactiontext",_tableDef);
        public static readonly IntegerColumn ALLERGYTYPE = DatabaseColumn.Create<IntegerColumn>("allergytype",_tableDef);
        public static readonly CharColumn REPORTERNAME = DatabaseColumn.Create<CharColumn>("reportername",_tableDef);
        public static readonly CharColumn DRUGDETAIL = DatabaseColumn.Create<CharColumn>("drugdetail",_tableDef);
        public static readonly IntegerColumn ROUTECODE = DatabaseColumn.Create<IntegerColumn>("routecode",_tableDef);
        public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>("startdate",_tableDef);
        public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate",_tableDef);
        public static readonly IntegerColumn DRUGTYPE = DatabaseColumn.Create<IntegerColumn>("drugtype",_tableDef);
        public static readonly IntegerColumn INFOSOURCECODE = DatabaseColumn.Create<IntegerColumn>("infosourcecode",_tableDef);
        public static readonly DateTimeColumn ONSETDATE = DatabaseColumn.Create<DateTimeColumn>("onsetdate",_tableDef);
        public static readonly IntegerColumn ALLERGYINDICATOR = DatabaseColumn.Create<IntegerColumn>("allergyindicator",_tableDef);
        public static readonly CharColumn UPDATEREASON = DatabaseColumn.Create<CharColumn>("updatereason",_tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
        /// <summary>
        /// Lists every column in the same order as initTableDef. Add any new column here as well,
        /// or code that selects All will skip it.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MPINUM, ALLERGYNUM1, ALLERGYNUM2, DATERECOGNIZED, SEVERITY, PROBABILITY, REACTIONCODE, REACTIONTEXT, ALLERGYTYPE, REPORTERNAME, DRUGDETAIL, ROUTECODE, STARTDATE, ENDDATE, DRUGTYPE, INFOSOURCECODE, ONSETDATE, ALLERGYINDICATOR, UPDATEREASON, FLAGS });
    }

    /// <summary>
    /// String constants for code that names columns by text. Each value equals the literal used for
    /// the same column in Columns, in the setter and in initTableDef.
    /// </summary>
    public static class ColumnNames {
        public const String MPINUM = "mpinum";
        public const String ALLERGYNUM1 = "allergynum1";
        public const String ALLERGYNUM2 = "allergynum2";
        public const String DATERECOGNIZED = "daterecognized";
        public const String SEVERITY = "severity";
        public const String PROBABILITY = "probability";
        public const String REACTIONCODE = "reactioncode";
        public const String REACTIONTEXT = "reactiontext";
        public const String ALLERGYTYPE = "allergytype";
        public const String REPORTERNAME = "reportername";
        public const String DRUGDETAIL = "drugdetail";
        public const String ROUTECODE = "routecode";
        public const String STARTDATE = "startdate";
        public const String ENDDATE = "enddate";
        public const String DRUGTYPE = "drugtype";
        public const String INFOSOURCECODE = "infosourcecode";
        public const String ONSETDATE = "onsetdate";
        public const String ALLERGYINDICATOR = "allergyindicator";
        public const String UPDATEREASON = "updatereason";
        public const String FLAGS = "flags";
    }

    /// <summary>
    /// Intentionally empty. No column has a nonzero MaxNumKey, so nothing is generated and the
    /// caller supplies every value before a save.
    /// </summary>
    public override void SetMaxnumKey(String dataSourceName) {
    }

    /// <summary>
    /// False, like mpixaddress, so keys follow the standard path. Here that path has no key column
    /// to fill.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
        // Constant false: no field, instance state or data source changes it.
        get
        {
            return false;
        }
    }

    
    /// <summary>
    /// Declared near the end, but static field initializers run before any static member of
    /// mpixallergy is read from outside the type's own initialization. The only static field
    /// declared earlier is _tableName, which has no initializer, so textual order does not matter
    /// here.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
        

    
    /// <summary>
    /// Builds the schema once, when the class is first used. It must not touch the Columns class,
    /// whose initializers read _tableDef and would get null while this is still running.
    /// </summary>
    internal static TableDefinition initTableDef() {
        // Twenty definitions, one per backing field, in the same order as Columns.All and the map
        // calls. Each Property string names a backing field exactly, so renaming a field means
        // changing its text here too.
        ColumnDefinition[] columns = new ColumnDefinition[] {
                            new ColumnDefinition("mpinum", DataType.Longint) {
                                    // mpinum is stored as Longint, the DataType used for all
                                    // twelve Int64 fields, flags included.
                                    Property="_mpinum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("allergynum1", DataType.Longint) {
                                    Property="_allergynum1", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("allergynum2", DataType.Longint) {
                                    Property="_allergynum2", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("daterecognized", DataType.DateTime) {
                                    Property="_daterecognized", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("severity", DataType.Longint) {
                                    Property="_severity", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("probability", DataType.Longint) {
                                    Property="_probability", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("reactioncode", DataType.Longint) {
                                    Property="_reactioncode", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("reactiontext", DataType.Varchar, 64000) {
                                    Property="_reactiontext", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("allergytype", DataType.Longint) {
                                    Property="_allergytype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("reportername", DataType.Char, 80) {
                                    Property="_reportername", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("drugdetail", DataType.Char, 80) {
                                    Property="_drugdetail", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("routecode", DataType.Longint) {
                                    Property="_routecode", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("startdate", DataType.DateTime) {
                                    Property="_startdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("enddate", DataType.DateTime) {
                                    Property="_enddate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("drugtype", DataType.Longint) {
                                    Property="_drugtype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("infosourcecode", DataType.Longint) {
                                    Property="_infosourcecode", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("onsetdate", DataType.DateTime) {
                                    Property="_onsetdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("allergyindicator", DataType.Longint) {
                                    Property="_allergyindicator", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("updatereason", DataType.Char, 200) {
                                    Property="_updatereason", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                            new ColumnDefinition("flags", DataType.Longint) {
                                    Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
        };
        // The single index takes columns 0, 1 and 2 by position: mpinum, allergynum1 and
        // allergynum2. Moving entries in the columns array changes the indexed columns without any
        // error.
        IndexDefinition[] indexes = new IndexDefinition[] {
                        new IndexDefinition("mpixallergy1", new ColumnDefinition[] {
                                    columns[0], columns[1], columns[2]}, DbSpace.Table)
        };
        // The table goes in DbSpace.Table, the same space as its index, while modules and
        // modulecategory use the Mobility space. The name passed here equals what TableName
        // returns.
        return new TableDefinition(
                        "mpixallergy", columns, indexes, DbSpace.Table, typeof(mpixallergy), "dranerel");
    }
}

}
