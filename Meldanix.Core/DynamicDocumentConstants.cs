/*
 * Gathers the numeric and string codes shared by the statement-layout code into one static holder
 * with no behaviour. It holds object type codes; bit flags for font style, object attributes,
 * charts and page pinning; page geometry in layout units; control actions; and copies of Win32 GDI
 * values. Later groups alias earlier ones under other names, so each alias always equals its
 * source. Every const and enum value is copied into callers when they compile, so a changed value
 * reaches another assembly only after that assembly is rebuilt; the colour fields alone are read
 * at run time.
 */
namespace Meldanix.Core
{

	public class DynamicDocumentConstants
	{
		public const long LAYOUTPROVIDER_MAXLAYOUTS = 10L;

		public const long LAYOUTPROVIDER_MAXOBJECTDEFS = 10L;

		/// <summary>
		/// The selection value -1 and the empty value 0 lie outside the object type codes, all of
		/// which are positive, so neither can be taken for a real type.
		/// </summary>
		public const long OBJ_NONE_SELECTED = -1L;

		public const long OBJ_NO_OBJECT = 0L;

		/// <summary>
		/// Type codes step by five, with 37 and 56 placed between steps; because they are sparse, a
		/// table indexed directly by type would need 57 slots.
		/// </summary>
		public const long OBJ_EXTERN_TEXT = 5L;

		public const long OBJ_EXTERN_TABLE = 10L;

		public const long OBJ_STATIC_TEXT = 15L;

		public const long OBJ_FIELD_DATE = 20L;

		public const long OBJ_FIELD_PAGE = 25L;

		public const long OBJ_STATIC_LINE = 30L;

		public const long OBJ_STATIC_RECTANGLE = 35L;

		public const long OBJ_BOUNDING_RECTANGLE = 37L;

		public const long OBJ_EXTERNAL_CHART = 40L;

		public const long OBJ_STATIC_IMAGE = 45L;

		public const long OBJ_CONTROL_POINT = 50L;

		public const long OBJ_STATIC_SHADING = 55L;

		public const long OBJ_CONDITIONAL_TEXT = 56L;

		/// <summary>
		/// The large size is exactly 2 to the 20th (1,048,576); the small one is a round 250,000,
		/// about a quarter of it.
		/// </summary>
		public const long IMAGE_BUF_SIZE_SMALL = 250000L;

		public const long IMAGE_BUF_SIZE_LARGE = 1048576L;

		public const long RULEROFFSETX = -50L;

		public const long RULEROFFSETY = 50L;

		/// <summary>
		/// Style bits are single powers of two and combine with OR: bold, italic and underline give
		/// 4 | 1 | 2 = 7, and 0 means plain. The three wrap bits at 4096, 8192 and 16384 have the
		/// same numbers as DISPLAYLADDER and the SKIPJUSTMASK bits among the OBJ_ATTR_ flags, so
		/// style and attribute bits must stay in separate words.
		/// </summary>
		public const long OBJ_NORMAL = 0L;

		public const long OBJ_ITALICS = 1L;

		public const long OBJ_UNDERLINE = 2L;

		public const long OBJ_BOLD = 4L;

		public const long OBJ_STRIKEOUT = 8L;

		public const long OBJ_TRANSPARENT = 16L;

		public const long OBJ_WORDWRAP = 4096L;

		public const long OBJ_FLOWEDTEXT = 8192L;

		public const long OBJ_WRAPTEXT = 16384L;

		public const string DEFAULT_FONTNAME = "Arial";

		public const long DEFAULT_FONTSIZE = 12L;

		/// <summary>
		/// The default style 0 equals OBJ_NORMAL, so a default font has no style bits set.
		/// </summary>
		public const long DEFAULT_FONTSTYLE = 0L;

		public const long DEFAULT_LINETHICK = 2L;

		public const long DEFAULT_IMAGEBOXTHICK = 1L;

		/// <summary>
		/// Three values here are multi-bit fields: 3 covers bits 0–1, 3072 covers bits 10–11 and
		/// 24576 covers bits 13–14; every other OBJ_ATTR_ value is one bit. A field is read by
		/// masking and shifting down, e.g. heading bits holding 2 give (2048 &amp; 3072) &gt;&gt;
		/// 10 = 2, and the TABLEHEADING_ codes 0 to 2 fit in those two bits.
		/// </summary>
		public const long OBJ_ATTR_COLUMNMASK = 3L;

