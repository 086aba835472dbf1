/*
 * Represents one row of the eisexternalauth table. A row holds a primary-key auth number, an auth
 * type, a user name, an encrypted password together with its crypto type and initialization-vector
 * text, and flags. The static TableDefinition from initTableDef gives the column names, the
 * character widths and a unique index, and it also backs every entry of the nested Columns class.
 * InitializeColumns ties each private field to its column for the framework's mapping, while the
 * public setters report changes through setFieldIfDifferent. SetMaxnumKey replaces a zero key with
 * one from KeyGenerator and leaves any other key as it is.
 */
using System; 
using Meldanix.Data; 
using FenteLor; 
using FenteLor.Common; 
namespace FenteLor {
    [Serializable()] 
    public sealed class eisexternalauth: DataObject {
        #region Fields 
        private long _eisextrnalauthnum; 
        private long _eisexternalauthtype; 
        /// <summary>
        /// The string fields start at Common.Default.ONBASE_DEFAULT_STRING instead of null. A new
        /// object therefore holds that default in username, encryptedpassword and initvectordata
        /// until they are set.
        /// </summary>
        private string _username = Common.Default.ONBASE_DEFAULT_STRING; 
        private string _encryptedpassword = Common.Default.ONBASE_DEFAULT_STRING; 
        private long _cryptotype; 
        private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING; 
        private long _flags; 
        #endregion 
        #region Constructor, destructor 
        public eisexternalauth() { 
        } 
        #endregion 
        [NonSerialized()] 
        static TableDefinition _tableDef = initTableDef(); 
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        } 
        #region Public properties
        /// <summary>
        /// Every copy of this name in the class uses the spelling eisextrnalauthnum: the setter
        /// string, Columns, ColumnNames and the column definition. Any code naming this column has
        /// to use that same spelling.
        /// </summary>
        public long eisextrnalauthnum { 
            get { 
                return _eisextrnalauthnum;
            } 
            set { 
                setFieldIfDifferent(ref _eisextrnalauthnum, value, "eisextrnalauthnum"); 
            } 
        } 
        public long eisexternalauthtype {
            get {
                return _eisexternalauthtype;
            }
            set {
                setFieldIfDifferent(ref _eisexternalauthtype, value, "eisexternalauthtype");
            }
        } 
        public string username {
            get {
                return _username;
            }
            set {
                setFieldIfDifferent(ref _username, value, "username");
            }
        } 
        /// <summary>
        /// Holds the text as it is stored. This class neither encrypts nor decrypts it, and
        /// cryptotype and initvectordata sit beside it as plain values.
        /// </summary>
        public string encryptedpassword {
            get {
                return _encryptedpassword;
            }
            set {
                setFieldIfDifferent(ref _encryptedpassword, value, "encryptedpassword");
            }
        } 
        public long cryptotype {
            get {
                return _cryptotype;
            }
            set {
                setFieldIfDifferent(ref _cryptotype, value, "cryptotype");
            }
        } 
        public string initvectordata {
            get {
                return _initvectordata;
            }
            set {
                setFieldIfDifferent(ref _initvectordata, value, "initvectordata");
            }
        } 
        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        private static string _tableName; 
        public static string TableName { 
            get { 
                // The first call caches the CLR type name, which equals the "eisexternalauth"
                // table name given to TableDefinition.
                if (_tableName == null) { 
                    _tableName = typeof(eisexternalauth).Name; 
                } 
                return _tableName; 
            } 
        }
        #endregion 

        public static class Columns
        {
            public static readonly IntegerColumn EISEXTRNALAUTHNUM = DatabaseColumn.Create<IntegerColumn>("eisextrnalauthnum", _tableDef);
            public static readonly IntegerColumn EISEXTERNALAUTHTYPE = DatabaseColumn.Create<IntegerColumn>("eisexternalauthtype", _tableDef);
            public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", _tableDef);
            public static readonly CharColumn ENCRYPTEDPASSWORD = DatabaseColumn.Create<CharColumn>("encryptedpassword", _tableDef);
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the seven columns in the same order as the fields array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { EISEXTRNALAUTHNUM, EISEXTERNALAUTHTYPE, USERNAME, ENCRYPTEDPASSWORD, CRYPTOTYPE, INITVECTORDATA, FLAGS });
        }
        public static class ColumnNames
        {
            public const string EISEXTRNALAUTHNUM = "eisextrnalauthnum";
            public const string EISEXTERNALAUTHTYPE = "eisexternalauthtype";
            public const string USERNAME = "username";
            public const string ENCRYPTEDPASSWORD = "encryptedpassword";
            public const string CRYPTOTYPE = "cryptotype";
            public const string INITVECTORDATA = "initvectordata";
            public const string FLAGS = "flags";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _eisextrnalauthnum, Columns.EISEXTRNALAUTHNUM);
                objectMapper.MapColumn(ref _eisexternalauthtype, Columns.EISEXTERNALAUTHTYPE);
                objectMapper.MapColumn(ref _username, Columns.USERNAME);
                objectMapper.MapColumn(ref _encryptedpassword, Columns.ENCRYPTEDPASSWORD);
                objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
                objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            }
            );
        }
        /// <summary>
        /// Only zero counts as unset. For example, a new object with eisextrnalauthnum 0 gets a key
        /// from KeyGenerator for LegacyKeys.EISExternalAuthorizationNum on the given data source,
        /// while an object already holding 42 keeps 42. Calling this a second time therefore leaves
        /// the key unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (eisextrnalauthnum == 0)
            {
                eisextrnalauthnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISExternalAuthorizationNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            // The widths bound the stored text: username holds up to 75 characters, and
            // encryptedpassword and initvectordata hold up to 255 each. Only the first column is
            // primary.
            ColumnDefinition[] fields = new ColumnDefinition[] { 
                    new ColumnDefinition("eisextrnalauthnum", DataType.INTEGER) { Property = "_eisextrnalauthnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1324}, 
                    new ColumnDefinition("eisexternalauthtype", DataType.INTEGER) { Property = "_eisexternalauthtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                    new ColumnDefinition("username", DataType.CHAR, 75) { Property = "_username", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                    new ColumnDefinition("encryptedpassword", DataType.CHAR, 255) { Property = "_encryptedpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                    new ColumnDefinition("cryptotype", DataType.INTEGER) { Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                    new ColumnDefinition("initvectordata", DataType.CHAR, 255) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                    new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
            }; 
            // Unique index on the primary-key column alone, placed in BACKGROUND like the table,
            // so two rows cannot share an eisextrnalauthnum.
            IndexDefinition[] indexes = new IndexDefinition[] { 
                    new IndexDefinition("eisexternalauth1", new ColumnDefinition[] { fields[0] }, DbSpace.BACKGROUND) { IsUnique = true }, 
            }; 
            return new TableDefinition("eisexternalauth", fields, indexes, DbSpace.BACKGROUND, typeof(eisexternalauth), "dranerel");
        }
    } 
}
