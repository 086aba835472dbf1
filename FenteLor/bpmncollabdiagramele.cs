/*
 * Maps one row of the bpmncollabdiagramele table onto a serializable DataObject that holds an
 * element's position, size, caption, state, fill, stroke, font, flag and style values. The table
 * is keyed uniquely by diagram number and element number. initTableDef builds the shared
 * TableDefinition once, the nested Columns class wraps each column of that definition, and
 * InitializeColumns binds every backing field to its column by reference so the mapper can load or
 * store it. Property setters send each change through setFieldIfDifferent with the column name.
 * The column names appear in initTableDef, Columns, ColumnNames and the map action, and they are
 * identical text in all four places.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed class bpmncollabdiagramele : DataObject
    {
        #region Declarations and Constructors

/// <summary>
/// Backing fields for the 21 mapped columns. The mapper reaches them by ref, and initTableDef names
/// each one in its ColumnDefinition's Property string, so renaming a field means changing that
/// string as well.
/// </summary>
private long _diagramnum;
private long _elementnum;
private long _elementype;
private long _elementsubtype;
private long _xpos;
private long _ypos;
private long _width;
private long _height;
/// <summary>
/// The string fields start from the shared default string rather than null, so an object that is
/// never loaded still holds that value in caption, elementstate and fontface.
/// </summary>
private string _caption = Common.Default.ONBASE_DEFAULT_STRING;
private string _elementstate = Common.Default.ONBASE_DEFAULT_STRING;
private long _seqnum;
private long _filltype;
private long _fillcolor1;
private long _fillcolor2;
private long _fillcolor3;
private long _stroketype;
private long _strokecolor;
private long _fontsize;
private string _fontface = Common.Default.ONBASE_DEFAULT_STRING;
private long _flags;
private long _stylenum;
/// <summary>
/// Cached table name, filled on first read of TableName.
/// </summary>
private static string _tableName;


		/// <summary>
		/// Every instance returns the same static definition, which is built once during type
		/// initialization.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
/// <summary>
/// No setup is needed here, because the field initializers already give the longs zero and the
/// strings the shared default.
/// </summary>
public bpmncollabdiagramele()
{
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each getter returns its backing field. Each setter hands the field by reference, the new
        /// value and the column name to setFieldIfDifferent, and that name string is the same text
        /// as the column name in initTableDef and ColumnNames.
        /// </summary>
        public long diagramnum
        {
            get { return _diagramnum; }
            set { setFieldIfDifferent(ref _diagramnum, value, "diagramnum"); }
        }
        public long elementnum
        {
            get { return _elementnum; }
            set { setFieldIfDifferent(ref _elementnum, value, "elementnum"); }
        }
        public long elementype
        {
            get { return _elementype; }
            set { setFieldIfDifferent(ref _elementype, value, "elementype"); }
        }
        public long elementsubtype
        {
            get { return _elementsubtype; }
            set { setFieldIfDifferent(ref _elementsubtype, value, "elementsubtype"); }
        }
        public long xpos
        {
            get { return _xpos; }
            set { setFieldIfDifferent(ref _xpos, value, "xpos"); }
        }
        public long ypos
        {
            get { return _ypos; }
            set { setFieldIfDifferent(ref _ypos, value, "ypos"); }
        }
        public long width
        {
            get { return _width; }
            set { setFieldIfDifferent(ref _width, value, "width"); }
        }
        public long height
        {
            get { return _height; }
            set { setFieldIfDifferent(ref _height, value, "height"); }
        }
        /// <summary>
        /// The string properties map to Char columns, which initTableDef sizes at 255 for caption,
        /// 128 for elementstate and 64 for fontface.
        /// </summary>
        public string caption
        {
            get { return _caption; }
            set { setFieldIfDifferent(ref _caption, value, "caption"); }
        }
        public string elementstate
        {
            get { return _elementstate; }
            set { setFieldIfDifferent(ref _elementstate, value, "elementstate"); }
        }
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        public long filltype
        {
            get { return _filltype; }
            set { setFieldIfDifferent(ref _filltype, value, "filltype"); }
        }
        public long fillcolor1
        {
            get { return _fillcolor1; }
            set { setFieldIfDifferent(ref _fillcolor1, value, "fillcolor1"); }
        }
        public long fillcolor2
        {
            get { return _fillcolor2; }
            set { setFieldIfDifferent(ref _fillcolor2, value, "fillcolor2"); }
        }
        public long fillcolor3
        {
            get { return _fillcolor3; }
            set { setFieldIfDifferent(ref _fillcolor3, value, "fillcolor3"); }
        }
        public long stroketype
        {
            get { return _stroketype; }
            set { setFieldIfDifferent(ref _stroketype, value, "stroketype"); }
        }
        public long strokecolor
        {
            get { return _strokecolor; }
            set { setFieldIfDifferent(ref _strokecolor, value, "strokecolor"); }
        }
        public long fontsize
        {
            get { return _fontsize; }
            set { setFieldIfDifferent(ref _fontsize, value, "fontsize"); }
        }
        public string fontface
        {
            get { return _fontface; }
            set { setFieldIfDifferent(ref _fontface, value, "fontface"); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        public long stylenum
        {
            get { return _stylenum; }
            set { setFieldIfDifferent(ref _stylenum, value, "stylenum"); }
        }
        #endregion

		#region Mapping Information

/// <summary>
/// Built by initTableDef during static initialization of this class. Columns reads this field, and
/// reading it from the nested class forces the outer type to initialize first, so every column
/// wrapper is created against a finished definition.
/// </summary>
[NonSerialized]
private static TableDefinition _tableDef = initTableDef();
/// <summary>
/// Typed column handles for building queries, one per column, each created by name against
/// _tableDef.
/// </summary>
public static class Columns
{
public static readonly IntegerColumn DIAGRAMNUM = DatabaseColumn.Create<IntegerColumn>("diagramnum", _tableDef);
public static readonly IntegerColumn ELEMENTNUM = DatabaseColumn.Create<IntegerColumn>("elementnum", _tableDef);
public static readonly IntegerColumn ELEMENTYPE = DatabaseColumn.Create<IntegerColumn>("elementype", _tableDef);
public static readonly IntegerColumn ELEMENTSUBTYPE = DatabaseColumn.Create<IntegerColumn>("elementsubtype", _tableDef);
public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);
public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);
public static readonly IntegerColumn WIDTH = DatabaseColumn.Create<IntegerColumn>("width", _tableDef);
public static readonly IntegerColumn HEIGHT = DatabaseColumn.Create<IntegerColumn>("height", _tableDef);
public static readonly CharColumn CAPTION = DatabaseColumn.Create<CharColumn>("caption", _tableDef);
public static readonly CharColumn ELEMENTSTATE = DatabaseColumn.Create<CharColumn>("elementstate", _tableDef);
public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
public static readonly IntegerColumn FILLTYPE = DatabaseColumn.Create<IntegerColumn>("filltype", _tableDef);
public static readonly IntegerColumn FILLCOLOR1 = DatabaseColumn.Create<IntegerColumn>("fillcolor1", _tableDef);
public static readonly IntegerColumn FILLCOLOR2 = DatabaseColumn.Create<IntegerColumn>("fillcolor2", _tableDef);
public static readonly IntegerColumn FILLCOLOR3 = DatabaseColumn.Create<IntegerColumn>("fillcolor3", _tableDef);
public static readonly IntegerColumn STROKETYPE = DatabaseColumn.Create<IntegerColumn>("stroketype", _tableDef);
public static readonly IntegerColumn STROKECOLOR = DatabaseColumn.Create<IntegerColumn>("strokecolor", _tableDef);
public static readonly IntegerColumn FONTSIZE = DatabaseColumn.Create<IntegerColumn>("fontsize", _tableDef);
public static readonly CharColumn FONTFACE = DatabaseColumn.Create<CharColumn>("fontface", _tableDef);
public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
public static readonly IntegerColumn STYLENUM = DatabaseColumn.Create<IntegerColumn>("stylenum", _tableDef);
/// <summary>
/// All lists the 21 columns in the same order as the array in initTableDef.
/// </summary>
public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{DIAGRAMNUM, ELEMENTNUM, ELEMENTYPE, ELEMENTSUBTYPE, XPOS, YPOS, WIDTH, HEIGHT, CAPTION, ELEMENTSTATE, SEQNUM, FILLTYPE, FILLCOLOR1, FILLCOLOR2, FILLCOLOR3, STROKETYPE, STROKECOLOR, FONTSIZE, FONTFACE, FLAGS, STYLENUM});
}
#pragma warning disable 1591
/// <summary>
/// Plain string constants holding the same column names, usable where a compile-time constant is
/// required, such as attribute arguments or switch labels.
/// </summary>
public static class ColumnNames
{
public const string DIAGRAMNUM = "diagramnum";
public const string ELEMENTNUM = "elementnum";
public const string ELEMENTYPE = "elementype";
public const string ELEMENTSUBTYPE = "elementsubtype";
public const string XPOS = "xpos";
public const string YPOS = "ypos";
public const string WIDTH = "width";
public const string HEIGHT = "height";
public const string CAPTION = "caption";
public const string ELEMENTSTATE = "elementstate";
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
public const string STYLENUM = "stylenum";
}
#pragma warning restore 1591

        /// <summary>
        /// The name is computed from the type name on first read, which gives bpmncollabdiagramele,
        /// the same text as the table name passed in initTableDef. Concurrent first reads all
        /// assign the same string, so the unsynchronized check can only cause a repeated
        /// assignment.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(bpmncollabdiagramele).Name;
                }
                return _tableName;
            }
        }

		/// <summary>
		/// Registers a delegate for the mapper to run. The delegate passes each backing field by
		/// reference together with its column, so loading and saving work on the fields directly
		/// rather than through the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
objectMapper.MapColumn(ref _diagramnum, Columns.DIAGRAMNUM);
objectMapper.MapColumn(ref _elementnum, Columns.ELEMENTNUM);
objectMapper.MapColumn(ref _elementype, Columns.ELEMENTYPE);
objectMapper.MapColumn(ref _elementsubtype, Columns.ELEMENTSUBTYPE);
objectMapper.MapColumn(ref _xpos, Columns.XPOS);
objectMapper.MapColumn(ref _ypos, Columns.YPOS);
objectMapper.MapColumn(ref _width, Columns.WIDTH);
objectMapper.MapColumn(ref _height, Columns.HEIGHT);
objectMapper.MapColumn(ref _caption, Columns.CAPTION);
objectMapper.MapColumn(ref _elementstate, Columns.ELEMENTSTATE);
objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
objectMapper.MapColumn(ref _filltype, Columns.FILLTYPE);
objectMapper.MapColumn(ref _fillcolor1, Columns.FILLCOLOR1);
objectMapper.MapColumn(ref _fillcolor2, Columns.FILLCOLOR2);
objectMapper.MapColumn(ref _fillcolor3, Columns.FILLCOLOR3);
objectMapper.MapColumn(ref _stroketype, Columns.STROKETYPE);
objectMapper.MapColumn(ref _strokecolor, Columns.STROKECOLOR);
objectMapper.MapColumn(ref _fontsize, Columns.FONTSIZE);
objectMapper.MapColumn(ref _fontface, Columns.FONTFACE);
objectMapper.MapColumn(ref _flags, Columns.FLAGS);
objectMapper.MapColumn(ref _stylenum, Columns.STYLENUM);
			});
		}

    	/// <summary>
    	/// This override has an empty body, so calling it with any data source name changes nothing
    	/// on this object. UseNonStandardKeyGeneration below always reports false.
    	/// </summary>
    	public override void SetMaxnumKey(string dataSourceName)
    	{
    
    	}

    	public override bool UseNonStandardKeyGeneration
    	{
		    get { return false; }
		}

		/// <summary>
		/// Builds the 21 column definitions, each with its data type and the private field it
		/// belongs to. caption, elementstate and fontface are Char columns with widths 255, 128 and
		/// 64, and all the others are LongInteger.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[21];
			columnDefs[0] = new ColumnDefinition("diagramnum", DataType.LongInteger){Property = "_diagramnum"};
			columnDefs[1] = new ColumnDefinition("elementnum", DataType.LongInteger){Property = "_elementnum"};
			columnDefs[2] = new ColumnDefinition("elementype", DataType.LongInteger){Property = "_elementype"};
			columnDefs[3] = new ColumnDefinition("elementsubtype", DataType.LongInteger){Property = "_elementsubtype"};
			columnDefs[4] = new ColumnDefinition("xpos", DataType.LongInteger){Property = "_xpos"};
			columnDefs[5] = new ColumnDefinition("ypos", DataType.LongInteger){Property = "_ypos"};
			columnDefs[6] = new ColumnDefinition("width", DataType.LongInteger){Property = "_width"};
			columnDefs[7] = new ColumnDefinition("height", DataType.LongInteger){Property = "_height"};
			columnDefs[8] = new ColumnDefinition("caption", DataType.Char, 255){Property = "_caption"};
			columnDefs[9] = new ColumnDefinition("elementstate", DataType.Char, 128){Property = "_elementstate"};
			columnDefs[10] = new ColumnDefinition("seqnum", DataType.LongInteger){Property = "_seqnum"};
			columnDefs[11] = new ColumnDefinition("filltype", DataType.LongInteger){Property = "_filltype"};
			columnDefs[12] = new ColumnDefinition("fillcolor1", DataType.LongInteger){Property = "_fillcolor1"};
			columnDefs[13] = new ColumnDefinition("fillcolor2", DataType.LongInteger){Property = "_fillcolor2"};
			columnDefs[14] = new ColumnDefinition("fillcolor3", DataType.LongInteger){Property = "_fillcolor3"};
			columnDefs[15] = new ColumnDefinition("stroketype", DataType.LongInteger){Property = "_stroketype"};
			columnDefs[16] = new ColumnDefinition("strokecolor", DataType.LongInteger){Property = "_strokecolor"};
			columnDefs[17] = new ColumnDefinition("fontsize", DataType.LongInteger){Property = "_fontsize"};
			columnDefs[18] = new ColumnDefinition("fontface", DataType.Char, 64){Property = "_fontface"};
			columnDefs[19] = new ColumnDefinition("flags", DataType.LongInteger){Property = "_flags"};
			columnDefs[20] = new ColumnDefinition("stylenum", DataType.LongInteger){Property = "_stylenum"};
			// A single unique index on diagramnum and elementnum means two rows can share an
			// element number only if they belong to different diagrams. For example, diagram 5 may
			// hold elements 1 and 2, but a second element 1 on diagram 5 would violate the index.
			IndexDefinition[] indexDefs = new IndexDefinition[1];
indexDefs[0] = new IndexDefinition("bpmncollabdiagramele1", new ColumnDefinition[2]{columnDefs[0], columnDefs[1]}, DbSpace.Default)
{
	IsUnique = true
};
			// The table name here matches what TableName derives from the class name.
			return new TableDefinition("bpmncollabdiagramele", columnDefs, indexDefs, DbSpace.Default, typeof(bpmncollabdiagramele), "dranerel");
		}
		#endregion
}
}
