/*
 * Maps one row of the lbimsbankdda table onto a serializable DataObject with seven fields.
 * initTableDef builds the static table definition once, when the type is initialized. The nested
 * Columns class reads that definition to create typed column handles, and InitializeColumns binds
 * each private field by reference to its handle so the data layer works on the fields directly.
 * Property setters send every change through setFieldIfDifferent. SetMaxnumKey fills the banknum
 * key from KeyGenerator only while banknum is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;

namespace FenteLor
{
    [Serializable]
    public sealed class lbimsbankdda : DataObject
    {
        #region Accessors

        /// <summary>
        /// Primary key. A value of 0, the default for an unset long, is what SetMaxnumKey treats as
        /// not yet assigned.
        /// </summary>
        private long _banknum;
        /// <summary>
        /// String fields start at the shared default string constant rather than null, so an
        /// unsaved object carries that value in every character column.
        /// </summary>
        private string _bankname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _lockboxnum;
        private long _imsbankid;
        private string _bankaba = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bankdda = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bankheaderrt = Common.Default.ONBASE_DEFAULT_STRING;

        public long banknum
        {
            get { return _banknum; }
            // nameof keeps the name passed to setFieldIfDifferent in step with the property if the
            // property is renamed, and every setter below follows the same pattern.
            set { setFieldIfDifferent(ref _banknum, value, nameof(banknum)); }
        }

        public string bankname
        {
            get { return _bankname; }
            set { setFieldIfDifferent(ref _bankname, value, nameof(bankname)); }
        }

        public long lockboxnum
        {
            get { return _lockboxnum; }
            set { setFieldIfDifferent(ref _lockboxnum, value, nameof(lockboxnum)); }
        }

        public long imsbankid
        {
            get { return _imsbankid; }
            set { setFieldIfDifferent(ref _imsbankid, value, nameof(imsbankid)); }
        }

        public string bankaba
        {
            get { return _bankaba; }
            set { setFieldIfDifferent(ref _bankaba, value, nameof(bankaba)); }
        }

        public string bankdda
        {
            get { return _bankdda; }
            set { setFieldIfDifferent(ref _bankdda, value, nameof(bankdda)); }
        }

        public string bankheaderrt
        {
            get { return _bankheaderrt; }
            set { setFieldIfDifferent(ref _bankheaderrt, value, nameof(bankheaderrt)); }
        }

        #endregion Accessors

        /// <summary>
        /// Each handle is created from its ColumnNames constant and _tableDef. Reading _tableDef
        /// here runs the outer class's static initializer first. initTableDef must therefore never
        /// touch Columns, or this class would read _tableDef while it is still null.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BANKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BANKNUM, _tableDef);

            public static readonly CharColumn BANKNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.BANKNAME, _tableDef);

            public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LOCKBOXNUM, _tableDef);

            public static readonly IntegerColumn IMSBANKID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IMSBANKID, _tableDef);

            public static readonly CharColumn BANKABA = DatabaseColumn.Create<CharColumn>(ColumnNames.BANKABA, _tableDef);

            public static readonly CharColumn BANKDDA = DatabaseColumn.Create<CharColumn>(ColumnNames.BANKDDA, _tableDef);

            public static readonly CharColumn BANKHEADERRT = DatabaseColumn.Create<CharColumn>(ColumnNames.BANKHEADERRT, _tableDef);

            /// <summary>
            /// All lists the handles in the same order as the column definitions in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BANKNUM, BANKNAME, LOCKBOXNUM, IMSBANKID, BANKABA, BANKDDA, BANKHEADERRT });
        }

        /// <summary>
        /// These constants repeat the literals written separately in initTableDef, so renaming a
        /// column means changing both places.
        /// </summary>
        public static class ColumnNames
        {
            public const string BANKNUM = "banknum";
            public const string BANKNAME = "bankname";
            public const string LOCKBOXNUM = "lockboxnum";
            public const string IMSBANKID = "imsbankid";
            public const string BANKABA = "bankaba";
            public const string BANKDDA = "bankdda";
            public const string BANKHEADERRT = "bankheaderrt";
        }

        #region Instance and Table Definitions

        /// <summary>
        /// Set once by the static initializer and shared by every instance through
        /// GetTableDefinition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #endregion

        private static string _tableName;

        /// <summary>
        /// The first read caches the value through ??=. It is the class name, which matches the
        /// table name literal in initTableDef only as long as the class keeps its name.
        /// </summary>
        public static string TableName =>
            _tableName ??= typeof(lbimsbankdda).Name;

        #region IDataObject Methods

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action passes each field by reference together with its column handle, so
            // the mapper reads and writes the fields themselves rather than going through the
            // property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _banknum, Columns.BANKNUM);
                objectMapper.MapColumn(ref _bankname, Columns.BANKNAME);
                objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
                objectMapper.MapColumn(ref _imsbankid, Columns.IMSBANKID);
                objectMapper.MapColumn(ref _bankaba, Columns.BANKABA);
                objectMapper.MapColumn(ref _bankdda, Columns.BANKDDA);
                objectMapper.MapColumn(ref _bankheaderrt, Columns.BANKHEADERRT);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only an unset key gets a generated value. For example, banknum 0 receives what
            // GenerateLegacyKey returns for dataSourceName, while banknum 42 is left as it is. A
            // second call changes nothing once the key is nonzero.
            if (this.banknum == 0)
            {
                this.banknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BankNum);
            }
        }
        public override bool UseNonStandardKeyGeneration => false;

        #endregion IDataObject Methods

        internal static TableDefinition initTableDef()
        {
            var columns = new[] {
                new ColumnDefinition("banknum", DataType.Integer)
                {
                    // Property names the private field as a string, so renaming a field means
                    // updating it here too. banknum is the only column whose MaxNumKey is nonzero.
                    Property = "_banknum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 258
                },
                new ColumnDefinition("bankname", DataType.Char, 100)
                {
                    Property = "_bankname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("lockboxnum", DataType.Integer)
                {
                    Property = "_lockboxnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("imsbankid", DataType.Integer)
                {
                    Property = "_imsbankid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("bankaba", DataType.Char, 9)
                {
                    Property = "_bankaba",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("bankdda", DataType.Char, 20)
                {
                    Property = "_bankdda",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("bankheaderrt", DataType.Char, 30)
                {
                    Property = "_bankheaderrt",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // Columns are picked by array position, with columns[2] and columns[3] being
            // lockboxnum and imsbankid. Reordering the columns array silently changes what this
            // index covers.
            var indexes = new[] {
                new IndexDefinition(
                    "lbimsbankdda1",
                    new[] { columns[2], columns[3] },
                    DbSpace.IndexSpace)
            };

            // The table and its index are both placed in DbSpace.IndexSpace, and the type passed
            // here ties the definition back to this class.
            return new TableDefinition(
                "lbimsbankdda",
                columns,
                indexes,
                DbSpace.IndexSpace,
                typeof(lbimsbankdda),
                "dranerel");
        }
    }
}
