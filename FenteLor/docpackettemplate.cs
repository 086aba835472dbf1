/*
 * Maps one row of the docpackettemplate table to an object. Each column has a private backing
 * field, a public property, a typed column handle in Columns and a name constant in ColumnNames.
 * The static table definition built by initTableDef is created once when the type initializes.
 * GetTableDefinition and every Columns handle read that one definition. InitializeColumns gives
 * the base class a lambda that binds each backing field by reference to its column. SetMaxnumKey
 * fills in the primary key from the legacy key generator only when no key has been set yet.
 */
using Meldanix.Data;
using Meldanix.Types;
using System;

namespace FenteLor
{
    /// <summary>
    /// Sealed, so the eighteen columns declared here are the whole shape of a row; no subclass can
    /// add fields or override the mapping.
    /// </summary>
    [Serializable()]
    public sealed class docpackettemplate : DataObject
    {
        /// <summary>
        /// Primary key. Zero means "not yet assigned", and that is exactly the value SetMaxnumKey
        /// tests before it generates a key.
        /// </summary>
        private long _docpackettmplnum = 0;
        /// <summary>
        /// String fields start at the shared default string rather than null, and numeric fields
        /// start at 0. A new object carries these values until a property setter or the column
        /// mapping replaces them.
        /// </summary>
        private string _docpackettmplname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemtypenum = 0;
        private long _filetypenum = 0;
        private long _maxcontentsetitems = 0;
        private string _headertext = Common.Default.ONBASE_DEFAULT_STRING;
        private string _footertext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _watermarktype = 0;
        private string _watermarktext = Common.Default.ONBASE_DEFAULT_STRING;
        private string _watermarkfilepath = Common.Default.ONBASE_DEFAULT_STRING;
        private long _watermarkitemnum = 0;
        /// <summary>
        /// privilegesflags and flags are plain long values in this class; no bit in them is tested
        /// or combined here.
        /// </summary>
        private long _privilegesflags = 0;
        private long _versionid = 0;
        private long _flags = 0;
        private long _institution = 0;
        private long _daterangekeytypenum = 0;
        private long _sortkeytypenum = 0;
        /// <summary>
        /// Stored as an integer column, not a boolean, so any long value can be assigned.
        /// </summary>
        private long _disabled = 0;
        /// <summary>
        /// Cache for TableName; it stays null until TableName is first read.
        /// </summary>
        private static string _tableName = null;

        // BEGIN DataObject members
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, so every instance reports the same table,
            // columns and index.
            return _tableDef;
        }

        /// <summary>
        /// Every setter passes the backing field by reference, the new value and the column name to
        /// setFieldIfDifferent. The name string is spelled as in ColumnNames, so keep the two in
        /// step if a column is renamed.
        /// </summary>
        public long docpackettmplnum
        {
            get { return _docpackettmplnum; }
            set { setFieldIfDifferent(ref _docpackettmplnum, value, "docpackettmplnum"); }
        }