		public const long OBJ_ATTR_ORDERDOWN = 4L;

		public const long OBJ_ATTR_FRAMETABLE = 8L;

		public const long OBJ_ATTR_USEHEADING = 16L;

		public const long OBJ_ATTR_COLUMNSEPARATORS = 32L;

		public const long OBJ_ATTR_NOFIRSTHEADING = 64L;

		public const long OBJ_ATTR_USECOLUMNHEADERS = 128L;

		public const long OBJ_ATTR_COLUMNHEADING = 256L;

		public const long OBJ_ATTR_SUPPRESSNODATA = 512L;

		public const long OBJ_ATTR_HEADINGJUSTMASK = 3072L;

		public const long OBJ_ATTR_DISPLAYLADDER = 4096L;

		public const long OBJ_ATTR_SKIPJUSTMASK = 24576L;

		public const long OBJ_ATTR_PIELABELSRIGHT = 65536L;

		public const long OBJ_ATTR_TOTALSEPARATOR = 131072L;

		public const long OBJ_ATTR_DESCRIPTORBOUND = 262144L;

		public const long OBJ_ATTR_POSTNETBARCODE = 524288L;

		public const long OBJ_ATTR_CODE39BARCODE = 1048576L;

		public const long OBJ_ATTR_CODE39PLAINTEXT = 2097152L;

		public const long OBJ_ATTR_HIDDEN = 4194304L;

		public const long OBJ_ATTR_ROTATEBARCODE = 8388608L;

		public const long OBJ_ATTR_CREDITDEBIT = 16777216L;

		public const long OBJ_ATTR_NOFIRSTCOLUMNHEADING = 33554432L;

		public const long OBJ_ATTR_SUPPRESSFIRSTONPAGE = 67108864L;

		public const long OBJ_ATTR_HIDELASTONPAGE = 134217728L;

		public const long OBJ_ATTR_TEMPHIDEOBJECT = 268435456L;

		public const long OBJ_ATTR_MULTICOLUMNTOTALSLAST = 536870912L;

		public const long OBJ_ATTR_HORIZONTALSEPARATORS = 1073741824L;

		/// <summary>
		/// Bit 31 is 2,147,483,648, one past int.MaxValue, so it would not fit in an int constant;
		/// the long type keeps it a positive value.
		/// </summary>
		public const long OBJ_ATTR_DOCTYPEPLACEHOLDER = 2147483648L;

		/// <summary>
		/// Color is a struct and cannot be const, so these are static fields set by the type
		/// initializer. FromArgb with three arguments makes opaque colours (alpha 255). Color
		/// equality also compares how a colour was made, so COLOR_BLACK is not equal to Color.Black
		/// although both are RGB 0,0,0; compare ToArgb() values instead.
		/// </summary>
		public static System.Drawing.Color COLOR_BLACK = System.Drawing.Color.FromArgb(0, 0, 0);

		public static System.Drawing.Color COLOR_GREEN = System.Drawing.Color.FromArgb(0, 255, 0);

		public static System.Drawing.Color COLOR_DARKYELLOW = System.Drawing.Color.FromArgb(128, 128, 0);

		public static System.Drawing.Color COLOR_RED = System.Drawing.Color.FromArgb(255, 0, 0);

		public static System.Drawing.Color COLOR_BLUE = System.Drawing.Color.FromArgb(0, 0, 255);

		public static System.Drawing.Color COLOR_MAGENTA = System.Drawing.Color.FromArgb(255, 0, 255);

		public static System.Drawing.Color COLOR_CYAN = System.Drawing.Color.FromArgb(0, 255, 255);

		public static System.Drawing.Color COLOR_DARKMAGENTA = System.Drawing.Color.FromArgb(128, 0, 128);

		public static System.Drawing.Color COLOR_LIGHTGRAY = System.Drawing.Color.FromArgb(192, 192, 192);

		public static System.Drawing.Color COLOR_DARKGRAY = System.Drawing.Color.FromArgb(128, 128, 128);

		public static System.Drawing.Color COLOR_YELLOW = System.Drawing.Color.FromArgb(255, 255, 0);

		public static System.Drawing.Color COLOR_WHITE = System.Drawing.Color.FromArgb(255, 255, 255);

