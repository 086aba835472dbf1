/*
 * Maps rows of the zoneformsubfield table onto an object whose 22 private fields each hold one
 * column. A static table definition is built once by initTableDef when the type initializes. It
 * supplies each column's type and width plus two single-column indexes; GetTableDefinition returns
 * that shared definition, and the nested Columns class builds typed column descriptors from the
 * same instance. Property setters send writes through setFieldIfDifferent, tagged with the column
 * name. InitializeColumns registers a map action that binds every field by reference to its
 * descriptor. No column is flagged primary, identity or max-number key, and
 * UseNonStandardKeyGeneration returns false, so SetMaxnumKey has nothing to fill in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Represents a DataObject acquired from the zoneformsubfield table.
    /// </summary>
    [Serializable]
    public sealed class zoneformsubfield : DataObject
    {
        /// <summary/>
        private long _zoneformfieldnum;
        /// <summary/>
        private long _zoneocrformnum;
        /// <summary/>
        private long _seqnum;
        /// <summary/>
        private long _keytypenum;
        /// <summary/>
        private string _matchexpression = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary/>
        private string _negexpression = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary/>
        private long _zoneleft;
        /// <summary/>
        private long _zonetop;
        /// <summary/>
        private long _zoneright;
        /// <summary/>
        private long _zonebottom;
        /// <summary/>
        private string _aggregateguid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary/>
        private long _flags;
        /// <summary/>
        private long _suspectlevel;
        /// <summary/>
        private long _displaycolor;
        /// <summary/>
        private long _suspectcolor;
        /// <summary/>
        private long _extractlocale;
        /// <summary/>
        private long _keytypenum2;
        /// <summary/>
        private string _aggregateguid2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary/>
        private long _extractlocale2;
        /// <summary/>
        private long _displaycolor2;
        /// <summary/>
        private long _suspectcolor2;
        /// <summary/>
        private long _flags2;

        /// <inheritdoc/>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, built by the _tableDef
            // initializer before any instance can exist; if initTableDef threw, the type would
            // fail to initialize rather than return null here.
            return _tableDef;
        }
        /// <summary>
        /// Backs column 0 of the definition, the only column in index zoneformsubfield1.
        /// </summary>
        public long zoneformfieldnum
        {
            get { return _zoneformfieldnum; }
            // The literal passed with the field must stay equal to ColumnNames.ZONEFORMFIELDNUM;
            // each setter pairs its field with its own column name this way, so renaming a column
            // means changing the constant and this string together.
            set { setFieldIfDifferent(ref _zoneformfieldnum, value, "zoneformfieldnum"); }
        }

        /// <summary>
        /// Backs column 1 of the definition, the only column in index zoneformsubfield2.
        /// </summary>
        public long zoneocrformnum
        {
            get { return _zoneocrformnum; }
            set { setFieldIfDifferent(ref _zoneocrformnum, value, "zoneocrformnum"); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        /// <summary>
        /// Holds the keytypenum column; keytypenum2 further down is a separate column with its own
        /// field, and the setters never copy one into the other.
        /// </summary>
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }

        /// <summary>
        /// Stored in a Char column of width 255; the field starts at the shared default string
        /// rather than null, so a new object carries that value until it is set or mapped.
        /// </summary>
        public string matchexpression
        {
            get { return _matchexpression; }
            set { setFieldIfDifferent(ref _matchexpression, value, "matchexpression"); }
        }

        /// <summary>
        /// Same storage rules as matchexpression: Char 255, default-string initial value, and no
        /// length check in the setter before the value reaches setFieldIfDifferent.
        /// </summary>
        public string negexpression
        {
            get { return _negexpression; }
            set { setFieldIfDifferent(ref _negexpression, value, "negexpression"); }
        }

        /// <summary>
        /// First of four integer columns (left, top, right, bottom); each setter takes any long,
        /// and nothing in this class relates one edge to another.
        /// </summary>
        public long zoneleft
        {
            get { return _zoneleft; }
            set { setFieldIfDifferent(ref _zoneleft, value, "zoneleft"); }
        }

        public long zonetop
        {
            get { return _zonetop; }
            set { setFieldIfDifferent(ref _zonetop, value, "zonetop"); }
        }

        public long zoneright
        {
            get { return _zoneright; }
            set { setFieldIfDifferent(ref _zoneright, value, "zoneright"); }
        }

        public long zonebottom
        {
            get { return _zonebottom; }
            set { setFieldIfDifferent(ref _zonebottom, value, "zonebottom"); }
        }

        /// <summary>
        /// Char column of width 50 whose field starts at the shared default string; the setter does
        /// not check the text's format or length.
        /// </summary>
        public string aggregateguid
        {
            get { return _aggregateguid; }
            set { setFieldIfDifferent(ref _aggregateguid, value, "aggregateguid"); }
        }

        /// <summary>
        /// Plain long column; any meaning of its individual bits is left to callers, as this class
        /// only stores and maps the whole value.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long suspectlevel
        {
            get { return _suspectlevel; }
            set { setFieldIfDifferent(ref _suspectlevel, value, "suspectlevel"); }
        }

        public long displaycolor
        {
            get { return _displaycolor; }
            set { setFieldIfDifferent(ref _displaycolor, value, "displaycolor"); }
        }

        public long suspectcolor
        {
            get { return _suspectcolor; }
            set { setFieldIfDifferent(ref _suspectcolor, value, "suspectcolor"); }
        }

        public long extractlocale
        {
            get { return _extractlocale; }
            set { setFieldIfDifferent(ref _extractlocale, value, "extractlocale"); }
        }

        /// <summary>
        /// First of the six suffixed-2 columns, which mirror names from the first group but are
        /// mapped, defined and indexed independently of them.
        /// </summary>
        public long keytypenum2
        {
            get { return _keytypenum2; }
            set { setFieldIfDifferent(ref _keytypenum2, value, "keytypenum2"); }
        }

        /// <summary>
        /// Char 50 like aggregateguid and also defaults to the shared default string; setting one
        /// of the two leaves the other untouched.
        /// </summary>
        public string aggregateguid2
        {
            get { return _aggregateguid2; }
            set { setFieldIfDifferent(ref _aggregateguid2, value, "aggregateguid2"); }
        }

        public long extractlocale2
        {
            get { return _extractlocale2; }
            set { setFieldIfDifferent(ref _extractlocale2, value, "extractlocale2"); }
        }

        public long displaycolor2
        {
            get { return _displaycolor2; }
            set { setFieldIfDifferent(ref _displaycolor2, value, "displaycolor2"); }
        }

        public long suspectcolor2
        {
            get { return _suspectcolor2; }
            set { setFieldIfDifferent(ref _suspectcolor2, value, "suspectcolor2"); }
        }

        /// <summary>
        /// Last column in every list here (fields, map action, definitions, Columns.All), so a new
        /// column belongs after it in each of those lists.
        /// </summary>
        public long flags2
        {
            get { return _flags2; }
            set { setFieldIfDifferent(ref _flags2, value, "flags2"); }
        }

        /// <summary>
        /// Static cache for the table name; it stays null until TableName is first read, which
        /// happens inside initTableDef during type initialization.
        /// </summary>
        static string _tableName;
        /// <summary>
        /// Gets the name of the table corresponding to this class.
        /// </summary>
        public static string TableName
        {
            // Fills the cache from the class's own type name, giving "zoneformsubfield", so
            // renaming the class renames the table; two threads racing here both store the same
            // string.
            get { return _tableName ?? (_tableName = typeof(zoneformsubfield).Name); }
        }

        /// <summary>
        /// Initialize the Columns for this object
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers the mapping rather than running it; the fields are passed by reference, so
            // the mapper reaches this instance's own storage instead of copies of the current
            // values.
            builder.SetMapAction(objectMapper =>
            {
                // Pairs each field with its typed descriptor from Columns, whose first use
                // initializes the descriptors against the shared _tableDef.
                objectMapper.MapColumn(ref _zoneformfieldnum, Columns.ZONEFORMFIELDNUM);
                objectMapper.MapColumn(ref _zoneocrformnum, Columns.ZONEOCRFORMNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                // String fields map to CharColumn descriptors and long fields to IntegerColumn
                // descriptors, matching the DataType each column is given in initTableDef.
                objectMapper.MapColumn(ref _matchexpression, Columns.MATCHEXPRESSION);
                objectMapper.MapColumn(ref _negexpression, Columns.NEGEXPRESSION);
                objectMapper.MapColumn(ref _zoneleft, Columns.ZONELEFT);
                objectMapper.MapColumn(ref _zonetop, Columns.ZONETOP);
                objectMapper.MapColumn(ref _zoneright, Columns.ZONERIGHT);
                objectMapper.MapColumn(ref _zonebottom, Columns.ZONEBOTTOM);
                objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _suspectlevel, Columns.SUSPECTLEVEL);
                objectMapper.MapColumn(ref _displaycolor, Columns.DISPLAYCOLOR);
                objectMapper.MapColumn(ref _suspectcolor, Columns.SUSPECTCOLOR);
                objectMapper.MapColumn(ref _extractlocale, Columns.EXTRACTLOCALE);
                // The suffixed-2 group starts here; its order matches the column definitions, so
                // the 22 mappings and the 22 definitions line up one for one.
                objectMapper.MapColumn(ref _keytypenum2, Columns.KEYTYPENUM2);
                objectMapper.MapColumn(ref _aggregateguid2, Columns.AGGREGATEGUID2);
                objectMapper.MapColumn(ref _extractlocale2, Columns.EXTRACTLOCALE2);
                objectMapper.MapColumn(ref _displaycolor2, Columns.DISPLAYCOLOR2);
                objectMapper.MapColumn(ref _suspectcolor2, Columns.SUSPECTCOLOR2);
                objectMapper.MapColumn(ref _flags2, Columns.FLAGS2);
            });
        }

        /// <summary>
        /// Retrieves the maximum numeric key for different columns in the zoneformsubfield table and sets them in this object
        /// WARNING: Only does Max(column) + 1 on columns that are not identified as Primary.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // No non-primary columns identified as maxnumkey that can get it from the database
        }

        /// <summary>
        /// Returns false for zoneformsubfield because it uses Standard Key Generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Fixed at false for this type; together with every column having MaxNumKey 0, it
            // means no key column is drawn from Max(column) + 1 here.
            get { return false; }
        }

        /// <summary>
        /// Initializes this object's <see cref="TableDefinition"/>
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Builds the 22 column definitions in the same order as the fields. Property names
            // each private backing field, so renaming a field without updating its string breaks
            // the link. Every entry has IsPrimary and IsIdentity false and MaxNumKey 0. The two
            // expression columns are Char 255 wide and the two guid columns are Char 50 wide. All
            // other columns are Integer.
            var columnDefinitions = new[]
            {
                new ColumnDefinition(ColumnNames.ZONEFORMFIELDNUM, DataType.Integer) {Property = "_zoneformfieldnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.ZONEOCRFORMNUM, DataType.Integer) {Property = "_zoneocrformnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.SEQNUM, DataType.Integer) {Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.KEYTYPENUM, DataType.Integer) {Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.MATCHEXPRESSION, DataType.Char,255) {Property = "_matchexpression", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.NEGEXPRESSION, DataType.Char,255) {Property = "_negexpression", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.ZONELEFT, DataType.Integer) {Property = "_zoneleft", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.ZONETOP, DataType.Integer) {Property = "_zonetop", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.ZONERIGHT, DataType.Integer) {Property = "_zoneright", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.ZONEBOTTOM, DataType.Integer) {Property = "_zonebottom", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.AGGREGATEGUID, DataType.Char,50) {Property = "_aggregateguid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.SUSPECTLEVEL, DataType.Integer) {Property = "_suspectlevel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.DISPLAYCOLOR, DataType.Integer) {Property = "_displaycolor", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.SUSPECTCOLOR, DataType.Integer) {Property = "_suspectcolor", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.EXTRACTLOCALE, DataType.Integer) {Property = "_extractlocale", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.KEYTYPENUM2, DataType.Integer) {Property = "_keytypenum2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.AGGREGATEGUID2, DataType.Char,50) {Property = "_aggregateguid2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.EXTRACTLOCALE2, DataType.Integer) {Property = "_extractlocale2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.DISPLAYCOLOR2, DataType.Integer) {Property = "_displaycolor2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.SUSPECTCOLOR2, DataType.Integer) {Property = "_suspectcolor2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.FLAGS2, DataType.Integer) {Property = "_flags2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };

            // Indexes reference columns by array position: columnDefinitions[0] is
            // ZONEFORMFIELDNUM and columnDefinitions[1] is ZONEOCRFORMNUM. Inserting a definition
            // at the front of the array would therefore silently move both indexes onto different
            // columns.
            var indexDefinitions = new[]
            {
                new IndexDefinition("zoneformsubfield1", new[] { columnDefinitions[0] }, DbSpace.Index),
                new IndexDefinition("zoneformsubfield2", new[] { columnDefinitions[1] }, DbSpace.Index),
            };

            // The table and its indexes go to DbSpace.Index under the schema owner "dranerel", and the
            // type is recorded so rows can be matched back to this class.
            return new TableDefinition(TableName, columnDefinitions, indexDefinitions, DbSpace.Index, typeof(zoneformsubfield), "dranerel");
        }


        /// <summary>
        /// <see cref="Serializable"/> table definition
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = zoneformsubfield.initTableDef();

        /// <summary>
        /// The Columns for this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column ZONEFORMFIELDNUM
            /// </summary>
            public static readonly IntegerColumn ZONEFORMFIELDNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONEFORMFIELDNUM, _tableDef);
            /// <summary>
            /// Column ZONEOCRFORMNUM
            /// </summary>
            public static readonly IntegerColumn ZONEOCRFORMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONEOCRFORMNUM, _tableDef);
            /// <summary>
            /// Column SEQNUM
            /// </summary>
            public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            /// <summary>
            /// Column KEYTYPENUM
            /// </summary>
            public static readonly IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
            /// <summary>
            /// Column MATCHEXPRESSION
            /// </summary>
            public static readonly CharColumn MATCHEXPRESSION = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.MATCHEXPRESSION, _tableDef);
            /// <summary>
            /// Column NEGEXPRESSION
            /// </summary>
            public static readonly CharColumn NEGEXPRESSION = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.NEGEXPRESSION, _tableDef);
            /// <summary>
            /// Column ZONELEFT
            /// </summary>
            public static readonly IntegerColumn ZONELEFT = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONELEFT, _tableDef);
            /// <summary>
            /// Column ZONETOP
            /// </summary>
            public static readonly IntegerColumn ZONETOP = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONETOP, _tableDef);
            /// <summary>
            /// Column ZONERIGHT
            /// </summary>
            public static readonly IntegerColumn ZONERIGHT = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONERIGHT, _tableDef);
            /// <summary>
            /// Column ZONEBOTTOM
            /// </summary>
            public static readonly IntegerColumn ZONEBOTTOM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONEBOTTOM, _tableDef);
            /// <summary>
            /// Column AGGREGATEGUID
            /// </summary>
            public static readonly CharColumn AGGREGATEGUID = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.AGGREGATEGUID, _tableDef);
            /// <summary>
            /// Column FLAGS
            /// </summary>
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Column SUSPECTLEVEL
            /// </summary>
            public static readonly IntegerColumn SUSPECTLEVEL = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUSPECTLEVEL, _tableDef);
            /// <summary>
            /// Column DISPLAYCOLOR
            /// </summary>
            public static readonly IntegerColumn DISPLAYCOLOR = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.DISPLAYCOLOR, _tableDef);
            /// <summary>
            /// Column SUSPECTCOLOR
            /// </summary>
            public static readonly IntegerColumn SUSPECTCOLOR = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUSPECTCOLOR, _tableDef);
            /// <summary>
            /// Column EXTRACTLOCALE
            /// </summary>
            public static readonly IntegerColumn EXTRACTLOCALE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRACTLOCALE, _tableDef);
            /// <summary>
            /// Column KEYTYPENUM2
            /// </summary>
            public static readonly IntegerColumn KEYTYPENUM2 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM2, _tableDef);
            /// <summary>
            /// Column AGGREGATEGUID2
            /// </summary>
            public static readonly CharColumn AGGREGATEGUID2 = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.AGGREGATEGUID2, _tableDef);
            /// <summary>
            /// Column EXTRACTLOCALE2
            /// </summary>
            public static readonly IntegerColumn EXTRACTLOCALE2 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRACTLOCALE2, _tableDef);
            /// <summary>
            /// Column DISPLAYCOLOR2
            /// </summary>
            public static readonly IntegerColumn DISPLAYCOLOR2 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.DISPLAYCOLOR2, _tableDef);
            /// <summary>
            /// Column SUSPECTCOLOR2
            /// </summary>
            public static readonly IntegerColumn SUSPECTCOLOR2 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUSPECTCOLOR2, _tableDef);
            /// <summary>
            /// Column FLAGS2
            /// </summary>
            public static readonly IntegerColumn FLAGS2 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS2, _tableDef);
            /// <summary>
            /// Table that represents all columns
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ZONEFORMFIELDNUM, ZONEOCRFORMNUM, SEQNUM, KEYTYPENUM, MATCHEXPRESSION, NEGEXPRESSION, ZONELEFT, ZONETOP, ZONERIGHT, ZONEBOTTOM, AGGREGATEGUID, FLAGS, SUSPECTLEVEL, DISPLAYCOLOR, SUSPECTCOLOR, EXTRACTLOCALE, KEYTYPENUM2, AGGREGATEGUID2, EXTRACTLOCALE2, DISPLAYCOLOR2, SUSPECTCOLOR2, FLAGS2 });

        }

        /// <summary>
        /// Contains column names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants are the single source of each column's text. ColumnDefinition and
            /// the Columns descriptors read them, and the setter literals repeat the same text, so
            /// the three must agree. Because they are const, callers in other assemblies embed the
            /// text at build time.
            /// </summary>
            public const string ZONEFORMFIELDNUM = "zoneformfieldnum";
            /// <summary>
            /// Same value as the ZONEOCRFORMNUM constant in zoneformxusergroup, which names its own
            /// column in that table.
            /// </summary>
            public const string ZONEOCRFORMNUM = "zoneocrformnum";
            public const string SEQNUM = "seqnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string MATCHEXPRESSION = "matchexpression";
            public const string NEGEXPRESSION = "negexpression";
            public const string ZONELEFT = "zoneleft";
            public const string ZONETOP = "zonetop";
            public const string ZONERIGHT = "zoneright";
            public const string ZONEBOTTOM = "zonebottom";
            public const string AGGREGATEGUID = "aggregateguid";
            /// <summary>
            /// zoneformxusergroup also defines FLAGS as "flags"; each class's constant applies only
            /// to its own table definition.
            /// </summary>
            public const string FLAGS = "flags";
            public const string SUSPECTLEVEL = "suspectlevel";
            public const string DISPLAYCOLOR = "displaycolor";
            public const string SUSPECTCOLOR = "suspectcolor";
            public const string EXTRACTLOCALE = "extractlocale";
            /// <summary>
            /// The suffixed-2 names run from here to FLAGS2, in the same order as their definitions
            /// and their entries in Columns.All.
            /// </summary>
            public const string KEYTYPENUM2 = "keytypenum2";
            public const string AGGREGATEGUID2 = "aggregateguid2";
            public const string EXTRACTLOCALE2 = "extractlocale2";
            public const string DISPLAYCOLOR2 = "displaycolor2";
            public const string SUSPECTCOLOR2 = "suspectcolor2";
            /// <summary>
            /// Final constant; a new column needs a name added here as well as a field, property,
            /// mapping, definition and descriptor above.
            /// </summary>
            public const string FLAGS2 = "flags2";
        }
    }
}
