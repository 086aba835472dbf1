/*
 * Maps one row of the bpmnprocesselement table onto a Meldanix DataObject. Twenty-six private
 * fields hold the column values. Properties read those fields directly and route writes through
 * setFieldIfDifferent with the matching ColumnNames constant. A static TableDefinition built by
 * initTableDef when the type initializes describes every column, its type and length, and one
 * unique index, and GetTableDefinition returns it. Columns wraps that same definition in typed
 * column objects for queries, and InitializeColumns hands the builder a delegate that pairs each
 * field, by reference, with its column object. Column names are repeated in ColumnNames, Columns,
 * the map delegate and initTableDef, and all four must agree.
 */
namespace FenteLor
{
    using Meldanix.Data;

    /// <summary>
    /// Represents the bpmnprocesselement table. Do not modify generated code as it will be overwritten by subsequent compilations
    /// </summary>
    [System.Serializable()]
    public sealed class bpmnprocesselement : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Built once during type initialization and shared by every instance. The Columns
        /// initializers read this field, and touching a static field of the outer type runs its
        /// initialization first, so the definition always exists before any typed column is created
        /// from it.
        /// </summary>
        [System.NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
#pragma warning disable 0414
        /// <summary>
        /// String columns start from the shared default string rather than null, so a new object
        /// whose caption is never set still holds that default.
        /// </summary>
        private string _caption = Common.Default.ONBASE_DEFAULT_STRING;
#pragma warning restore 0414
#pragma warning disable 0414
        /// <summary>
        /// Same default-string start as caption. This field is stored in the 128-character
        /// elementstate column.
        /// </summary>
        private string _elementstate = Common.Default.ONBASE_DEFAULT_STRING;
#pragma warning restore 0414
#pragma warning disable 0414
        /// <summary>
        /// Same default-string start. This field is stored in the 64-character fontface column.
        /// </summary>
        private string _fontface = Common.Default.ONBASE_DEFAULT_STRING;
#pragma warning restore 0414
        /// <summary>
        /// Every Integer column is held as a long and starts at 0 until it is set or mapped in.
        /// </summary>
        private long _processnum;
        private long _versionnum;
        private long _elementnum;
        private long _elementype;
        private long _elementsubtype;
        private long _parentlanenum;
        private long _xpos;
        private long _ypos;
        private long _width;
        private long _height;
        private long _attatchedtoelementnum;
        private long _subprocessnum;
        private long _subprocessversionnum;
        private long _seqnum;
        private long _filltype;
        private long _fillcolor1;
        private long _fillcolor2;
        private long _fillcolor3;
        private long _stroketype;
        private long _strokecolor;
        private long _fontsize;
        private long _flags;
        private long _stylenum;
        /// <summary>
        /// Cache for TableName. It stays null until the getter first runs.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns TableDefinition of relevant table
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one static definition shared by all instances, not a per-object copy.
            return _tableDef;
        }
        /// <summary>
        /// Each property follows the same shape: the getter returns the field, and the setter
        /// passes the field by reference, together with its column name, to the base class instead
        /// of assigning it directly.
        /// </summary>
        public long processnum
        {
            get
            {
                return this._processnum;
            }

            set
            {
                // processnum is columns[0] and the first of the three columns in the unique index
                // bpmnprocesselement1.
                this.setFieldIfDifferent<long>(ref this._processnum, value, ColumnNames.PROCESSNUM);
            }
        }

        public long versionnum
        {
            get
            {
                return this._versionnum;
            }

            set
            {
                // versionnum is the second column of the unique index bpmnprocesselement1.
                this.setFieldIfDifferent<long>(ref this._versionnum, value, ColumnNames.VERSIONNUM);
            }
        }

        public long elementnum
        {
            get
            {
                return this._elementnum;
            }

            set
            {
                // elementnum is the third column of the unique index. Together with processnum and
                // versionnum, it identifies at most one row.
                this.setFieldIfDifferent<long>(ref this._elementnum, value, ColumnNames.ELEMENTNUM);
            }
        }

        public long elementype
        {
            get
            {
                return this._elementype;
            }

            set
            {
                // The column name is spelled elementype in the field, the constants, the map
                // delegate and initTableDef, so a rename must change all of them together.
                this.setFieldIfDifferent<long>(ref this._elementype, value, ColumnNames.ELEMENTYPE);
            }
        }