		public static System.Drawing.Color COLOR_DARKCYAN = System.Drawing.Color.FromArgb(0, 128, 128);

		public static System.Drawing.Color COLOR_DARKBLUE = System.Drawing.Color.FromArgb(0, 0, 128);

		public static System.Drawing.Color COLOR_DARKRED = System.Drawing.Color.FromArgb(128, 0, 0);

		public const long TABLEHEADING_LEFT = 0L;

		public const long TABLEHEADING_CENTER = 1L;

		public const long TABLEHEADING_RIGHT = 2L;

		/// <summary>
		/// Control actions run from 0 to 5. The CONTROL_SUB_ options declared after an action
		/// restart at 0, so a sub code has meaning only together with its action: 1 is HALFPAGE
		/// after STARTNEWPAGE, NOMORESTICKY after ENDDOCUMENT and ENDREPEATING after REPEATINGAREA.
		/// </summary>
		public const long CONTROL_NOACTION = 0L;

		public const long CONTROL_STARTNEWPAGE = 1L;

		public const long CONTROL_SUB_ALWAYS = 0L;

		public const long CONTROL_SUB_HALFPAGE = 1L;

		public const long CONTROL_SUB_THREEQUARTERS = 2L;

		public const long CONTROL_SUB_CUSTOM = 3L;

		public const long CONTROL_INSERTSPACE = 2L;

		public const long CONTROL_ENDDOCUMENT = 3L;

		public const long CONTROL_SUB_ENDALWAYS = 0L;

		public const long CONTROL_SUB_NOMORESTICKY = 1L;

		public const long CONTROL_REPEATINGAREA = 4L;

		public const long CONTROL_SUB_BEGINREPEATING = 0L;

		public const long CONTROL_SUB_ENDREPEATING = 1L;

		public const long CONTROL_STARTNEWDOCUMENT = 5L;

		public const long OBJ_IMAGE_NOHANDLE = -1L;

		/// <summary>
		/// A three-way code, -1, 0 or 1, so its sign alone tells the three cases apart.
		/// </summary>
		public const long REMAIN_NEXTOBJ = 0L;

		public const long REMAIN_FINISHTABLE = -1L;

		public const long REMAIN_CONTINUETABLE = 1L;

		/// <summary>
		/// The y values grow more negative going down the page, from the top margin at -50. The
		/// centre, -575, is midway between the top margin and the page break: (-50 + -1100) / 2.
		/// The bottom margin, -1150, lies 1100 below the top margin, the margined statement height.
		/// </summary>
		public const long XCENTER_ABSOLUTE = 450L;

		public const long YCENTER_ABSOLUTE = -575L;

		public const long TOPMARGIN_ABSOLUTE = -50L;

		public const long BOTTOMMARGIN_ABSOLUTE = -1150L;

		public const long PAGEBREAK_ABSOLUTE = -1100L;

		public const long EMPTYTABLE_PLACEHOLDER = -60L;

		public const long S_LASTPAGE = 1L;

		public const int DDTS_FIRST = 1;

		public const int DDTS_NEXT = 2;

		/// <summary>
		/// Each margined size is the plain size plus 50: 800 + 50 = 850 wide and 1050 + 50 = 1100
		/// high.
		/// </summary>
		public const int STATEMENT_ABSOLUTEWIDTH = 800;

		public const int STATEMENT_ABSOLUTEWIDTH_MARGINED = 850;

		public const int STATEMENT_ABSOLUTEHEIGHT = 1050;

		public const int STATEMENT_ABSOLUTEHEIGHT_MARGINED = 1100;

		public const long BARDATA_SCHEMEONECOLOR = 0L;

		public const long BARDATA_SCHEMETWOCOLORS = 1L;

		public const long BARDATA_SCHEMEFIVECOLORS = 2L;

		/// <summary>
		/// These have the same numbers as OUT_TT_PRECIS (4) and PROOF_QUALITY (2) in the enums at
		/// the end of the class.
		/// </summary>
		public const long STATEMENT_PRECIS = 4L;

		public const long STATEMENT_QUALITY = 2L;

		/// <summary>
		/// These are the half and three-quarter marks of the 1100 margined height, counted
		/// negative: 1100 / 2 = 550 and 1100 × 3 / 4 = 825.
		/// </summary>
		public const long PAGEDISTANCE_HALFWAY = -550L;

