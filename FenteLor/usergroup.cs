/*
 * Maps one row of the usergroup table onto an object: twenty-six private fields hold the column
 * values, and each public property reads its field directly and writes through the base class
 * helper setFieldIfDifferent, passing the column's name. initTableDef builds the static table
 * definition once, with the same twenty-six columns and three indexes, and the nested Columns
 * class creates its column descriptors against that definition. InitializeColumns binds each field
 * by reference to its descriptor so DataObject can move data between rows and fields. SetMaxnumKey
 * fills the primary key from the legacy group key while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
/// <summary>
/// Instances are marked serializable, so all the per-row fields travel with the object; the shared
/// table definition and the cached table name are static and are not part of any instance.
/// </summary>
[Serializable]
public  sealed  class usergroup: DataObject
{
    /// <summary>
    /// Every instance returns the same static definition built once by initTableDef, so a change to
    /// the columns or indexes there applies to all usergroup objects.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() => _tableDef;

    /// <summary>
    /// Primary key value; 0 means no key has been assigned yet, which is the only case SetMaxnumKey
    /// acts on.
    /// </summary>
    private long _usergroupnum = 0L;

    public long usergroupnum
    {
        get { return _usergroupnum; }
        // Every setter in this class has this shape: the backing field goes by reference along
        // with a name string that matches the column name in Columns, ColumnNames and
        // initTableDef, so renaming a column means changing all four places together.
        set { this.setFieldIfDifferent<long>(ref this._usergroupnum, value, "usergroupnum"); }
    }

    /// <summary>
    /// String columns start from the shared Common.Default.ONBASE_DEFAULT_STRING value instead of
    /// the language default for string, the same as passworddllpath below.
    /// </summary>
    private string _usergroupname = Common.Default.ONBASE_DEFAULT_STRING;

    public string usergroupname
    {
        get { return _usergroupname; }
        set { this.setFieldIfDifferent<string>(ref this._usergroupname, value, "usergroupname"); }
    }

    private long _grouptoemulate = 0L;

    public long grouptoemulate
    {
        get { return _grouptoemulate; }
        set { this.setFieldIfDifferent<long>(ref this._grouptoemulate, value, "grouptoemulate"); }
    }

    private long _mfaccessflag = 0L;

    public long mfaccessflag
    {
        get { return _mfaccessflag; }
        set { this.setFieldIfDifferent<long>(ref this._mfaccessflag, value, "mfaccessflag"); }
    }

    private long _userprivilege0 = 0L;

    public long userprivilege0
    {
        get { return _userprivilege0; }
        set { this.setFieldIfDifferent<long>(ref this._userprivilege0, value, "userprivilege0"); }
    }

    private long _userprivilege1 = 0L;

    public long userprivilege1
    {
        get { return _userprivilege1; }
        set { this.setFieldIfDifferent<long>(ref this._userprivilege1, value, "userprivilege1"); }
    }

    private long _userprivilege2 = 0L;

    public long userprivilege2
    {
        get { return _userprivilege2; }
        set { this.setFieldIfDifferent<long>(ref this._userprivilege2, value, "userprivilege2"); }
    }

    private long _userprivilege3 = 0L;

    public long userprivilege3
    {
        get { return _userprivilege3; }
        set { this.setFieldIfDifferent<long>(ref this._userprivilege3, value, "userprivilege3"); }
    }

    private long _timeout = 0L;

    public long timeout
    {
        get { return _timeout; }
        set { this.setFieldIfDifferent<long>(ref this._timeout, value, "timeout"); }
    }

    private long _userprivilege4 = 0L;

    public long userprivilege4
    {
        get { return _userprivilege4; }
        set { this.setFieldIfDifferent<long>(ref this._userprivilege4, value, "userprivilege4"); }
    }

    private long _passwordflags = 0L;

    public long passwordflags
    {
        get { return _passwordflags; }
        set { this.setFieldIfDifferent<long>(ref this._passwordflags, value, "passwordflags"); }
    }

    private long _passwordexpires = 0L;

    public long passwordexpires
    {
        get { return _passwordexpires; }
        set { this.setFieldIfDifferent<long>(ref this._passwordexpires, value, "passwordexpires"); }
    }

    /// <summary>
    /// This is the second of the two Char columns; the 255-character length for both is declared
    /// only in initTableDef, not in this property.
    /// </summary>
    private string _passworddllpath = Common.Default.ONBASE_DEFAULT_STRING;

    public string passworddllpath
    {
        get { return _passworddllpath; }
        set { this.setFieldIfDifferent<string>(ref this._passworddllpath, value, "passworddllpath"); }
    }

    private long _passwordhistdays = 0L;

    public long passwordhistdays
    {
        get { return _passwordhistdays; }
        set { this.setFieldIfDifferent<long>(ref this._passwordhistdays, value, "passwordhistdays"); }
    }

    private long _configrights = 0L;

    public long configrights
    {
        get { return _configrights; }
        set { this.setFieldIfDifferent<long>(ref this._configrights, value, "configrights"); }
    }

    private long _timeouttype = 0L;

    public long timeouttype
    {
        get { return _timeouttype; }
        set { this.setFieldIfDifferent<long>(ref this._timeouttype, value, "timeouttype"); }
    }

    private long _logviewprivs = 0L;

    public long logviewprivs
    {
        get { return _logviewprivs; }
        set { this.setFieldIfDifferent<long>(ref this._logviewprivs, value, "logviewprivs"); }
    }

    private long _logdeleteprivs = 0L;

    public long logdeleteprivs
    {
        get { return _logdeleteprivs; }
        set { this.setFieldIfDifferent<long>(ref this._logdeleteprivs, value, "logdeleteprivs"); }
    }

    private long _configrights2 = 0L;

    public long configrights2
    {
        get { return _configrights2; }
        set { this.setFieldIfDifferent<long>(ref this._configrights2, value, "configrights2"); }
    }

    private long _userprivilege5 = 0L;

    public long userprivilege5
    {
        get { return _userprivilege5; }
        set { this.setFieldIfDifferent<long>(ref this._userprivilege5, value, "userprivilege5"); }
    }

    private long _userprivilege6 = 0L;

    public long userprivilege6
    {
        get { return _userprivilege6; }
        set { this.setFieldIfDifferent<long>(ref this._userprivilege6, value, "userprivilege6"); }
    }

    private long _userprivilege7 = 0L;

    public long userprivilege7
    {
        get { return _userprivilege7; }
        set { this.setFieldIfDifferent<long>(ref this._userprivilege7, value, "userprivilege7"); }
    }

    private long _pswdpolicynum = 0L;

    public long pswdpolicynum
    {
        get { return _pswdpolicynum; }
        set { this.setFieldIfDifferent<long>(ref this._pswdpolicynum, value, "pswdpolicynum"); }
    }

    private long _pinpolicynum = 0L;

    public long pinpolicynum
    {
        get { return _pinpolicynum; }
        set { this.setFieldIfDifferent<long>(ref this._pinpolicynum, value, "pinpolicynum"); }
    }

    private long _controlsettings = 0L;

    public long controlsettings
    {
        get { return _controlsettings; }
        set { this.setFieldIfDifferent<long>(ref this._controlsettings, value, "controlsettings"); }
    }

    private long _ugaaccess = 0L;

    public long ugaaccess
    {
        get { return _ugaaccess; }
        set { this.setFieldIfDifferent<long>(ref this._ugaaccess, value, "ugaaccess"); }
    }

    
    /// <summary>
    /// Typed column descriptors, one per table column, used by the mapping in InitializeColumns;
    /// each is created against usergroup._tableDef, so the first access to this class makes
    /// usergroup's static initializer run initTableDef first.
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// IntegerColumn goes with every DataType.Long column and CharColumn with the two
        /// DataType.Char columns, so a descriptor's type has to change along with the column's type
        /// in initTableDef.
        /// </summary>
        public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
        public static readonly CharColumn USERGROUPNAME = DatabaseColumn.Create<CharColumn>("usergroupname", _tableDef);
        public static readonly IntegerColumn GROUPTOEMULATE = DatabaseColumn.Create<IntegerColumn>("grouptoemulate", _tableDef);
        public static readonly IntegerColumn MFACCESSFLAG = DatabaseColumn.Create<IntegerColumn>("mfaccessflag", _tableDef);
        public static readonly IntegerColumn USERPRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>("userprivilege0", _tableDef);
        public static readonly IntegerColumn USERPRIVILEGE1 = DatabaseColumn.Create<IntegerColumn>("userprivilege1", _tableDef);
        public static readonly IntegerColumn USERPRIVILEGE2 = DatabaseColumn.Create<IntegerColumn>("userprivilege2", _tableDef);
        public static readonly IntegerColumn USERPRIVILEGE3 = DatabaseColumn.Create<IntegerColumn>("userprivilege3", _tableDef);
        public static readonly IntegerColumn TIMEOUT = DatabaseColumn.Create<IntegerColumn>("timeout", _tableDef);
        public static readonly IntegerColumn USERPRIVILEGE4 = DatabaseColumn.Create<IntegerColumn>("userprivilege4", _tableDef);
        public static readonly IntegerColumn PASSWORDFLAGS = DatabaseColumn.Create<IntegerColumn>("passwordflags", _tableDef);
        public static readonly IntegerColumn PASSWORDEXPIRES = DatabaseColumn.Create<IntegerColumn>("passwordexpires", _tableDef);
        public static readonly CharColumn PASSWORDDLLPATH = DatabaseColumn.Create<CharColumn>("passworddllpath", _tableDef);
        public static readonly IntegerColumn PASSWORDHISTDAYS = DatabaseColumn.Create<IntegerColumn>("passwordhistdays", _tableDef);
        public static readonly IntegerColumn CONFIGRIGHTS = DatabaseColumn.Create<IntegerColumn>("configrights", _tableDef);
        public static readonly IntegerColumn TIMEOUTTYPE = DatabaseColumn.Create<IntegerColumn>("timeouttype", _tableDef);
        public static readonly IntegerColumn LOGVIEWPRIVS = DatabaseColumn.Create<IntegerColumn>("logviewprivs", _tableDef);
        public static readonly IntegerColumn LOGDELETEPRIVS = DatabaseColumn.Create<IntegerColumn>("logdeleteprivs", _tableDef);
        public static readonly IntegerColumn CONFIGRIGHTS2 = DatabaseColumn.Create<IntegerColumn>("configrights2", _tableDef);
        public static readonly IntegerColumn USERPRIVILEGE5 = DatabaseColumn.Create<IntegerColumn>("userprivilege5", _tableDef);
        public static readonly IntegerColumn USERPRIVILEGE6 = DatabaseColumn.Create<IntegerColumn>("userprivilege6", _tableDef);
        public static readonly IntegerColumn USERPRIVILEGE7 = DatabaseColumn.Create<IntegerColumn>("userprivilege7", _tableDef);
        public static readonly IntegerColumn PSWDPOLICYNUM = DatabaseColumn.Create<IntegerColumn>("pswdpolicynum", _tableDef);
        public static readonly IntegerColumn PINPOLICYNUM = DatabaseColumn.Create<IntegerColumn>("pinpolicynum", _tableDef);
        public static readonly IntegerColumn CONTROLSETTINGS = DatabaseColumn.Create<IntegerColumn>("controlsettings", _tableDef);
        public static readonly IntegerColumn UGAACCESS = DatabaseColumn.Create<IntegerColumn>("ugaaccess", _tableDef);
        /// <summary>
        /// All gathers the twenty-six descriptors in the same order as the colDefs array in
        /// initTableDef and the MapColumn calls in InitializeColumns; a new column needs its own
        /// entry here as well as its individual field above.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            USERGROUPNUM, USERGROUPNAME, GROUPTOEMULATE, MFACCESSFLAG, USERPRIVILEGE0, USERPRIVILEGE1,
            USERPRIVILEGE2, USERPRIVILEGE3, TIMEOUT, USERPRIVILEGE4, PASSWORDFLAGS, PASSWORDEXPIRES,
            PASSWORDDLLPATH, PASSWORDHISTDAYS, CONFIGRIGHTS, TIMEOUTTYPE, LOGVIEWPRIVS, LOGDELETEPRIVS,
            CONFIGRIGHTS2, USERPRIVILEGE5, USERPRIVILEGE6, USERPRIVILEGE7, PSWDPOLICYNUM, PINPOLICYNUM,
            CONTROLSETTINGS, UGAACCESS });
    }

    /// <summary>
    /// Plain string constants with the same text as the names given to setFieldIfDifferent and
    /// ColumnDefinition, for code that needs a column name without touching the descriptors and so
    /// without triggering the Columns initializer.
    /// </summary>
    public static class ColumnNames
    {
        public const string USERGROUPNUM = "usergroupnum";
        public const string USERGROUPNAME = "usergroupname";
        public const string GROUPTOEMULATE = "grouptoemulate";
        public const string MFACCESSFLAG = "mfaccessflag";
        public const string USERPRIVILEGE0 = "userprivilege0";
        public const string USERPRIVILEGE1 = "userprivilege1";
        public const string USERPRIVILEGE2 = "userprivilege2";
        public const string USERPRIVILEGE3 = "userprivilege3";
        public const string TIMEOUT = "timeout";
        public const string USERPRIVILEGE4 = "userprivilege4";
        public const string PASSWORDFLAGS = "passwordflags";
        public const string PASSWORDEXPIRES = "passwordexpires";
        public const string PASSWORDDLLPATH = "passworddllpath";
        public const string PASSWORDHISTDAYS = "passwordhistdays";
        public const string CONFIGRIGHTS = "configrights";
        public const string TIMEOUTTYPE = "timeouttype";
        public const string LOGVIEWPRIVS = "logviewprivs";
        public const string LOGDELETEPRIVS = "logdeleteprivs";
        public const string CONFIGRIGHTS2 = "configrights2";
        public const string USERPRIVILEGE5 = "userprivilege5";
        public const string USERPRIVILEGE6 = "userprivilege6";
        public const string USERPRIVILEGE7 = "userprivilege7";
        public const string PSWDPOLICYNUM = "pswdpolicynum";
        public const string PINPOLICYNUM = "pinpolicynum";
        public const string CONTROLSETTINGS = "controlsettings";
        public const string UGAACCESS = "ugaaccess";
    }
    /// <summary>
    /// Built when usergroup is first initialized; initTableDef uses only fresh ColumnDefinition
    /// objects and never reads Columns, which keeps Columns from reading this field while it is
    /// still null. Referencing Columns from initTableDef would let those descriptors be created
    /// against a null definition.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Cached table name, filled on the first read of TableName.
    /// </summary>
    private static string _tableName;

    // Static property for the table name
    public static string TableName
    {
        get
        {
            // The first read stores typeof(usergroup).Name, which is "usergroup", the same text
            // passed as the table name in initTableDef; later reads return the cached string.
            if (usergroup._tableName == null)
            {
                usergroup._tableName = typeof(usergroup).Name;
            }
            return usergroup._tableName;
        }
    }

    /// <summary>
    /// Initialize the columns in this table
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The lambda captures this instance, so each MapColumn call ties this object's own field,
        // passed by reference, to the shared descriptor; the calls list every field exactly once
        // and in the same order as Columns.All.
        builder.SetMapAction(objectMapper =>
        { // Map all columns here
            objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
            objectMapper.MapColumn(ref _usergroupname, Columns.USERGROUPNAME);
            objectMapper.MapColumn(ref _grouptoemulate, Columns.GROUPTOEMULATE);
            objectMapper.MapColumn(ref _mfaccessflag, Columns.MFACCESSFLAG);
            objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
            objectMapper.MapColumn(ref _userprivilege1, Columns.USERPRIVILEGE1);
            objectMapper.MapColumn(ref _userprivilege2, Columns.USERPRIVILEGE2);
            objectMapper.MapColumn(ref _userprivilege3, Columns.USERPRIVILEGE3);
            objectMapper.MapColumn(ref _timeout, Columns.TIMEOUT);
            objectMapper.MapColumn(ref _userprivilege4, Columns.USERPRIVILEGE4);
            objectMapper.MapColumn(ref _passwordflags, Columns.PASSWORDFLAGS);
            objectMapper.MapColumn(ref _passwordexpires, Columns.PASSWORDEXPIRES);
            objectMapper.MapColumn(ref _passworddllpath, Columns.PASSWORDDLLPATH);
            objectMapper.MapColumn(ref _passwordhistdays, Columns.PASSWORDHISTDAYS);
            objectMapper.MapColumn(ref _configrights, Columns.CONFIGRIGHTS);
            objectMapper.MapColumn(ref _timeouttype, Columns.TIMEOUTTYPE);
            objectMapper.MapColumn(ref _logviewprivs, Columns.LOGVIEWPRIVS);
            objectMapper.MapColumn(ref _logdeleteprivs, Columns.LOGDELETEPRIVS);
            objectMapper.MapColumn(ref _configrights2, Columns.CONFIGRIGHTS2);
            objectMapper.MapColumn(ref _userprivilege5, Columns.USERPRIVILEGE5);
            objectMapper.MapColumn(ref _userprivilege6, Columns.USERPRIVILEGE6);
            objectMapper.MapColumn(ref _userprivilege7, Columns.USERPRIVILEGE7);
            objectMapper.MapColumn(ref _pswdpolicynum, Columns.PSWDPOLICYNUM);
            objectMapper.MapColumn(ref _pinpolicynum, Columns.PINPOLICYNUM);
            objectMapper.MapColumn(ref _controlsettings, Columns.CONTROLSETTINGS);
            objectMapper.MapColumn(ref _ugaaccess, Columns.UGAACCESS);
        });
    }

    /// <summary>
    /// Set the Max Num Key
    /// </summary>
    /// <param name="dataSourceName">The data source name used to retrieve the key from</param>
    public override void SetMaxnumKey(string dataSourceName)
    {
        // Only a zero key is replaced: a row with usergroupnum 0 gets a fresh key from
        // KeyGenerator, while one that already holds 42 keeps 42 and the method does nothing.
        if (usergroupnum == 0L)
        {
			// Assigning through the property rather than the field sends the new key through
			// setFieldIfDifferent like any other change; LegacyKeys.Group is the same key that
			// initTableDef sets as MaxNumKey on the usergroupnum column.
			usergroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.Group);
            return;
        }
    }

    /// <summary>
    /// Returns a fixed false for every instance, independent of any field value.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }

    /// <summary>
    /// Called from the static field initializer of _tableDef; each call builds a new, separate
    /// definition rather than returning a shared one.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
        // The array size 26 must equal the number of entries, which the compiler enforces, and
        // each entry's position matters because the index definitions below pick columns by
        // position. Property names the private backing field, not the public property. Only
        // usergroupnum is marked primary, not identity, with its key drawn from LegacyKeys.Group.
        ColumnDefinition[] colDefs = new ColumnDefinition[26]
        { new ColumnDefinition("usergroupnum", DataType.Long)
                    {Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = (long)LegacyKeys.Group},
    new ColumnDefinition("usergroupname", DataType.Char, 255){Property = "_usergroupname"},
    new ColumnDefinition("grouptoemulate", DataType.Long){Property = "_grouptoemulate"},
    new ColumnDefinition("mfaccessflag", DataType.Long){Property = "_mfaccessflag"},
    new ColumnDefinition("userprivilege0", DataType.Long){Property = "_userprivilege0"},
    new ColumnDefinition("userprivilege1", DataType.Long){Property = "_userprivilege1"},
    new ColumnDefinition("userprivilege2", DataType.Long){Property = "_userprivilege2"},
    new ColumnDefinition("userprivilege3", DataType.Long){Property = "_userprivilege3"},
    new ColumnDefinition("timeout", DataType.Long){Property = "_timeout"},
    new ColumnDefinition("userprivilege4", DataType.Long){Property = "_userprivilege4"},
    new ColumnDefinition("passwordflags", DataType.Long){Property = "_passwordflags"},
    new ColumnDefinition("passwordexpires", DataType.Long){Property = "_passwordexpires"},
    new ColumnDefinition("passworddllpath", DataType.Char, 255){Property = "_passworddllpath"},
    new ColumnDefinition("passwordhistdays", DataType.Long){Property = "_passwordhistdays"},
    new ColumnDefinition("configrights", DataType.Long){Property = "_configrights"},
    new ColumnDefinition("timeouttype", DataType.Long){Property = "_timeouttype"},
    new ColumnDefinition("logviewprivs", DataType.Long){Property = "_logviewprivs"},
    new ColumnDefinition("logdeleteprivs", DataType.Long){Property = "_logdeleteprivs"},
    new ColumnDefinition("configrights2", DataType.Long){Property = "_configrights2"},
    new ColumnDefinition("userprivilege5", DataType.Long){Property = "_userprivilege5"},
    new ColumnDefinition("userprivilege6", DataType.Long){Property = "_userprivilege6"},
    new ColumnDefinition("userprivilege7", DataType.Long){Property = "_userprivilege7"},
    new ColumnDefinition("pswdpolicynum", DataType.Long){Property = "_pswdpolicynum"},
    new ColumnDefinition("pinpolicynum", DataType.Long){Property = "_pinpolicynum"},
    new ColumnDefinition("controlsettings", DataType.Long){Property = "_controlsettings"},
    new ColumnDefinition("ugaaccess", DataType.Long){Property = "_ugaaccess"},
        };

        // Indexes refer to columns by position in colDefs: usergroup1 is unique on usergroupnum
        // (colDefs[0]), usergroup2 covers usergroupnum then usergroupname (colDefs[1]) without a
        // uniqueness flag, and usergroup3 is unique on ugaaccess (colDefs[25]) followed by
        // usergroupnum. Inserting or reordering column entries above shifts these positions.
        IndexDefinition[] idxDefs = new IndexDefinition[3]
        { new IndexDefinition("usergroup1", new ColumnDefinition[] { colDefs[0] }, DbSpace.SystemData) {IsUnique = true},
    new IndexDefinition("usergroup2", new ColumnDefinition[] { colDefs[0], colDefs[1]}, DbSpace.SystemData),
    new IndexDefinition("usergroup3", new ColumnDefinition[] {colDefs[25], colDefs[0]}, DbSpace.SystemData) {IsUnique = true},
        };

        // Ties the table name, columns, indexes and DbSpace.SystemData placement to
        // typeof(usergroup); the final string argument is passed on as it stands.
        return new TableDefinition("usergroup", colDefs, idxDefs, DbSpace.SystemData, typeof(usergroup), "dranerel");
    }
}
}
