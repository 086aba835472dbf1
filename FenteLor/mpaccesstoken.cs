/*
 * Maps one row of the mpaccesstoken table (a 50-character name, two integer numbers, an expiration
 * time and a user number) onto a serializable DataObject. Each property write goes through the
 * base class's setFieldIfDifferent, passing the column name. InitializeColumns binds the private
 * fields by reference to the static Columns entries, which are built from the definition that
 * initTableDef returns when the type is first initialized. GetTableDefinition hands that same
 * definition to the base. No column is marked primary and SetMaxnumKey is empty, so no key is
 * generated, and the only index is unique on the name.
 */
using Meldanix.ADCU.Common;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using FenteLor.Common;
namespace FenteLor
{
    [System.Serializable()]
    public sealed class mpaccesstoken : DataObject
    {
        public mpaccesstoken()
            : base()
        {        }

        /// <summary>
        /// String and DateTime fields start from the shared Default constants; the long fields keep
        /// the language default of 0.
        /// </summary>
        private string _mpaccesstokenname = Default.ONBASE_DEFAULT_STRING;
        private long _mpmedianum;
        private long _mppublishernum;
        private System.DateTime _expirationtime = Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public string mpaccesstokenname
        {
            get { return _mpaccesstokenname; }
            // The third argument is a plain column-name string that the compiler does not check
            // against ColumnNames or the definition in initTableDef.
            set { setFieldIfDifferent<string>(ref _mpaccesstokenname, value, "mpaccesstokenname"); }
        }
        public long mpmedianum
        {
            get { return _mpmedianum; }
            set { setFieldIfDifferent<long>(ref _mpmedianum, value, "mpmedianum"); }
        }
        public long mppublishernum
        {
            get { return _mppublishernum; }
            set { setFieldIfDifferent<long>(ref _mppublishernum, value, "mppublishernum"); }
        }
        public System.DateTime expirationtime
        {
            get { return _expirationtime; }
            set { setFieldIfDifferent<System.DateTime>(ref _expirationtime, value, "expirationtime"); }
        }
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
        }

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The class name is computed once and cached; it equals the table name
                // "mpaccesstoken" passed in initTableDef, so renaming the class would make the two
                // differ.
                if (_tableName == null)
                {
                     _tableName = typeof(FenteLor.mpaccesstoken).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref, so the mapper receives the instance's storage itself
            // rather than a copy of its value; a field left out of this lambda is not mapped.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
				objectMapper.MapColumn(ref _mpaccesstokenname, Columns.MPACCESSTOKENNAME);
				objectMapper.MapColumn(ref _mpmedianum, Columns.MPMEDIANUM);
				objectMapper.MapColumn(ref _mppublishernum, Columns.MPPUBLISHERNUM);
				objectMapper.MapColumn(ref _expirationtime, Columns.EXPIRATIONTIME);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            });
        }
        /// <summary>
        /// Empty: no column here is primary, so there is no number to assign, and rows are told
        /// apart only by the unique index on mpaccesstokenname.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Static initializers run in declaration order, and this one must finish before Columns
        /// reads _tableDef; touching Columns first still works, because reading this outer field
        /// runs the outer type's initializer.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                    new ColumnDefinition("mpaccesstokenname", DataType.Char, 50) 
                {
                    // Property holds the backing field's name as text, so renaming a field needs
                    // this string changed too; no compiler check links them.
                    Property = "_mpaccesstokenname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("mpmedianum", DataType.Integer) 
                {
                    Property = "_mpmedianum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("mppublishernum", DataType.Integer) 
                {
                    Property = "_mppublishernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("expirationtime", DataType.DateTime) 
                {
                    Property = "_expirationtime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("usernum", DataType.Integer) 
                {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
            };

            // columns[0] is the mpaccesstokenname definition, so reordering the array would
            // silently move this unique index to another column.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("mpaccesstoken1", new ColumnDefinition[] { columns[0] }, DbSpace.Data) 
                {
                    IsUnique = true,
                },
            };

            return new TableDefinition("mpaccesstoken", columns, indexes, DbSpace.Data, typeof(FenteLor.mpaccesstoken), "dranerel");
        }

        public static class Columns
        {
            public static readonly CharColumn MPACCESSTOKENNAME = DatabaseColumn.Create<CharColumn>("mpaccesstokenname", _tableDef);
            public static readonly IntegerColumn MPMEDIANUM = DatabaseColumn.Create<IntegerColumn>("mpmedianum", _tableDef);
            public static readonly IntegerColumn MPPUBLISHERNUM = DatabaseColumn.Create<IntegerColumn>("mppublishernum", _tableDef);
            public static readonly DateTimeColumn EXPIRATIONTIME = DatabaseColumn.Create<DateTimeColumn>("expirationtime", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// All must stay below the individual columns: static readonly fields initialize in
            /// declaration order, so moving it up would capture null entries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn [] { MPACCESSTOKENNAME, MPMEDIANUM, MPPUBLISHERNUM, EXPIRATIONTIME, USERNUM });
        }
        public static class ColumnNames
        {
            /// <summary>
            /// These are the same strings as the Columns entries, but as compile-time constants
            /// usable where a const is required, such as attribute arguments or switch labels.
            /// </summary>
            public const string MPACCESSTOKENNAME = "mpaccesstokenname";
            public const string MPMEDIANUM = "mpmedianum";
            public const string MPPUBLISHERNUM = "mppublishernum";
            public const string EXPIRATIONTIME = "expirationtime";
            public const string USERNUM = "usernum";
        }
    }

} //end of root namespace