        public long elementsubtype
        {
            get
            {
                return this._elementsubtype;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref this._elementsubtype, value, ColumnNames.ELEMENTSUBTYPE);
            }
        }

        public long parentlanenum
        {
            get
            {
                return this._parentlanenum;
            }

            set
            {
                // Plain Integer column. No index or key setting in initTableDef refers to it.
                this.setFieldIfDifferent<long>(ref this._parentlanenum, value, ColumnNames.PARENTLANENUM);
            }
        }

        public long xpos
        {
            get
            {
                return this._xpos;
            }

            set
            {
                // xpos, ypos, width and height are four consecutive Integer columns, indexes 6 to
                // 9 in initTableDef.
                this.setFieldIfDifferent<long>(ref this._xpos, value, ColumnNames.XPOS);
            }
        }

        public long ypos
        {
            get
            {
                return this._ypos;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref this._ypos, value, ColumnNames.YPOS);
            }
        }

        public long width
        {
            get
            {
                return this._width;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref this._width, value, ColumnNames.WIDTH);
            }
        }

        public long height
        {
            get
            {
                return this._height;
            }

            set
            {
                // height is the last of the four layout columns and sits at index 9 in
                // initTableDef.
                this.setFieldIfDifferent<long>(ref this._height, value, ColumnNames.HEIGHT);
            }
        }

        public string caption
        {
            get
            {
                return this._caption;
            }

            set
            {
                // Stored in a Char column of length 255, index 10 in initTableDef. The setter
                // itself does not check the length.
                this.setFieldIfDifferent<string>(ref this._caption, value, ColumnNames.CAPTION);
            }
        }

        public string elementstate
        {
            get
            {
                return this._elementstate;
            }

            set
            {
                // Stored in a Char column of length 128, index 11 in initTableDef.
                this.setFieldIfDifferent<string>(ref this._elementstate, value, ColumnNames.ELEMENTSTATE);
            }
        }

        /// <summary>
        /// The spelling attatchedtoelementnum is shared by the field, both constant classes, the
        /// map delegate and initTableDef. A rename has to change every one of them at once.
        /// </summary>
        public long attatchedtoelementnum
        {
            get
            {
                return this._attatchedtoelementnum;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref this._attatchedtoelementnum, value, ColumnNames.ATTATCHEDTOELEMENTNUM);
            }
        }

        public long subprocessnum
        {
            get
            {
                return this._subprocessnum;
            }

            set
            {
                // subprocessnum and subprocessversionnum are plain Integer columns at indexes 13
                // and 14. Neither belongs to the unique index.
                this.setFieldIfDifferent<long>(ref this._subprocessnum, value, ColumnNames.SUBPROCESSNUM);
            }
        }

        public long subprocessversionnum
        {
            get
            {
                return this._subprocessversionnum;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref this._subprocessversionnum, value, ColumnNames.SUBPROCESSVERSIONNUM);
            }
        }

        public long seqnum
        {
            get
            {
                return this._seqnum;
            }

            set
            {
                // seqnum is an Integer column at index 15 in initTableDef.
                this.setFieldIfDifferent<long>(ref this._seqnum, value, ColumnNames.SEQNUM);
            }
        }

        public long filltype
        {
            get
            {
                return this._filltype;
            }

            set
            {
                // filltype and the three fill colour columns sit at indexes 16 to 19 in
                // initTableDef.
                this.setFieldIfDifferent<long>(ref this._filltype, value, ColumnNames.FILLTYPE);
            }
        }

        public long fillcolor1
        {
            get
            {
                return this._fillcolor1;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref this._fillcolor1, value, ColumnNames.FILLCOLOR1);
            }
        }

        public long fillcolor2
        {
            get
            {
                return this._fillcolor2;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref this._fillcolor2, value, ColumnNames.FILLCOLOR2);
            }
        }

        public long fillcolor3
        {
            get
            {
                return this._fillcolor3;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref this._fillcolor3, value, ColumnNames.FILLCOLOR3);
            }
        }

        public long stroketype
        {
            get
            {
                return this._stroketype;
            }

            set
            {
                // stroketype and strokecolor are Integer columns at indexes 20 and 21 in
                // initTableDef.
                this.setFieldIfDifferent<long>(ref this._stroketype, value, ColumnNames.STROKETYPE);
            }
        }

        public long strokecolor
        {
            get
            {
                return this._strokecolor;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref this._strokecolor, value, ColumnNames.STROKECOLOR);
            }
        }

        public long fontsize
        {
            get
            {
                return this._fontsize;
            }

            set
            {
                // fontsize is an Integer column at index 22 in initTableDef.
                this.setFieldIfDifferent<long>(ref this._fontsize, value, ColumnNames.FONTSIZE);
            }
        }

        public string fontface
        {
            get
            {
                return this._fontface;
            }

            set
            {
                // Stored in a Char column of length 64, index 23 in initTableDef.
                this.setFieldIfDifferent<string>(ref this._fontface, value, ColumnNames.FONTFACE);
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }

            set
            {
                // flags is an Integer column at index 24, stored as a long like the other numeric
                // fields.
                this.setFieldIfDifferent<long>(ref this._flags, value, ColumnNames.FLAGS);
            }
        }

        public long stylenum
        {
            get
            {
                return this._stylenum;
            }

            set
            {
                // stylenum is the last column, index 25 in initTableDef.
                this.setFieldIfDifferent<long>(ref this._stylenum, value, ColumnNames.STYLENUM);
            }
        }

        /// <summary>
        /// Static, so it needs no instance.
        /// </summary>
        public static string TableName
        {
            get
            {
                // On the first read the field is null and gets filled. Every later read returns
                // the cached string.
                if ((_tableName == null))
                {
                    // typeof(bpmnprocesselement).Name yields "bpmnprocesselement", the same string
                    // passed as the table name in initTableDef.
                    _tableName = typeof(bpmnprocesselement).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Defines static column objects for strongly typed structured querying.  Implemented as a class for accessibility only.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Each typed column is created from its name and _tableDef, so the string must match a
            /// column name defined in initTableDef. IntegerColumn is used wherever initTableDef
            /// says DataType.Integer.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PROCESSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("processnum", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn VERSIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("versionnum", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ELEMENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("elementnum", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ELEMENTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("elementype", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ELEMENTSUBTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("elementsubtype", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn PARENTLANENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parentlanenum", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn XPOS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("xpos", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn YPOS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ypos", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn WIDTH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("width", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn HEIGHT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("height", _tableDef);

            /// <summary>
            /// CharColumn is used for the three DataType.Char columns: caption, elementstate and
            /// fontface.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CAPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("caption", _tableDef);

            public static readonly Meldanix.Data.CharColumn ELEMENTSTATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("elementstate", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ATTATCHEDTOELEMENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("attatchedtoelementnum", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn SUBPROCESSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("subprocessnum", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn SUBPROCESSVERSIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("subprocessversionnum", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn FILLTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("filltype", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn FILLCOLOR1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fillcolor1", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn FILLCOLOR2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fillcolor2", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn FILLCOLOR3 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fillcolor3", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn STROKETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("stroketype", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn STROKECOLOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("strokecolor", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn FONTSIZE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fontsize", _tableDef);

            /// <summary>
            /// fontface is the last CharColumn here. Its column is length 64 in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn FONTFACE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fontface", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// stylenum is the final typed column. It is also the last entry in the All array
            /// below.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn STYLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("stylenum", _tableDef);

            // Add a static reference to all columns defined using a special AllColumns type so that they
            // can be expanded as selected columns when using static fields of Columns in queries.
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {PROCESSNUM, VERSIONNUM, ELEMENTNUM, ELEMENTYPE, ELEMENTSUBTYPE, PARENTLANENUM, XPOS, YPOS, WIDTH, HEIGHT, CAPTION, ELEMENTSTATE, ATTATCHEDTOELEMENTNUM, SUBPROCESSNUM, SUBPROCESSVERSIONNUM, SEQNUM, FILLTYPE, FILLCOLOR1, FILLCOLOR2, FILLCOLOR3, STROKETYPE, STROKECOLOR, FONTSIZE, FONTFACE, FLAGS, STYLENUM});
        }
        /// <summary>
        /// Defines a constants for all tables and column names referenced in this code
        /// </summary>
        public static class ColumnNames
        {

            /// <summary>
            /// These are const strings, so every reference compiles the literal into the calling
            /// code. Changing a value here means rebuilding each assembly that uses it.
            /// </summary>
            public const string PROCESSNUM = "processnum";

            public const string VERSIONNUM = "versionnum";

            public const string ELEMENTNUM = "elementnum";

            public const string ELEMENTYPE = "elementype";

            public const string ELEMENTSUBTYPE = "elementsubtype";

            public const string PARENTLANENUM = "parentlanenum";

            public const string XPOS = "xpos";

            public const string YPOS = "ypos";

            public const string WIDTH = "width";

            public const string HEIGHT = "height";

            public const string CAPTION = "caption";

            public const string ELEMENTSTATE = "elementstate";

            public const string ATTATCHEDTOELEMENTNUM = "attatchedtoelementnum";

            public const string SUBPROCESSNUM = "subprocessnum";

            public const string SUBPROCESSVERSIONNUM = "subprocessversionnum";

            public const string SEQNUM = "seqnum";

            public const string FILLTYPE = "filltype";

            public const string FILLCOLOR1 = "fillcolor1";

            public const string FILLCOLOR2 = "fillcolor2";

            public const string FILLCOLOR3 = "fillcolor3";

            public const string STROKETYPE = "stroketype";

            public const string STROKECOLOR = "strokecolor";

            public const string FONTSIZE = "fontsize";

            public const string FONTFACE = "fontface";

            public const string FLAGS = "flags";

            /// <summary>
            /// The constants run in the same order as the columns in initTableDef, ending with
            /// stylenum at index 25.
            /// </summary>
            public const string STYLENUM = "stylenum";
        }

        /// <summary>
        /// Initializes database columns for this class.  This method is used to initialize columns defined in
        /// derived types when columns need to be added due to generated code dependencies
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The anonymous delegate captures this instance. Whenever it is invoked, each field is
            // passed by reference with its typed column, so the mapper can read or write the field
            // in place rather than going through the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
// Mapping order follows initTableDef's column array, index 0 through 25.
objectMapper.MapColumn(ref this._processnum, Columns.PROCESSNUM);
objectMapper.MapColumn(ref this._versionnum, Columns.VERSIONNUM);
objectMapper.MapColumn(ref this._elementnum, Columns.ELEMENTNUM);
objectMapper.MapColumn(ref this._elementype, Columns.ELEMENTYPE);
objectMapper.MapColumn(ref this._elementsubtype, Columns.ELEMENTSUBTYPE);
objectMapper.MapColumn(ref this._parentlanenum, Columns.PARENTLANENUM);
objectMapper.MapColumn(ref this._xpos, Columns.XPOS);
objectMapper.MapColumn(ref this._ypos, Columns.YPOS);
objectMapper.MapColumn(ref this._width, Columns.WIDTH);
objectMapper.MapColumn(ref this._height, Columns.HEIGHT);
// The string fields use the same MapColumn call with a string reference and a CharColumn.
objectMapper.MapColumn(ref this._caption, Columns.CAPTION);
objectMapper.MapColumn(ref this._elementstate, Columns.ELEMENTSTATE);
objectMapper.MapColumn(ref this._attatchedtoelementnum, Columns.ATTATCHEDTOELEMENTNUM);
objectMapper.MapColumn(ref this._subprocessnum, Columns.SUBPROCESSNUM);
objectMapper.MapColumn(ref this._subprocessversionnum, Columns.SUBPROCESSVERSIONNUM);
objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
objectMapper.MapColumn(ref this._filltype, Columns.FILLTYPE);
objectMapper.MapColumn(ref this._fillcolor1, Columns.FILLCOLOR1);
objectMapper.MapColumn(ref this._fillcolor2, Columns.FILLCOLOR2);
objectMapper.MapColumn(ref this._fillcolor3, Columns.FILLCOLOR3);
objectMapper.MapColumn(ref this._stroketype, Columns.STROKETYPE);
objectMapper.MapColumn(ref this._strokecolor, Columns.STROKECOLOR);
objectMapper.MapColumn(ref this._fontsize, Columns.FONTSIZE);
// fontface is the third and last string field mapped. Its column is the 64-character fontface
// column.
objectMapper.MapColumn(ref this._fontface, Columns.FONTFACE);
objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
// The final mapping. Adding a column means adding a line here as well as a field, a property, both
// constant entries and an initTableDef entry.
objectMapper.MapColumn(ref this._stylenum, Columns.STYLENUM);
            });
        }

        /// <summary>
        /// The body is empty, so this type does nothing when asked to set a max-num key. That
        /// matches MaxNumKey being 0 on every column below.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // This type always reports false.
                return false;
            }
        }

        /// <summary>
        /// Initialize TableDefinition object for this type
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the 26 entries filled below. Writing past the end would
            // throw during type initialization, because _tableDef's initializer calls this method.
            ColumnDefinition[] columns = new ColumnDefinition[26];
            // Each column is built in four steps: create it with its name and data type, then set
            // its backing field, then clear the primary and identity flags, then set MaxNumKey to
            // 0.
            columns[0] = new ColumnDefinition("processnum", DataType.Integer);
            // Property holds the backing field's name, underscore included, exactly as it is
            // declared at the top of the class.
            columns[0].Property = "_processnum";
            // No column in this table is primary or identity. Uniqueness comes only from the index
            // defined at the end.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            // Every column is given MaxNumKey 0.
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("versionnum", DataType.Integer);
            columns[1].Property = "_versionnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("elementnum", DataType.Integer);
            columns[2].Property = "_elementnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("elementype", DataType.Integer);
            columns[3].Property = "_elementype";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("elementsubtype", DataType.Integer);
            columns[4].Property = "_elementsubtype";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("parentlanenum", DataType.Integer);
            columns[5].Property = "_parentlanenum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("xpos", DataType.Integer);
            columns[6].Property = "_xpos";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("ypos", DataType.Integer);
            columns[7].Property = "_ypos";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("width", DataType.Integer);
            columns[8].Property = "_width";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("height", DataType.Integer);
            columns[9].Property = "_height";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            // Char columns take a length as a third argument: 255 here, 128 for elementstate and
            // 64 for fontface.
            columns[10] = new ColumnDefinition("caption", DataType.Char, 255);
            columns[10].Property = "_caption";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            // elementstate is capped at 128 characters.
            columns[11] = new ColumnDefinition("elementstate", DataType.Char, 128);
            columns[11].Property = "_elementstate";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition("attatchedtoelementnum", DataType.Integer);
            columns[12].Property = "_attatchedtoelementnum";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new ColumnDefinition("subprocessnum", DataType.Integer);
            columns[13].Property = "_subprocessnum";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            columns[14] = new ColumnDefinition("subprocessversionnum", DataType.Integer);
            columns[14].Property = "_subprocessversionnum";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            columns[15] = new ColumnDefinition("seqnum", DataType.Integer);
            columns[15].Property = "_seqnum";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            columns[16] = new ColumnDefinition("filltype", DataType.Integer);
            columns[16].Property = "_filltype";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;
            columns[17] = new ColumnDefinition("fillcolor1", DataType.Integer);
            columns[17].Property = "_fillcolor1";
            columns[17].IsPrimary = false;
            columns[17].IsIdentity = false;
            columns[17].MaxNumKey = 0;
            columns[18] = new ColumnDefinition("fillcolor2", DataType.Integer);
            columns[18].Property = "_fillcolor2";
            columns[18].IsPrimary = false;
            columns[18].IsIdentity = false;
            columns[18].MaxNumKey = 0;
            columns[19] = new ColumnDefinition("fillcolor3", DataType.Integer);
            columns[19].Property = "_fillcolor3";
            columns[19].IsPrimary = false;
            columns[19].IsIdentity = false;
            columns[19].MaxNumKey = 0;
            columns[20] = new ColumnDefinition("stroketype", DataType.Integer);
            columns[20].Property = "_stroketype";
            columns[20].IsPrimary = false;
            columns[20].IsIdentity = false;
            columns[20].MaxNumKey = 0;
            columns[21] = new ColumnDefinition("strokecolor", DataType.Integer);
            columns[21].Property = "_strokecolor";
            columns[21].IsPrimary = false;
            columns[21].IsIdentity = false;
            columns[21].MaxNumKey = 0;
            columns[22] = new ColumnDefinition("fontsize", DataType.Integer);
            columns[22].Property = "_fontsize";
            columns[22].IsPrimary = false;
            columns[22].IsIdentity = false;
            columns[22].MaxNumKey = 0;
            // fontface is capped at 64 characters.
            columns[23] = new ColumnDefinition("fontface", DataType.Char, 64);
            columns[23].Property = "_fontface";
            columns[23].IsPrimary = false;
            columns[23].IsIdentity = false;
            columns[23].MaxNumKey = 0;
            columns[24] = new ColumnDefinition("flags", DataType.Integer);
            columns[24].Property = "_flags";
            columns[24].IsPrimary = false;
            columns[24].IsIdentity = false;
            columns[24].MaxNumKey = 0;
            columns[25] = new ColumnDefinition("stylenum", DataType.Integer);
            columns[25].Property = "_stylenum";
            columns[25].IsPrimary = false;
            columns[25].IsIdentity = false;
            columns[25].MaxNumKey = 0;
            // There is a single index, built from columns[0], columns[1] and columns[2]:
            // processnum, versionnum and elementnum.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("bpmnprocesselement1", new ColumnDefinition[] { columns[0], columns[1], columns[2] }, DbSpace.DRANEREL);
            // The index is unique. For example, two rows with processnum 5, versionnum 2 and
            // elementnum 7 cannot both exist, while a row with 5, 2, 8 can.
            indexes[0].IsUnique = true;
            // Bundles the table name, the columns, the index, the DbSpace value, the owning type
            // and the data source name "dranerel". The type argument ties the definition back to
            // this class.
            return new TableDefinition("bpmnprocesselement", columns, indexes, DbSpace.DRANEREL, typeof(bpmnprocesselement), "dranerel");
        }
    }
}
