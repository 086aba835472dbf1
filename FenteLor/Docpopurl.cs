/*
 * Maps one row of the docpopurl table: an integer key docpopurlnum, two fixed-width character
 * columns docpopurlname and docpopurlstring, and a flags integer. As in the other table classes,
 * initTableDef builds the static definition once, Columns creates handles against it, and
 * InitializeColumns binds the private fields for the mapper. Unlike the two-key tables, this one
 * has a single-column key. SetMaxnumKey fills that key from KeyGenerator.GenerateLegacyKey while
 * it is still zero, so a caller need not pick a key by hand.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable]
    public sealed class docpopurl : Meldanix.Data.DataObject {
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Both string fields start from Common.Default.ONBASE_DEFAULT_STRING rather than null. A
        /// row whose strings are never set still carries that shared default into the mapper.
        /// </summary>
        private string _docpopurlname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _docpopurlstring = Common.Default.ONBASE_DEFAULT_STRING;

        private long _docpopurlnum;
        private long _flags;
        private static string _tableName;

        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn DOCPOPURLNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docpopurlnum", _tableDef);
            /// <summary>
            /// These are CharColumn handles, matching the Char definitions of width 32 and 255 in
            /// initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn DOCPOPURLNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("docpopurlname", _tableDef);
            public static readonly Meldanix.Data.CharColumn DOCPOPURLSTRING = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("docpopurlstring", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new Meldanix.Data.DatabaseColumn[] {
						DOCPOPURLNUM,
						DOCPOPURLNAME,
						DOCPOPURLSTRING,
						FLAGS
					});
        }
        public static class ColumnNames {
            public const string DOCPOPURLNUM = "docpopurlnum";
            public const string DOCPOPURLNAME = "docpopurlname";
            public const string DOCPOPURLSTRING = "docpopurlstring";
            public const string FLAGS = "flags";
        }
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        #region Properties

        public long docpopurlnum {
            get { return _docpopurlnum; }
            set { setFieldIfDifferent(ref _docpopurlnum, value, "docpopurlnum"); }
        }
        public string docpopurlname {
            get { return _docpopurlname; }
            set { setFieldIfDifferent(ref _docpopurlname, value, "docpopurlname"); }
        }
        public string docpopurlstring {
            get { return _docpopurlstring; }
            set { setFieldIfDifferent(ref _docpopurlstring, value, "docpopurlstring"); }
        }
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// Cached on first read from the class name, which is spelled the same as the table name in
        /// initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(docpopurl).Name;
                }
                return _tableName;
            }
        }
        #endregion
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _docpopurlnum, Columns.DOCPOPURLNUM);
                objectMapper.MapColumn(ref _docpopurlname, Columns.DOCPOPURLNAME);
                objectMapper.MapColumn(ref _docpopurlstring, Columns.DOCPOPURLSTRING);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Only fills the key while it is still zero, so an existing key is kept. With docpopurlnum
        /// 0, a new number is taken from GenerateLegacyKey for this data source; with docpopurlnum
        /// 17, the key stays 17. The new value is written through the property setter, not straight
        /// to the field.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (_docpopurlnum == 0) {
                docpopurlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocPopUrlNum);
            }
        }
        public override bool UseNonStandardKeyGeneration { 
            get {
                return false;
            }
        }
        internal static TableDefinition initTableDef() {
            ColumnDefinition col_docpopurlnum;
            ColumnDefinition col_docpopurlname;
            ColumnDefinition col_docpopurlstring;
            ColumnDefinition col_flags;
            col_docpopurlnum = new ColumnDefinition("docpopurlnum", DataType.Integer);
            {
                col_docpopurlnum.Property = "_docpopurlnum";
                col_docpopurlnum.IsPrimary = true;
                col_docpopurlnum.IsIdentity = false;
                // docpopurlnum is the only column here with a nonzero MaxNumKey, and it is the one
                // SetMaxnumKey fills.
                col_docpopurlnum.MaxNumKey = 250;
            }
            // Char columns take a width as the third argument: 32 for docpopurlname and 255 for
            // docpopurlstring. The integer columns pass no width.
            col_docpopurlname = new ColumnDefinition("docpopurlname", DataType.Char, 32);
            {
                col_docpopurlname.Property = "_docpopurlname";
                col_docpopurlname.IsPrimary = false;
                col_docpopurlname.IsIdentity = false;
                col_docpopurlname.MaxNumKey = 0;
            }
            col_docpopurlstring = new ColumnDefinition("docpopurlstring", DataType.Char, 255);
            {
                col_docpopurlstring.Property = "_docpopurlstring";
                col_docpopurlstring.IsPrimary = false;
                col_docpopurlstring.IsIdentity = false;
                col_docpopurlstring.MaxNumKey = 0;
            }
            col_flags = new ColumnDefinition("flags", DataType.Integer);
            {
                col_flags.Property = "_flags";
                col_flags.IsPrimary = false;
                col_flags.IsIdentity = false;
                col_flags.MaxNumKey = 0;
            }
            // The index covers the primary key column docpopurlnum alone.
            IndexDefinition[] indexes = new IndexDefinition[1] { 
					new IndexDefinition("docpopurl1", new ColumnDefinition[]{col_docpopurlnum}, DbSpace.Data), 
				};
            // Column order here matches Columns.All and the map delegate.
            return new TableDefinition("docpopurl", new ColumnDefinition[4] {
					col_docpopurlnum, 
					col_docpopurlname, 
					col_docpopurlstring, 
					col_flags}, indexes, DbSpace.Data, typeof(FenteLor.docpopurl), "dranerel");
        }
    }
}
