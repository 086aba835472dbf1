/*
 * Maps one row of the webintegrationsettings table in the dranerel schema onto a DataObject with
 * eighteen fields. initTableDef builds the table's column, key and index definitions once per
 * process into _tableDef. The nested Columns class builds typed column handles from that
 * definition, and InitializeColumns binds each handle to its backing field by reference. Property
 * setters pass every change through setFieldIfDifferent with the matching ColumnNames constant,
 * while the mapper writes the fields directly. SetMaxnumKey fills the integer primary key from a
 * data-source key generator only while that key is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
namespace FenteLor {
[Serializable]
public sealed class webintegrationsettings : DataObject {

        /// <summary>
        /// Built once by the type initializer and shared by every instance. Columns reads this
        /// field, so initTableDef must use only the ColumnNames constants and never Columns;
        /// otherwise those handles would be created while this field is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// All gathers the eighteen handles in the same order as the column definitions. A new
        /// column needs an entry here, in ColumnNames, in initTableDef and in InitializeColumns, or
        /// the four lists drift apart.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn WEBINTSETTINGSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WEBINTSETTINGSNUM, _tableDef);
            public static readonly IntegerColumn SERVICETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SERVICETYPE, _tableDef);
            public static readonly IntegerColumn INTEGRATIONTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INTEGRATIONTYPE, _tableDef);
            public static readonly CharColumn CLIENTID = DatabaseColumn.Create<CharColumn>(ColumnNames.CLIENTID, _tableDef);
            public static readonly CharColumn CLIENTSECRET = DatabaseColumn.Create<CharColumn>(ColumnNames.CLIENTSECRET, _tableDef);
            public static readonly CharColumn SERVERURL = DatabaseColumn.Create<CharColumn>(ColumnNames.SERVERURL, _tableDef);
            public static readonly IntegerColumn AUTHENTICATIONTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUTHENTICATIONTYPE, _tableDef);
            public static readonly CharColumn MAILACCTUSERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.MAILACCTUSERNAME, _tableDef);
            public static readonly CharColumn MAILACCTPASSWORD = DatabaseColumn.Create<CharColumn>(ColumnNames.MAILACCTPASSWORD, _tableDef);
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA, _tableDef);
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CRYPTOTYPE, _tableDef);
            public static readonly IntegerColumn SECRETCRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SECRETCRYPTOTYPE, _tableDef);
            public static readonly CharColumn SECRETINITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.SECRETINITVECTORDATA, _tableDef);
            public static readonly CharColumn REDIRECTURI = DatabaseColumn.Create<CharColumn>(ColumnNames.REDIRECTURI, _tableDef);
            public static readonly CharColumn PRIVATEKEY = DatabaseColumn.Create<CharColumn>(ColumnNames.PRIVATEKEY, _tableDef);
            public static readonly IntegerColumn PRIVATEKEYCRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRIVATEKEYCRYPTOTYPE, _tableDef);
            public static readonly CharColumn PRIVATEKEYINITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.PRIVATEKEYINITVECTORDATA, _tableDef);
            public static readonly VarcharColumn PRIVATEKEYTEXT = DatabaseColumn.Create<VarcharColumn>(ColumnNames.PRIVATEKEYTEXT, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                WEBINTSETTINGSNUM,
                SERVICETYPE,
                INTEGRATIONTYPE,
                CLIENTID,
                CLIENTSECRET,
                SERVERURL,
                AUTHENTICATIONTYPE,
                MAILACCTUSERNAME,
                MAILACCTPASSWORD,
                INITVECTORDATA,
                CRYPTOTYPE,
                SECRETCRYPTOTYPE,
                SECRETINITVECTORDATA,
                REDIRECTURI,
                PRIVATEKEY,
                PRIVATEKEYCRYPTOTYPE,
                PRIVATEKEYINITVECTORDATA,
                PRIVATEKEYTEXT
            });
        }

        /// <summary>
        /// The column handles, the property setters and the column definitions all share these
        /// constants, so changing one value renames that column everywhere in this class at once.
        /// </summary>
        public static class ColumnNames {
            public const string WEBINTSETTINGSNUM = "webintsettingsnum";
            public const string SERVICETYPE = "servicetype";
            public const string INTEGRATIONTYPE = "integrationtype";
            public const string CLIENTID = "clientid";
            public const string CLIENTSECRET = "clientsecret";
            public const string SERVERURL = "serverurl";
            public const string AUTHENTICATIONTYPE = "authenticationtype";
            public const string MAILACCTUSERNAME = "mailacctusername";
            public const string MAILACCTPASSWORD = "mailacctpassword";
            public const string INITVECTORDATA = "initvectordata";
            public const string CRYPTOTYPE = "cryptotype";
            public const string SECRETCRYPTOTYPE = "secretcryptotype";
            public const string SECRETINITVECTORDATA = "secretinitvectordata";
            public const string REDIRECTURI = "redirecturi";
            public const string PRIVATEKEY = "privatekey";
            public const string PRIVATEKEYCRYPTOTYPE = "privatekeycryptotype";
            public const string PRIVATEKEYINITVECTORDATA = "privatekeyinitvectordata";
            public const string PRIVATEKEYTEXT = "privatekeytext";
        }

        /// <summary>
        /// Every instance returns the same static definition object rather than a copy of its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Primary key. Zero means no key has been assigned yet, and SetMaxnumKey checks for
        /// exactly that value.
        /// </summary>
        private long _webintsettingsnum;
        public long webintsettingsnum {
            get {
                return _webintsettingsnum;
            }
            set {
                // Each setter passes the ColumnNames constant for its own column. The constant
                // must match the column that the same field is bound to in InitializeColumns.
                setFieldIfDifferent(ref _webintsettingsnum, value, ColumnNames.WEBINTSETTINGSNUM);
            }
        }

        private long _servicetype;
        public long servicetype {
            get {
                return _servicetype;
            }
            set {
                setFieldIfDifferent(ref _servicetype, value, ColumnNames.SERVICETYPE);
            }
        }

        private long _integrationtype;
        public long integrationtype {
            get {
                return _integrationtype;
            }
            set {
                setFieldIfDifferent(ref _integrationtype, value, ColumnNames.INTEGRATIONTYPE);
            }
        }

        /// <summary>
        /// String fields start at the shared default string constant, so a fresh object holds that
        /// value in every text column until a caller sets it or the mapper loads it.
        /// </summary>
        private string _clientid = Common.Default.ONBASE_DEFAULT_STRING;
        public string clientid {
            get {
                return _clientid;
            }
            set {
                setFieldIfDifferent(ref _clientid, value, ColumnNames.CLIENTID);
            }
        }

        private string _clientsecret = Common.Default.ONBASE_DEFAULT_STRING;
        public string clientsecret {
            get {
                return _clientsecret;
            }
            set {
                setFieldIfDifferent(ref _clientsecret, value, ColumnNames.CLIENTSECRET);
            }
        }

        private string _serverurl = Common.Default.ONBASE_DEFAULT_STRING;
        public string serverurl {
            get {
                return _serverurl;
            }
            set {
                setFieldIfDifferent(ref _serverurl, value, ColumnNames.SERVERURL);
            }
        }

        private long _authenticationtype;
        public long authenticationtype {
            get {
                return _authenticationtype;
            }
            set {
                setFieldIfDifferent(ref _authenticationtype, value, ColumnNames.AUTHENTICATIONTYPE);
            }
        }

        private string _mailacctusername = Common.Default.ONBASE_DEFAULT_STRING;
        public string mailacctusername {
            get {
                return _mailacctusername;
            }
            set {
                setFieldIfDifferent(ref _mailacctusername, value, ColumnNames.MAILACCTUSERNAME);
            }
        }

        private string _mailacctpassword = Common.Default.ONBASE_DEFAULT_STRING;
        public string mailacctpassword {
            get {
                return _mailacctpassword;
            }
            set {
                setFieldIfDifferent(ref _mailacctpassword, value, ColumnNames.MAILACCTPASSWORD);
            }
        }

        private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
        public string initvectordata {
            get {
                return _initvectordata;
            }
            set {
                setFieldIfDifferent(ref _initvectordata, value, ColumnNames.INITVECTORDATA);
            }
        }

        private long _cryptotype;
        public long cryptotype {
            get {
                return _cryptotype;
            }
            set {
                setFieldIfDifferent(ref _cryptotype, value, ColumnNames.CRYPTOTYPE);
            }
        }

        private long _secretcryptotype;
        public long secretcryptotype {
            get {
                return _secretcryptotype;
            }
            set {
                setFieldIfDifferent(ref _secretcryptotype, value, ColumnNames.SECRETCRYPTOTYPE);
            }
        }

        private string _secretinitvectordata = Common.Default.ONBASE_DEFAULT_STRING;
        public string secretinitvectordata {
            get {
                return _secretinitvectordata;
            }
            set {
                setFieldIfDifferent(ref _secretinitvectordata, value, ColumnNames.SECRETINITVECTORDATA);
            }
        }

        private string _redirecturi = Common.Default.ONBASE_DEFAULT_STRING;
        public string redirecturi {
            get {
                return _redirecturi;
            }
            set {
                setFieldIfDifferent(ref _redirecturi, value, ColumnNames.REDIRECTURI);
            }
        }

        private string _privatekey = Common.Default.ONBASE_DEFAULT_STRING;
        public string privatekey {
            get {
                return _privatekey;
            }
            set {
                setFieldIfDifferent(ref _privatekey, value, ColumnNames.PRIVATEKEY);
            }
        }

        private long _privatekeycryptotype;
        public long privatekeycryptotype {
            get {
                return _privatekeycryptotype;
            }
            set {
                setFieldIfDifferent(ref _privatekeycryptotype, value, ColumnNames.PRIVATEKEYCRYPTOTYPE);
            }
        }

        private string _privatekeyinitvectordata = Common.Default.ONBASE_DEFAULT_STRING;
        public string privatekeyinitvectordata {
            get {
                return _privatekeyinitvectordata;
            }
            set {
                setFieldIfDifferent(ref _privatekeyinitvectordata, value, ColumnNames.PRIVATEKEYINITVECTORDATA);
            }
        }

        /// <summary>
        /// The only varchar column, sized up to 64000 in initTableDef; every other text column in
        /// this table is char of 255.
        /// </summary>
        private string _privatekeytext = Common.Default.ONBASE_DEFAULT_STRING;
        public string privatekeytext {
            get {
                return _privatekeytext;
            }
            set {
                setFieldIfDifferent(ref _privatekeytext, value, ColumnNames.PRIVATEKEYTEXT);
            }
        }

        /// <summary>
        /// Filled on first read from the class name, giving "webintegrationsettings", which matches
        /// the literal passed to TableDefinition. Renaming the class would change this value but
        /// not the definition. Two threads reading at once both compute the same string, so the
        /// unguarded check only repeats work.
        /// </summary>
        private static string _tableName;
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(webintegrationsettings).Name;
                }
                return _tableName;
            }
        }


        /// <summary>
        /// Binds each backing field by reference to its column handle. Values the mapper reads or
        /// writes therefore go straight to the fields and never pass through the property setters
        /// or setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _webintsettingsnum, Columns.WEBINTSETTINGSNUM);
                objectMapper.MapColumn(ref _servicetype, Columns.SERVICETYPE);
                objectMapper.MapColumn(ref _integrationtype, Columns.INTEGRATIONTYPE);
                objectMapper.MapColumn(ref _clientid, Columns.CLIENTID);
                objectMapper.MapColumn(ref _clientsecret, Columns.CLIENTSECRET);
                objectMapper.MapColumn(ref _serverurl, Columns.SERVERURL);
                objectMapper.MapColumn(ref _authenticationtype, Columns.AUTHENTICATIONTYPE);
                objectMapper.MapColumn(ref _mailacctusername, Columns.MAILACCTUSERNAME);
                objectMapper.MapColumn(ref _mailacctpassword, Columns.MAILACCTPASSWORD);
                objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
                objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
                objectMapper.MapColumn(ref _secretcryptotype, Columns.SECRETCRYPTOTYPE);
                objectMapper.MapColumn(ref _secretinitvectordata, Columns.SECRETINITVECTORDATA);
                objectMapper.MapColumn(ref _redirecturi, Columns.REDIRECTURI);
                objectMapper.MapColumn(ref _privatekey, Columns.PRIVATEKEY);
                objectMapper.MapColumn(ref _privatekeycryptotype, Columns.PRIVATEKEYCRYPTOTYPE);
                objectMapper.MapColumn(ref _privatekeyinitvectordata, Columns.PRIVATEKEYINITVECTORDATA);
                objectMapper.MapColumn(ref _privatekeytext, Columns.PRIVATEKEYTEXT);
            });
        }


        /// <summary>
        /// Assigns a key only while webintsettingsnum is zero. A new object at 0 gets the next
        /// value from KeyGenerator for LegacyKeys.WebIntegrationSettingsNum on the named data
        /// source. An object already holding 42 keeps 42, so a second call never replaces a key.
        /// The assignment goes through the property setter, so it passes through
        /// setFieldIfDifferent like any caller's change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (this.webintsettingsnum == default(long)) {
                this.webintsettingsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WebIntegrationSettingsNum);
            }
        }

        /// <summary>
        /// Fixed at false for every instance of this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// The Property strings must equal the backing field names exactly. They are plain strings,
        /// so renaming a field would not update them. MaxNumKey is set on the primary key column
        /// only, and every text column except privatekeytext is char of 255.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] coldefs = new ColumnDefinition[]{
                    new ColumnDefinition(ColumnNames.WEBINTSETTINGSNUM, DataType.IntType) { IsPrimary = true, Property = "_webintsettingsnum", MaxNumKey = 1312 },
                    new ColumnDefinition(ColumnNames.SERVICETYPE, DataType.IntType) { Property = "_servicetype" },
                    new ColumnDefinition(ColumnNames.INTEGRATIONTYPE, DataType.IntType) { Property = "_integrationtype" },
                    new ColumnDefinition(ColumnNames.CLIENTID, DataType.CharType, 255) { Property = "_clientid" },
                    new ColumnDefinition(ColumnNames.CLIENTSECRET, DataType.CharType, 255) { Property = "_clientsecret" },
                    new ColumnDefinition(ColumnNames.SERVERURL, DataType.CharType, 255) { Property = "_serverurl" },
                    new ColumnDefinition(ColumnNames.AUTHENTICATIONTYPE, DataType.IntType) { Property = "_authenticationtype" },
                    new ColumnDefinition(ColumnNames.MAILACCTUSERNAME, DataType.CharType, 255) { Property = "_mailacctusername" },
                    new ColumnDefinition(ColumnNames.MAILACCTPASSWORD, DataType.CharType, 255) { Property = "_mailacctpassword" },
                    new ColumnDefinition(ColumnNames.INITVECTORDATA, DataType.CharType, 255) { Property = "_initvectordata" },
                    new ColumnDefinition(ColumnNames.CRYPTOTYPE, DataType.IntType) { Property = "_cryptotype" },
                    new ColumnDefinition(ColumnNames.SECRETCRYPTOTYPE, DataType.IntType) { Property = "_secretcryptotype" },
                    new ColumnDefinition(ColumnNames.SECRETINITVECTORDATA, DataType.CharType, 255) { Property = "_secretinitvectordata" },
                    new ColumnDefinition(ColumnNames.REDIRECTURI, DataType.CharType, 255) { Property = "_redirecturi" },
                    new ColumnDefinition(ColumnNames.PRIVATEKEY, DataType.CharType, 255) { Property = "_privatekey" },
                    new ColumnDefinition(ColumnNames.PRIVATEKEYCRYPTOTYPE, DataType.IntType) { Property = "_privatekeycryptotype" },
                    new ColumnDefinition(ColumnNames.PRIVATEKEYINITVECTORDATA, DataType.CharType, 255) { Property = "_privatekeyinitvectordata" },
                    new ColumnDefinition(ColumnNames.PRIVATEKEYTEXT, DataType.VarcharType, 64000) { Property = "_privatekeytext" },
            };
            // Indexes refer to columns by array position. The first is unique on coldefs[0], the
            // primary key, and the second is non-unique on coldefs[1], servicetype. Reordering
            // coldefs would therefore silently change which columns are indexed.
            IndexDefinition[] idxdefs = new IndexDefinition[]{
                    new IndexDefinition("webintegrationsettings1", new ColumnDefinition[]{coldefs[0]}, DbSpace.DATA) { IsUnique = true },
                    new IndexDefinition("webintegrationsettings2", new ColumnDefinition[]{coldefs[1]}, DbSpace.DATA),
            };
            // The table name and schema are literal strings here, independent of TableName and of
            // the class name.
            return new TableDefinition("webintegrationsettings", coldefs, idxdefs, DbSpace.DATA, typeof(webintegrationsettings), schemaName: "dranerel");
        }

        /// <summary>
        /// Leaves every field at its initializer: longs at zero and strings at the shared default.
        /// SetMaxnumKey therefore treats a newly built object as having no key.
        /// </summary>
        public webintegrationsettings() {
        }
    }
}