        public string docpackettmplname
        {
            get { return _docpackettmplname; }
            set { setFieldIfDifferent(ref _docpackettmplname, value, "docpackettmplname"); }
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        public long filetypenum
        {
            get { return _filetypenum; }
            set { setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
        }

        public long maxcontentsetitems
        {
            get { return _maxcontentsetitems; }
            set { setFieldIfDifferent(ref _maxcontentsetitems, value, "maxcontentsetitems"); }
        }

        public string headertext
        {
            get { return _headertext; }
            set { setFieldIfDifferent(ref _headertext, value, "headertext"); }
        }

        public string footertext
        {
            get { return _footertext; }
            set { setFieldIfDifferent(ref _footertext, value, "footertext"); }
        }

        public long watermarktype
        {
            get { return _watermarktype; }
            set { setFieldIfDifferent(ref _watermarktype, value, "watermarktype"); }
        }

        public string watermarktext
        {
            get { return _watermarktext; }
            set { setFieldIfDifferent(ref _watermarktext, value, "watermarktext"); }
        }

        public string watermarkfilepath
        {
            get { return _watermarkfilepath; }
            set { setFieldIfDifferent(ref _watermarkfilepath, value, "watermarkfilepath"); }
        }

        public long watermarkitemnum
        {
            get { return _watermarkitemnum; }
            set { setFieldIfDifferent(ref _watermarkitemnum, value, "watermarkitemnum"); }
        }

        public long privilegesflags
        {
            get { return _privilegesflags; }
            set { setFieldIfDifferent(ref _privilegesflags, value, "privilegesflags"); }
        }

        public long versionid
        {
            get { return _versionid; }
            set { setFieldIfDifferent(ref _versionid, value, "versionid"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long institution
        {
            get { return _institution; }
            set { setFieldIfDifferent(ref _institution, value, "institution"); }
        }

        public long daterangekeytypenum
        {
            get { return _daterangekeytypenum; }
            set { setFieldIfDifferent(ref _daterangekeytypenum, value, "daterangekeytypenum"); }
        }

        public long sortkeytypenum
        {
            get { return _sortkeytypenum; }
            set { setFieldIfDifferent(ref _sortkeytypenum, value, "sortkeytypenum"); }
        }

        public long disabled
        {
            get { return _disabled; }
            set { setFieldIfDifferent(ref _disabled, value, "disabled"); }
        }

        /// <summary>
        /// Returns the class name from typeof, here "docpackettemplate", which equals the literal
        /// table name given to TableDefinition in initTableDef. Renaming the class would change
        /// this value but not that literal.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Null marks the cache as empty. A type name is never null, so the branch runs
                // only on the first read.
                if (_tableName == null)
                {
                    _tableName = typeof(docpackettemplate).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a mapping lambda rather than mapping at once. The lambda captures this
        /// instance, so whenever it runs it binds this object's own fields by reference.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                // Order follows the field declarations and the column array in initTableDef. Each
                // field type matches its handle: long with IntegerColumn, string with CharColumn.
                objectMapper.MapColumn(ref _docpackettmplnum, Columns.DOCPACKETTMPLNUM);
                objectMapper.MapColumn(ref _docpackettmplname, Columns.DOCPACKETTMPLNAME);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _maxcontentsetitems, Columns.MAXCONTENTSETITEMS);
                objectMapper.MapColumn(ref _headertext, Columns.HEADERTEXT);
                objectMapper.MapColumn(ref _footertext, Columns.FOOTERTEXT);
                objectMapper.MapColumn(ref _watermarktype, Columns.WATERMARKTYPE);
                objectMapper.MapColumn(ref _watermarktext, Columns.WATERMARKTEXT);
                objectMapper.MapColumn(ref _watermarkfilepath, Columns.WATERMARKFILEPATH);
                objectMapper.MapColumn(ref _watermarkitemnum, Columns.WATERMARKITEMNUM);
                objectMapper.MapColumn(ref _privilegesflags, Columns.PRIVILEGESFLAGS);
                objectMapper.MapColumn(ref _versionid, Columns.VERSIONID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _daterangekeytypenum, Columns.DATERANGEKEYTYPENUM);
                objectMapper.MapColumn(ref _sortkeytypenum, Columns.SORTKEYTYPENUM);
                objectMapper.MapColumn(ref _disabled, Columns.DISABLED);
            });
        }

        /// <summary>
        /// Assigns a key only when none is set. A new object with docpackettmplnum 0 gets a value
        /// from GenerateLegacyKey for the given data source and LegacyKeys.DocPacketTemplateNum. An
        /// object already holding 42 keeps 42, and the generator is not called.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (docpackettmplnum == 0)
            {
                // Assigns through the property, not the backing field, so the new key takes the
                // same setFieldIfDifferent path as a caller's assignment.
                docpackettmplnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocPacketTemplateNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Typed column handles bound to the outer class's static _tableDef. Reading any of them
        /// first requires the outer type's static initializer to have run, so _tableDef is already
        /// built when these fields are created.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is created from a column name and _tableDef. These names must match the
            /// ColumnDefinition names in initTableDef.
            /// </summary>
            public static readonly IntegerColumn DOCPACKETTMPLNUM = DatabaseColumn.Create<IntegerColumn>("docpackettmplnum", _tableDef);
            public static readonly CharColumn DOCPACKETTMPLNAME = DatabaseColumn.Create<CharColumn>("docpackettmplname", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly IntegerColumn MAXCONTENTSETITEMS = DatabaseColumn.Create<IntegerColumn>("maxcontentsetitems", _tableDef);
            public static readonly CharColumn HEADERTEXT = DatabaseColumn.Create<CharColumn>("headertext", _tableDef);
            public static readonly CharColumn FOOTERTEXT = DatabaseColumn.Create<CharColumn>("footertext", _tableDef);
            public static readonly IntegerColumn WATERMARKTYPE = DatabaseColumn.Create<IntegerColumn>("watermarktype", _tableDef);
            public static readonly CharColumn WATERMARKTEXT = DatabaseColumn.Create<CharColumn>("watermarktext", _tableDef);
            public static readonly CharColumn WATERMARKFILEPATH = DatabaseColumn.Create<CharColumn>("watermarkfilepath", _tableDef);
            public static readonly IntegerColumn WATERMARKITEMNUM = DatabaseColumn.Create<IntegerColumn>("watermarkitemnum", _tableDef);
            public static readonly IntegerColumn PRIVILEGESFLAGS = DatabaseColumn.Create<IntegerColumn>("privilegesflags", _tableDef);
            public static readonly IntegerColumn VERSIONID = DatabaseColumn.Create<IntegerColumn>("versionid", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            public static readonly IntegerColumn DATERANGEKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("daterangekeytypenum", _tableDef);
            public static readonly IntegerColumn SORTKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("sortkeytypenum", _tableDef);
            public static readonly IntegerColumn DISABLED = DatabaseColumn.Create<IntegerColumn>("disabled", _tableDef);
            /// <summary>
            /// Lists the same eighteen handles in the same order as the column array in
            /// initTableDef; a new column must be added here as well.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DOCPACKETTMPLNUM, DOCPACKETTMPLNAME, ITEMTYPENUM, FILETYPENUM, MAXCONTENTSETITEMS, HEADERTEXT, FOOTERTEXT, WATERMARKTYPE, WATERMARKTEXT, WATERMARKFILEPATH, WATERMARKITEMNUM, PRIVILEGESFLAGS, VERSIONID, FLAGS, INSTITUTION, DATERANGEKEYTYPENUM, SORTKEYTYPENUM, DISABLED });
        }

        /// <summary>
        /// Compile-time string constants with the same spellings as the column names, usable where
        /// C# requires a constant, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string DOCPACKETTMPLNUM = "docpackettmplnum";
            public const string DOCPACKETTMPLNAME = "docpackettmplname";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FILETYPENUM = "filetypenum";
            public const string MAXCONTENTSETITEMS = "maxcontentsetitems";
            public const string HEADERTEXT = "headertext";
            public const string FOOTERTEXT = "footertext";
            public const string WATERMARKTYPE = "watermarktype";
            public const string WATERMARKTEXT = "watermarktext";
            public const string WATERMARKFILEPATH = "watermarkfilepath";
            public const string WATERMARKITEMNUM = "watermarkitemnum";
            public const string PRIVILEGESFLAGS = "privilegesflags";
            public const string VERSIONID = "versionid";
            public const string FLAGS = "flags";
            public const string INSTITUTION = "institution";
            public const string DATERANGEKEYTYPENUM = "daterangekeytypenum";
            public const string SORTKEYTYPENUM = "sortkeytypenum";
            public const string DISABLED = "disabled";
        }
        // END DataObject members

        // Table and index definitions for this class
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the definition in three steps: eighteen column definitions, one index, then the
        /// TableDefinition that ties them to the table name, the data space and this type. Inside
        /// this method the local array named Columns hides the nested Columns class, so Columns[i]
        /// here always means an array element.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of entries filled below. Filling a nineteenth
            // entry at index 18 without resizing would throw IndexOutOfRangeException.
            ColumnDefinition[] Columns = new ColumnDefinition[18];
            Columns[0] = new ColumnDefinition("docpackettmplnum", DataType.Integer);
            // Property holds the backing field's name, leading underscore included, not the public
            // property's name; keep it in step if the field is renamed.
            Columns[0].Property = "_docpackettmplnum";
            // The only primary-key column in this table. It is not an identity column, so its
            // value comes from SetMaxnumKey or from the caller.
            Columns[0].IsPrimary = true;
            Columns[0].IsIdentity = false;
            // The only column here with a nonzero MaxNumKey; the other seventeen set it to 0.
            Columns[0].MaxNumKey = 949;
            // The third argument is the Char width. It is 100 here and for the header and footer
            // text, and 255 for the watermark text and path.
            Columns[1] = new ColumnDefinition("docpackettmplname", DataType.Char, 100);
            Columns[1].Property = "_docpackettmplname";
            Columns[1].IsPrimary = false;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            Columns[2] = new ColumnDefinition("itemtypenum", DataType.Integer);
            Columns[2].Property = "_itemtypenum";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;
            Columns[3] = new ColumnDefinition("filetypenum", DataType.Integer);
            Columns[3].Property = "_filetypenum";
            Columns[3].IsPrimary = false;
            Columns[3].IsIdentity = false;
            Columns[3].MaxNumKey = 0;
            Columns[4] = new ColumnDefinition("maxcontentsetitems", DataType.Integer);
            Columns[4].Property = "_maxcontentsetitems";
            Columns[4].IsPrimary = false;
            Columns[4].IsIdentity = false;
            Columns[4].MaxNumKey = 0;
            Columns[5] = new ColumnDefinition("headertext", DataType.Char, 100);
            Columns[5].Property = "_headertext";
            Columns[5].IsPrimary = false;
            Columns[5].IsIdentity = false;
            Columns[5].MaxNumKey = 0;
            Columns[6] = new ColumnDefinition("footertext", DataType.Char, 100);
            Columns[6].Property = "_footertext";
            Columns[6].IsPrimary = false;
            Columns[6].IsIdentity = false;
            Columns[6].MaxNumKey = 0;
            Columns[7] = new ColumnDefinition("watermarktype", DataType.Integer);
            Columns[7].Property = "_watermarktype";
            Columns[7].IsPrimary = false;
            Columns[7].IsIdentity = false;
            Columns[7].MaxNumKey = 0;
            Columns[8] = new ColumnDefinition("watermarktext", DataType.Char, 255);
            Columns[8].Property = "_watermarktext";
            Columns[8].IsPrimary = false;
            Columns[8].IsIdentity = false;
            Columns[8].MaxNumKey = 0;
            Columns[9] = new ColumnDefinition("watermarkfilepath", DataType.Char, 255);
            Columns[9].Property = "_watermarkfilepath";
            Columns[9].IsPrimary = false;
            Columns[9].IsIdentity = false;
            Columns[9].MaxNumKey = 0;
            Columns[10] = new ColumnDefinition("watermarkitemnum", DataType.Integer);
            Columns[10].Property = "_watermarkitemnum";
            Columns[10].IsPrimary = false;
            Columns[10].IsIdentity = false;
            Columns[10].MaxNumKey = 0;
            Columns[11] = new ColumnDefinition("privilegesflags", DataType.Integer);
            Columns[11].Property = "_privilegesflags";
            Columns[11].IsPrimary = false;
            Columns[11].IsIdentity = false;
            Columns[11].MaxNumKey = 0;
            Columns[12] = new ColumnDefinition("versionid", DataType.Integer);
            Columns[12].Property = "_versionid";
            Columns[12].IsPrimary = false;
            Columns[12].IsIdentity = false;
            Columns[12].MaxNumKey = 0;
            Columns[13] = new ColumnDefinition("flags", DataType.Integer);
            Columns[13].Property = "_flags";
            Columns[13].IsPrimary = false;
            Columns[13].IsIdentity = false;
            Columns[13].MaxNumKey = 0;
            Columns[14] = new ColumnDefinition("institution", DataType.Integer);
            Columns[14].Property = "_institution";
            Columns[14].IsPrimary = false;
            Columns[14].IsIdentity = false;
            Columns[14].MaxNumKey = 0;
            Columns[15] = new ColumnDefinition("daterangekeytypenum", DataType.Integer);
            Columns[15].Property = "_daterangekeytypenum";
            Columns[15].IsPrimary = false;
            Columns[15].IsIdentity = false;
            Columns[15].MaxNumKey = 0;
            Columns[16] = new ColumnDefinition("sortkeytypenum", DataType.Integer);
            Columns[16].Property = "_sortkeytypenum";
            Columns[16].IsPrimary = false;
            Columns[16].IsIdentity = false;
            Columns[16].MaxNumKey = 0;
            Columns[17] = new ColumnDefinition("disabled", DataType.Integer);
            Columns[17].Property = "_disabled";
            Columns[17].IsPrimary = false;
            Columns[17].IsIdentity = false;
            Columns[17].MaxNumKey = 0;

            // A single index on docpackettmplnum alone, marked unique, so no two rows can share a
            // template number.
            IndexDefinition[] Indexes = new IndexDefinition[1];
            Indexes[0] = new IndexDefinition("docpackettemplate1", new ColumnDefinition[] { Columns[0] }, DbSpace.Data);
            Indexes[0].IsUnique = true;

            // The table name here is a literal, separate from TableName, which derives from the
            // class name; for this class both give the same text.
            return new TableDefinition("docpackettemplate", Columns, Indexes, DbSpace.Data, typeof(docpackettemplate), "dranerel");
        }
    }
}
