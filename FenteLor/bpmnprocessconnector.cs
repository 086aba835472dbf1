/*
 * Maps one row of the bpmnprocessconnector table to an object with 22 private fields, each exposed
 * through a property whose setter passes the write to the inherited setFieldIfDifferent helper
 * along with the column's name. A static TableDefinition is built once by initTableDef. It
 * describes the 22 columns, their types and a two-column index, and GetTableDefinition hands that
 * same instance to the base class. The nested Columns class wraps each ColumnNames string in a
 * typed column object bound to that definition. InitializeColumns then pairs each private field,
 * by reference, with its Columns entry, so the base class can move values between fields and rows.
 * SetMaxnumKey has an empty body and UseNonStandardKeyGeneration returns false, so this class does
 * no key setup of its own.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data Object class for table: bpmnprocessconnector
    /// </summary>
    [Serializable]
    public sealed class bpmnprocessconnector : Meldanix.Data.DataObject
    {
        #region fields/consts

        /// <summary>
        /// processnum and versionnum are the first two columns, and together they form the only
        /// index built in initTableDef; like every numeric field here, each is declared long even
        /// though the doc comments give the SQL type as int.
        /// </summary>
        private long _processnum;
        private long _versionnum;
        /// <summary>
        /// connectornum is an ordinary column: it is not primary and not part of the index, so
        /// nothing in this class keeps its value distinct across rows of the same process and
        /// version.
        /// </summary>
        private long _connectornum;
        private long _sourceelementnum;
        /// <summary>
        /// The source fields (element number, x, y, side) and the target fields that follow use the
        /// same four-part layout, and that order is repeated in Columns, ColumnNames,
        /// InitializeColumns and initTableDef, so an added endpoint value means a new entry in each
        /// of those lists.
        /// </summary>
        private long _sourcexpos;
        private long _sourceypos;
        private long _sourceside;
        private long _targetelementnum;
        private long _targetxpos;
        private long _targetypos;
        private long _targetside;
        /// <summary>
        /// The three bend positions are stored as three separate columns rather than as a
        /// collection, so a fourth one would need its own field, property, column object, name
        /// constant, mapping line and ColumnDefinition.
        /// </summary>
        private long _bendpos1;
        private long _bendpos2;
        private long _bendpos3;
        /// <summary>
        /// Starts at the shared default string constant rather than null, so a new object that
        /// never sets caption still holds that value when its fields are mapped; the column is
        /// declared as Char of length 255 at index 14 in initTableDef.
        /// </summary>
        private string _caption = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _seqnum;
        private long _stroketype;
        private long _strokecolor;
        private long _fontsize;
        /// <summary>
        /// fontface also starts at the shared default string constant; its column is declared as
        /// Char of length 64 at index 19 in initTableDef.
        /// </summary>
        private string _fontface = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// flags is kept as a single long column, and this class gives no meaning to any of its
        /// bits.
        /// </summary>
        private long _flags;
        private long _stylenum;
        /// <summary>
        /// Holds the cached table name; it stays null until TableName is first read.
        /// </summary>
        private static String _tableName;

        /// <summary>
        /// (non-serializable) table definition for this object
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        /// <summary>
        /// returns the table definition for this Data Object class
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one static definition, so every instance of this class shares the same
            // TableDefinition object rather than getting a copy of its own.
            return _tableDef;
        }

        #region constructors

        /// <summary>
        /// Initializes a new instance of the bpmnprocessconnector class.
        /// </summary>
        public bpmnprocessconnector() { }

        #endregion constructors

        #region Public Properties

        /// <summary>
        /// SQL int
        /// </summary>
        public long processnum
        {
            get {return _processnum;} 
            // The column name is written out as a literal that has the same text as
            // ColumnNames.PROCESSNUM rather than referring to that constant, so renaming a column
            // means editing the setter, the constant and the ColumnDefinition alike.
            set {setFieldIfDifferent(ref _processnum, value, "processnum");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long versionnum
        {
            get {return _versionnum;} 
            set {setFieldIfDifferent(ref _versionnum, value, "versionnum");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long connectornum
        {
            get {return _connectornum;} 
            set {setFieldIfDifferent(ref _connectornum, value, "connectornum");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long sourceelementnum
        {
            get {return _sourceelementnum;} 
            set {setFieldIfDifferent(ref _sourceelementnum, value, "sourceelementnum");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long sourcexpos
        {
            get {return _sourcexpos;} 
            // No range check is made here, so any long value, including a negative one, is passed
            // to the helper unchanged.
            set {setFieldIfDifferent(ref _sourcexpos, value, "sourcexpos");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long sourceypos
        {
            get {return _sourceypos;} 
            // The setter accepts any long, for example 3,000,000,000, even though the column is
            // declared DataType.Integer; what happens to such a value when it is stored is decided
            // outside this class.
            set {setFieldIfDifferent(ref _sourceypos, value, "sourceypos");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long sourceside
        {
            get {return _sourceside;} 
            set {setFieldIfDifferent(ref _sourceside, value, "sourceside");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long targetelementnum
        {
            get {return _targetelementnum;} 
            set {setFieldIfDifferent(ref _targetelementnum, value, "targetelementnum");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long targetxpos
        {
            get {return _targetxpos;} 
            set {setFieldIfDifferent(ref _targetxpos, value, "targetxpos");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long targetypos
        {
            get {return _targetypos;} 
            set {setFieldIfDifferent(ref _targetypos, value, "targetypos");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long targetside
        {
            get {return _targetside;} 
            set {setFieldIfDifferent(ref _targetside, value, "targetside");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long bendpos1
        {
            get {return _bendpos1;} 
            set {setFieldIfDifferent(ref _bendpos1, value, "bendpos1");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long bendpos2
        {
            get {return _bendpos2;} 
            set {setFieldIfDifferent(ref _bendpos2, value, "bendpos2");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long bendpos3
        {
            get {return _bendpos3;} 
            set {setFieldIfDifferent(ref _bendpos3, value, "bendpos3");}
        }
        /// <summary>
        /// SQL char(255)
        /// </summary>
        public string caption
        {
            get {return _caption;} 
            // Neither null nor length is checked here, so a 300-character caption reaches the
            // helper as is, although the column definition gives a length of 255.
            set {setFieldIfDifferent(ref _caption, value, "caption");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long seqnum
        {
            get {return _seqnum;} 
            set {setFieldIfDifferent(ref _seqnum, value, "seqnum");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long stroketype
        {
            get {return _stroketype;} 
            set {setFieldIfDifferent(ref _stroketype, value, "stroketype");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long strokecolor
        {
            get {return _strokecolor;} 
            set {setFieldIfDifferent(ref _strokecolor, value, "strokecolor");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long fontsize
        {
            get {return _fontsize;} 
            set {setFieldIfDifferent(ref _fontsize, value, "fontsize");}
        }
        /// <summary>
        /// SQL char(64)
        /// </summary>
        public string fontface
        {
            get {return _fontface;} 
            // As with caption, no length check is made; a value longer than the 64 given in the
            // column definition is passed on unchanged.
            set {setFieldIfDifferent(ref _fontface, value, "fontface");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long flags
        {
            get {return _flags;} 
            set {setFieldIfDifferent(ref _flags, value, "flags");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long stylenum
        {
            get {return _stylenum;} 
            set {setFieldIfDifferent(ref _stylenum, value, "stylenum");}
        }
        /// <summary>
        /// Name of database table: bpmnprocessconnector
        /// </summary>
        public static String TableName
        {
            get { 
                // The null check computes the name only on the first read, and later reads return
                // the cached string.
                if (_tableName == null)
                {
                    // typeof(...).Name gives the class name "bpmnprocessconnector", which equals
                    // the table name passed to TableDefinition in initTableDef; renaming the class
                    // would change this value but not the definition's.
                    _tableName = typeof(bpmnprocessconnector).Name;
                }
                return _tableName; 
            }
        }

        #endregion

        #region Column Object Reference Class

        /// <summary>
        /// Column object references for table:   bpmnprocessconnector
        /// </summary>
        public static class Columns 
        {
            /// <summary>
            /// SQL:  processnum int
            /// </summary>
            public readonly static IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCESSNUM, _tableDef);

            /// <summary>
            /// SQL:  versionnum int
            /// </summary>
            public readonly static IntegerColumn VERSIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VERSIONNUM, _tableDef);

            /// <summary>
            /// SQL:  connectornum int
            /// </summary>
            public readonly static IntegerColumn CONNECTORNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONNECTORNUM, _tableDef);

            /// <summary>
            /// SQL:  sourceelementnum int
            /// </summary>
            public readonly static IntegerColumn SOURCEELEMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SOURCEELEMENTNUM, _tableDef);

            /// <summary>
            /// SQL:  sourcexpos int
            /// </summary>
            public readonly static IntegerColumn SOURCEXPOS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SOURCEXPOS, _tableDef);

            /// <summary>
            /// SQL:  sourceypos int
            /// </summary>
            public readonly static IntegerColumn SOURCEYPOS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SOURCEYPOS, _tableDef);

            /// <summary>
            /// SQL:  sourceside int
            /// </summary>
            public readonly static IntegerColumn SOURCESIDE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SOURCESIDE, _tableDef);

            /// <summary>
            /// SQL:  targetelementnum int
            /// </summary>
            public readonly static IntegerColumn TARGETELEMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TARGETELEMENTNUM, _tableDef);

            /// <summary>
            /// SQL:  targetxpos int
            /// </summary>
            public readonly static IntegerColumn TARGETXPOS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TARGETXPOS, _tableDef);

            /// <summary>
            /// SQL:  targetypos int
            /// </summary>
            public readonly static IntegerColumn TARGETYPOS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TARGETYPOS, _tableDef);

            /// <summary>
            /// SQL:  targetside int
            /// </summary>
            public readonly static IntegerColumn TARGETSIDE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TARGETSIDE, _tableDef);

            /// <summary>
            /// SQL:  bendpos1 int
            /// </summary>
            public readonly static IntegerColumn BENDPOS1 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BENDPOS1, _tableDef);

            /// <summary>
            /// SQL:  bendpos2 int
            /// </summary>
            public readonly static IntegerColumn BENDPOS2 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BENDPOS2, _tableDef);

            /// <summary>
            /// SQL:  bendpos3 int
            /// </summary>
            public readonly static IntegerColumn BENDPOS3 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BENDPOS3, _tableDef);

            /// <summary>
            /// SQL:  caption char(255)
            /// </summary>
            public readonly static CharColumn CAPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.CAPTION, _tableDef);

            /// <summary>
            /// SQL:  seqnum int
            /// </summary>
            public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

            /// <summary>
            /// SQL:  stroketype int
            /// </summary>
            public readonly static IntegerColumn STROKETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STROKETYPE, _tableDef);

            /// <summary>
            /// SQL:  strokecolor int
            /// </summary>
            public readonly static IntegerColumn STROKECOLOR = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STROKECOLOR, _tableDef);

            /// <summary>
            /// SQL:  fontsize int
            /// </summary>
            public readonly static IntegerColumn FONTSIZE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FONTSIZE, _tableDef);

            /// <summary>
            /// SQL:  fontface char(64)
            /// </summary>
            public readonly static CharColumn FONTFACE = DatabaseColumn.Create<CharColumn>(ColumnNames.FONTFACE, _tableDef);

            /// <summary>
            /// SQL:  flags int
            /// </summary>
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>
            /// SQL:  stylenum int
            /// </summary>
            public readonly static IntegerColumn STYLENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STYLENUM, _tableDef);

            /// <summary>
            /// Represents all the columns for this table.
            /// </summary>
            /// <remarks>
            /// Use this for paging through database records in streaming fashion for this table.
            /// </remarks>
            /// <seealso cref="Meldanix.Data.ISequentialData"/>
            /// <seealso cref="Meldanix.Data.IDataService.LoadSequential(Meldanix.Data.DataObject, Meldanix.Data.AllColumns)"/>
            public readonly static AllColumns All = DatabaseColumn.Create(
                    PROCESSNUM,
                    VERSIONNUM,
                    CONNECTORNUM,
                    SOURCEELEMENTNUM,
                    SOURCEXPOS,
                    SOURCEYPOS,
                    SOURCESIDE,
                    TARGETELEMENTNUM,
                    TARGETXPOS,
                    TARGETYPOS,
                    TARGETSIDE,
                    BENDPOS1,
                    BENDPOS2,
                    BENDPOS3,
                    CAPTION,
                    SEQNUM,
                    STROKETYPE,
                    STROKECOLOR,
                    FONTSIZE,
                    FONTFACE,
                    FLAGS,
                    STYLENUM
            );
        }

        #endregion

        #region Column Name Class

        /// <summary>
        /// Collection of column name strings
        /// </summary>
        public static class ColumnNames 
        {
            ///<summary>column name: processnum</summary>
            public const String PROCESSNUM = "processnum";
            ///<summary>column name: versionnum</summary>
            public const String VERSIONNUM = "versionnum";
            ///<summary>column name: connectornum</summary>
            public const String CONNECTORNUM = "connectornum";
            ///<summary>column name: sourceelementnum</summary>
            public const String SOURCEELEMENTNUM = "sourceelementnum";
            ///<summary>column name: sourcexpos</summary>
            public const String SOURCEXPOS = "sourcexpos";
            ///<summary>column name: sourceypos</summary>
            public const String SOURCEYPOS = "sourceypos";
            ///<summary>column name: sourceside</summary>
            public const String SOURCESIDE = "sourceside";
            ///<summary>column name: targetelementnum</summary>
            public const String TARGETELEMENTNUM = "targetelementnum";
            ///<summary>column name: targetxpos</summary>
            public const String TARGETXPOS = "targetxpos";
            ///<summary>column name: targetypos</summary>
            public const String TARGETYPOS = "targetypos";
            ///<summary>column name: targetside</summary>
            public const String TARGETSIDE = "targetside";
            ///<summary>column name: bendpos1</summary>
            public const String BENDPOS1 = "bendpos1";
            ///<summary>column name: bendpos2</summary>
            public const String BENDPOS2 = "bendpos2";
            ///<summary>column name: bendpos3</summary>
            public const String BENDPOS3 = "bendpos3";
            ///<summary>column name: caption</summary>
            public const String CAPTION = "caption";
            ///<summary>column name: seqnum</summary>
            public const String SEQNUM = "seqnum";
            ///<summary>column name: stroketype</summary>
            public const String STROKETYPE = "stroketype";
            ///<summary>column name: strokecolor</summary>
            public const String STROKECOLOR = "strokecolor";
            ///<summary>column name: fontsize</summary>
            public const String FONTSIZE = "fontsize";
            ///<summary>column name: fontface</summary>
            public const String FONTFACE = "fontface";
            ///<summary>column name: flags</summary>
            public const String FLAGS = "flags";
            ///<summary>column name: stylenum</summary>
            public const String STYLENUM = "stylenum";
        }

        #endregion

#region Initialization/Mapping Code

        /// <summary>
        /// Initializes the columns and column mappings for this DataObject.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a lambda with the builder; none of the MapColumn calls run during
            // InitializeColumns itself, only when the builder invokes the action, and each call
            // then reaches this instance's fields.
            builder.SetMapAction(objectMapper =>
                {
                    // Each line hands over a private field by reference together with its typed
                    // column, so the mapper can read and assign the field directly; the lines
                    // follow the same order as the columns array in initTableDef, from processnum
                    // to stylenum.
                    objectMapper.MapColumn(ref _processnum, Columns.PROCESSNUM);
                    objectMapper.MapColumn(ref _versionnum, Columns.VERSIONNUM);
                    objectMapper.MapColumn(ref _connectornum, Columns.CONNECTORNUM);
                    objectMapper.MapColumn(ref _sourceelementnum, Columns.SOURCEELEMENTNUM);
                    objectMapper.MapColumn(ref _sourcexpos, Columns.SOURCEXPOS);
                    objectMapper.MapColumn(ref _sourceypos, Columns.SOURCEYPOS);
                    objectMapper.MapColumn(ref _sourceside, Columns.SOURCESIDE);
                    objectMapper.MapColumn(ref _targetelementnum, Columns.TARGETELEMENTNUM);
                    objectMapper.MapColumn(ref _targetxpos, Columns.TARGETXPOS);
                    objectMapper.MapColumn(ref _targetypos, Columns.TARGETYPOS);
                    objectMapper.MapColumn(ref _targetside, Columns.TARGETSIDE);
                    objectMapper.MapColumn(ref _bendpos1, Columns.BENDPOS1);
                    objectMapper.MapColumn(ref _bendpos2, Columns.BENDPOS2);
                    objectMapper.MapColumn(ref _bendpos3, Columns.BENDPOS3);
                    // caption and fontface are the only two lines that pair a string field with a
                    // CharColumn; all the other lines pair a long field with an IntegerColumn.
                    objectMapper.MapColumn(ref _caption, Columns.CAPTION);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                    objectMapper.MapColumn(ref _stroketype, Columns.STROKETYPE);
                    objectMapper.MapColumn(ref _strokecolor, Columns.STROKECOLOR);
                    objectMapper.MapColumn(ref _fontsize, Columns.FONTSIZE);
                    objectMapper.MapColumn(ref _fontface, Columns.FONTFACE);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    // stylenum is last here, in Columns.All and in the columns array, so the three
                    // lists line up entry by entry.
                    objectMapper.MapColumn(ref _stylenum, Columns.STYLENUM);
                });
        }

        /// <summary>
        /// Sets the SYSMAXNUMS maximum number key for this DataObject.
        /// </summary>
        public override void SetMaxnumKey( String dataSourceName )
        {
        }


        /// <summary>
        /// Does this DataObject require non-standard key generation?
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Always returns false; together with the empty SetMaxnumKey and a MaxNumKey of 0 on
            // every column, no key-generation setting comes from this class.
            get { return false; }
        }

#endregion

#region Table Definition

        /// <summary>
        /// Initialize the table definition for this object
        /// </summary>
        internal static TableDefinition initTableDef() {
            // The array length has to be one more than the highest index assigned below, so adding
            // a column means raising 22 to 23 and filling index 22; an assignment past the end
            // would throw IndexOutOfRangeException during static initialization.
            ColumnDefinition[] columns = new ColumnDefinition[22];
            // Every entry follows the same five-step pattern: a name and data type, then Property,
            // IsPrimary, IsIdentity and MaxNumKey set to the same kinds of values.
            columns[0] = new ColumnDefinition("processnum", DataType.Integer);
            // Property holds the private field's name with its underscore, not the public
            // property's name, so renaming the field means updating this string to keep the two
            // matching.
            columns[0].Property = "_processnum";
            // IsPrimary is false on all 22 columns, so this definition marks no column as primary
            // key; the index at the end is the only multi-column structure declared.
            columns[0].IsPrimary = false;
            // IsIdentity is false on every column, so no column here is declared as generated by
            // the database.
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("versionnum", DataType.Integer);
            columns[1].Property = "_versionnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("connectornum", DataType.Integer);
            columns[2].Property = "_connectornum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("sourceelementnum", DataType.Integer);
            columns[3].Property = "_sourceelementnum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("sourcexpos", DataType.Integer);
            columns[4].Property = "_sourcexpos";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("sourceypos", DataType.Integer);
            columns[5].Property = "_sourceypos";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("sourceside", DataType.Integer);
            columns[6].Property = "_sourceside";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("targetelementnum", DataType.Integer);
            columns[7].Property = "_targetelementnum";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("targetxpos", DataType.Integer);
            columns[8].Property = "_targetxpos";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("targetypos", DataType.Integer);
            columns[9].Property = "_targetypos";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition("targetside", DataType.Integer);
            columns[10].Property = "_targetside";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition("bendpos1", DataType.Integer);
            columns[11].Property = "_bendpos1";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition("bendpos2", DataType.Integer);
            columns[12].Property = "_bendpos2";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new ColumnDefinition("bendpos3", DataType.Integer);
            columns[13].Property = "_bendpos3";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            // Only the two Char columns pass a third length argument: 255 here for caption and 64
            // at index 19 for fontface.
            columns[14] = new ColumnDefinition("caption", DataType.Char, 255);
            columns[14].Property = "_caption";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            columns[15] = new ColumnDefinition("seqnum", DataType.Integer);
            columns[15].Property = "_seqnum";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            columns[16] = new ColumnDefinition("stroketype", DataType.Integer);
            columns[16].Property = "_stroketype";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;
            columns[17] = new ColumnDefinition("strokecolor", DataType.Integer);
            columns[17].Property = "_strokecolor";
            columns[17].IsPrimary = false;
            columns[17].IsIdentity = false;
            columns[17].MaxNumKey = 0;
            columns[18] = new ColumnDefinition("fontsize", DataType.Integer);
            columns[18].Property = "_fontsize";
            columns[18].IsPrimary = false;
            columns[18].IsIdentity = false;
            columns[18].MaxNumKey = 0;
            // The length 64 matches the char(64) noted on the fontface property and on its column
            // object.
            columns[19] = new ColumnDefinition("fontface", DataType.Char, 64);
            columns[19].Property = "_fontface";
            columns[19].IsPrimary = false;
            columns[19].IsIdentity = false;
            columns[19].MaxNumKey = 0;
            columns[20] = new ColumnDefinition("flags", DataType.Integer);
            columns[20].Property = "_flags";
            columns[20].IsPrimary = false;
            columns[20].IsIdentity = false;
            columns[20].MaxNumKey = 0;
            columns[21] = new ColumnDefinition("stylenum", DataType.Integer);
            columns[21].Property = "_stylenum";
            columns[21].IsPrimary = false;
            columns[21].IsIdentity = false;
            columns[21].MaxNumKey = 0;
            // Only one index is declared, so the array size is 1.
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The index covers columns[0] and columns[1], processnum then versionnum; for example,
            // every connector row for process 7, version 2 shares the key (7, 2), and connectornum
            // is not part of it.
            indexes[0] = new IndexDefinition("bpmnprocessconnector1", new ColumnDefinition[] {
                        columns[0],
                        columns[1]}, DbSpace.DB );
            // The definition gets the table name, both arrays, the same DbSpace.DB used for the
            // index, this class's type, and a final string argument that is passed on unchanged;
            // it runs during static initialization, before Columns reads _tableDef.
            return new TableDefinition("bpmnprocessconnector", columns, indexes, DbSpace.DB, typeof(bpmnprocessconnector), "dranerel");
        }

#endregion
    }
}
