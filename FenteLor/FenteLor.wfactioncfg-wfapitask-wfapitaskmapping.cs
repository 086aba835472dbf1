/*
 * Describes three database tables, wfactioncfg, wfapitask and wfapitaskmapping, each as a sealed
 * Meldanix.Data.DataObject subclass whose properties wrap private fields. Each class builds one
 * static TableDefinition in initTableDef during type initialization. Its nested Columns class then
 * creates typed column objects by name against that definition, and InitializeColumns binds the
 * private fields to those column objects by reference for the data layer. Every property setter
 * hands its change to the base setFieldIfDifferent helper together with the column name. Of the
 * three, only wfapitask fills in a key in SetMaxnumKey; the other two leave it empty.
 */
namespace FenteLor {
    /// <summary>
    /// A wfactioncfg row is identified by the pair actionnum and seqnum together, and also carries
    /// a flags value and a configxml text of up to 64000 characters.
    /// </summary>
    [System.Serializable]
    public sealed class wfactioncfg : Meldanix.Data.DataObject {
        /// <summary>
        /// These long fields start at 0 until a setter or the mapper gives them a value.
        /// </summary>
        private long _actionnum;
        private long _flags;
        private long _seqnum;
        /// <summary>
        /// Starts as null and is filled the first time TableName is read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Returns the one static definition built by initTableDef, so every instance reports the
        /// same table, columns and indexes.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// The string passed to setFieldIfDifferent must stay the same as the column name in
        /// initTableDef and ColumnNames, so rename all three together.
        /// </summary>
        public long actionnum {
            get {
                return _actionnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _actionnum, value, "actionnum");
            }
        }
        public long flags {
            get {
                return _flags;
            }
            set {
                base.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        /// <summary>
        /// The backing field is declared further down. Its initializer still runs before the
        /// constructor body, so a new object starts with the shared default string, not null.
        /// </summary>
        public string configxml {
            get {
                return _configxml;
            }
            set {
                base.setFieldIfDifferent<string>(ref _configxml, value, "configxml");
            }
        }
        /// <summary>
        /// seqnum is the second half of the primary key, so the pair, not actionnum alone,
        /// identifies a row.
        /// </summary>
        public long seqnum {
            get {
                return _seqnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
            }
        }
        /// <summary>
        /// The (object) cast makes the null test a plain reference comparison.
        /// typeof(wfactioncfg).Name gives the same text as the table name passed in initTableDef.
        /// Two threads reading it for the first time may both assign it, but they store equal
        /// strings.
        /// </summary>
        public static string TableName {
            get {
                if ((object)_tableName == null) {
                    _tableName = typeof(wfactioncfg).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// The lambda captures this and passes each field by ref, so the mapper reads and writes
        /// this instance's storage directly. The first use of Columns here needs _tableDef to be
        /// built already, and it is, because _tableDef is set during type initialization.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _configxml, Columns.CONFIGXML);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }
        /// <summary>
        /// Nothing is generated here, matching MaxNumKey 0 on every column. A new object that is
        /// never assigned keys keeps 0 in both actionnum and seqnum.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        /// <summary>
        /// Returning false keeps this type on the standard key generation path of the base class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        /// <summary>
        /// This runs once, from the _tableDef static initializer. The array order must match the
        /// property order in InitializeColumns and Columns.All, because the index below picks
        /// columns by position.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
                    new Meldanix.Data.ColumnDefinition("actionnum", Meldanix.Data.DataType.BigInt) {Property = "_actionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.BigInt) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("configxml", Meldanix.Data.DataType.String, 64000) { Property = "_configxml", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.BigInt) {Property = "_seqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
            };
            // columns[0] is actionnum. Reordering the array would silently index a different
            // column. No IsUnique is set, so several seqnum rows can share an actionnum.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
                new Meldanix.Data.IndexDefinition("wfactioncfg1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.INDEX_DATASPACE)
            };
            // The table name literal equals what TableName returns. The type argument ties the
            // definition back to this class.
            return new Meldanix.Data.TableDefinition("wfactioncfg", columns, indexes, Meldanix.Data.DbSpace.INDEX_DATASPACE, typeof(wfactioncfg), "dranerel");
        }
        /// <summary>
        /// The default string comes from a shared constant, so every new object starts with the
        /// same configxml value.
        /// </summary>
        private string _configxml = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The constructor is empty, so every default comes from the field initializers: 0 for the
        /// longs and the shared default string for configxml.
        /// </summary>
        public wfactioncfg() {}
        /// <summary>
        /// Static initializers run in textual order, so _tableName is already null when
        /// initTableDef runs.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Each column is looked up by name in _tableDef, so every name here must exist in
        /// initTableDef. Reading wfactioncfg._tableDef triggers initialization of the outer type
        /// first. initTableDef must never touch Columns, or Columns would be built while _tableDef
        /// is still null.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("actionnum", wfactioncfg._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", wfactioncfg._tableDef);
            public static readonly Meldanix.Data.VarcharColumn CONFIGXML = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("configxml", wfactioncfg._tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", wfactioncfg._tableDef);
            /// <summary>
            /// All lists the columns in the same order as the definition array, giving one object
            /// for selecting every column.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                ACTIONNUM, FLAGS, CONFIGXML, SEQNUM});
        }
        /// <summary>
        /// These are compile-time constants, so they can be used where a constant is required. They
        /// repeat the literals in initTableDef and the setters and must be kept in step with them.
        /// </summary>
        public static class ColumnNames {
            public const string ACTIONNUM = "actionnum";
            public const string FLAGS = "flags";
            public const string CONFIGXML = "configxml";
            public const string SEQNUM = "seqnum";
        }
    }
}

namespace FenteLor {
    /// <summary>
    /// A wfapitask row is keyed by apitasknum, must have a unique apitaskname, and holds ten
    /// further long columns.
    /// </summary>
    [System.Serializable]
    public sealed class wfapitask : Meldanix.Data.DataObject {
        /// <summary>
        /// These long fields start at 0. apitasknum staying at 0 is the signal SetMaxnumKey uses to
        /// generate a key.
        /// </summary>
        private long _apitasknum;
        private long _onfoundtasklistnum;
        private long _onnotfoundtasklistnum;
        private long _wfcontentype;
        private long _portfoliorelnum;
        private long _propbagtype;
        private long _itemtypenum;
        private long _rmapplicationid;
        private long _classid;
        private long _configversion;
        private long _flags;
        private static string _tableName;
        /// <summary>
        /// Every instance returns the one shared definition built by initTableDef.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        public long apitasknum {
            get {
                return _apitasknum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _apitasknum, value, "apitasknum");
            }
        }
        /// <summary>
        /// The backing field is declared near the constructor with the shared default string. Its
        /// column is Char(50), and wfapitask2 keeps its values unique.
        /// </summary>
        public string apitaskname {
            get {
                return _apitaskname;
            }
            set {
                base.setFieldIfDifferent<string>(ref _apitaskname, value, "apitaskname");
            }
        }
        /// <summary>
        /// onfoundtasklistnum and onnotfoundtasklistnum are plain long columns. No constraint in
        /// initTableDef ties them to another table.
        /// </summary>
        public long onfoundtasklistnum {
            get {
                return _onfoundtasklistnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _onfoundtasklistnum, value, "onfoundtasklistnum");
            }
        }
        public long onnotfoundtasklistnum {
            get {
                return _onnotfoundtasklistnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _onnotfoundtasklistnum, value, "onnotfoundtasklistnum");
            }
        }
        public long wfcontentype {
            get {
                return _wfcontentype;
            }
            set {
                base.setFieldIfDifferent<long>(ref _wfcontentype, value, "wfcontentype");
            }
        }
        public long portfoliorelnum {
            get {
                return _portfoliorelnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _portfoliorelnum, value, "portfoliorelnum");
            }
        }
        public long propbagtype {
            get {
                return _propbagtype;
            }
            set {
                base.setFieldIfDifferent<long>(ref _propbagtype, value, "propbagtype");
            }
        }
        public long itemtypenum {
            get {
                return _itemtypenum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
            }
        }
        public long rmapplicationid {
            get {
                return _rmapplicationid;
            }
            set {
                base.setFieldIfDifferent<long>(ref _rmapplicationid, value, "rmapplicationid");
            }
        }
        public long classid {
            get {
                return _classid;
            }
            set {
                base.setFieldIfDifferent<long>(ref _classid, value, "classid");
            }
        }
        public long configversion {
            get {
                return _configversion;
            }
            set {
                base.setFieldIfDifferent<long>(ref _configversion, value, "configversion");
            }
        }
        public long flags {
            get {
                return _flags;
            }
            set {
                base.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        /// <summary>
        /// The name is cached on first read. typeof(wfapitask).Name matches the table name literal
        /// in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((object)_tableName == null) {
                    _tableName = typeof(wfapitask).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Twelve fields are bound by ref, in the same order as the definition array and
        /// Columns.All. A field added to the class but left out here is never read or written by
        /// the mapper.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _apitasknum, Columns.APITASKNUM);
                objectMapper.MapColumn(ref _apitaskname, Columns.APITASKNAME);
                objectMapper.MapColumn(ref _onfoundtasklistnum, Columns.ONFOUNDTASKLISTNUM);
                objectMapper.MapColumn(ref _onnotfoundtasklistnum, Columns.ONNOTFOUNDTASKLISTNUM);
                objectMapper.MapColumn(ref _wfcontentype, Columns.WFCONTENTYPE);
                objectMapper.MapColumn(ref _portfoliorelnum, Columns.PORTFOLIORELNUM);
                objectMapper.MapColumn(ref _propbagtype, Columns.PROPBAGTYPE);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _rmapplicationid, Columns.RMAPPLICATIONID);
                objectMapper.MapColumn(ref _classid, Columns.CLASSID);
                objectMapper.MapColumn(ref _configversion, Columns.CONFIGVERSION);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// The key is generated only while apitasknum is 0. For example, a new object with
        /// apitasknum 0 receives the value from KeyGenerator for dataSourceName, while an object
        /// already set to 42 keeps 42. The assignment goes through the property setter, so it
        /// passes through setFieldIfDifferent like any other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (apitasknum == 0) {
                apitasknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.APITaskNum);
            }
        }
        /// <summary>
        /// Returning false keeps the standard key path, with legacy key generation supplied by
        /// SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        /// <summary>
        /// apitasknum is the only column flagged IsPrimary and the only one with a nonzero
        /// MaxNumKey. Every other column has MaxNumKey 0.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
                    new Meldanix.Data.ColumnDefinition("apitasknum", Meldanix.Data.DataType.BigInt) {Property = "_apitasknum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1415 },
                    new Meldanix.Data.ColumnDefinition("apitaskname", Meldanix.Data.DataType.Char, 50) { Property = "_apitaskname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("onfoundtasklistnum", Meldanix.Data.DataType.BigInt) {Property = "_onfoundtasklistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("onnotfoundtasklistnum", Meldanix.Data.DataType.BigInt) {Property = "_onnotfoundtasklistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("wfcontentype", Meldanix.Data.DataType.BigInt) {Property = "_wfcontentype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("portfoliorelnum", Meldanix.Data.DataType.BigInt) {Property = "_portfoliorelnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("propbagtype", Meldanix.Data.DataType.BigInt) {Property = "_propbagtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.BigInt) {Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("rmapplicationid", Meldanix.Data.DataType.BigInt) {Property = "_rmapplicationid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("classid", Meldanix.Data.DataType.BigInt) {Property = "_classid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("configversion", Meldanix.Data.DataType.BigInt) {Property = "_configversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.BigInt) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // The inline comments give the column at each array position. wfapitask1 is unique and
            // clustered on the key. wfapitask2 makes apitaskname unique, so a second row with an
            // existing name is refused wherever the table carries this index.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
                new Meldanix.Data.IndexDefinition("wfapitask1", new Meldanix.Data.ColumnDefinition[]{columns[0]/* apitasknum */}, Meldanix.Data.DbSpace.INDEX_DATASPACE) { IsUnique = true, IsClustered = true },
                new Meldanix.Data.IndexDefinition("wfapitask2", new Meldanix.Data.ColumnDefinition[]{columns[1]/* apitaskname */}, Meldanix.Data.DbSpace.INDEX_DATASPACE) { IsUnique = true }
            };
            // The literal "wfapitask" matches TableName. The type argument links the definition to
            // this class.
            return new Meldanix.Data.TableDefinition("wfapitask", columns, indexes, Meldanix.Data.DbSpace.INDEX_DATASPACE, typeof(wfapitask), "dranerel");
        }
        /// <summary>
        /// apitaskname starts with the shared default string rather than null.
        /// </summary>
        private string _apitaskname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public wfapitask() {}
        /// <summary>
        /// This is built during type initialization, before any Columns field reads it.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Each name passed to Create must be a column defined in initTableDef. apitaskname uses
        /// CharColumn to match its Char definition, and the rest use IntegerColumn to match BigInt.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn APITASKNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("apitasknum", wfapitask._tableDef);
            public static readonly Meldanix.Data.CharColumn APITASKNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("apitaskname", wfapitask._tableDef);
            public static readonly Meldanix.Data.IntegerColumn ONFOUNDTASKLISTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("onfoundtasklistnum", wfapitask._tableDef);
            public static readonly Meldanix.Data.IntegerColumn ONNOTFOUNDTASKLISTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("onnotfoundtasklistnum", wfapitask._tableDef);
            public static readonly Meldanix.Data.IntegerColumn WFCONTENTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfcontentype", wfapitask._tableDef);
            public static readonly Meldanix.Data.IntegerColumn PORTFOLIORELNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("portfoliorelnum", wfapitask._tableDef);
            public static readonly Meldanix.Data.IntegerColumn PROPBAGTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("propbagtype", wfapitask._tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", wfapitask._tableDef);
            public static readonly Meldanix.Data.IntegerColumn RMAPPLICATIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rmapplicationid", wfapitask._tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLASSID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("classid", wfapitask._tableDef);
            public static readonly Meldanix.Data.IntegerColumn CONFIGVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("configversion", wfapitask._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", wfapitask._tableDef);
            /// <summary>
            /// All holds the twelve columns in the same order as the definition array.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                APITASKNUM, APITASKNAME, ONFOUNDTASKLISTNUM, ONNOTFOUNDTASKLISTNUM, WFCONTENTYPE, 
                PORTFOLIORELNUM, PROPBAGTYPE, ITEMTYPENUM, RMAPPLICATIONID, CLASSID, 
                CONFIGVERSION, FLAGS});
        }
        /// <summary>
        /// These constants repeat the column name literals used elsewhere in the class and must be
        /// changed together with them.
        /// </summary>
        public static class ColumnNames {
            public const string APITASKNUM = "apitasknum";
            public const string APITASKNAME = "apitaskname";
            public const string ONFOUNDTASKLISTNUM = "onfoundtasklistnum";
            public const string ONNOTFOUNDTASKLISTNUM = "onnotfoundtasklistnum";
            public const string WFCONTENTYPE = "wfcontentype";
            public const string PORTFOLIORELNUM = "portfoliorelnum";
            public const string PROPBAGTYPE = "propbagtype";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string RMAPPLICATIONID = "rmapplicationid";
            public const string CLASSID = "classid";
            public const string CONFIGVERSION = "configversion";
            public const string FLAGS = "flags";
        }
    }
}

namespace FenteLor {
    /// <summary>
    /// A wfapitaskmapping row ties an apitasknum to three Char(255) strings, jsonpath,
    /// wfpropertyname and wvattribdottedaddress, plus keytypenum, mappingtype and flags.
    /// </summary>
    [System.Serializable]
    public sealed class wfapitaskmapping : Meldanix.Data.DataObject {        
        /// <summary>
        /// These long fields start at 0 until they are set or loaded.
        /// </summary>
        private long _apitasknum;
        private long _keytypenum;
        private long _mappingtype;
        private long _flags;
        private static string _tableName;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        public long apitasknum {
            get {
                return _apitasknum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _apitasknum, value, "apitasknum");
            }
        }
        /// <summary>
        /// The backing fields of the three string properties are declared near the constructor and
        /// start with the shared default string.
        /// </summary>
        public string jsonpath {
            get {
                return _jsonpath;
            }
            set {
                base.setFieldIfDifferent<string>(ref _jsonpath, value, "jsonpath");
            }
        }
        public string wfpropertyname {
            get {
                return _wfpropertyname;
            }
            set {
                base.setFieldIfDifferent<string>(ref _wfpropertyname, value, "wfpropertyname");
            }
        }
        public long keytypenum {
            get {
                return _keytypenum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum");
            }
        }
        public string wvattribdottedaddress {
            get {
                return _wvattribdottedaddress;
            }
            set {
                base.setFieldIfDifferent<string>(ref _wvattribdottedaddress, value, "wvattribdottedaddress");
            }
        }
        public long mappingtype {
            get {
                return _mappingtype;
            }
            set {
                base.setFieldIfDifferent<long>(ref _mappingtype, value, "mappingtype");
            }
        }
        public long flags {
            get {
                return _flags;
            }
            set {
                base.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        /// <summary>
        /// The name is computed once from the type name, which matches the table name literal in
        /// initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((object)_tableName == null) {
                    _tableName = typeof(wfapitaskmapping).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Seven fields are bound by ref, in the same order as the definition array. Each Columns
        /// reference must name a column that exists in _tableDef.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _apitasknum, Columns.APITASKNUM);
                objectMapper.MapColumn(ref _jsonpath, Columns.JSONPATH);
                objectMapper.MapColumn(ref _wfpropertyname, Columns.WFPROPERTYNAME);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _wvattribdottedaddress, Columns.WVATTRIBDOTTEDADDRESS);
                objectMapper.MapColumn(ref _mappingtype, Columns.MAPPINGTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Left empty: no column here is flagged IsPrimary or given a MaxNumKey, so no key is
        /// generated and apitasknum keeps whatever value the caller assigned.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        /// <summary>
        /// Returning false keeps this type on the standard key generation path of the base class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        /// <summary>
        /// Every column has IsPrimary false and MaxNumKey 0, so the definition declares no primary
        /// key for this table.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
                    new Meldanix.Data.ColumnDefinition("apitasknum", Meldanix.Data.DataType.BigInt) {Property = "_apitasknum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("jsonpath", Meldanix.Data.DataType.Char, 255) { Property = "_jsonpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("wfpropertyname", Meldanix.Data.DataType.Char, 255) { Property = "_wfpropertyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.BigInt) {Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("wvattribdottedaddress", Meldanix.Data.DataType.Char, 255) { Property = "_wvattribdottedaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("mappingtype", Meldanix.Data.DataType.BigInt) {Property = "_mappingtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.BigInt) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // The single index is on columns[0], apitasknum. It sets no IsUnique, so many mapping
            // rows may share one apitasknum value and be found through it.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
                new Meldanix.Data.IndexDefinition("wfapitaskmapping1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.INDEX_DATASPACE)
            };
            return new Meldanix.Data.TableDefinition("wfapitaskmapping", columns, indexes, Meldanix.Data.DbSpace.INDEX_DATASPACE, typeof(wfapitaskmapping), "dranerel");
        }
        /// <summary>
        /// These three initializers give every new object the shared default string in each text
        /// column rather than null.
        /// </summary>
        private string _jsonpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _wfpropertyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _wvattribdottedaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public wfapitaskmapping() {}
        /// <summary>
        /// This is built once during type initialization, before the nested Columns class reads it.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The three string columns use CharColumn to match their Char(255) definitions, and the
        /// four long columns use IntegerColumn to match BigInt.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn APITASKNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("apitasknum", wfapitaskmapping._tableDef);
            public static readonly Meldanix.Data.CharColumn JSONPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("jsonpath", wfapitaskmapping._tableDef);
            public static readonly Meldanix.Data.CharColumn WFPROPERTYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("wfpropertyname", wfapitaskmapping._tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", wfapitaskmapping._tableDef);
            public static readonly Meldanix.Data.CharColumn WVATTRIBDOTTEDADDRESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("wvattribdottedaddress", wfapitaskmapping._tableDef);
            public static readonly Meldanix.Data.IntegerColumn MAPPINGTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mappingtype", wfapitaskmapping._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", wfapitaskmapping._tableDef);
            /// <summary>
            /// All holds the seven columns in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                APITASKNUM, JSONPATH, WFPROPERTYNAME, KEYTYPENUM, WVATTRIBDOTTEDADDRESS, 
                MAPPINGTYPE, FLAGS});
        }
        /// <summary>
        /// These constants duplicate the literals in initTableDef and the setters, and a rename
        /// must update every copy.
        /// </summary>
        public static class ColumnNames {
            public const string APITASKNUM = "apitasknum";
            public const string JSONPATH = "jsonpath";
            public const string WFPROPERTYNAME = "wfpropertyname";
            public const string KEYTYPENUM = "keytypenum";
            public const string WVATTRIBDOTTEDADDRESS = "wvattribdottedaddress";
            public const string MAPPINGTYPE = "mappingtype";
            public const string FLAGS = "flags";
        }
    }
}
