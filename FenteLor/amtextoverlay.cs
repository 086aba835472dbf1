using System;
using Meldanix.Data;

namespace FenteLor
    {
        /// <summary>
        /// Maps one row of the amtextoverlay table: a text overlay with its wording, placement,
        /// font and flags. Each column appears six times: a backing field, a property, a Columns
        /// entry, a ColumnNames constant, a map line and a ColumnDefinition. Adding or renaming a
        /// column means changing all six together.
        /// </summary>
        [System.Serializable]
        public  sealed class amtextoverlay : DataObject
        {
            #region Default value constants
            /// <summary>
            /// String columns start at the shared default constant instead of null. A new overlay
            /// that never sets them carries that value, not null, into the mapper.
            /// </summary>
            private string _overlayname = Common.Default.ONBASE_DEFAULT_STRING;
            private string _overlaytext = Common.Default.ONBASE_DEFAULT_STRING;
            private string _fontname = Common.Default.ONBASE_DEFAULT_STRING;
            #endregion

            #region Columns
            /// <summary>
            /// These column objects are built from the outer _tableDef when this nested class is
            /// first used, which runs the outer static initializer first. initTableDef must not
            /// touch Columns, or the column objects would be created against a table definition
            /// that is still null.
            /// </summary>
            public static class Columns
            {
                public static readonly IntegerColumn TEXTOVERLAYNUM = DatabaseColumn.Create<IntegerColumn>("textoverlaynum", _tableDef);
                public static readonly CharColumn OVERLAYNAME = DatabaseColumn.Create<CharColumn>("overlayname", _tableDef);
                public static readonly VarcharColumn OVERLAYTEXT = DatabaseColumn.Create<VarcharColumn>("overlaytext", _tableDef);
                public static readonly IntegerColumn OVERLAYENCODING = DatabaseColumn.Create<IntegerColumn>("overlayencoding", _tableDef);
                public static readonly IntegerColumn OVERLAYTYPE = DatabaseColumn.Create<IntegerColumn>("overlaytype", _tableDef);
                public static readonly IntegerColumn ANCHORPOINT = DatabaseColumn.Create<IntegerColumn>("anchorpoint", _tableDef);
                public static readonly IntegerColumn XOFFSET = DatabaseColumn.Create<IntegerColumn>("xoffset", _tableDef);
                public static readonly IntegerColumn YOFFSET = DatabaseColumn.Create<IntegerColumn>("yoffset", _tableDef);
                public static readonly IntegerColumn MAXWIDTH = DatabaseColumn.Create<IntegerColumn>("maxwidth", _tableDef);
                public static readonly CharColumn FONTNAME = DatabaseColumn.Create<CharColumn>("fontname", _tableDef);
                public static readonly IntegerColumn FONTSIZE = DatabaseColumn.Create<IntegerColumn>("fontsize", _tableDef);
                public static readonly IntegerColumn FONTCOLOR = DatabaseColumn.Create<IntegerColumn>("fontcolor", _tableDef);
                public static readonly IntegerColumn FONTOPACITY = DatabaseColumn.Create<IntegerColumn>("fontopacity", _tableDef);
                public static readonly IntegerColumn FONTROTATION = DatabaseColumn.Create<IntegerColumn>("fontrotation", _tableDef);
                public static readonly IntegerColumn SCALE = DatabaseColumn.Create<IntegerColumn>("scale", _tableDef);
                public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
                /// <summary>
                /// All holds the sixteen columns in the same order as the ColumnDefinition array in
                /// initTableDef; keep the two lists in step when a column is added.
                /// </summary>
                public static readonly AllColumns All = DatabaseColumn.Create((System.Collections.Generic.IEnumerable<DatabaseColumn>)new DatabaseColumn[]{TEXTOVERLAYNUM, OVERLAYNAME, OVERLAYTEXT, OVERLAYENCODING, OVERLAYTYPE, ANCHORPOINT, XOFFSET, YOFFSET, MAXWIDTH, FONTNAME, FONTSIZE, FONTCOLOR, FONTOPACITY, FONTROTATION, SCALE, FLAGS});
            }
            #endregion // Columns

            #region Column Name Constants
            /// <summary>
            /// Each constant must equal the column name given in initTableDef. The property setters
            /// pass these names to setFieldIfDifferent to say which column is being written.
            /// </summary>
            public static class ColumnNames
            {
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string TEXTOVERLAYNUM = "textoverlaynum";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string OVERLAYNAME = "overlayname";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string OVERLAYTEXT = "overlaytext";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string OVERLAYENCODING = "overlayencoding";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string OVERLAYTYPE = "overlaytype";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string ANCHORPOINT = "anchorpoint";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string XOFFSET = "xoffset";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string YOFFSET = "yoffset";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string MAXWIDTH = "maxwidth";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string FONTNAME = "fontname";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string FONTSIZE = "fontsize";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string FONTCOLOR = "fontcolor";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string FONTOPACITY = "fontopacity";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string FONTROTATION = "fontrotation";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string SCALE = "scale";
                /// <summary>Can be used when querying the database or Programming against the ImagingDataObject</summary>
                public const string FLAGS = "flags";
            }
            #endregion // ColumnNames

            #region Column member variable declarations
            /// <summary>
            /// Numeric columns are held as long and start at 0. SetMaxnumKey reads a textoverlaynum
            /// of 0 as no key assigned yet.
            /// </summary>
            private long _textoverlaynum;
            private long _overlayencoding;
            private long _overlaytype;
            private long _anchorpoint;
            private long _xoffset;
            private long _yoffset;
            private long _maxwidth;
            private long _fontsize;
            private long _fontcolor;
            private long _fontopacity;
            private long _fontrotation;
            private long _scale;
            private long _flags;
            #endregion // Column member variable declarations

            /// <summary>
            /// Filled on first read of TableName. Concurrent first reads all store the same string.
            /// </summary>
            private static string _tableName;

            /// <summary>
            /// Every instance returns the one static definition built by initTableDef.
            /// </summary>
            protected internal override TableDefinition GetTableDefinition()
            {
                return _tableDef;
            }

            /// <summary>
            /// Gets or sets the value assigned to the textoverlaynum column.
            /// </summary>
            public long textoverlaynum
            {
                get { return _textoverlaynum; }
                // Setting a nonzero key here before SetMaxnumKey runs stops a key from being
                // generated.
                set { setFieldIfDifferent(ref _textoverlaynum, value, ColumnNames.TEXTOVERLAYNUM); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the overlayname column.
            /// </summary>
            public string overlayname
            {
                get { return _overlayname; }
                set { setFieldIfDifferent(ref _overlayname, value, ColumnNames.OVERLAYNAME); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the overlaytext column.
            /// </summary>
            public string overlaytext
            {
                get { return _overlaytext; }
                set { setFieldIfDifferent(ref _overlaytext, value, ColumnNames.OVERLAYTEXT); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the overlayencoding column.
            /// </summary>
            public long overlayencoding
            {
                get { return _overlayencoding; }
                set { setFieldIfDifferent(ref _overlayencoding, value, ColumnNames.OVERLAYENCODING); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the overlaytype column.
            /// </summary>
            public long overlaytype
            {
                get { return _overlaytype; }
                set { setFieldIfDifferent(ref _overlaytype, value, ColumnNames.OVERLAYTYPE); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the anchorpoint column.
            /// </summary>
            public long anchorpoint
            {
                get { return _anchorpoint; }
                set { setFieldIfDifferent(ref _anchorpoint, value, ColumnNames.ANCHORPOINT); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the xoffset column.
            /// </summary>
            public long xoffset
            {
                get { return _xoffset; }
                set { setFieldIfDifferent(ref _xoffset, value, ColumnNames.XOFFSET); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the yoffset column.
            /// </summary>
            public long yoffset
            {
                get { return _yoffset; }
                set { setFieldIfDifferent(ref _yoffset, value, ColumnNames.YOFFSET); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the maxwidth column.
            /// </summary>
            public long maxwidth
            {
                get { return _maxwidth; }
                set { setFieldIfDifferent(ref _maxwidth, value, ColumnNames.MAXWIDTH); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the fontname column.
            /// </summary>
            public string fontname
            {
                get { return _fontname; }
                set { setFieldIfDifferent(ref _fontname, value, ColumnNames.FONTNAME); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the fontsize column.
            /// </summary>
            public long fontsize
            {
                get { return _fontsize; }
                set { setFieldIfDifferent(ref _fontsize, value, ColumnNames.FONTSIZE); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the fontcolor column.
            /// </summary>
            public long fontcolor
            {
                get { return _fontcolor; }
                set { setFieldIfDifferent(ref _fontcolor, value, ColumnNames.FONTCOLOR); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the fontopacity column.
            /// </summary>
            public long fontopacity
            {
                get { return _fontopacity; }
                set { setFieldIfDifferent(ref _fontopacity, value, ColumnNames.FONTOPACITY); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the fontrotation column.
            /// </summary>
            public long fontrotation
            {
                get { return _fontrotation; }
                set { setFieldIfDifferent(ref _fontrotation, value, ColumnNames.FONTROTATION); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the scale column.
            /// </summary>
            public long scale
            {
                get { return _scale; }
                set { setFieldIfDifferent(ref _scale, value, ColumnNames.SCALE); }
            }

            /// <summary>
            /// Gets or sets the value assigned to the flags column.
            /// </summary>
            public long flags
            {
                get { return _flags; }
                set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
            }


            /// <summary>
            /// Returns the name of the database table this class represents.
            /// </summary>
            public static string TableName
            {
                get
                {
                    // The type name, amtextoverlay, matches the table name passed to
                    // TableDefinition in initTableDef. Renaming the class would change TableName
                    // but not the definition.
                    if (_tableName == null)
                    {
                        _tableName = typeof(amtextoverlay).Name;
                    }
                    return _tableName;
                }
            }
            #region Column schema initialization
            /// <summary>
            /// The map action hands the mapper each backing field by reference, not the properties.
            /// A column left out of this list is not bound by this action even if initTableDef
            /// defines it.
            /// </summary>
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
                builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _textoverlaynum, Columns.TEXTOVERLAYNUM);
                    objectMapper.MapColumn(ref _overlayname, Columns.OVERLAYNAME);
                    objectMapper.MapColumn(ref _overlaytext, Columns.OVERLAYTEXT);
                    objectMapper.MapColumn(ref _overlayencoding, Columns.OVERLAYENCODING);
                    objectMapper.MapColumn(ref _overlaytype, Columns.OVERLAYTYPE);
                    objectMapper.MapColumn(ref _anchorpoint, Columns.ANCHORPOINT);
                    objectMapper.MapColumn(ref _xoffset, Columns.XOFFSET);
                    objectMapper.MapColumn(ref _yoffset, Columns.YOFFSET);
                    objectMapper.MapColumn(ref _maxwidth, Columns.MAXWIDTH);
                    objectMapper.MapColumn(ref _fontname, Columns.FONTNAME);
                    objectMapper.MapColumn(ref _fontsize, Columns.FONTSIZE);
                    objectMapper.MapColumn(ref _fontcolor, Columns.FONTCOLOR);
                    objectMapper.MapColumn(ref _fontopacity, Columns.FONTOPACITY);
                    objectMapper.MapColumn(ref _fontrotation, Columns.FONTROTATION);
                    objectMapper.MapColumn(ref _scale, Columns.SCALE);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
            }
            #endregion
            #region Max Key Generation
            /// <summary>
            /// Assigns a new record number only while textoverlaynum is 0. A key already set by the
            /// caller or by an earlier call is kept, and no second key is drawn.
            /// </summary>
            public override void  SetMaxnumKey(String dataSourceName)
            {
                if (textoverlaynum == 0)
                {
                  // Written through the property, so the generated key passes through
                  // setFieldIfDifferent like any other column write.
                  textoverlaynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TextOverlayNum);
                }
            }
            #endregion //Max Key Generation
            #region Non standard key generation
            public override bool UseNonStandardKeyGeneration
            {
                get
                {
                    return false;
                }
            }
            #endregion
            #region Table Schema Init Functions
            /// <summary>
            /// Builds the static schema once, when the class is first initialized. Each Property
            /// string must name the backing field it describes, and the array length must equal the
            /// number of entries filled.
            /// </summary>
            internal static TableDefinition initTableDef()
            {
              ColumnDefinition[] columns = new  ColumnDefinition[16];
                // This is the only primary column and the only one with a nonzero MaxNumKey. It is
                // not an identity column, so its values are assigned in code by SetMaxnumKey
                // rather than by the database.
                columns[0] = new  ColumnDefinition("textoverlaynum", DataType.Integer);columns[0].Property="_textoverlaynum";columns[0].IsPrimary=true;columns[0].IsIdentity=false;columns[0].MaxNumKey=711;
                // Fixed-width text: overlayname holds at most 100 characters and fontname at most
                // 50.
                columns[1] = new  ColumnDefinition("overlayname", DataType.Char, 100);columns[1].Property="_overlayname";columns[1].IsPrimary=false;columns[1].IsIdentity=false;columns[1].MaxNumKey=0;
                // Overlay text is variable length, up to 64000.
                columns[2] = new  ColumnDefinition("overlaytext", DataType.String, 64000);columns[2].Property="_overlaytext";columns[2].IsPrimary=false;columns[2].IsIdentity=false;columns[2].MaxNumKey=0;
                columns[3] = new  ColumnDefinition("overlayencoding", DataType.Integer);columns[3].Property="_overlayencoding";columns[3].IsPrimary=false;columns[3].IsIdentity=false;columns[3].MaxNumKey=0;
                columns[4] = new  ColumnDefinition("overlaytype", DataType.Integer);columns[4].Property="_overlaytype";columns[4].IsPrimary=false;columns[4].IsIdentity=false;columns[4].MaxNumKey=0;
                columns[5] = new  ColumnDefinition("anchorpoint", DataType.Integer);columns[5].Property="_anchorpoint";columns[5].IsPrimary=false;columns[5].IsIdentity=false;columns[5].MaxNumKey=0;
                columns[6] = new  ColumnDefinition("xoffset", DataType.Integer);columns[6].Property="_xoffset";columns[6].IsPrimary=false;columns[6].IsIdentity=false;columns[6].MaxNumKey=0;
                columns[7] = new  ColumnDefinition("yoffset", DataType.Integer);columns[7].Property="_yoffset";columns[7].IsPrimary=false;columns[7].IsIdentity=false;columns[7].MaxNumKey=0;
                columns[8] = new  ColumnDefinition("maxwidth", DataType.Integer);columns[8].Property="_maxwidth";columns[8].IsPrimary=false;columns[8].IsIdentity=false;columns[8].MaxNumKey=0;
                columns[9] = new  ColumnDefinition("fontname", DataType.Char, 50);columns[9].Property="_fontname";columns[9].IsPrimary=false;columns[9].IsIdentity=false;columns[9].MaxNumKey=0;
                columns[10] = new  ColumnDefinition("fontsize", DataType.Integer);columns[10].Property="_fontsize";columns[10].IsPrimary=false;columns[10].IsIdentity=false;columns[10].MaxNumKey=0;
                columns[11] = new  ColumnDefinition("fontcolor", DataType.Integer);columns[11].Property="_fontcolor";columns[11].IsPrimary=false;columns[11].IsIdentity=false;columns[11].MaxNumKey=0;
                columns[12] = new  ColumnDefinition("fontopacity", DataType.Integer);columns[12].Property="_fontopacity";columns[12].IsPrimary=false;columns[12].IsIdentity=false;columns[12].MaxNumKey=0;
                columns[13] = new  ColumnDefinition("fontrotation", DataType.Integer);columns[13].Property="_fontrotation";columns[13].IsPrimary=false;columns[13].IsIdentity=false;columns[13].MaxNumKey=0;
                columns[14] = new  ColumnDefinition("scale", DataType.Integer);columns[14].Property="_scale";columns[14].IsPrimary=false;columns[14].IsIdentity=false;columns[14].MaxNumKey=0;
                columns[15] = new  ColumnDefinition("flags", DataType.Integer);columns[15].Property="_flags";columns[15].IsPrimary=false;columns[15].IsIdentity=false;columns[15].MaxNumKey=0;

                IndexDefinition[] indexes = new IndexDefinition[1];
                // Unique index on textoverlaynum alone, in the same LongTransaction space as the
                // table.
                indexes[0] = new IndexDefinition("amtextoverlay1", new ColumnDefinition[]{columns[0]}, DbSpace.LongTransaction);
                indexes[0].IsUnique=true; ;

                // The database uses this name, and it must stay equal to TableName.
                return new  TableDefinition("amtextoverlay", columns, indexes, DbSpace.LongTransaction, typeof(amtextoverlay), "dranerel");
            }

            /// <summary>
            /// Initialized once, when amtextoverlay is first used. Columns and GetTableDefinition
            /// both depend on it.
            /// </summary>
            [NonSerialized]
            private static TableDefinition _tableDef = initTableDef();
            #endregion

            #region Constructor
            /// <summary>
            /// Constructs a new instance of the amtextoverlay class.
            /// </summary>
            public amtextoverlay()
            {
            }
            #endregion
        }

    }