		public const long PAGEDISTANCE_THREEQUARTERSWAY = -825L;

		public const long CAP_NOCHANGE = 0L;

		public const long CAP_UPPERALL = 1L;

		public const long CAP_LOWERALL = 2L;

		public const long CAP_SENTENCE = 3L;

		public const long CAP_ALLWORDS = 4L;

		public const long FONT_OBJECT = 1L;

		public const long FONT_COLUMNHEADING = 2L;

		public const long FONT_OBJECTHEADING = 3L;

		/// <summary>
		/// The mask keeps the two type bits, and the option bits 4 and 8 sit above it. For example,
		/// bar with x-axis labels is 2 | 4 = 6, and 6 &amp; 3 = 2 recovers the bar type.
		/// </summary>
		public const long CHARTTYPE_MASK = 3L;

		public const long CHARTTYPE_PIE = 1L;

		public const long CHARTTYPE_BAR = 2L;

		public const long CHARTTYPE_XAXISLABELS = 4L;

		public const long CHARTTYPE_APPENDPERCENT = 8L;

		public const long SECTION_STMTOBJECT = 1L;

		public const long SECTION_SUPPRESSIONLINKS = 2L;

		public const long SECTION_OVERRIDESORTING = 3L;

		public const long SECTION_MASTEROBJECT = 4L;

		public const long SECTION_GUIDELINEOBJECT = 5L;

		public const long BACKBRUSH_SOLID = 1L;

		public const long BACKBRUSH_HATCH = 2L;

		public const long BACKBRUSH_PATTERN = 3L;

		public const long BACKPATTERN1 = 1L;

		public const long BACKPATTERN2 = 2L;

		public const long BACKPATTERN3 = 3L;

		/// <summary>
		/// Pin flags are single bits from 1 through 128 and combine with OR. ALLPAGES is
		/// 0xFFFFFFFF, all 32 low bits, so it contains every pin flag and tests true for any of
		/// them.
		/// </summary>
		public const long EX_PIN_FIRSTPAGEALWAYS = 1L;

		public const long EX_PIN_SECONDPAGE = 2L;

		public const long EX_PIN_INTERIORPAGES = 4L;

		public const long EX_PIN_LASTPAGEALWAYS = 8L;

		public const long EX_PIN_EVENPAGES = 16L;

		public const long EX_PIN_ODDPAGES = 32L;

		public const long EX_PIN_FIRSTPAGENOTLAST = 64L;

		public const long EX_PIN_LASTPAGENOTFIRST = 128L;

		public const long EX_PIN_ALLPAGES = 4294967295L;

		/// <summary>
		/// The value has ten binary fraction digits (0.6787109375 × 1024 = 695), so it is exact in
		/// a float as well as a double, and an equality test with it survives a float round trip.
		/// </summary>
		public const double NULL_BALANCE = -12345.6787109375;

		public const string BALANCEBOUND_DATE = "DATE";

		public const string BALANCEBOUND_BALANCE = "BALANCE";

		public const string BALANCEBOUND_PARENTNAME = "###BALANCE#DESCRIPTOR###";

		public const string BALANCEBOUND_PARENTID = "99999999";

		public const string BALANCEBOUND_DATE_EXAMPLE = "01/01/2001";

		public const string BALANCEBOUND_BALANCE_EXAMPLE = "0.00";

		public const long STMT_KEYWORD_DOCUMENTDATE = 81195L;

		public const long COLORSUPPORT_BITONAL = 0L;

		public const long COLORSUPPORT_TRUECOLOR = 1L;

		public const long COLORSUPPORT_BASICCOLOR = 2L;

		public const long ARCHIVE_FORMAT_PNG = 0L;

		public const long ARCHIVE_FORMAT_JPEG = 1L;

		public const long ARCHIVE_FORMAT_BMP = 2L;

		/// <summary>
		/// Statement object types: the same codes as the OBJ_ types above, which the layout's
		/// ObjectType holds. TEXT and BARCODE are the two single-point text types (extern and
		/// static text), drawn alike; LITERAL is the conditional text and CDTABLE the chart.
		/// </summary>
		public const long STMTOBJ_TEXT = OBJ_EXTERN_TEXT;

		public const long STMTOBJ_TABLE = OBJ_EXTERN_TABLE;

