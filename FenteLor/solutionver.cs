/*
 * Maps one solutionver row, a single version of a solution, onto a record of thirteen fields that
 * one map action both reads and writes. The static table definition is built when the outer class
 * initializes, and the Columns handles are created from it when first used. Only the version key,
 * solutionvernum, is drawn here, in SetMaxnumKey, and only while it is zero. solutioninfonum is
 * the parent solutioninfo row's key, which the caller must copy in, so the parent should hold its
 * key before the copy. String and date fields start at shared defaults.
 */
using System;
using Meldanix;
using Meldanix.Data;
using FenteLor.Common;
using static Meldanix.Data.DatabaseColumn;
using static FenteLor.Common.Default;

namespace FenteLor
{
    /// <summary>
    /// Record mapping the solutionver table: one row per version of a solution. solutioninfonum
    /// points at the parent solutioninfo row, and solutionvernum is the value solutionitem rows use
    /// to group their items.
    /// </summary>
    [Serializable]
    public sealed class solutionver : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reads _tableDef, which the outer class's static initializer has already built.
            /// </summary>
            public static readonly IntegerColumn SOLUTIONVERNUM = Create<IntegerColumn>(ColumnNames.SOLUTIONVERNUM, _tableDef);
            /// <summary>
            /// The caller copies this from the parent solutioninfo key; nothing here checks that
            /// the parent exists, and copying from a parent that has not yet drawn its key gives 0.
            /// </summary>
            public static readonly IntegerColumn SOLUTIONINFONUM = Create<IntegerColumn>(ColumnNames.SOLUTIONINFONUM, _tableDef);
            public static readonly IntegerColumn SOLUTIONVERSION = Create<IntegerColumn>(ColumnNames.SOLUTIONVERSION, _tableDef);
            public static readonly CharColumn SOLUTIONTITLE = Create<CharColumn>(ColumnNames.SOLUTIONTITLE, _tableDef);
            public static readonly CharColumn SOLUTIONDESC = Create<CharColumn>(ColumnNames.SOLUTIONDESC, _tableDef);
            public static readonly CharColumn VERSIONLABEL = Create<CharColumn>(ColumnNames.VERSIONLABEL, _tableDef);
            /// <summary>
            /// The only date column; its handle type, DateTimeColumn, matches DataType.DateTime in
            /// initTableDef.
            /// </summary>
            public static readonly DateTimeColumn DATECREATED = Create<DateTimeColumn>(ColumnNames.DATECREATED, _tableDef);
            public static readonly CharColumn COMPANYNAME = Create<CharColumn>(ColumnNames.COMPANYNAME, _tableDef);
            public static readonly CharColumn SOLUTIONCONTACTNAME = Create<CharColumn>(ColumnNames.SOLUTIONCONTACTNAME, _tableDef);
            public static readonly CharColumn SOLUTIONCONTACTEMAIL = Create<CharColumn>(ColumnNames.SOLUTIONCONTACTEMAIL, _tableDef);
            public static readonly CharColumn SOLUTIONCONTACTPHONE = Create<CharColumn>(ColumnNames.SOLUTIONCONTACTPHONE, _tableDef);
            public static readonly IntegerColumn ITEMNUM = Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			
            /// <summary>
            /// All thirteen columns in table order; the map action and initTableDef follow the same
            /// order.
            /// </summary>
            public static readonly AllColumns All = Create(SOLUTIONVERNUM, SOLUTIONINFONUM, SOLUTIONVERSION, SOLUTIONTITLE, SOLUTIONDESC, VERSIONLABEL, DATECREATED, COMPANYNAME, SOLUTIONCONTACTNAME, SOLUTIONCONTACTEMAIL, SOLUTIONCONTACTPHONE, ITEMNUM, FLAGS);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These names appear again as string literals in initTableDef, so a renamed column has
            /// to be changed in both places.
            /// </summary>
            public const string SOLUTIONVERNUM = "solutionvernum";
            public const string SOLUTIONINFONUM = "solutioninfonum";
            public const string SOLUTIONVERSION = "solutionversion";
            public const string SOLUTIONTITLE = "solutiontitle";
            public const string SOLUTIONDESC = "solutiondesc";
            public const string VERSIONLABEL = "versionlabel";
            public const string DATECREATED = "datecreated";
            public const string COMPANYNAME = "companyname";
            public const string SOLUTIONCONTACTNAME = "solutioncontactname";
            public const string SOLUTIONCONTACTEMAIL = "solutioncontactemail";
            public const string SOLUTIONCONTACTPHONE = "solutioncontactphone";
            public const string ITEMNUM = "itemnum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Zero is the "no key yet" state that SetMaxnumKey tests, so a new record draws a key
        /// there unless the caller sets one before SetMaxnumKey runs.
        /// </summary>
        private long _solutionvernum;
        private long _solutioninfonum;
        /// <summary>
        /// solutionversion is a plain number separate from the key solutionvernum: two versions of
        /// one solution could carry solutionversion 1 and 2 while their solutionvernum keys are
        /// whatever the legacy counter gave them, and nothing here keeps two rows of one
        /// solutioninfonum from sharing a solutionversion.
        /// </summary>
        private long _solutionversion;
        /// <summary>
        /// No string field is null on a new record, but the setters hand any value to
        /// setFieldIfDifferent without checking it here, so neither null nor text longer than the
        /// width declared in initTableDef is caught by this class.
        /// </summary>
        private string _solutiontitle = ONBASE_DEFAULT_STRING;
        private string _solutiondesc = ONBASE_DEFAULT_STRING;
        private string _versionlabel = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Dates start at the shared default rather than DateTime.MinValue so an unset date maps to
        /// the value the schema uses for a missing date.
        /// </summary>
        private DateTime _datecreated = ONBASE_DEFAULT_DATETIME;
        private string _companyname = ONBASE_DEFAULT_STRING;
        private string _solutioncontactname = ONBASE_DEFAULT_STRING;
        private string _solutioncontactemail = ONBASE_DEFAULT_STRING;
        private string _solutioncontactphone = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// itemnum and flags are plain integers here; nothing in this class gives them a meaning or
        /// checks them.
        /// </summary>
        private long _itemnum;
        private long _flags;

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        static string _tableName;

