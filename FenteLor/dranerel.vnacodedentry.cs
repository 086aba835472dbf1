/*
 * Maps a table of coded entries, made of a coding scheme, scheme version, code meaning and code
 * value, to a serializable DataObject keyed by vnacodedentrynum. initTableDef builds the static
 * definition with one INTEGER primary key and four CHAR columns, a unique index on the key and a
 * second index on the code value. Columns handles bind to that definition, and InitializeColumns
 * maps the fields by ref. SetMaxnumKey assigns a generated key only while the key is still 0.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This table holds coded entry values used by a vna encapsulated object.
    /// </summary>
    [Serializable]
    public sealed class vnacodedentry : DataObject
    {
        #region Properties

        private long _vnacodedentrynum; // vnacodedentrynum
        public long vnacodedentrynum
        {
            get { return _vnacodedentrynum; }
            set { setFieldIfDifferent(ref _vnacodedentrynum, value, "vnacodedentrynum"); }
        }

        /// <summary>
        /// The string fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a
        /// new object carries that default into any column left unset.
        /// </summary>
        private string _vnacodingscheme = Common.Default.ONBASE_DEFAULT_STRING; // vnacodingscheme
        public string vnacodingscheme
        {
        	get { return _vnacodingscheme; }
        	// The value goes to setFieldIfDifferent unchanged. Nothing here checks it against the
        	// 16-character CHAR width declared in initTableDef.
        	set { setFieldIfDifferent(ref _vnacodingscheme, value, "vnacodingscheme"); }
        }

        private string _vnacodingschemeversion = Common.Default.ONBASE_DEFAULT_STRING; // vnacodingschemeversion
        public string vnacodingschemeversion
        {
        	get { return _vnacodingschemeversion; }
        	set { setFieldIfDifferent(ref _vnacodingschemeversion, value, "vnacodingschemeversion"); }
        }

        private string _vnacodemeaning = Common.Default.ONBASE_DEFAULT_STRING; // vnacodemeaning
        public string vnacodemeaning
        {
        	get { return _vnacodemeaning; }
        	set { setFieldIfDifferent(ref _vnacodemeaning, value, "vnacodemeaning"); }
        }

        private string _vnacodevalue = Common.Default.ONBASE_DEFAULT_STRING; // vnacodevalue
        public string vnacodevalue
        {
        	get { return _vnacodevalue; }
        	set { setFieldIfDifferent(ref _vnacodevalue, value, "vnacodevalue"); }
        }
        #endregion Properties

        private static string _tableName;
        public static string TableName => _tableName ?? (_tableName = nameof(vnacodedentry));

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Column Names

        public static class Columns
        {
            public static readonly IntegerColumn VNACODEDENTRYNUM = DatabaseColumn.Create<IntegerColumn>("vnacodedentrynum", _tableDef);

            /// <summary>
            /// The four text columns use CharColumn, matching their DataType.CHAR definitions; only
            /// the key uses IntegerColumn.
            /// </summary>
            public static readonly CharColumn VNACODINGSCHEME = DatabaseColumn.Create<CharColumn>("vnacodingscheme", _tableDef);

            public static readonly CharColumn VNACODINGSCHEMEVERSION = DatabaseColumn.Create<CharColumn>("vnacodingschemeversion", _tableDef);

            public static readonly CharColumn VNACODEMEANING = DatabaseColumn.Create<CharColumn>("vnacodemeaning", _tableDef);

            public static readonly CharColumn VNACODEVALUE = DatabaseColumn.Create<CharColumn>("vnacodevalue", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { VNACODEDENTRYNUM, VNACODINGSCHEME, VNACODINGSCHEMEVERSION, VNACODEMEANING, VNACODEVALUE });
        }

        public static class ColumnNames
        {
            public const string VNACODEDENTRYNUM = "vnacodedentrynum";
            public const string VNACODINGSCHEME = "vnacodingscheme";
            public const string VNACODINGSCHEMEVERSION = "vnacodingschemeversion";
            public const string VNACODEMEANING = "vnacodemeaning";
            public const string VNACODEVALUE = "vnacodevalue";
        }

        #endregion Column Names

        #region Column Mapping

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field, including the strings, is given to the mapper by ref, so loaded values
            // land directly in the fields. The five calls pair one to one with the column
            // definitions.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _vnacodedentrynum, Columns.VNACODEDENTRYNUM);
                objectMapper.MapColumn(ref _vnacodingscheme, Columns.VNACODINGSCHEME);
                objectMapper.MapColumn(ref _vnacodingschemeversion, Columns.VNACODINGSCHEMEVERSION);
                objectMapper.MapColumn(ref _vnacodemeaning, Columns.VNACODEMEANING);
                objectMapper.MapColumn(ref _vnacodevalue, Columns.VNACODEVALUE);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Generation happens only for a key of 0; any nonzero key, assigned or earlier
            // generated, is left alone.
            if (vnacodedentrynum == 0)
            {
                this.vnacodedentrynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchiveCodeEntryNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion Column Mapping

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[5];
            // The only primary column, and the only one with a nonzero MaxNumKey.
            columns[0] = new ColumnDefinition(ColumnNames.VNACODEDENTRYNUM, DataType.INTEGER) { Property = "_vnacodedentrynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1261 };
            // CHAR widths are 16 for scheme and version, 64 for meaning and 255 for value. The
            // length argument is passed as a long.
            columns[1] = new ColumnDefinition(ColumnNames.VNACODINGSCHEME, DataType.CHAR, 16L) { Property = "_vnacodingscheme", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[2] = new ColumnDefinition(ColumnNames.VNACODINGSCHEMEVERSION, DataType.CHAR, 16L) { Property = "_vnacodingschemeversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition(ColumnNames.VNACODEMEANING, DataType.CHAR, 64L) { Property = "_vnacodemeaning", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[4] = new ColumnDefinition(ColumnNames.VNACODEVALUE, DataType.CHAR, 255L) { Property = "_vnacodevalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            IndexDefinition[] indexes = new IndexDefinition[2];
            indexes[0] = new IndexDefinition("vnacodedentry1", new ColumnDefinition[] { columns[0] }, DbSpace.INDEXES);
			// Marks only the key index unique; the code-value index below is not flagged, so its
			// uniqueness is not declared here.
			indexes[0].IsUnique = true;
            // A second index on vnacodevalue alone, in the same DbSpace.INDEXES space as the
            // table.
            indexes[1] = new IndexDefinition("vnacodedentry2", new ColumnDefinition[] { columns[4] }, DbSpace.INDEXES);

            return new TableDefinition("vnacodedentry", columns, indexes, DbSpace.INDEXES, typeof(vnacodedentry), "dranerel");
        }
    }
}