		public const long STMTOBJ_BARCODE = OBJ_STATIC_TEXT;

		public const long STMTOBJ_DATEINFO = OBJ_FIELD_DATE;

		public const long STMTOBJ_PAGEINFO = OBJ_FIELD_PAGE;

		public const long STMTOBJ_LINE = OBJ_STATIC_LINE;

		public const long STMTOBJ_ROUNDRECT = OBJ_STATIC_RECTANGLE;

		public const long STMTOBJ_CDTABLE = OBJ_EXTERNAL_CHART;

		public const long STMTOBJ_STATICIMAGE = OBJ_STATIC_IMAGE;

		public const long STMTOBJ_SHADING_RECTANGLE = OBJ_STATIC_SHADING;

		public const long STMTOBJ_LITERAL = OBJ_CONDITIONAL_TEXT;

		/// <summary>
		/// Statement object attribute bits, the OBJ_ATTR_ bits under the names the drawing code
		/// reads.
		/// </summary>
		public const long STATEMENTOBJECT_FRAMED = OBJ_ATTR_FRAMETABLE;

		public const long STATEMENTTABLE_HAS_HEADING = OBJ_ATTR_USEHEADING;

		public const long STATEMENTOBJECT_SEPARATECOLUMNS = OBJ_ATTR_COLUMNSEPARATORS;

		/// <summary>
		/// BLANKED and COLHEADINGWILLPRINT test the same bits, 64 and 2 to the 25th, as their
		/// OBJ_ATTR_ sources, so a word set through one name reads the same through the other.
		/// </summary>
		public const long STATEMENTTABLE_BLANKED = OBJ_ATTR_NOFIRSTHEADING;

		public const long STATEMENTTABLE_HAS_COLHEADING = OBJ_ATTR_USECOLUMNHEADERS;

		public const long STATEMENTOBJECT_SUPPRESSIFNOTARGETS = OBJ_ATTR_SUPPRESSNODATA;

		public const long STATEMENTOBJECT_BARCHARTGRID = OBJ_ATTR_DISPLAYLADDER;

		public const long STATEMENTOBJECT_HORIZONTALCHARTLABELS = OBJ_ATTR_PIELABELSRIGHT;

		public const long STATEMENTTABLE_DASHEDSEP = OBJ_ATTR_TOTALSEPARATOR;

		public const long STATEMENTOBJECT_POSTNET = OBJ_ATTR_POSTNETBARCODE;

		public const long STATEMENTOBJECT_3OF9 = OBJ_ATTR_CODE39BARCODE;

		public const long STATEMENTOBJECT_WITHBARTEXT = OBJ_ATTR_CODE39PLAINTEXT;

		public const long STATEMENTOBJECT_VERTICAL = OBJ_ATTR_ROTATEBARCODE;

		public const long STATEMENTTABLE_COLHEADINGWILLPRINT = OBJ_ATTR_NOFIRSTCOLUMNHEADING;

		public const long STATEMENTTABLE_ALWAYSCREATE_SECONDCOLUMNTOTALS = OBJ_ATTR_MULTICOLUMNTOTALSLAST;

		public const long STATEMENTOBJECT_SEPARATEDATALINES = OBJ_ATTR_HORIZONTALSEPARATORS;

		/// <summary>
		/// Chart bits of a chart object's CustomData, the CHARTTYPE_ values.
		/// </summary>
		public const long STATEMENTOBJECT_CHARTMASK = CHARTTYPE_MASK;

		public const long STATEMENTOBJECT_PIECHART = CHARTTYPE_PIE;

		public const long STATEMENTOBJECT_BARCHART = CHARTTYPE_BAR;

		public const long STATEMENTOBJECT_BARCHARTLABELS = CHARTTYPE_XAXISLABELS;

		public const long STATEMENTOBJECT_PIELABELDISPLAYPERCENTAGES = CHARTTYPE_APPENDPERCENT;

		/// <summary>
		/// Font attribute bits, the OBJ_ style bits; BOTTOMUP is the word-wrap bit.
		/// </summary>
		public const long FONT_ITALICS = OBJ_ITALICS;

		public const long FONT_UNDERLINED = OBJ_UNDERLINE;

		public const long FONT_BOLD = OBJ_BOLD;

		public const long FONT_STRIKEOUT = OBJ_STRIKEOUT;