        /// <summary>
        /// Returns the one shared static definition; every instance sees the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long solutionvernum
        {
            get
            {
                return _solutionvernum;
            }
            set
            {
                // Assigned through setFieldIfDifferent with its column name, the same pattern each
                // setter in this class follows; SetMaxnumKey also goes through this setter when it
                // fills the key.
                setFieldIfDifferent(ref _solutionvernum, value, "solutionvernum");
            }
        }

        public long solutioninfonum
        {
            get
            {
                return _solutioninfonum;
            }
            set
            {
                setFieldIfDifferent(ref _solutioninfonum, value, "solutioninfonum");
            }
        }

        public long solutionversion
        {
            get
            {
                return _solutionversion;
            }
            set
            {
                setFieldIfDifferent(ref _solutionversion, value, "solutionversion");
            }
        }

        /// <summary>
        /// The getters return the stored field as is, so a record never given a title returns
        /// ONBASE_DEFAULT_STRING rather than null.
        /// </summary>
        public string solutiontitle
        {
            get
            {
                return _solutiontitle;
            }
            set
            {
                setFieldIfDifferent(ref _solutiontitle, value, "solutiontitle");
            }
        }

        public string solutiondesc
        {
            get
            {
                return _solutiondesc;
            }
            set
            {
                setFieldIfDifferent(ref _solutiondesc, value, "solutiondesc");
            }
        }

        public string versionlabel
        {
            get
            {
                return _versionlabel;
            }
            set
            {
                setFieldIfDifferent(ref _versionlabel, value, "versionlabel");
            }
        }

        public DateTime datecreated
        {
            get
            {
                return _datecreated;
            }
            set
            {
                // DateTime is a value type, so unlike the string setters this one can never
                // receive null; an unset date stays ONBASE_DEFAULT_DATETIME.
                setFieldIfDifferent(ref _datecreated, value, "datecreated");
            }
        }

        public string companyname
        {
            get
            {
                return _companyname;
            }
            set
            {
                setFieldIfDifferent(ref _companyname, value, "companyname");
            }
        }

        public string solutioncontactname
        {
            get
            {
                return _solutioncontactname;
            }
            set
            {
                setFieldIfDifferent(ref _solutioncontactname, value, "solutioncontactname");
            }
        }

