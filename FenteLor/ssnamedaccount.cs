/*
 * Maps one row of the ssnamedaccount table: a key, the number of an ssinfosource row, a mailbox
 * name, an item type number and a flag word. initTableDef builds the static table definition
 * first, the nested Columns class binds its column objects to it, and InitializeColumns lets the
 * mapper reach the private fields by reference. SetMaxnumKey assigns namedaccountnum from the
 * NamedAccountNum legacy counter only when it is zero. Until they are set, the other numeric
 * fields start at zero and the mailbox name at the library default string.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    /// <summary>
    /// Row of the ssnamedaccount table: one mailbox name tied to an info source through
    /// infosourcenum, with a primary key drawn from the NamedAccountNum counter.
    /// </summary>
    [Serializable()]
    public sealed class ssnamedaccount : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// The names here, in ColumnNames and in initTableDef are three copies of the same
            /// strings and must stay equal.
            /// </summary>
            public static readonly IntegerColumn NAMEDACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("namedaccountnum", _tableDef);
            /// <summary>
            /// Holds the ssinfosource key, but no index or constraint covers this column here.
            /// </summary>
            public static readonly IntegerColumn INFOSOURCENUM = DatabaseColumn.Create<IntegerColumn>("infosourcenum", _tableDef);
            /// <summary>
            /// MAILBOXNAME is the only text column, and it is 255 characters wide.
            /// </summary>
            public static readonly CharColumn MAILBOXNAME = DatabaseColumn.Create<CharColumn>("mailboxname", _tableDef);
            public static readonly IntegerColumn UNIDITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("uniditemtypenum", _tableDef);
            public static readonly IntegerColumn NAMEDACCTFLAGS = DatabaseColumn.Create<IntegerColumn>("namedacctflags", _tableDef);
            /// <summary>
            /// Lists the same five columns in the same order as initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                NAMEDACCOUNTNUM, 
                INFOSOURCENUM, 
                MAILBOXNAME, 
                UNIDITEMTYPENUM, 
                NAMEDACCTFLAGS);
        }
        public static class ColumnNames
        {
            public const string NAMEDACCOUNTNUM = "namedaccountnum";
            public const string INFOSOURCENUM = "infosourcenum";
            public const string MAILBOXNAME = "mailboxname";
            public const string UNIDITEMTYPENUM = "uniditemtypenum";
            public const string NAMEDACCTFLAGS = "namedacctflags";
        }
        #region Database Table Definition
        /// <summary>
        /// Created once during static initialisation, and every instance returns this same object
        /// from GetTableDefinition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        /// <summary>
        /// Stays zero until SetMaxnumKey or the mapper assigns it, and zero is the marker for no
        /// key.
        /// </summary>
        private long _namedaccountnum;
        /// <summary>
        /// Holds an infosourcenum from ssinfosource, but nothing in this class checks that such a
        /// row exists.
        /// </summary>
        private long _infosourcenum;
        private long _uniditemtypenum;
        private long _namedacctflags;
        private static string _tableName;

        public long namedaccountnum
        {
            get
            {
                return _namedaccountnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _namedaccountnum, value, "namedaccountnum");
            }
        }
        
        public long infosourcenum
        {
            get
            {
                return _infosourcenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _infosourcenum, value, "infosourcenum");
            }
        }
        
        /// <summary>
        /// Defaults to the library's default string, so a new account with no mailbox name still
        /// maps a value instead of null.
        /// </summary>
        private string _mailboxname = Common.Default.ONBASE_DEFAULT_STRING;
        public string mailboxname
        {
            get
            {
                return _mailboxname;
            }
            set
            {
                base.setFieldIfDifferent(ref _mailboxname, value, "mailboxname");
            }
        }
        
        /// <summary>
        /// Plain integers stored as given; this class gives no meaning to their values or bits.
        /// </summary>
        public long uniditemtypenum
        {
            get
            {
                return _uniditemtypenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _uniditemtypenum, value, "uniditemtypenum");
            }
        }
        
        public long namedacctflags
        {
            get
            {
                return _namedacctflags;
            }
            set
            {
                base.setFieldIfDifferent(ref _namedacctflags, value, "namedacctflags");
            }
        }

        public ssnamedaccount()
        {
        }

        /// <summary>
        /// Cached after first use, it returns "ssnamedaccount", which matches the literal in
        /// initTableDef only while the class keeps its name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ssnamedaccount).Name;
                }
                return _tableName;
            }

        }

        /// <summary>
        /// Every field must be mapped here; a field that is left out is neither loaded nor saved.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {   
                    // The order matches Columns.All, and the ref arguments let the mapper read and
                    // write the fields themselves rather than the properties.
                    objectMapper.MapColumn(ref _namedaccountnum, Columns.NAMEDACCOUNTNUM);
                    objectMapper.MapColumn(ref _infosourcenum, Columns.INFOSOURCENUM);
                    objectMapper.MapColumn(ref _mailboxname, Columns.MAILBOXNAME);
                    objectMapper.MapColumn(ref _uniditemtypenum, Columns.UNIDITEMTYPENUM);
                    objectMapper.MapColumn(ref _namedacctflags, Columns.NAMEDACCTFLAGS);
                });
        }
        /// <summary>
        /// Runs before insert; zero means no key yet, and any other value is left untouched.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: an object made with new ssnamedaccount() has namedaccountnum 0, so the
            // first call takes a key from the NamedAccountNum counter of the named data source; a
            // second call sees the nonzero key and does nothing.
            if (namedaccountnum == 0)
            {
                // The key is assigned through the property setter, so it passes through
                // setFieldIfDifferent like any other assignment.
                this.namedaccountnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.NamedAccountNum);
            }
        }
        /// <summary>
        /// Always false here, as in the other tables of these files.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// The index below relies on the order of this array through columns[0], so moving
        /// namedaccountnum out of the first slot would put the unique index on a different column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
           ColumnDefinition[] columns = new ColumnDefinition[] 
           {
               new ColumnDefinition("namedaccountnum", DataType.Integer) {
                    // 78 is the counter number for this key, one above ssinfosource's 77; reusing
                    // another table's number would hand out keys from that table's sequence.
                    Property = "_namedaccountnum",
                    IsPrimary = true, 
                    IsIdentity = false, 
                    MaxNumKey = 78
                },
               new ColumnDefinition("infosourcenum", DataType.Integer) {
                    Property = "_infosourcenum",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                },
               new ColumnDefinition("mailboxname", (DataType.Char), 255) {
                    Property = "_mailboxname",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                },
               new ColumnDefinition("uniditemtypenum", DataType.Integer) {
                    Property = "_uniditemtypenum",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                },
               new ColumnDefinition("namedacctflags", DataType.Integer) {
                    Property = "_namedacctflags",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                }
           };
           // Unique index on namedaccountnum, so a second row with the same key fails on insert.
           IndexDefinition[] indices = new IndexDefinition[] 
           {
               new IndexDefinition("ssnamedaccount1", new ColumnDefinition[] {
                   columns[0]
               }, DbSpace.Table) { IsUnique = true }
           };
           // The table name literal, column array, index array and type are tied together here;
           // the literal must match the spelling TableName produces from the class name.
           TableDefinition tableDef = new TableDefinition("ssnamedaccount", columns, indices, DbSpace.Table, typeof(ssnamedaccount), "dranerel"); ;
           return tableDef;
        }
    }
}