		public const long FONT_TRANSPARENTTEXT = OBJ_TRANSPARENT;

		public const long FONT_BOTTOMUP = OBJ_WORDWRAP;

		/// <summary>
		/// Font slots of a statement object's font-height cache, the FONT_ numbers.
		/// </summary>
		public const int FONTINDENT_OBJECT = (int)FONT_OBJECT;

		public const int FONTINDENT_COLUMNHEADING = (int)FONT_COLUMNHEADING;

		public const int FONTINDENT_OBJECTHEADING = (int)FONT_OBJECTHEADING;

		/// <summary>
		/// Shading fill kinds (CustomData) and grey patterns (Attributes), the BACKBRUSH_ and
		/// BACKPATTERN values.
		/// </summary>
		public const long DD_PAT_SOLID = BACKBRUSH_SOLID;

		public const long DD_PAT_HATCH = BACKBRUSH_HATCH;

		public const long DD_PAT_PATTERN = BACKBRUSH_PATTERN;

		/// <summary>
		/// The three grey levels take pattern numbers 1, 2 and 3 in that order, so the grey
		/// percentage falls as the number rises.
		/// </summary>
		public const long DD_PAT_GRAY75 = BACKPATTERN1;

		public const long DD_PAT_GRAY50 = BACKPATTERN2;

		public const long DD_PAT_GRAY25 = BACKPATTERN3;

		/// <summary>
		/// A line object's pen style is its ObjectFontAttrib; solid is the Win32 PS_SOLID.
		/// </summary>
		public const long STATEMENTLINE_SOLID_LINE = PS_SOLID;

		/// <summary>
		/// Win32 GDI values: font weights, background modes, stock objects, pen and hatch styles,
		/// device caps and DrawText flags.
		/// </summary>
		public const int NORMALFONT = 400;

		/// <summary>
		/// Weights are on the 0–1000 LOGFONT scale.
		/// </summary>
		public const int BOLDFONT = 700;

		/// <summary>
		/// TRANSPARENT here is the GDI background mode 1, not the style bit OBJ_TRANSPARENT (16);
		/// mixing the two gives wrong results silently.
		/// </summary>
		public const int TRANSPARENT = 1;

		public const int OPAQUE = 2;

		/// <summary>
		/// Selecting the null brush or the null pen makes GDI skip the fill or the outline of a
		/// shape.
		/// </summary>
		public const int NULLBRUSH = 5;

		public const int NULLPEN = 8;

		public const int PS_SOLID = 0;

		/// <summary>
		/// The hatch styles are consecutive, so a valid hatch index lies from 0 to 5.
		/// </summary>
		public const int HS_HORIZONTAL = 0;

		public const int HS_VERTICAL = 1;

		public const int HS_FDIAGONAL = 2;

		public const int HS_BDIAGONAL = 3;

		public const int HS_CROSS = 4;

		public const int HS_DIAGCROSS = 5;

		/// <summary>
		/// These are indexes for GetDeviceCaps, which then returns pixels per logical inch along
		/// each axis.
		/// </summary>
		public const int LOGPIXELSX = 88;

		public const int LOGPIXELSY = 90;

		/// <summary>
		/// DT_TOP and DT_LEFT are 0, so they apply whenever no alignment bit is set. DT_CALCRECT
		/// makes DrawText measure the text into the rectangle without drawing it.
		/// </summary>
		public const int DT_TOP = 0;

		public const int DT_LEFT = 0;

		public const int DT_CENTER = 1;

		public const int DT_RIGHT = 2;

		public const int DT_CALCRECT = 1024;

		/// <summary>
		/// Each enum names one Win32 value; a member needs a cast to int or byte where a GDI call
		/// takes a number.
		/// </summary>
		public enum FontCharSet
		{
			DEFAULT_CHARSET = 1
		}

		public enum FontOutPrecision
		{
			OUT_TT_PRECIS = 4
		}

		public enum FontClipPrecision
		{
			CLIP_DEFAULT_PRECIS = 0
		}

		public enum FontQuality
		{
			PROOF_QUALITY = 2
		}

		public enum FontPitch
		{
			DEFAULT_PITCH = 0
		}

		/// <summary>
		/// MM_TEXT maps one logical unit to one device pixel, with y growing downward.
		/// </summary>
		public enum MapMode
		{
			MM_TEXT = 1
		}
	}
}