        public string solutioncontactemail
        {
            get
            {
                return _solutioncontactemail;
            }
            set
            {
                setFieldIfDifferent(ref _solutioncontactemail, value, "solutioncontactemail");
            }
        }

        public string solutioncontactphone
        {
            get
            {
                return _solutioncontactphone;
            }
            set
            {
                setFieldIfDifferent(ref _solutioncontactphone, value, "solutioncontactphone");
            }
        }

        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                // typeof(solutionver).Name gives "solutionver", matching the literal in
                // initTableDef, though the two strings are written separately.
                if (_tableName == null)
                    _tableName = typeof(solutionver).Name;

                return _tableName;
            }
        }

        /// <summary>
        /// Every field must appear here to be read or written; a field left out keeps its default
        /// on load and is not saved.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate closes over this instance, so each record registers its own fields.
            // MapColumn is given handles from Columns, and if no query has touched Columns yet,
            // the first run of this delegate builds it.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _solutionvernum, Columns.SOLUTIONVERNUM);
                objectMapper.MapColumn(ref _solutioninfonum, Columns.SOLUTIONINFONUM);
                objectMapper.MapColumn(ref _solutionversion, Columns.SOLUTIONVERSION);
                objectMapper.MapColumn(ref _solutiontitle, Columns.SOLUTIONTITLE);
                objectMapper.MapColumn(ref _solutiondesc, Columns.SOLUTIONDESC);
                objectMapper.MapColumn(ref _versionlabel, Columns.VERSIONLABEL);
                objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
                objectMapper.MapColumn(ref _companyname, Columns.COMPANYNAME);
                objectMapper.MapColumn(ref _solutioncontactname, Columns.SOLUTIONCONTACTNAME);
                objectMapper.MapColumn(ref _solutioncontactemail, Columns.SOLUTIONCONTACTEMAIL);
                objectMapper.MapColumn(ref _solutioncontactphone, Columns.SOLUTIONCONTACTPHONE);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Only a zero key is replaced, so records copied with their keys keep them. The key is
        /// drawn before saving so dependent solutionitem rows can reuse it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new record with solutionvernum 0 gets the next legacy key for dataSourceName; a
            // record already holding 15 keeps 15, and the generator is not called.
            if (this.solutionvernum == 0)
            {
                // Uses its own legacy counter, separate from the one solutioninfo uses, so version
                // numbers and solution numbers are counted apart.
                this.solutionvernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SolutionVersionNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Each Property value names the private field, not the public property. Only
            // solutionvernum is primary and only it has a nonzero MaxNumKey, and it is the column
            // SetMaxnumKey fills. Char widths run from 30 for the phone to 255 for the description
            // and email.
            ColumnDefinition[] columnDefs = new ColumnDefinition[]
            {
		new ColumnDefinition("solutionvernum", DataType.Integer) {Property="_solutionvernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1298 },
		new ColumnDefinition("solutioninfonum", DataType.Integer) {Property="_solutioninfonum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("solutionversion", DataType.Integer) {Property="_solutionversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("solutiontitle", DataType.Char, 100) {Property="_solutiontitle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("solutiondesc", DataType.Char, 255) {Property="_solutiondesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("versionlabel", DataType.Char, 100) {Property="_versionlabel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("datecreated", DataType.DateTime) {Property="_datecreated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("companyname", DataType.Char, 200) {Property="_companyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("solutioncontactname", DataType.Char, 100) {Property="_solutioncontactname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("solutioncontactemail", DataType.Char, 255) {Property="_solutioncontactemail", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("solutioncontactphone", DataType.Char, 30) {Property="_solutioncontactphone", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("itemnum", DataType.Integer) {Property="_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("flags", DataType.Integer) {Property="_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // The unique index picks its column by position as columnDefs[0], so moving
            // solutionvernum out of the first slot of the array would index a different column; as
            // written it covers the same column as the primary key.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
            new IndexDefinition("solutionver1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Default) { IsUnique = true }
            };

            // The type argument links this definition back to solutionver, as each record class
            // here does for its own table.
            return new TableDefinition("solutionver", columnDefs, indexes, DbSpace.Default, typeof(solutionver), "dranerel");
        }
    } // end class solutionver
}
