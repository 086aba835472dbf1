/*
 * Maps one row of the scanprocessxss table onto a DataObject: twenty-two private fields, each
 * exposed by a property whose setter passes the field by ref and its column name to
 * setFieldIfDifferent. The table layout is built once, when the type is initialized, by
 * initTableDef and stored in the static _tableDef, which GetTableDefinition hands to the base
 * class and against which every Columns entry is created. InitializeColumns then registers a
 * delegate that pairs each backing field with its Columns entry for the mapper. Rows are keyed by
 * the pair statusstepnum and scanprocessxsqnum, and nothing in the class generates key values.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// Only instance state is serialized; the static table definition and the column objects are
    /// rebuilt per process by the type initializers.
    /// </summary>
    [Serializable]
    public sealed class scanprocessxss : DataObject
    {
        /// <summary>
        /// Every instance returns the same static definition, so nothing here produces a
        /// per-instance layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        #region DataObject Fields and Properties
        /// <summary>
        /// First half of the composite key: initTableDef marks this column IsPrimary, and the
        /// unique index scanprocessxss1 covers it together with scanprocessxsqnum.
        /// </summary>
        private long _statusstepnum;
        public long statusstepnum
        {
            get { return _statusstepnum; }
            // Each setter follows this pattern: the backing field goes by ref and the ColumnNames
            // constant tells the base class which column the write belongs to, so the constant
            // must stay spelled the same as the column name in initTableDef.
            set { setFieldIfDifferent(ref _statusstepnum, value, ColumnNames.STATUSSTEPNUM); }
        }
        
        /// <summary>
        /// Second half of the composite key; a row is identified only by this value together with
        /// statusstepnum, not by either one alone.
        /// </summary>
        private long _scanprocessxsqnum;
        public long scanprocessxsqnum
        {
            get { return _scanprocessxsqnum; }
            set { setFieldIfDifferent(ref _scanprocessxsqnum, value, ColumnNames.SCANPROCESSXSQNUM); }
        }
        
        /// <summary>
        /// Position values are stored as any long; neither setter checks sign or range.
        /// </summary>
        private long _xpos;
        public long xpos
        {
            get { return _xpos; }
            set { setFieldIfDifferent(ref _xpos, value, ColumnNames.XPOS); }
        }
        
        private long _ypos;
        public long ypos
        {
            get { return _ypos; }
            set { setFieldIfDifferent(ref _ypos, value, ColumnNames.YPOS); }
        }
        
        /// <summary>
        /// hdrfill* and fill* are two parallel groups of five LONG columns each, a type, three
        /// colors and an angle, mapped one to one with no conversion in this class.
        /// </summary>
        private long _hdrfilltype;
        public long hdrfilltype
        {
            get { return _hdrfilltype; }
            set { setFieldIfDifferent(ref _hdrfilltype, value, ColumnNames.HDRFILLTYPE); }
        }
        
        private long _hdrfillcolor1;
        public long hdrfillcolor1
        {
            get { return _hdrfillcolor1; }
            set { setFieldIfDifferent(ref _hdrfillcolor1, value, ColumnNames.HDRFILLCOLOR1); }
        }
        
        private long _hdrfillcolor2;
        public long hdrfillcolor2
        {
            get { return _hdrfillcolor2; }
            set { setFieldIfDifferent(ref _hdrfillcolor2, value, ColumnNames.HDRFILLCOLOR2); }
        }
        
        private long _hdrfillcolor3;
        public long hdrfillcolor3
        {
            get { return _hdrfillcolor3; }
            set { setFieldIfDifferent(ref _hdrfillcolor3, value, ColumnNames.HDRFILLCOLOR3); }
        }
        
        private long _hdrfillangle;
        public long hdrfillangle
        {
            get { return _hdrfillangle; }
            set { setFieldIfDifferent(ref _hdrfillangle, value, ColumnNames.HDRFILLANGLE); }
        }
        
        /// <summary>
        /// Second fill group; its fields mirror the hdrfill* group in type and column layout.
        /// </summary>
        private long _filltype;
        public long filltype
        {
            get { return _filltype; }
            set { setFieldIfDifferent(ref _filltype, value, ColumnNames.FILLTYPE); }
        }
        
        private long _fillcolor1;
        public long fillcolor1
        {
            get { return _fillcolor1; }
            set { setFieldIfDifferent(ref _fillcolor1, value, ColumnNames.FILLCOLOR1); }
        }
        
        private long _fillcolor2;
        public long fillcolor2
        {
            get { return _fillcolor2; }
            set { setFieldIfDifferent(ref _fillcolor2, value, ColumnNames.FILLCOLOR2); }
        }
        
        private long _fillcolor3;
        public long fillcolor3
        {
            get { return _fillcolor3; }
            set { setFieldIfDifferent(ref _fillcolor3, value, ColumnNames.FILLCOLOR3); }
        }
        
        private long _fillangle;
        public long fillangle
        {
            get { return _fillangle; }
            set { setFieldIfDifferent(ref _fillangle, value, ColumnNames.FILLANGLE); }
        }
        
        /// <summary>
        /// Three stroke columns, all LONG like the fill groups, stored as given.
        /// </summary>
        private long _stroketype;
        public long stroketype
        {
            get { return _stroketype; }
            set { setFieldIfDifferent(ref _stroketype, value, ColumnNames.STROKETYPE); }
        }
        
        private long _strokethickness;
        public long strokethickness
        {
            get { return _strokethickness; }
            set { setFieldIfDifferent(ref _strokethickness, value, ColumnNames.STROKETHICKNESS); }
        }
        
        private long _strokecolor;
        public long strokecolor
        {
            get { return _strokecolor; }
            set { setFieldIfDifferent(ref _strokecolor, value, ColumnNames.STROKECOLOR); }
        }
        
        private long _fontsize;
        public long fontsize
        {
            get { return _fontsize; }
            set { setFieldIfDifferent(ref _fontsize, value, ColumnNames.FONTSIZE); }
        }
        
        /// <summary>
        /// The only string field, and the only one given a starting value, so a new object holds
        /// Common.Default.ONBASE_DEFAULT_STRING here until it is set or mapped; the setter does not
        /// check the length against the 64-character width that initTableDef gives this column.
        /// </summary>
        private string _fontface = Common.Default.ONBASE_DEFAULT_STRING;
        public string fontface
        {
            get { return _fontface; }
            set { setFieldIfDifferent(ref _fontface, value, ColumnNames.FONTFACE); }
        }
        
        private long _fontcolor;
        public long fontcolor
        {
            get { return _fontcolor; }
            set { setFieldIfDifferent(ref _fontcolor, value, ColumnNames.FONTCOLOR); }
        }
        
        private long _opacity;
        public long opacity
        {
            get { return _opacity; }
            set { setFieldIfDifferent(ref _opacity, value, ColumnNames.OPACITY); }
        }
        
        /// <summary>
        /// Stored as a plain long; this class reads or tests no individual bits.
        /// </summary>
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }
        
        /// <summary>
        /// Assigned by the static initializer before any Columns entry is built, because Columns
        /// reads this field and so triggers this type's initialization first; initTableDef builds
        /// its own ColumnDefinition objects and never reads Columns, so no initialization cycle
        /// arises.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Typed column objects, each created against _tableDef; InitializeColumns pairs each of
        /// them with its field, and they can also name columns without repeating string literals.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn STATUSSTEPNUM = DatabaseColumn.Create<IntegerColumn>("statusstepnum", _tableDef);
            public static readonly IntegerColumn SCANPROCESSXSQNUM = DatabaseColumn.Create<IntegerColumn>("scanprocessxsqnum", _tableDef);
            public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);
            public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);
            public static readonly IntegerColumn HDRFILLTYPE = DatabaseColumn.Create<IntegerColumn>("hdrfilltype", _tableDef);
            public static readonly IntegerColumn HDRFILLCOLOR1 = DatabaseColumn.Create<IntegerColumn>("hdrfillcolor1", _tableDef);
            public static readonly IntegerColumn HDRFILLCOLOR2 = DatabaseColumn.Create<IntegerColumn>("hdrfillcolor2", _tableDef);
            public static readonly IntegerColumn HDRFILLCOLOR3 = DatabaseColumn.Create<IntegerColumn>("hdrfillcolor3", _tableDef);
            public static readonly IntegerColumn HDRFILLANGLE = DatabaseColumn.Create<IntegerColumn>("hdrfillangle", _tableDef);
            public static readonly IntegerColumn FILLTYPE = DatabaseColumn.Create<IntegerColumn>("filltype", _tableDef);
            public static readonly IntegerColumn FILLCOLOR1 = DatabaseColumn.Create<IntegerColumn>("fillcolor1", _tableDef);
            public static readonly IntegerColumn FILLCOLOR2 = DatabaseColumn.Create<IntegerColumn>("fillcolor2", _tableDef);
            public static readonly IntegerColumn FILLCOLOR3 = DatabaseColumn.Create<IntegerColumn>("fillcolor3", _tableDef);
            public static readonly IntegerColumn FILLANGLE = DatabaseColumn.Create<IntegerColumn>("fillangle", _tableDef);
            public static readonly IntegerColumn STROKETYPE = DatabaseColumn.Create<IntegerColumn>("stroketype", _tableDef);
            public static readonly IntegerColumn STROKETHICKNESS = DatabaseColumn.Create<IntegerColumn>("strokethickness", _tableDef);
            public static readonly IntegerColumn STROKECOLOR = DatabaseColumn.Create<IntegerColumn>("strokecolor", _tableDef);
            public static readonly IntegerColumn FONTSIZE = DatabaseColumn.Create<IntegerColumn>("fontsize", _tableDef);
            /// <summary>
            /// The only CharColumn, matching the DataType.CHAR definition of fontface; every other
            /// entry is an IntegerColumn for a LONG column.
            /// </summary>
            public static readonly CharColumn FONTFACE = DatabaseColumn.Create<CharColumn>("fontface", _tableDef);
            public static readonly IntegerColumn FONTCOLOR = DatabaseColumn.Create<IntegerColumn>("fontcolor", _tableDef);
            public static readonly IntegerColumn OPACITY = DatabaseColumn.Create<IntegerColumn>("opacity", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists all twenty-two columns in the same order as the ColumnDefinition array in
            /// initTableDef and the MapColumn calls in InitializeColumns; adding a column means
            /// adding it to all three lists.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { STATUSSTEPNUM, SCANPROCESSXSQNUM, XPOS, YPOS, HDRFILLTYPE, HDRFILLCOLOR1, HDRFILLCOLOR2, HDRFILLCOLOR3, HDRFILLANGLE, FILLTYPE, FILLCOLOR1, FILLCOLOR2, FILLCOLOR3, FILLANGLE, STROKETYPE, STROKETHICKNESS, STROKECOLOR, FONTSIZE, FONTFACE, FONTCOLOR, OPACITY, FLAGS });
        }

        /// <summary>
        /// Compile-time copies of the same names used in Columns and initTableDef; renaming a
        /// column means changing the literal in Columns, the constant here, and both the column
        /// name and the Property string in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string STATUSSTEPNUM = "statusstepnum";
            public const string SCANPROCESSXSQNUM = "scanprocessxsqnum";
            public const string XPOS = "xpos";
            public const string YPOS = "ypos";
            public const string HDRFILLTYPE = "hdrfilltype";
            public const string HDRFILLCOLOR1 = "hdrfillcolor1";
            public const string HDRFILLCOLOR2 = "hdrfillcolor2";
            public const string HDRFILLCOLOR3 = "hdrfillcolor3";
            public const string HDRFILLANGLE = "hdrfillangle";
            public const string FILLTYPE = "filltype";
            public const string FILLCOLOR1 = "fillcolor1";
            public const string FILLCOLOR2 = "fillcolor2";
            public const string FILLCOLOR3 = "fillcolor3";
            public const string FILLANGLE = "fillangle";
            public const string STROKETYPE = "stroketype";
            public const string STROKETHICKNESS = "strokethickness";
            public const string STROKECOLOR = "strokecolor";
            public const string FONTSIZE = "fontsize";
            public const string FONTFACE = "fontface";
            public const string FONTCOLOR = "fontcolor";
            public const string OPACITY = "opacity";
            public const string FLAGS = "flags";
        }
        #endregion
        
        /// <summary>
        /// Registers a delegate instead of mapping at once, so the mapper can run it each time it
        /// needs the field-to-column pairs; because fields go by ref, the mapper reaches the
        /// backing fields directly rather than through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Each field type must fit its column type: long fields pair with IntegerColumn
                // and the string _fontface with CharColumn; the calls follow the order of
                // Columns.All.
                objectMapper.MapColumn(ref _statusstepnum, Columns.STATUSSTEPNUM);
                objectMapper.MapColumn(ref _scanprocessxsqnum, Columns.SCANPROCESSXSQNUM);
                objectMapper.MapColumn(ref _xpos, Columns.XPOS);
                objectMapper.MapColumn(ref _ypos, Columns.YPOS);
                objectMapper.MapColumn(ref _hdrfilltype, Columns.HDRFILLTYPE);
                objectMapper.MapColumn(ref _hdrfillcolor1, Columns.HDRFILLCOLOR1);
                objectMapper.MapColumn(ref _hdrfillcolor2, Columns.HDRFILLCOLOR2);
                objectMapper.MapColumn(ref _hdrfillcolor3, Columns.HDRFILLCOLOR3);
                objectMapper.MapColumn(ref _hdrfillangle, Columns.HDRFILLANGLE);
                objectMapper.MapColumn(ref _filltype, Columns.FILLTYPE);
                objectMapper.MapColumn(ref _fillcolor1, Columns.FILLCOLOR1);
                objectMapper.MapColumn(ref _fillcolor2, Columns.FILLCOLOR2);
                objectMapper.MapColumn(ref _fillcolor3, Columns.FILLCOLOR3);
                objectMapper.MapColumn(ref _fillangle, Columns.FILLANGLE);
                objectMapper.MapColumn(ref _stroketype, Columns.STROKETYPE);
                objectMapper.MapColumn(ref _strokethickness, Columns.STROKETHICKNESS);
                objectMapper.MapColumn(ref _strokecolor, Columns.STROKECOLOR);
                objectMapper.MapColumn(ref _fontsize, Columns.FONTSIZE);
                // The single string mapping; it passes the same field that starts at the default
                // string, so an unmapped fontface keeps that value.
                objectMapper.MapColumn(ref _fontface, Columns.FONTFACE);
                objectMapper.MapColumn(ref _fontcolor, Columns.FONTCOLOR);
                objectMapper.MapColumn(ref _opacity, Columns.OPACITY);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// Left empty, so no key counter is set for any data source; this matches MaxNumKey = 0 and
        /// IsIdentity = false on every column, so both key parts must be set by the caller before a
        /// row is stored.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, so this table reports that it uses standard key generation, although
        /// SetMaxnumKey sets nothing here.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the whole layout: one ColumnDefinition per column, whose Property string names
        /// the private backing field and must match that field's name exactly, then the unique
        /// index, then the table that ties them together.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Both key columns carry IsPrimary = true, which makes the primary key composite;
            // every other column carries false.
            ColumnDefinition statusstepnum = new ColumnDefinition("statusstepnum", DataType.LONG) { Property = "_statusstepnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition scanprocessxsqnum = new ColumnDefinition("scanprocessxsqnum", DataType.LONG) { Property = "_scanprocessxsqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition xpos = new ColumnDefinition("xpos", DataType.LONG) { Property = "_xpos", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition ypos = new ColumnDefinition("ypos", DataType.LONG) { Property = "_ypos", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition hdrfilltype = new ColumnDefinition("hdrfilltype", DataType.LONG) { Property = "_hdrfilltype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition hdrfillcolor1 = new ColumnDefinition("hdrfillcolor1", DataType.LONG) { Property = "_hdrfillcolor1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition hdrfillcolor2 = new ColumnDefinition("hdrfillcolor2", DataType.LONG) { Property = "_hdrfillcolor2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition hdrfillcolor3 = new ColumnDefinition("hdrfillcolor3", DataType.LONG) { Property = "_hdrfillcolor3", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition hdrfillangle = new ColumnDefinition("hdrfillangle", DataType.LONG) { Property = "_hdrfillangle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition filltype = new ColumnDefinition("filltype", DataType.LONG) { Property = "_filltype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition fillcolor1 = new ColumnDefinition("fillcolor1", DataType.LONG) { Property = "_fillcolor1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition fillcolor2 = new ColumnDefinition("fillcolor2", DataType.LONG) { Property = "_fillcolor2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition fillcolor3 = new ColumnDefinition("fillcolor3", DataType.LONG) { Property = "_fillcolor3", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition fillangle = new ColumnDefinition("fillangle", DataType.LONG) { Property = "_fillangle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition stroketype = new ColumnDefinition("stroketype", DataType.LONG) { Property = "_stroketype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition strokethickness = new ColumnDefinition("strokethickness", DataType.LONG) { Property = "_strokethickness", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition strokecolor = new ColumnDefinition("strokecolor", DataType.LONG) { Property = "_strokecolor", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition fontsize = new ColumnDefinition("fontsize", DataType.LONG) { Property = "_fontsize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The only column with a width argument: CHAR of 64, backing the fontface string.
            ColumnDefinition fontface = new ColumnDefinition("fontface", DataType.CHAR, 64) { Property = "_fontface", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition fontcolor = new ColumnDefinition("fontcolor", DataType.LONG) { Property = "_fontcolor", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition opacity = new ColumnDefinition("opacity", DataType.LONG) { Property = "_opacity", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition flags = new ColumnDefinition("flags", DataType.LONG) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            
            // Unique over the two key columns in that order, so two rows with the same
            // statusstepnum and scanprocessxsqnum pair break the uniqueness the index declares.
            IndexDefinition index0 = new IndexDefinition("scanprocessxss1", new ColumnDefinition[] { statusstepnum, scanprocessxsqnum }, DbSpace.DATA) { IsUnique = true };
            
            // The table name passed here is also the class name, which TableName returns. The
            // final argument places the table under dranerel, and DbSpace.DATA puts the table in the
            // same space as its index.
            return new TableDefinition("scanprocessxss", new ColumnDefinition[] { statusstepnum, scanprocessxsqnum, xpos, ypos, hdrfilltype, hdrfillcolor1, hdrfillcolor2, hdrfillcolor3, hdrfillangle, filltype, fillcolor1, fillcolor2, fillcolor3, fillangle, stroketype, strokethickness, strokecolor, fontsize, fontface, fontcolor, opacity, flags }, new IndexDefinition[] { index0 }, DbSpace.DATA, typeof(scanprocessxss), "dranerel");
        }
        
        /// <summary>
        /// Starts null and is filled on the first read of TableName, then reused on every later
        /// read.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // There is no lock; concurrent first reads may each compute the name, but they all
                // assign the same string, so later reads see one consistent value.
                if (_tableName == null)
                {
                    _tableName = typeof(scanprocessxss).Name;
                }
                return _tableName;
            }
        }
    }
}
