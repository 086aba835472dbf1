/*
 * Loads a statement descriptor for one DocumentPage and uses it to render, count, cross-reference
 * and search the pages of a dynamic document. GetPageData, GetPageCount, GetCrossReference and a
 * fresh search in GetTextSearchHits all run the same sequence. First GetODFFile copies the
 * descriptor text out of the stored file into a temp file cached per batch. ParseDescriptorFile
 * then tokenizes that text into ExternalStatementObject entries plus side blocks, and
 * GetLayoutFileXML resolves and converts the statement layout. Finally a StatementRenderingEngine
 * reads the page stream with this object as its descriptor. Parse state, the shared char buffer
 * and the lookup maps live in instance fields with no locking, and session caches keep images,
 * descriptor files and layouts between calls.
 */
using Meldanix.Types;
using Meldanix.Core.Statement;
using Meldanix.StateStore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Data;
using System.IO;
using static Meldanix.Common.TempFileStorage;
using Meldanix.Common.Core;
using Meldanix.Core.PlatterManagement;
using System.Threading.Tasks;
using System.Threading;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	// FQN: Meldanix.Core.CoreDynamicDocument
	public class CoreDynamicDocument
	{
		#region Constants
		/// <summary>
		/// Result codes of ParseDescriptorFile and ReadNextObject. PARSE_OK is zero and each
		/// failure has its own negative value, so callers compare against PARSE_OK. Some failures
		/// name a side block (-18, -22 to -25) and two name the service-class rule (-20 for a
		/// second SERVICECLASS tag, -21 for none at all).
		/// </summary>
		public const int PARSE_OK = 0;
		public const int PARSE_E_UNABLEOPEN = -1;
		public const int PARSE_E_SYNTAXERROR = -2;
		public const int PARSE_E_MISSINGDATA = -3;
		public const int PARSE_E_INVALIDFORMAT = -4;
		public const int PARSE_E_UNEXPECTEDENDOFFILE = -5;
		public const int PARSE_E_NODATA = -6;
		public const int PARSE_E_NAMECOLLISION = -7;
		public const int PARSE_E_IDCOLLISION = -8;
		public const int PARSE_E_FIELDCOLLISION = -9;
		public const int PARSE_E_MISSINGDATATYPE = -10;
		public const int PARSE_E_MISSINGSORTTYPE = -11;
		public const int PARSE_E_MISSINGRECORDINFO = -12;
		public const int PARSE_E_LOADLAYOUT = -13;
		public const int PARSE_E_MULTIPLESTICKY = -14;
		public const int PARSE_E_INVALIDID = -15;
		public const int PARSE_E_MISSINGMATCHINFO = -16;
		public const int PARSE_E_MISSINGEXAMPLE = -17;
		public const int PARSE_E_DESCRIPTORBLOCK = -18;
		public const int PARSE_E_LINKEDWITHOUTSTICKY = -19;
		public const int PARSE_E_TOOMANYSERVICECLASS = -20;
		public const int PARSE_E_NOSERVICECLASS = -21;
		public const int PARSE_E_CONFIGBLOCK = -22;
		public const int PARSE_E_DISTMAP = -23;
		public const int PARSE_E_OMRKEYS = -24;
		public const int PARSE_E_MATCHFILTER = -25;

		/// <summary>
		/// Literal markers of the descriptor text. AnalyzeToken upper-cases each token before
		/// comparing, so tags match in any letter case but must otherwise be exact, brackets
		/// included. PARSE_STR_FORMATIDENTIFIER and the two format suffixes are searched for inside
		/// header lines by ParseDescriptorFile. PARSE_STR_ENDMARKER is also what ResolveODFFile
		/// scans for to stop copying.
		/// </summary>
		public const string PARSE_STR_FORMATIDENTIFIER = "<OBJECTDESC";
		public const string PARSE_STR_STANDARDFORMAT = ":STANDARD";
		public const string PARSE_STR_ULTRADATAFORMAT = ":VARIABLE>";
		public const string PARSE_STR_BEGINDATEHINT = "<DATEHINT>";
		public const string PARSE_STR_ENDDATEHINT = "</DATEHINT>";
		public const string PARSE_STR_BEGINOBJECT = "<OBJECT>";
		public const string PARSE_STR_BEGINTYPE = "<TYPE>";
		public const string PARSE_STR_ENDTYPE = "</TYPE>";
		public const string PARSE_STR_BEGINID = "<ID>";
		public const string PARSE_STR_ENDID = "</ID>";
		public const string PARSE_STR_BEGINCONTINUE = "<CONTINUE>";
		public const string PARSE_STR_ENDCONTINUE = "</CONTINUE>";
		public const string PARSE_STR_BEGINFIELD = "<FIELD>";
		public const string PARSE_STR_SERVICECLASS = "<SERVICECLASS>";
		public const string PARSE_STR_BEGINDATATYPE = "<DATATYPE>";
		public const string PARSE_STR_ENDDATATYPE = "</DATATYPE>";
		public const string PARSE_STR_BEGINSORTTYPE = "<SORT>";
		public const string PARSE_STR_ENDSORTTYPE = "</SORT>";
		public const string PARSE_STR_BEGINRECORDDATA = "<RECORD>";
		public const string PARSE_STR_ENDRECORDDATA = "</RECORD>";
		public const string PARSE_STR_BEGINKEYWORD = "<KEYWORD>";
		public const string PARSE_STR_ENDKEYWORD = "</KEYWORD>";
		public const string PARSE_STR_BEGINDISTRIBUTION = "<DISTRIBUTION>";
		public const string PARSE_STR_ENDDISTRIBUTION = "</DISTRIBUTION>";
		public const string PARSE_STR_BEGINMATCHDATA = "<MATCH>";
		public const string PARSE_STR_ENDMATCHDATA = "</MATCH>";
		public const string PARSE_STR_BEGINKEY = "<KEY>";
		public const string PARSE_STR_ENDKEY = "</KEY>";
		public const string PARSE_STR_BEGINVALUE = "<VALUE>";
		public const string PARSE_STR_ENDVALUE = "</VALUE>";
		public const string PARSE_STR_BEGINEXAMPLE = "<EXAMPLE>";
		public const string PARSE_STR_ENDEXAMPLE = "</EXAMPLE>";
		public const string PARSE_STR_ENDFIELD = "</FIELD>";
		public const string PARSE_STR_ENDOBJECT = "</OBJECT>";
		public const string PARSE_STR_ENDMARKER = "</OBJECTDESC>";
		public const string PARSE_STR_INDENT = "     ";
		public const string PARSE_STR_OPENBALANCEDESC = "<BALANCE>";
		public const string PARSE_STR_OPENSTARTBALANCE = "<STARTINFO>";
		public const string PARSE_STR_CLOSESTARTBALANCE = "</STARTINFO>";
		public const string PARSE_STR_OPENENDBALANCE = "<ENDINFO>";
		public const string PARSE_STR_CLOSEENDBALANCE = "</ENDINFO>";
		public const string PARSE_STR_OPENTRANSTYPE = "<TRANSTYPE>";
		public const string PARSE_STR_CLOSETRANSTYPE = "</TRANSTYPE>";
		public const string PARSE_STR_CLOSEBALANCEDESC = "</BALANCE>";
		public const string PARSE_STR_OPENCONFIGBLOCK = "<CONFIGBLOCK>";
		public const string PARSE_STR_OPENDOCTYPE = "<DOCTYPE>";
		public const string PARSE_STR_OPENIDSTRING = "<DOCID>";
		public const string PARSE_STR_CLOSEIDSTRING = "</DOCID>";
		public const string PARSE_STR_OPENROW = "<ROW>";
		public const string PARSE_STR_CLOSEROW = "</ROW>";
		public const string PARSE_STR_OPENCOLUMN = "<COLUMN>";
		public const string PARSE_STR_CLOSECOLUMN = "</COLUMN>";
		public const string PARSE_STR_CLOSEDOCTYPE = "</DOCTYPE>";
		public const string PARSE_STR_CLOSECONFIGBLOCK = "</CONFIGBLOCK>";
		public const string PARSE_STR_OPENDISTMAP = "<DISTMAP>";
		public const string PARSE_STR_OPENDISTENTRY = "<DISTENTRY>";
		public const string PARSE_STR_CLOSEDISTENTRY = "</DISTENTRY>";
		public const string PARSE_STR_CLOSEDISTMAP = "</DISTMAP>";
		public const string PARSE_STR_OPENOMRKEYS = "<OMRKEYS>";
		public const string PARSE_STR_OPENOMRFIELD = "<OMRFIELD>";
		public const string PARSE_STR_CLOSEOMRFIELD = "</OMRFIELD>";
		public const string PARSE_STR_CLOSEOMRKEYS = "</OMRKEYS>";
		public const string PARSE_STR_OPENMATCHFILTER = "<MATCHFILTER>";
		public const string PARSE_STR_OPENFILTERITEM = "<EXCLUSION>";
		public const string PARSE_STR_CLOSEFILTERITEM = "</EXCLUSION>";
		public const string PARSE_STR_OPENSTOPITEM = "<STOP>";
		public const string PARSE_STR_CLOSESTOPITEM = "</STOP>";
		public const string PARSE_STR_CLOSEMATCHFILTER = "</MATCHFILTER>";
		/// <summary>
		/// Words accepted as object types in TYPE data. ReadNextObject compares them
		/// case-insensitively and maps STATIC, STICKY, REPEATING and LINKED onto
		/// ExternalStatementObject.objectType values. Anything else, INVALID included, is a syntax
		/// error.
		/// </summary>
		public const string PARSE_STR_HARDTYPE = "STATIC";
		public const string PARSE_STR_STICKYTYPE = "STICKY";
		public const string PARSE_STR_LINKEDTYPE = "LINKED";
		public const string PARSE_STR_REPEATINGTYPE = "REPEATING";
		public const string PARSE_STR_INVALIDTYPE = "INVALID";
		/// <summary>
		/// Data-type and sort words for field descriptions. ReadNextObject does not compare
		/// DATATYPE and SORT text against these itself; it hands the raw token to the
		/// StatementField setters.
		/// </summary>
		public const string PARSE_STR_STRINGTYPE = "STRING";
		public const string PARSE_STR_CURRENCYTYPE = "CURRENCY";
		public const string PARSE_STR_DATETYPE = "DATE";
		public const string PARSE_STR_NUMBERTYPE = "NUMBER";
		public const string PARSE_STR_NUMBERRATE1 = "RATE1";
		public const string PARSE_STR_NUMBERRATE2 = "RATE2";
		public const string PARSE_STR_ASCENDTYPE = "ASC";
		public const string PARSE_STR_DESCENDTYPE = "DESC";
		public const string PARSE_STR_NONE = "NONE";
		public const string PARSE_STR_NONSORTING = "NONSORT";
		public const string FRIEND_PARSE_STR_ASCENDTYPE = "Ascending";
		public const string FRIEND_PARSE_STR_DESCENDTYPE = "Descending";
		public const string FRIEND_PARSE_STR_NONE = "None";
		public const string FRIEND_PARSE_STR_NONSORTING = "Non-sortable";
		public const string FRIEND_PARSE_STR_STANDARD = "STANDARD";
		public const string FRIEND_PARSE_STR_ULTRADATA = "VARIABLE";
		public const string FRIEND_PARSE_STR_STRINGTYPE = "String";
		public const string FRIEND_PARSE_STR_CURRENCYTYPE = "Currency";
		public const string FRIEND_PARSE_STR_DATETYPE = "Date";
		public const string FRIEND_PARSE_STR_NUMBERTYPE = "Number";

		/// <summary>
		/// States of the descriptor parsers; each value names the token a parser will accept next.
		/// ReadNextObject uses 0 to 28, ReadBalanceDescriptorBlock the 40s, ReadConfigBlock the
		/// 50s, ReadDistMap the 60s, ReadOMRKeys the 70s and ReadMatchFilter the 80s. EXPECT_DATA
		/// is shared by all of them and is also the mode flag that makes ReadNextToken read free
		/// text up to the next closing tag.
		/// </summary>
		public const int EXPECT_START = 0;
		public const int EXPECT_OBJNAME = 1;
		public const int EXPECT_OPENTYPE = 2;
		public const int EXPECT_CLOSETYPE = 3;
		public const int EXPECT_OPENID = 4;
		public const int EXPECT_CLOSEID = 5;
		public const int EXPECT_FIELD = 6;
		public const int EXPECT_FIELDNAME = 7;
		public const int EXPECT_OPENDATATYPE = 8;
		public const int EXPECT_CLOSEDATATYPE = 9;
		public const int EXPECT_OPENSORTTYPE = 10;
		public const int EXPECT_CLOSESORTTYPE = 11;
		public const int EXPECT_OPENRECORDINFO = 12;
		public const int EXPECT_CLOSERECORDINFO = 13;
		public const int EXPECT_OPENMATCHINFO = 14;
		public const int EXPECT_CLOSEMATCHINFO = 15;
		public const int EXPECT_OPENEXAMPLE = 16;
		public const int EXPECT_CLOSEEXAMPLE = 17;
		public const int EXPECT_REPLACEOREND = 18;
		public const int EXPECT_CLOSEKEY = 19;
		public const int EXPECT_VALUE = 20;
		public const int EXPECT_CLOSEVALUE = 21;
		public const int EXPECT_DATA = 22;
		public const int EXPECT_OPENKEYWORD = 23;
		public const int EXPECT_CLOSEKEYWORD = 24;
		public const int EXPECT_OPENDISTRIBUTION = 25;
		public const int EXPECT_CLOSEDISTRIBUTION = 26;
		public const int EXPECT_CONTINUERULE = 27;
		public const int EXPECT_CLOSECONTINUERULE = 28;
		public const int EXPECT_OPENSTARTBALANCE = 40;
		public const int EXPECT_CLOSESTARTBALANCE = 41;
		public const int EXPECT_OPENENDBALANCE = 42;
		public const int EXPECT_CLOSEENDBALANCE = 43;
		public const int EXPECT_OPENTRANSTYPE = 44;
		public const int EXPECT_CLOSETRANSTYPE = 45;
		public const int EXPECT_OPENDOCTYPE = 50;
		public const int EXPECT_OPENIDSTRING = 51;
		public const int EXPECT_CLOSEIDSTRING = 52;
		public const int EXPECT_OPENROW = 53;
		public const int EXPECT_CLOSEROW = 54;
		public const int EXPECT_OPENCOLUMN = 55;
		public const int EXPECT_CLOSECOLUMN = 56;
		public const int EXPECT_CLOSEDOCTYPE = 57;
		public const int EXPECT_DOCTYPE = 58;
		public const int EXPECT_OPENDISTENTRY = 60;
		public const int EXPECT_CLOSEDISTENTRY = 61;
		public const int EXPECT_OPENOMRFIELD = 70;
		public const int EXPECT_CLOSEOMRFIELD = 71;
		public const int EXPECT_CLOSEOMRKEYS = 72;
		public const int EXPECT_OPENFILTERITEM = 80;
		public const int EXPECT_CLOSEFILTERITEM = 81;
		public const int EXPECT_OPENSTOPITEM = 82;
		public const int EXPECT_CLOSESTOPITEM = 83;

		/// <summary>
		/// Token codes returned by AnalyzeToken. TOKEN_UNKNOWN marks any non-empty text that is not
		/// a known tag, which is how names and data values are recognized. TOKEN_NULL marks an
		/// empty token, such as the one ReadNextToken yields once the buffer is used up.
		/// </summary>
		public const int TOKEN_OPEN_OBJECT = 1;
		public const int TOKEN_OPEN_TYPE = 2;
		public const int TOKEN_CLOSE_TYPE = 3;
		public const int TOKEN_OPEN_ID = 4;
		public const int TOKEN_CLOSE_ID = 5;
		public const int TOKEN_OPEN_FIELD = 6;
		public const int TOKEN_OPEN_DATATYPE = 7;
		public const int TOKEN_CLOSE_DATATYPE = 8;
		public const int TOKEN_OPEN_SORTTYPE = 9;
		public const int TOKEN_CLOSE_SORTTYPE = 10;
		public const int TOKEN_OPEN_RECORDINFO = 11;
		public const int TOKEN_CLOSE_RECORDINFO = 12;
		public const int TOKEN_OPEN_MATCHINFO = 13;
		public const int TOKEN_CLOSE_MATCHINFO = 14;
		public const int TOKEN_OPEN_EXAMPLE = 15;
		public const int TOKEN_CLOSE_EXAMPLE = 16;
		public const int TOKEN_OPEN_KEY = 17;
		public const int TOKEN_CLOSE_KEY = 18;
		public const int TOKEN_OPEN_VALUE = 19;
		public const int TOKEN_CLOSE_VALUE = 20;
		public const int TOKEN_CLOSE_FIELD = 21;
		public const int TOKEN_CLOSE_OBJECT = 22;
		public const int TOKEN_END_FILE = 23;
		public const int TOKEN_UNKNOWN = 24;
		public const int TOKEN_NULL = 25;
		public const int TOKEN_OPEN_DATEHINT = 26;
		public const int TOKEN_CLOSE_DATEHINT = 27;
		public const int TOKEN_SERVICECLASS = 28;
		public const int TOKEN_OPEN_KEYWORD = 29;
		public const int TOKEN_CLOSE_KEYWORD = 30;
		public const int TOKEN_OPEN_DISTRIBUTION = 31;
		public const int TOKEN_CLOSE_DISTRIBUTION = 32;
		public const int TOKEN_OPEN_CONTINUE = 33;
		public const int TOKEN_CLOSE_CONTINUE = 34;
		public const int TOKEN_OPEN_BALANCEDESCRIPTOR = 40;
		public const int TOKEN_OPEN_STARTBALANCE = 41;
		public const int TOKEN_CLOSE_STARTBALANCE = 42;
		public const int TOKEN_OPEN_ENDBALANCE = 43;
		public const int TOKEN_CLOSE_ENDBALANCE = 44;
		public const int TOKEN_OPEN_TRANSTYPE = 45;
		public const int TOKEN_CLOSE_TRANSTYPE = 46;
		public const int TOKEN_CLOSE_BALANCEDESCRIPTOR = 47;
		public const int TOKEN_OPEN_CONFIGBLOCK = 50;
		public const int TOKEN_OPEN_DOCTYPE = 51;
		public const int TOKEN_OPEN_IDSTRING = 52;
		public const int TOKEN_CLOSE_IDSTRING = 53;
		public const int TOKEN_OPEN_ROW = 54;
		public const int TOKEN_CLOSE_ROW = 55;
		public const int TOKEN_OPEN_COLUMN = 56;
		public const int TOKEN_CLOSE_COLUMN = 57;
		public const int TOKEN_CLOSE_DOCTYPE = 58;
		public const int TOKEN_CLOSE_CONFIGBLOCK = 59;
		public const int TOKEN_OPEN_DISTMAP = 60;
		public const int TOKEN_OPEN_DISTENTRY = 61;
		public const int TOKEN_CLOSE_DISTENTRY = 62;
		public const int TOKEN_CLOSE_DISTMAP = 63;
		public const int TOKEN_OPEN_OMRKEYS = 70;
		public const int TOKEN_OPEN_OMRFIELD = 71;
		public const int TOKEN_CLOSE_OMRFIELD = 72;
		public const int TOKEN_CLOSE_OMRKEYS = 73;
		public const int TOKEN_OPEN_MATCHFILTER = 80;
		public const int TOKEN_OPEN_FILTERITEM = 81;
		public const int TOKEN_CLOSE_FILTERITEM = 82;
		public const int TOKEN_CLOSE_MATCHFILTER = 83;
		public const int TOKEN_OPEN_STOPITEM = 84;
		public const int TOKEN_CLOSE_STOPITEM = 85;

		/// <summary>
		/// Numeric codes for field data types, sort orders and the two descriptor formats.
		/// DataFormat holds one of the FORMAT values, chosen from the header line, and is passed on
		/// to StatementField.SetRecordInformationFromToken.
		/// </summary>
		public const int FIELD_STRING = 0;
		public const int FIELD_CURRENCY = 1;
		public const int FIELD_DATE = 2;
		public const int FIELD_NUMBER = 3;
		public const int FIELD_RATE1 = 4;
		public const int FIELD_RATE2 = 5;
		public const int FIELD_SORT_NONE = 0;
		public const int FIELD_SORT_ASCENDING = 1;
		public const int FIELD_SORT_DESCENDING = 2;
		public const int FIELD_SORT_NONSORTING = 3;
		public const int FORMAT_STANDARD = 0;
		public const int FORMAT_ULTRADATA = 1;
		/// <summary>
		/// Record ID length that ResetContent restores; a STANDARD header replaces it with its own
		/// one-digit length.
		/// </summary>
		public const int DEFAULT_STANDARD_LENGTH = 4;
		public const int FILTER_EQUALTO = 0;
		public const int FILTER_NOTEQUALTO = 1;
		public const int FILTER_GREATERTHAN = 2;
		public const int FILTER_GREATERTHANEQUAL = 3;
		public const int FILTER_LESSTHAN = 4;
		public const int FILTER_LESSTHANEQUAL = 5;
		public const int FILTER_CONTAINS = 6;
		public const int FILTER_MEMBEROFSET = 7;
		public const int ITI_MATCH_ALIASFORMAT = 101;
		public const int ITI_MATCH_OMRFIRST = 102;
		public const int ITI_MATCH_OMRMIDDLE = 103;
		public const int ITI_MATCH_OMRLAST = 104;
		public const int ITI_MATCH_FROMDATE = 105;
		public const int ITI_MATCH_TODATE = 106;
		public const string ODF_KEYWORD_ONLY_OBJECT = "Keywords";
		public const string ODF_KEYWORD_ONLY_OBJECT_ID = "0001";
		public const string ODF_CYCLIC_DATA_FIELD = "@cyclic";
		public const string ODF_CYCLIC_USERNAME = "@username";
		public const string ODF_CYCLIC_REALNAME = "@realname";
		/// <summary>
		/// Recipient field codes. GetClassOfServiceName looks for the field whose RecipientField
		/// equals RECIP_CUSTOMERCLASSOFSERVICE. RECIP_MAX equals the last numbered entry, and
		/// RECIP_ALIAS_CLASSOFSERVICE sits above it.
		/// </summary>
		public const int RECIP_CUSTOMERNAME = 1;
		public const int RECIP_EMAILADDRESS = 2;
		public const int RECIP_FAXNUMBER = 3;
		public const int RECIP_STREETADDRESS1 = 4;
		public const int RECIP_STREETADDRESS2 = 5;
		public const int RECIP_STREETADDRESS3 = 6;
		public const int RECIP_CUSTOMERID = 7;
		public const int RECIP_INSTITUTION = 8;
		public const int RECIP_CUSTOMERCLASSOFSERVICE = 9;
		public const int RECIP_PASSWORD = 10;
		public const int RECIP_CDRECIPIENT = 11;
		public const int RECIP_CDADDRESS = 12;
		public const int RECIP_CDCITYSTATEZIP = 13;
		public const int RECIP_CDSTATEMENTDATE = 14;
		public const int RECIP_MAX = 14;
		public const int RECIP_ALIAS_CLASSOFSERVICE = 15;
		/// <summary>
		/// Result codes of StatementParser.Initialize. GetClassOfServiceName goes on for anything
		/// but SPP_READERROR, so SPP_EOF still lets the lookup run.
		/// </summary>
		public const int SPP_OK = 0;
		public const int SPP_EOF = -1;
		public const int SPP_READERROR = -2;
		public const long TYPE_REPEATING = 1L;
		public const long TYPE_STICKY = 2L;
		public const long TYPE_STATIC = 3L;
		public const long TYPE_LINKED = 4L;
		public const long TYPE_STICKYCURRENT = 5L;
		public const int MAXLINEBUFFERSIZE = 5000;
		public const long CAP_NOCHANGE = 0L;
		public const long CAP_UPPERALL = 1L;
		public const long CAP_LOWERALL = 2L;
		public const long CAP_SENTENCE = 3L;
		public const long CAP_ALLWORDS = 4L;
		public const long END_OF_FILE = 1L;
		public const long PAGE_OK = 2L;
		#endregion

		/// <summary>
		/// Page identifies three things: the batch that keys the descriptor cache, the document
		/// that keys the image cache and the per-document maps, and the streams that getPageStream
		/// and getFileStream open.
		/// </summary>
		public DocumentPage Page = null;
		public Session _session = null;
		public int DataFormat = CoreDynamicDocument.FORMAT_STANDARD;

		/// <summary>
		/// Counts lines seen while parsing: first the header lines read with ReadLine, then each
		/// newline the tokenizer skips or ends a tag on. It is reset to 0 at the start of every
		/// parse and feeds LastObjectLine.
		/// </summary>
		private long ImportLineNum = 0;
		/// <summary>
		/// Changed only through SetDirtyFlag and the reset paths; a parse always leaves it false.
		/// </summary>
		private bool Dirty = false;
		/// <summary>
		/// Set once any STICKY object has been parsed in the current parse. A LINKED object is
		/// rejected unless this is already set, so a sticky object must come earlier in the
		/// descriptor.
		/// </summary>
		private bool HaveOneSticky = false;
		/// <summary>
		/// Set by the first field that carries a SERVICECLASS tag. A second such tag anywhere in
		/// the descriptor fails the parse, and a parse that ends without one fails too.
		/// </summary>
		private bool HaveServiceClass = false;
		/// <summary>
		/// Holds ExternalStatementObject entries as plain objects. ObjectSize is kept equal to its
		/// count by Add and ResetContent, and all lookups loop up to ObjectSize rather than
		/// InternalList.Count.
		/// </summary>
		public List<object> InternalList;
		private int RecordIDLength;
		public int ObjectSize = 0;
		private long LastObjectLine = 0;
		/// <summary>
		/// Where the service-class value sits: the object ID from SetServiceClassInfo plus that
		/// field's record position and length. ResetContent sets the start to -1 and the length to
		/// 0 until a parse fills them.
		/// </summary>
		private long ClassOfServiceStart;
		private long ClassOfServiceLength = 0;
		/// <summary>
		/// Replaced by a new instance each time a BALANCE block opens, even if that block then
		/// fails to parse.
		/// </summary>
		public StatementBalanceDescriptor BalanceDescriptor = null;
		/// <summary>
		/// Count of valid chars in ODFInputBuffer and the read cursor into it. ReadNextToken keeps
		/// both up to date, and ParseDescriptorFile forces a fresh fill by setting the buffer to
		/// null.
		/// </summary>
		private int BufferSize = 0;
		private int CurrentBufferPosition = 0;

		/// <summary>
		/// Lower-cased text of the latest top-level DATEHINT block. ResolveDate takes the hint path
		/// when this or the field's own hint is non-empty, and the field's hint wins over this one.
		/// </summary>
		private string GlobalDateHint; //in definition file
		private Element eGlobalMapReplace;
		/// <summary>
		/// Distribution keys keyed by entity-type text exactly as written in the DISTMAP entry,
		/// filled by ReadDistMap.
		/// </summary>
		private Element eMapTransDistKey;
		private Element eMapMonthNames;
		/// <summary>
		/// Maps upper-cased tag text to its token code, so AnalyzeToken can skip the long
		/// comparison chain for tags it has already seen. Unknown text is never stored here, and
		/// ResetContent does not clear this map.
		/// </summary>
		private Element eMapParseTags;
		/// <summary>
		/// These per-document maps are keyed by the document ID as text and hold the layout path,
		/// the recipient class-of-service string and the statement number found by
		/// ResolveLayoutFilename. eMapLocalLayoutFiles is keyed by statement format ID instead, so
		/// documents that share a format share one probed path.
		/// </summary>
		private Element eMapItemToLayout;
		private Element eMapItemToRecipient;
		private Element eMapItemToAlias;
		private Element eMapLocalLayoutFiles;
		/// <summary>
		/// Document and keyword configuration gathered from CONFIGBLOCK entries and KEYWORD data.
		/// It is reset at the start of each parse and released in the finalizer.
		/// </summary>
		private StatementConfigInformation StmtConfigInfo = null;
		/// <summary>
		/// Exclusion and stop items read from a MATCHFILTER block.
		/// </summary>
		private MatchItemFilter MatchFilter = null;

		private string ClassOfServiceRecord = null;
		/// <summary>
		/// Source/field pairs for the three OMR keys, filled in order by ReadOMRKeys. ResetContent
		/// sets each one to the text none.
		/// </summary>
		private string OMRFirstSourceID;
		private string OMRFirstSourceField;
		private string OMRMiddleSourceID;
		private string OMRMiddleSourceField;
		private string OMRLastSourceID;
		private string OMRLastSourceField;
		/// <summary>
		/// Text of the active search, lower-cased when the search ignores case, and the index of
		/// the hit last returned; -1 means no hit has been handed out yet.
		/// </summary>
		private string CurrentSearchText;
		private int CurrentSearchPos;
		/// <summary>
		/// Hits for the active search in the order found. AddSearchHit appends to it, and a new
		/// search clears it.
		/// </summary>
		public List<DynamicDocSearchHit> SearchHits;

		public bool PrintOverride { get; set; }

		/// <summary>
		/// Native converter used by GetLayoutFileXML to write a layout file out as XML at the given
		/// path. Both paths are marshaled as LPTStr strings, and the result tells whether the
		/// conversion worked.
		/// </summary>
		[DllImport("Meldanix.Core.DynamicDocument.dll", EntryPoint = "ConvertSMTtoXML")]
		public static extern bool     ConvertSMTtoXML([MarshalAs(UnmanagedType.LPTStr)]string strFile = "",
		                                              [MarshalAs(UnmanagedType.LPTStr)]string strOutFile = "");
		[DllImport("Meldanix.Core.DynamicDocument.dll", EntryPoint = "ClearFile")]
		public static extern bool     ClearFile();

		/// <summary>
		/// Chunk of descriptor text shared by every ReadNextToken call in one parse; once allocated
		/// it holds 1048576 chars.
		/// </summary>
		private char[] ODFInputBuffer = null;


		// FQN: Meldanix.Core.CoreDynamicDocument.CoreDynamicDocument
		public CoreDynamicDocument(DocumentPage dp, Session session)
		{
			// Only maps, lists, the config and filter holders and the search state are set here.
			// RecordIDLength, the class-of-service location and the OMR pairs keep their field
			// defaults until ResetContent or a parse sets them.
			Page=dp;
			_session = session;
			LastObjectLine = 0;
			GlobalDateHint = string.Empty;
			eGlobalMapReplace = new Element();
			eMapTransDistKey = new Element();
			eMapMonthNames = new Element();
			// Month names must be in place before any %n date hint is resolved. The map is built
			// once per instance, and ResetContent does not clear it.
			InitializeMonthMap();
			eMapParseTags = new Element();
			eMapItemToLayout = new Element();
			eMapItemToRecipient = new Element();
			eMapItemToAlias = new Element();
			eMapLocalLayoutFiles = new Element();
			StmtConfigInfo = new StatementConfigInformation();
			MatchFilter = new MatchItemFilter();
			InternalList = new List<object> { };
			SearchHits = new List<DynamicDocSearchHit> { };
			Dirty = false;
			CurrentSearchText = string.Empty;
			CurrentSearchPos = -1;
		}


		// FQN: Meldanix.Core.CoreDynamicDocument.~CoreDynamicDocument
		~CoreDynamicDocument()
		{
			// Runs on the finalizer thread whenever this object is collected, so StmtConfigInfo is
			// released only then, not when a page call ends.
			StmtConfigInfo.Release();
		}


		// FQN: Meldanix.Core.CoreDynamicDocument.ResetContent
		public void ResetContent()
		{
			// Returns the document to its empty, unparsed state. The tag cache, month map, layout
			// maps, date hint, balance descriptor and SearchHits survive. Only the search text and
			// position are reset, so the next position-1 search starts over and clears the old
			// hits.
			InternalList.Clear();
			StmtConfigInfo.ResetContent();
			MatchFilter.ResetContent();
			eGlobalMapReplace = new Element();
			ObjectSize = 0;
			HaveOneSticky = false;
			HaveServiceClass = false;
			DataFormat = CoreDynamicDocument.FORMAT_STANDARD;
			RecordIDLength = CoreDynamicDocument.DEFAULT_STANDARD_LENGTH;
			// -1 marks that no SERVICECLASS field has been seen yet.
			ClassOfServiceStart = -1;
			ClassOfServiceLength = 0;
			OMRFirstSourceID = "none";
			OMRMiddleSourceID = "none";
			OMRLastSourceID = "none";
			OMRFirstSourceField = "none";
			OMRMiddleSourceField = "none";
			OMRLastSourceField = "none";
			Dirty = false;
			CurrentSearchText = string.Empty;
			CurrentSearchPos = -1;
		}


		// FQN: Meldanix.Core.CoreDynamicDocument.SetDirtyFlag
		public void SetDirtyFlag(bool dirty)
		{
			Dirty = dirty;
		}


		// FQN: Meldanix.Core.CoreDynamicDocument.AmIDirty
		public bool AmIDirty()
		{
			return Dirty;
		}


		// FQN: Meldanix.Core.CoreDynamicDocument.GetRecordIDLength
		public int GetRecordIDLength()
		{
			// 0 until ResetContent or a parse sets it. A STANDARD header sets it to its digit, and
			// a VARIABLE header sets it to 0.
			return RecordIDLength;
		}


		// FQN: Meldanix.Core.CoreDynamicDocument.GetPageData
		public bool GetPageData(long offset, int pagenumber, out string tempFile)
		{
			// Cached images for this document are reused when the page index is in range, so the
			// descriptor and layout are only loaded on a cache miss.
			tempFile = string.Empty;
			//Check the cache first
			if (TryGetCachedPage(pagenumber, out tempFile))
			{
				return true;
			}

			// we are going to create the temp images, so we first need to extract the ODF data from the .dd file
			string tempODFFile = string.Empty;
			if (GetODFFile(out tempODFFile))
			{
				// Any parse code other than PARSE_OK, including missing data or a missing service
				// class, ends with false and an empty tempFile.
				int retCode = ParseDescriptorFile(tempODFFile);
				if (retCode == CoreDynamicDocument.PARSE_OK)
				{
					// The rendered content comes from the document stream, while the descriptor
					// was taken from the full stored file through getFileStream.
					using (Stream fileStream = getPageStream())
					{
						string layoutFile = string.Empty;
						if (GetLayoutFileXML(out layoutFile))
						{
							System.Text.Encoding _enc = StreamUtils.GetEncodingForSystem(
								_session.DataSourceName, fileStream, DisplayType.DynamicDocument);
							// The engine reads the page stream through a StreamReader with the
							// encoding chosen for this data source, and is given this document as
							// its descriptor.
							using (StatementRenderingEngine engine = new StatementRenderingEngine(layoutFile, this,
								new StreamReader(fileStream, _enc)))
							{
								List<Meldanix.Common.TempFileStorage.TempFile> TempFileList = new List<Meldanix.Common.TempFileStorage.TempFile>();
								// The engine renders every page into TempFileList at once. The
								// whole list is cached, so later pages of the same document come
								// from TryGetCachedPage without another render.
								engine.CreateStatementImageFiles(ref TempFileList, IntPtr.Zero, false);

								// A page number at or past the rendered count returns false, and
								// in that case the list is not cached.
								if (pagenumber < TempFileList.Count)
								{
									tempFile = TempFileList[pagenumber].FilePath;
									CacheImageFiles(TempFileList);
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		// FQN: Meldanix.Core.CoreDynamicDocument.GetCrossReference
		/// <summary>Gets the cross ref.
		/// <para>Deprecated for 9.0</para></summary>
		/// <param name="xoffset"></param>
		/// <param name="yoffset"></param>
		/// <param name="pageoffset"></param>
		/// <param name="pagenum"></param>
		/// <param name="crossref">ref string</param>
		public void GetCrossReference(int xoffset, int yoffset, long pageoffset, long pagenum, ref string crossref)
		{
			//Get the ODF file
			string tempODFFile = null;
			// Same load sequence as GetPageData; if any step fails, crossref keeps whatever the
			// caller passed in.
			if (GetODFFile(out tempODFFile))
			{
				int retCode = ParseDescriptorFile(tempODFFile);
				if (retCode == CoreDynamicDocument.PARSE_OK)
				{
					using (Stream stream = getPageStream())
					{
						string layoutFile = string.Empty;
						if (GetLayoutFileXML(out layoutFile))
						{
							System.Text.Encoding _enc = StreamUtils.GetEncodingForSystem(
								_session.DataSourceName, stream, DisplayType.DynamicDocument);
							using (StatementRenderingEngine engine = new StatementRenderingEngine(layoutFile, this,
								new StreamReader(stream, _enc)))
							{
								// pagenum is narrowed to int, and the two offsets are packed into
								// the Point the engine receives.
								engine.CrossReferenceText((int)pagenum, new Point(xoffset, yoffset), ref crossref);
							}
						}
					}
				}
			}
		}


		// FQN: Meldanix.Core.CoreDynamicDocument.GetPageCount
		/// <summary>Gets the page count.
		/// <para>Deprecated for 9.0</para></summary>
		/// <param name="offset"></param>
		public int GetPageCount(long offset)
		{
			string tempODF;
			// Returns 0 whenever any load step fails, so a zero does not tell an empty document
			// apart from a failed load.
			if (GetODFFile(out tempODF))
			{
				int retCode = ParseDescriptorFile(tempODF);
				if (retCode == CoreDynamicDocument.PARSE_OK)
				{
					using (Stream stream = getPageStream())
					{
						string layoutFile = string.Empty;
						if (GetLayoutFileXML(out layoutFile))
						{
							System.Text.Encoding _enc = StreamUtils.GetEncodingForSystem(
								_session.DataSourceName, stream, DisplayType.DynamicDocument);
							using (StatementRenderingEngine engine = new StatementRenderingEngine(layoutFile, this,
								new StreamReader(stream, _enc)))
							{
								return engine.GetPageCounts();
							}
						}
					}
				}
			}
			return 0;
		}

		#region Private methods

		/// <summary>
		/// Opens the whole stored file behind Page through the retrieval URL. GetODFFile reads the
		/// descriptor from this stream, while page content comes from getPageStream.
		/// </summary>
		private System.IO.Stream getFileStream()
		{
			IRetrieval retrieval = Meldanix.Core.PlatterManagement.Factory.GetRetrieval(_session);
			Meldanix.PlatterManagement.Url urlInfo = retrieval.ResolveUrl(Page);
			return urlInfo.GetFullFileStream();
		}

		/// <summary>
		/// Opens the document stream of Page; each caller here disposes it through a using block.
		/// </summary>
		private System.IO.Stream getPageStream()
		{
			IRetrieval retrieval = Meldanix.Core.PlatterManagement.Factory.GetRetrieval(_session);
			return retrieval.GetDocStream(Page);
		}
		/// <summary>
		/// Copies the start of the file stream into a new .odf temp file, chunk by chunk, until a
		/// chunk contains the descriptor end marker. Each chunk of up to 8192 bytes is written
		/// first and checked afterwards, so the temp file ends with that whole chunk and can hold
		/// bytes past the marker. Success is reported whenever the copy loop finishes without
		/// throwing, whether or not the marker was seen, so a file without the marker is copied
		/// whole.
		/// </summary>
		private bool ResolveODFFile(System.IO.Stream stream, out TempFile tempFile)
		{
			//copy from the big file stream to a temp stream until we see the end marker
			if (stream.CanSeek)
			{
				// Rewinding matters because the descriptor is expected at the start of the file; a
				// stream that cannot seek is read from its current position.
				stream.Position = 0;
			}
			bool fileOK = false;
			int copyBufferSize = 8192;
			byte[] copyBuffer = new byte[copyBufferSize + 1];
			System.Threading.Tasks.Parallel.For(0, copyBufferSize + 1, i => copyBuffer[i] = 0); //this will clear out the buffer...
			// The check buffer is a 20-byte carry area followed by room for one chunk. The carry
			// holds the last 20 bytes of the previous chunk, so a marker split across two reads
			// still appears whole, since the 13-char end marker is shorter than the carry. Before
			// the first read the carry is filled with '0' chars so it cannot contain any part of
			// the marker.
			int checkBufferSize = copyBufferSize + 58;
			byte[] checkBuffer = new byte[checkBufferSize];
			System.Threading.Tasks.Parallel.For(0, checkBufferSize, i => checkBuffer[i] = 0);
			for (int i = 0; i < 20; i++)
			{
				checkBuffer[i] = System.Convert.ToByte('0'); //first 20 bytes hold padding
			}
			tempFile = CoreUtility.GetTempFileStorage(_session).CreateNewTempFile(ExtensionString.odf, false);

			// FileMode.Create truncates any existing file at the path, so the copy always starts
			// from an empty file.
			using (FileStream temp = File.Open(tempFile.FilePath, FileMode.Create, FileAccess.Write))
			{
				int bytesRead = 0;
				// The encoding is chosen per data source and is used only to turn check bytes into
				// text; the bytes written to the temp file are copied unchanged.
				System.Text.Encoding _enc = StreamUtils.GetEncodingForSystem(_session.DataSourceName, temp, DisplayType.DynamicDocument);
				while ((bytesRead = stream.Read(copyBuffer, 0, copyBufferSize)) > 0)
				{
					temp.Write(copyBuffer, 0, bytesRead);

					// Clearing the chunk area first keeps a shorter final read from being decoded
					// together with leftovers of the previous, longer chunk.
					Parallel.For(20, copyBufferSize + 8, index => { checkBuffer[index] = 0; });
					Array.Copy(copyBuffer, 0, checkBuffer, 20, bytesRead); //must trim the beginning 20 bytes that we were using as padding
					string subcheck = _enc.GetString(checkBuffer);
					// The match runs on upper-cased text, so the marker is found in any letter
					// case.
					if (subcheck.ToUpper().Contains(CoreDynamicDocument.PARSE_STR_ENDMARKER))
					{
						break;
					}
					// When a read returns fewer than 20 bytes, the carry keeps its old contents.
					if (bytesRead >= 20)
					{
						Array.Copy(copyBuffer, bytesRead - 20, checkBuffer, 0, 20); 	//store last 20 characters for leftovers next go-around
					}
					Parallel.For(0, copyBufferSize + 1, i => copyBuffer[i] = 0);
				}
				fileOK = true;
			}

			return fileOK;
		}
		/// <summary>
		/// Finds the layout file path, statement number and recipient class-of-service for a
		/// document. A document seen before is answered from the per-document maps. Otherwise the
		/// class-of-service name is read from the document data and matched to a ProcessClass of
		/// the document's institution, then refined by any ProcessClassxIt row for the document
		/// type. Finally the primary or backup path of the resulting statement format is probed for
		/// read access.
		/// </summary>
		private bool ResolveLayoutFilename(DocumentPage item, CoreDynamicDocument documentODF, ref string layoutfile, ref long statementnum, ref string recipcos)
		{
			bool fileOK = false;
			string classofservice = string.Empty;

			// The alias and recipient maps are written before the layout map below, so a hit in
			// the layout map is taken to mean those two entries exist as well.
			if (eMapItemToLayout.ContainsProperty(System.Convert.ToString(item.DocumentID)))
			{
				statementnum = System.Convert.ToInt64(eMapItemToAlias[System.Convert.ToString(item.DocumentID)]);
				layoutfile = System.Convert.ToString(eMapItemToLayout[System.Convert.ToString(item.DocumentID)]);
				recipcos = System.Convert.ToString(eMapItemToRecipient[System.Convert.ToString(item.DocumentID)]);
				fileOK = true;
			}
			else
			{
				using (Stream stream = getPageStream())
				{
					// The document offset is applied only when the stream is longer than the
					// document; otherwise the stream is read from its start as if it held just
					// this document.
					if (stream.Length > item.Size)
					{
						stream.Seek(item.Offset, SeekOrigin.Begin);
					}

					System.Text.Encoding _enc = StreamUtils.GetEncodingForSystem(_session.DataSourceName, stream, DisplayType.DynamicDocument);
					using (StreamReader sr = new StreamReader(stream, _enc))
					{
						// documentODF must already hold a parsed descriptor, because the
						// class-of-service lookup uses its objects and the service-class location
						// found while parsing.
						if (documentODF.GetClassOfServiceName(sr, 0, (int)item.Size, ref classofservice, ref recipcos) && classofservice.Length > 0)
						{
							ProcessClass eProcessClass = null;
							// The first ProcessClass whose ExternalClassName equals the name under
							// String.CompareTo, which is culture-sensitive and case-sensitive,
							// wins. Its StatementID becomes the default statement number.
							foreach (ProcessClass eT in ProcessClassList.GetAll(_session, item.Document.Institution))
							{
								if (eT.ExternalClassName.CompareTo(classofservice) == 0)
								{
									eProcessClass = eT;
									statementnum = eProcessClass.StatementID;
									break;
								}
							}
							if (eProcessClass != null)
							{
								long stmtfmtid = eProcessClass.StatementFormatID;
								// Every matching ProcessClassxIt row overrides the format and
								// statement number, so when several rows match, the last one in
								// the list takes effect.
								foreach (ProcessClassxIt eI in ProcessClassxItList.GetAll(_session))
								{
									if (eI.ProcessClassID == eProcessClass.ID && eI.ItemTypeID == item.Document.DocumentTypeID)
									{
										stmtfmtid = eI.StatementFormatID;
										statementnum = eI.StatementID;
									}
								}
								StmtFormat eStmtFmt = null;
								foreach (StmtFormat eSF in StmtFormatList.GetAll(_session))
								{
									if (eSF.ID == stmtfmtid)
									{
										eStmtFmt = eSF;
										break;
									}
								}
								if (eStmtFmt != null)
								{
									// Alias and recipient entries are stored before the layout
									// file is known to open, so they stay in the maps even if
									// every open attempt fails.
									eMapItemToAlias[item.DocumentID.ToString()] = statementnum;
									eMapItemToRecipient[item.DocumentID.ToString()] = recipcos;
									// The format's paths are probed only once per statement
									// format; when eMapLocalLayoutFiles already holds the format,
									// success is reported at once.
									if (!eMapLocalLayoutFiles.ContainsProperty(stmtfmtid.ToString()))
									{
										string primarypath = eStmtFmt.UNCPath;
										string secondarypath = eStmtFmt.UNCBackupPath;
										string usepath = string.Empty;
										// Up to 5 rounds. Each round opens the primary path for
										// reading and, if that throws, tries the backup path. A
										// round where the primary throws and the backup throws
										// too, or no backup is set, sleeps 200 ms and counts down,
										// so the worst case waits about one second. An empty
										// primary path ends the loop at once without success, even
										// if a backup path is set.
										int tries = 5;
										while (tries > 0 && !fileOK)
										{
											if (primarypath.Length > 0)
											{
												try
												{
													// The file is opened only to prove it can be read
													// and is closed straight away; only the path is
													// kept.
													using (FileStream fsx = File.Open(primarypath, FileMode.Open, FileAccess.Read))
													{
														usepath = primarypath;
														fileOK = true;
													}
												}
												catch
												{
													if (secondarypath.Length > 0)
													{
														try
														{
															using (FileStream fsx = File.Open(secondarypath, FileMode.Open, FileAccess.Read))
															{
																usepath = secondarypath;
																fileOK = true;
															}
														}
														catch
														{
															Thread.Sleep(200);
															tries -= 1;
														}
													}
													else
													{
														Thread.Sleep(200);
														tries -= 1;
													}
												}
											}
											else
											{
												tries = 0;
											}

											if (fileOK) //successfully connected to file, hold on to the pointer to this connection
											{
												layoutfile = usepath;
												eMapLocalLayoutFiles[stmtfmtid.ToString()] = layoutfile;
												eMapItemToLayout[item.DocumentID.ToString()] = layoutfile;
											}
										}
									}
									else
									{
										fileOK = true;
									}
								}
							}
						}
					}
				}
			}
			return fileOK;
		}

		/// <summary>
		/// Parses the descriptor temp file into this instance and returns a PARSE_ code. Up to ten
		/// header lines are scanned with ReadLine for the format identifier. The rest of the text
		/// is then read by the tokenizer, object by object, until ReadNextObject stops adding
		/// objects. A file that cannot be opened makes File.Open throw.
		/// </summary>
		private int ParseDescriptorFile(string filename)
		{
			int returnValue = CoreDynamicDocument.PARSE_E_UNABLEOPEN;

			using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
			{
				var _enc = StreamUtils.GetEncodingForSystem(_session.DataSourceName, fs, DisplayType.DynamicDocument);
				using (StreamReader sr = new StreamReader(fs, _enc))
				{
					// Without a format identifier in the header the result stays
					// PARSE_E_INVALIDFORMAT and no object parsing happens.
					returnValue = CoreDynamicDocument.PARSE_E_INVALIDFORMAT;
					bool bHaveFormatText = false;
					ImportLineNum = 0;
					// Dropping the buffer makes the first ReadNextToken fill it from the reader.
					// That read continues after the header lines already consumed, because
					// ReadLine and Read share the StreamReader's internal buffer.
					ODFInputBuffer = null;
					string smtLine = string.Empty;
					// The header scan stops at the tenth line, at the end of the stream, or at the
					// first empty line, so a blank line before the identifier leaves the format
					// undetected.
					while (!string.IsNullOrEmpty(smtLine = sr.ReadLine()) && ImportLineNum < 10)
					{
						ImportLineNum++;
						// Leading NUL chars are stripped first, then whitespace, and the line is
						// upper-cased so the identifier matches in any case.
						smtLine = smtLine.TrimStart(new char[] { '\0' });
						smtLine = smtLine.Trim();
						smtLine = smtLine.ToUpper();
						if (smtLine.Contains(CoreDynamicDocument.PARSE_STR_FORMATIDENTIFIER))
						{
							int tokenPos = -1;
							bHaveFormatText = true;
							//Expect some form of ODFV1.X
							if ((tokenPos = smtLine.IndexOf(CoreDynamicDocument.PARSE_STR_STANDARDFORMAT)) > -1)
							{
								// The single char right after :STANDARD is the record ID length;
								// for example a header holding <OBJECTDESC:STANDARD6 gives
								// RecordIDLength 6. A 0 there gives length 0. A non-digit makes
								// Convert.ToInt32 throw, and a line that ends right after
								// :STANDARD makes Substring throw.
								DataFormat = CoreDynamicDocument.FORMAT_STANDARD;
								//Get the record id length
								int len = System.Convert.ToInt32(smtLine.Substring(tokenPos + CoreDynamicDocument.PARSE_STR_STANDARDFORMAT.Length,
									1));
								if (len > 0)
								{
									RecordIDLength = len;
								}
								else
								{
									RecordIDLength = 0;
								}
							}
							else if (smtLine.IndexOf(CoreDynamicDocument.PARSE_STR_ULTRADATAFORMAT) > -1)
							{
								// A VARIABLE header carries no record ID length, so the length is
								// set to 0.
								DataFormat = CoreDynamicDocument.FORMAT_ULTRADATA;
								RecordIDLength = 0;
							}
							break;
						}
					}

					//If there's descriptor text, then start trying to parse it
					if (bHaveFormatText)
					{
						// These flags and the configuration info are reset for this parse, while
						// InternalList and ObjectSize keep whatever they already hold.
						HaveOneSticky = false;
						HaveServiceClass = false;
						StmtConfigInfo.ResetContent();
						// Each ReadNextObject call consumes any side blocks before an object and
						// then the object itself, and returns true only when it stored that
						// object. The loop ends at the end marker, at the first error, or at any
						// call that stored nothing.
						do
						{
						} while (ReadNextObject(sr, ref returnValue));

						// A clean parse can still fail: zero objects gives PARSE_E_NODATA, and no
						// SERVICECLASS field gives PARSE_E_NOSERVICECLASS. Only the other errors
						// call ResetContent, so in those two cases the parsed content is kept.
						if (returnValue == PARSE_OK && ObjectSize == 0)
						{
							returnValue = PARSE_E_NODATA;
						}
						else if (returnValue == PARSE_OK && !HaveServiceClass)
						{
							returnValue = PARSE_E_NOSERVICECLASS;
						}
						else if (returnValue != PARSE_OK)
						{
							ResetContent();
						}
					}

					// The dirty flag is cleared whatever the result.
					SetDirtyFlag(false);
				}
			}
			return returnValue;
		}

		/// <summary>
		/// State machine for one descriptor object. expectingToken is the tag or text accepted
		/// next. When an opening tag is followed by data, expectingType records which tag it was,
		/// so the EXPECT_DATA branch knows where to store the text and which close tag to expect.
		/// Any token that does not fit the current state sets retcode and ends the object. The
		/// states trace &lt;OBJECT&gt; name &lt;TYPE&gt;..&lt;/TYPE&gt; &lt;ID&gt;..&lt;/ID&gt;,
		/// then CONTINUE rules or FIELD blocks, then &lt;/OBJECT&gt;.
		/// </summary>
		private bool ReadNextObject(StreamReader sr, ref int retcode)
		{
			// Numbers this object's fields in order, starting at 1, for SortRank; it restarts with
			// every call, so ranks are per object.
			int currentObject = 1;
			bool bHaveNewObject = false;
			bool endOfFile = false;
			// retcode is reset on every call, so an earlier error never carries over;
			// ParseDescriptorFile reads it after the call that stops its loop.
			retcode = CoreDynamicDocument.PARSE_OK;

			bool endOfObject = false;
			int expectingType = 0;
			StatementField currentField = null;

			int expectingToken = CoreDynamicDocument.EXPECT_START;
			string currentToken = string.Empty;

			// A new object is built on every call and stored only when complete; on error it is
			// dropped.
			ExternalStatementObject currObject = new ExternalStatementObject(this);
			// ReadNextToken reports true on every path, so this loop ends through endOfObject. At
			// the end of the text the token is empty, AnalyzeToken gives TOKEN_NULL, and every
			// state rejects that, so a truncated descriptor ends with an error code.
			while (endOfObject == false && ReadNextToken(sr, ref currentToken, expectingToken) == true)
			{
				int toktype = AnalyzeToken(currentToken);
				switch (expectingToken)
				{
					case CoreDynamicDocument.EXPECT_START:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_OPEN_OBJECT)
						{
							expectingToken = CoreDynamicDocument.EXPECT_OBJNAME;
							// LastObjectLine records the line after the current count as the place
							// this object starts.
							LastObjectLine = ImportLineNum + 1;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_END_FILE)
						{
							endOfObject = true;
							endOfFile = true;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_BALANCEDESCRIPTOR)
						{
							// A BALANCE block is handed to ReadBalanceDescriptorBlock, which reads
							// through its closing tag. On success the state returns to
							// EXPECT_START, so side blocks may appear any number of times before,
							// between or after objects.
							BalanceDescriptor = new StatementBalanceDescriptor();
							if (!ReadBalanceDescriptorBlock(sr, BalanceDescriptor))
							{
								retcode = PARSE_E_DESCRIPTORBLOCK;
								endOfObject = true;
							}
							else
							{
								expectingToken = EXPECT_START;
							}
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_DATEHINT)
						{
							// The hint text is read in data mode, and the next token must then be
							// the closing DATEHINT tag. A later global hint replaces an earlier
							// one.
							ReadNextToken(sr, ref GlobalDateHint, CoreDynamicDocument.EXPECT_DATA);
							ReadNextToken(sr, ref currentToken, expectingToken);
							if (AnalyzeToken(currentToken) != CoreDynamicDocument.TOKEN_CLOSE_DATEHINT)
							{
								retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
								endOfObject = true;
							}
							else
							{
								// Stored lower-cased because ExtractDateFromHint compares
								// lower-case codes such as %m, so a global hint written as %M
								// still works.
								GlobalDateHint = GlobalDateHint.ToLower();
								expectingToken = CoreDynamicDocument.EXPECT_START;
							}
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_CONFIGBLOCK)
						{
							if (!ReadConfigBlock(sr))
							{
								retcode = PARSE_E_CONFIGBLOCK;
								endOfObject = true;
							}
							else
							{
								expectingToken = CoreDynamicDocument.EXPECT_START;
							}
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_DISTMAP)
						{
							if (!ReadDistMap(sr))
							{
								retcode = PARSE_E_DISTMAP;
								endOfObject = true;
							}
							else
							{
								expectingToken = CoreDynamicDocument.EXPECT_START;
							}
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_OMRKEYS)
						{
							if (!ReadOMRKeys(sr))
							{
								retcode = PARSE_E_OMRKEYS;
								endOfObject = true;
							}
							else
							{
								expectingToken = CoreDynamicDocument.EXPECT_START;
							}
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_MATCHFILTER)
						{
							if (!ReadMatchFilter(sr))
							{
								retcode = PARSE_E_MATCHFILTER;
								endOfObject = true;
							}
							else
							{
								expectingToken = CoreDynamicDocument.EXPECT_START;
							}
						}
						else
						{
							// Any other token at the top level, including an empty one at the end
							// of the text, is a syntax error.
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_OBJNAME:
						#region
						// The object name must be plain text. Names are compared upper-cased
						// against the objects already stored, so ACCOUNT and Account collide.
						if (toktype != CoreDynamicDocument.TOKEN_UNKNOWN)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							bool bMatchFound = false;
							for (int i = 0; i < ObjectSize; i++)
							{
								if (currentToken.ToUpper().CompareTo(((ExternalStatementObject)InternalList[i]).ObjectName.ToUpper()) == 0)
								{
									bMatchFound = true;
									break;
								}
							}
							if (bMatchFound)
							{
								retcode = CoreDynamicDocument.PARSE_E_NAMECOLLISION;
								endOfObject = true;
							}
							else
							{
								currObject.ObjectName = currentToken;
								expectingToken = CoreDynamicDocument.EXPECT_OPENTYPE;
							}
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_OPENTYPE:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_OPEN_TYPE)
						{
							// The TYPE value is read in data mode, and expectingType tells the
							// EXPECT_DATA branch to treat that text as the object type.
							expectingType = CoreDynamicDocument.EXPECT_OPENTYPE;
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
						}
						else
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSETYPE:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_TYPE)
						{
							expectingToken = EXPECT_OPENID;
						}
						else
						{
							retcode = PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_OPENID:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_OPEN_ID)
						{
							expectingType = CoreDynamicDocument.EXPECT_OPENID;
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
						}
						else
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEID:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_ID)
						{
							expectingToken = CoreDynamicDocument.EXPECT_FIELD;
						}
						else
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_FIELD:
						#region
						// An object may have no fields at all: a close tag right after the ID ends
						// it, and whether it is kept then depends on IsValid.
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_OBJECT)
						{
							endOfObject = true;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_FIELD)
						{
							expectingToken = CoreDynamicDocument.EXPECT_FIELDNAME;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_CONTINUE)
						{
							// A CONTINUE rule may appear before or between fields; each one
							// overwrites the object's ContinuationRule.
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
							expectingType = CoreDynamicDocument.EXPECT_CONTINUERULE;
						}
						else
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSECONTINUERULE:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_CONTINUE)
						{
							expectingToken = CoreDynamicDocument.EXPECT_FIELD;
						}
						else
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_FIELDNAME:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_UNKNOWN)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							bool bMatchFound = false;
							// Field names must be unique within the object, ignoring case; the
							// same name in different objects is allowed.
							for (int i = 0; i < currObject.FieldList.ObjectSize; i++)
							{
								if (currentToken.ToUpper().CompareTo(currObject.FieldList.GetAt(i).FieldName.ToUpper()) == 0)
								{
									bMatchFound = true;
									break;
								}
							}
							if (bMatchFound)
							{
								retcode = CoreDynamicDocument.PARSE_E_FIELDCOLLISION;
								endOfObject = true;
							}
							else
							{
								// The field joins the object before its details are read, so if a
								// later step fails, the partly read field is dropped along with
								// the object.
								StatementField newField = new StatementField(currObject, this);
								newField.FieldName = currentToken;
								currObject.FieldList.Add(newField);
								// The post-increment gives the first field rank 1, the second rank
								// 2, and so on.
								newField.SortRank = currentObject++;
								currentField = newField;
								expectingToken = CoreDynamicDocument.EXPECT_OPENDATATYPE;
							}
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_OPENDATATYPE:
						#region
						// SERVICECLASS may come before DATATYPE. The state does not change, so the
						// next token is still checked for DATATYPE, and only one field in the
						// whole descriptor may carry this tag.
						if (toktype == CoreDynamicDocument.TOKEN_SERVICECLASS)
						{
							if (HaveServiceClass)
							{
								retcode = CoreDynamicDocument.PARSE_E_TOOMANYSERVICECLASS;
								endOfObject = true;
							}
							else
							{
								HaveServiceClass = true;
								currentField.ServiceClass = true;
							}
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_DATATYPE)
						{
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
							expectingType = CoreDynamicDocument.EXPECT_OPENDATATYPE;
						}
						else
						{
							retcode = CoreDynamicDocument.PARSE_E_MISSINGDATATYPE;
							endOfObject = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEDATATYPE:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_DATATYPE)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_OPENSORTTYPE;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_OPENSORTTYPE:
						#region
						// An optional per-field DATEHINT may come before SORT. It is stored as
						// written, without the lower-casing the global hint gets, and the state
						// stays on EXPECT_OPENSORTTYPE.
						if (toktype == CoreDynamicDocument.TOKEN_OPEN_DATEHINT)
						{
							string sDateToken = string.Empty;
							ReadNextToken(sr, ref sDateToken, CoreDynamicDocument.EXPECT_DATA);
							ReadNextToken(sr, ref currentToken, expectingToken);
							if (AnalyzeToken(currentToken) != CoreDynamicDocument.TOKEN_CLOSE_DATEHINT)
							{
								retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
								endOfObject = true;
							}
							else if (currentField != null)
							{
								currentField.DateHint = sDateToken;
							}
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_SORTTYPE)
						{
							expectingType = CoreDynamicDocument.EXPECT_OPENSORTTYPE;
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
						}
						else
						{
							retcode = CoreDynamicDocument.PARSE_E_MISSINGSORTTYPE;
							endOfObject = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSESORTTYPE:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_SORTTYPE)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_OPENRECORDINFO;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_OPENRECORDINFO:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_OPEN_RECORDINFO)
						{
							retcode = CoreDynamicDocument.PARSE_E_MISSINGRECORDINFO;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
							expectingType = CoreDynamicDocument.EXPECT_OPENRECORDINFO;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSERECORDINFO:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_RECORDINFO)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_OPENMATCHINFO;
							// The service-class location is captured at the record close because
							// the field's record information has just been set from the RECORD
							// text.
							if (currentField.ServiceClass)
							{
								SetServiceClassInfo(currObject.ObjectID, currentField.RecordPosition, currentField.RecordLength);
							}
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_OPENMATCHINFO:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_OPEN_MATCHINFO)
						{
							retcode = CoreDynamicDocument.PARSE_E_MISSINGMATCHINFO;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
							expectingType = CoreDynamicDocument.EXPECT_OPENMATCHINFO;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEMATCHINFO:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_MATCHINFO)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_OPENEXAMPLE;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_OPENEXAMPLE:
						#region
						// After MATCH, any number of KEYWORD and DISTRIBUTION entries may follow,
						// each returning to this state, until the required EXAMPLE; anything else
						// gives PARSE_E_MISSINGEXAMPLE.
						if (toktype == CoreDynamicDocument.TOKEN_OPEN_KEYWORD)
						{
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
							expectingType = CoreDynamicDocument.EXPECT_OPENKEYWORD;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_DISTRIBUTION)
						{
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
							expectingType = CoreDynamicDocument.EXPECT_OPENDISTRIBUTION;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_EXAMPLE)
						{
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
							expectingType = CoreDynamicDocument.EXPECT_OPENEXAMPLE;
						}
						else
						{
							retcode = CoreDynamicDocument.PARSE_E_MISSINGEXAMPLE;
							endOfObject = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEKEYWORD:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_KEYWORD)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_OPENEXAMPLE;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEDISTRIBUTION:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_DISTRIBUTION)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_OPENEXAMPLE;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEEXAMPLE:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_EXAMPLE)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_REPLACEOREND;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_REPLACEOREND:
						#region
						// After EXAMPLE the field holds zero or more KEY/VALUE pairs and must then
						// close with </FIELD>.
						if (toktype == CoreDynamicDocument.TOKEN_OPEN_KEY)
						{
							expectingType = CoreDynamicDocument.EXPECT_REPLACEOREND;
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_CLOSE_FIELD)
						{
							// currentField stays null between fields; the data steps that need a
							// field throw ArgumentException if they are reached without one.
							currentField = null;
							expectingToken = CoreDynamicDocument.EXPECT_FIELD;
						}
						else
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEKEY:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_KEY)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_VALUE;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_VALUE:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_OPEN_VALUE)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_DATA;
							expectingType = CoreDynamicDocument.EXPECT_VALUE;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEVALUE:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_VALUE)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							expectingToken = CoreDynamicDocument.EXPECT_REPLACEOREND;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_DATA:
						#region
						// Data must be plain text; a recognized tag in a data position is a syntax
						// error.
						if (toktype != CoreDynamicDocument.TOKEN_UNKNOWN)
						{
							retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
							endOfObject = true;
						}
						else
						{
							switch (expectingType)
							{
								case CoreDynamicDocument.EXPECT_OPENTYPE:
									#region
									if (currentToken.ToUpper().CompareTo(CoreDynamicDocument.PARSE_STR_HARDTYPE.ToUpper()) == 0)
									{
										currObject.ObjectType = ExternalStatementObject.objectType.Hard;
									}
									else if (currentToken.ToUpper().CompareTo(CoreDynamicDocument.PARSE_STR_STICKYTYPE.ToUpper()) == 0)
									{
										currObject.ObjectType = ExternalStatementObject.objectType.Sticky;
										HaveOneSticky = true;
									}
									else if (currentToken.ToUpper().CompareTo(CoreDynamicDocument.PARSE_STR_REPEATINGTYPE.ToUpper()) == 0)
									{
										currObject.ObjectType = ExternalStatementObject.objectType.Repeating;
									}
									else if (currentToken.ToUpper().CompareTo(CoreDynamicDocument.PARSE_STR_LINKEDTYPE.ToUpper()) == 0)
									{
										if (HaveOneSticky)
										{
											currObject.ObjectType = ExternalStatementObject.objectType.Linked;
										}
										else
										{
											retcode = CoreDynamicDocument.PARSE_E_LINKEDWITHOUTSTICKY;
											endOfObject = true;
										}
									}
									else
									{
										retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
										endOfObject = true;
									}
									// The state moves on to the close tag even after an error, but
									// endOfObject already ends the loop, so the error code stands.
									expectingToken = CoreDynamicDocument.EXPECT_CLOSETYPE;
									break;
									#endregion
								case CoreDynamicDocument.EXPECT_OPENID:
									#region
									bool bMatchFound = false;
									// IDs must be unique across stored objects when compared
									// upper-cased, while GetObjectByID later matches them exactly.
									for (int i = 0; i < ObjectSize; i++)
									{
										if (currentToken.ToUpper().CompareTo(((ExternalStatementObject)InternalList[i]).ObjectID.ToUpper()) == 0)
										{
											bMatchFound = true;
											break;
										}
									}
									if (bMatchFound)
									{
										retcode = CoreDynamicDocument.PARSE_E_IDCOLLISION;
										endOfObject = true;
									}
									else
									{
										currObject.ObjectID = currentToken;
									}
									expectingToken = CoreDynamicDocument.EXPECT_CLOSEID;
									break;
									#endregion
								case CoreDynamicDocument.EXPECT_CONTINUERULE:
									#region
									currObject.ContinuationRule = currentToken;
									expectingToken = CoreDynamicDocument.EXPECT_CLOSECONTINUERULE;
									break;
									#endregion
								case CoreDynamicDocument.EXPECT_OPENDATATYPE:
									#region
									if (currentField != null)
									{
										currentField.SetDataTypeString(currentToken);
									}
									else { throw new ArgumentException(); }
									expectingToken = CoreDynamicDocument.EXPECT_CLOSEDATATYPE;
									break;
									#endregion
								case CoreDynamicDocument.EXPECT_OPENSORTTYPE:
									#region
									if (currentField != null)
									{
										currentField.SetSortTypeString(currentToken);
									}
									else { throw new ArgumentException(); }
									expectingToken = CoreDynamicDocument.EXPECT_CLOSESORTTYPE;
									break;
									#endregion
								case CoreDynamicDocument.EXPECT_OPENRECORDINFO:
									#region
									if (currentField != null)
									{
										// Record information is read according to DataFormat, so
										// the header's format decides how every RECORD value is
										// taken.
										currentField.SetRecordInformationFromToken(currentToken, DataFormat);
									}
									else { throw new ArgumentException(); }
									expectingToken = CoreDynamicDocument.EXPECT_CLOSERECORDINFO;
									break;
									#endregion
								case CoreDynamicDocument.EXPECT_OPENMATCHINFO:
									#region
									if (currentField != null)
									{
										currentField.SetMatchKeyFromToken(currentToken);
									}
									else { throw new ArgumentException(); }
									expectingToken = CoreDynamicDocument.EXPECT_CLOSEMATCHINFO;
									break;
									#endregion
								case CoreDynamicDocument.EXPECT_OPENKEYWORD:
									#region
									if (currentField != null)
									{
										currentField.SetKeywordToken(currentToken);
										// Keyword fields are also registered with StmtConfigInfo
										// under the object's ID, which the earlier ID step has
										// already set.
										StmtConfigInfo.AddKeywordInfo(currentField, currObject.ObjectID);
									}
									else { throw new ArgumentException(); }
									expectingToken = CoreDynamicDocument.EXPECT_CLOSEKEYWORD;
									break;
									#endregion
								case CoreDynamicDocument.EXPECT_OPENDISTRIBUTION:
									#region
									if (currentField != null)
									{
										currentField.SetDistributionToken(currentToken);
									}
									else { throw new ArgumentException(); }
									expectingToken = CoreDynamicDocument.EXPECT_CLOSEDISTRIBUTION;
									break;
									#endregion
								case CoreDynamicDocument.EXPECT_OPENEXAMPLE:
									#region
									if (currentField != null)
									{
										currentField.FieldExample = currentToken;
									}
									else { throw new ArgumentException(); }
									expectingToken = CoreDynamicDocument.EXPECT_CLOSEEXAMPLE;
									break;
									#endregion
								case CoreDynamicDocument.EXPECT_REPLACEOREND:
									#region
									if (currentField != null)
									{
										currentField.KeyName = currentToken;
									}
									else { throw new ArgumentException(); }
									expectingToken = CoreDynamicDocument.EXPECT_CLOSEKEY;
									break;
									#endregion
								case CoreDynamicDocument.EXPECT_VALUE:
									#region
									if (currentField != null)
									{
										// The token cannot be empty here, because empty text is
										// TOKEN_NULL and never reaches this branch, so
										// currentToken[0] always exists. Quotes are stripped only
										// when the value both starts and ends with one. Trim then
										// removes every leading and trailing quote, so ""A""
										// becomes A and a lone quote becomes an empty value.
										if (currentToken[0] == '"' && currentToken[currentToken.Length - 1] == '"')
										{
											currentToken = currentToken.Trim(new char[] { '"' });
										}
										// The value is filed under the KeyName set by the
										// preceding KEY, so each KEY/VALUE pair lands in the
										// field's LookupTable.
										currentField.LookupTable[currentField.KeyName] = currentToken;
									}
									else { throw new ArgumentException(); }
									expectingToken = CoreDynamicDocument.EXPECT_CLOSEVALUE;
									break;
									#endregion
								default:
									throw new ArgumentException();
							}
						}
						break;
						#endregion
					default:
						retcode = CoreDynamicDocument.PARSE_E_SYNTAXERROR;
						endOfObject = true;
						break;
				}
			}
			if (!endOfObject)
			{
				retcode = CoreDynamicDocument.PARSE_E_UNEXPECTEDENDOFFILE;
			}

			// A complete, valid object is stored and the call returns true. Reaching the end
			// marker with no valid object returns false with PARSE_OK, which ends the parse
			// cleanly. An object that closed but fails IsValid becomes PARSE_E_MISSINGDATA.
			if (retcode == PARSE_OK && currObject.IsValid() == true)
			{
				// the object is complete so now we can store it ...
				bHaveNewObject = true;
				Add(currObject);
			}
			else if (retcode == PARSE_OK & endOfFile)
			{
				bHaveNewObject = false;
			}
			else if (retcode == PARSE_OK)
			{
				retcode = CoreDynamicDocument.PARSE_E_MISSINGDATA;
			}

			return bHaveNewObject;
		}

		/// <summary>
		/// Returns the next token from ODFInputBuffer. Outside data mode a token is a tag: it runs
		/// from the first non-blank char up to and including '&gt;', or up to a line break, or up
		/// to the char before a second '&lt;'. In EXPECT_DATA mode everything is text, including
		/// '&lt;' and line breaks, until a '&lt;' followed by '/', so data may contain '&lt;' but
		/// not '&lt;/'. The token is trimmed, and once the buffer is used up it is empty.
		/// </summary>
		private bool ReadNextToken(StreamReader sr, ref string token, int expecting)
		{
			// The buffer holds 1048576 chars. Once the cursor passes 1038336, which is 10240 chars
			// short of the end, the unread tail is moved to the front and the rest is refilled,
			// leaving room for the token being read.
			const int inputBufferSize = 1048576;
			const int refillThreshold = 1038336;
			char tmpChar;
			string currentToken = string.Empty;

			if (ODFInputBuffer == null)
			{ //read a big chunk of the file into memory
				ODFInputBuffer = new char[inputBufferSize];
				// A failed read is retried once after 100 ms, and a second failure is swallowed.
				try
				{
					BufferSize = sr.Read(ODFInputBuffer, 0, inputBufferSize);
				}
				catch
				{
					Thread.Sleep(100);
					try
					{
						BufferSize = sr.Read(ODFInputBuffer, 0, inputBufferSize);
					}
					catch { }
				}
				CurrentBufferPosition = 0;
			}
			else if (CurrentBufferPosition > refillThreshold &&
				BufferSize == inputBufferSize)
			{
				//get what is left, move beginning and fill to the end again
				int overlap = CurrentBufferPosition - 5; //just hang on to 5 bytes, we should see a '<' character in there
				// Worked example: with the cursor at 1040000, overlap is 1039995, the last 8581
				// chars are copied to the front, toFill is 1039995, and the cursor becomes 5,
				// pointing at the same char as before the move. A refill happens only while the
				// previous read filled the whole buffer, so after a short read near the end of the
				// stream no further shift takes place.
				int leftOver = inputBufferSize - overlap;
				int toFill = inputBufferSize - leftOver;
				Array.Copy(ODFInputBuffer, overlap, ODFInputBuffer, 0, leftOver);
				int bytes = 0;
				try
				{
					bytes = sr.Read(ODFInputBuffer, leftOver, toFill);
				}
				catch
				{
					Thread.Sleep(100);
					try
					{
						bytes = sr.Read(ODFInputBuffer, leftOver, toFill);
					}
					catch { }
				}
				BufferSize = bytes + leftOver;
				CurrentBufferPosition = 5;
			}

			//Remove leading whitespace...
			while (CurrentBufferPosition < BufferSize)
			{
				tmpChar = ODFInputBuffer[CurrentBufferPosition++];
				// NUL chars count as blank here, in line with the header scan that strips them.
				if (char.IsWhiteSpace(tmpChar) || tmpChar == 0)
				{
					//Just eat it...
					if (tmpChar == '\n')
					{
						ImportLineNum++;
					}
				}
				else
				{
					CurrentBufferPosition--;
					break;
				}
			}
			while (CurrentBufferPosition < BufferSize)
			{
				tmpChar = ODFInputBuffer[CurrentBufferPosition++];
				if (tmpChar == '<')
				{
					// A '<' starts a token only when nothing has been collected yet. In tag mode a
					// second '<' means the current token ended without '>', and that '<' is left
					// for the next call.
					if (string.IsNullOrEmpty(currentToken))
					{
						currentToken += tmpChar;
					}
					else
					{
						if (expecting == CoreDynamicDocument.EXPECT_DATA)
						{
							if (CurrentBufferPosition >= BufferSize)
							{
							}
							else
							{
								// In data mode the char after '<' decides: a '/' starts a closing
								// tag, so the cursor steps back two to leave '</' for the next
								// call; any other char is kept as text together with the '<'.
								tmpChar = ODFInputBuffer[CurrentBufferPosition++];
								if (tmpChar == '/')
								{
									//we're at the next token, rewind current pos.
									CurrentBufferPosition -= 2;
									break;
								}
								else
								{
									currentToken += "<";
									currentToken += tmpChar;
									continue;
								}
							}
						}
						else
						{
							CurrentBufferPosition--; //This token is finished 
							break;
						}
					}
				}
				else if (expecting != CoreDynamicDocument.EXPECT_DATA)
				{
					// Line breaks end a tag-mode token even without '>', which is how bare values
					// such as object names and the CONFIGBLOCK doc type number are read.
					if (tmpChar == '>')
					{
						currentToken += tmpChar;
						break;
					}
					else if (tmpChar == '\r')
					{
						break;
					}
					else if (tmpChar == '\n')
					{
						ImportLineNum++;
						break;
					}
					else
					{
						currentToken += tmpChar;
					}
				}
				else // we're just chomping the text
				{
					currentToken += tmpChar;
				}
			}

			// Trimming drops the blanks and line breaks that data mode collected at either end, so
			// multi-line data keeps only its inner breaks.
			currentToken = currentToken.Trim();
			token = currentToken;


			return true;
		}

		/// <summary>
		/// Classifies a token by its upper-cased text. The eMapParseTags cache is tried first, then
		/// the chain of tag comparisons, and each newly matched tag is stored in the cache for
		/// direct lookup next time. An empty token is TOKEN_NULL. Any other unmatched text is
		/// TOKEN_UNKNOWN and runs through the whole chain again on every call.
		/// </summary>
		private int AnalyzeToken(string token)
		{
			int retval = CoreDynamicDocument.TOKEN_UNKNOWN;
			string uptoken = token.ToUpper();
			if (eMapParseTags.ContainsProperty(uptoken))
			{
				retval = System.Convert.ToInt32(eMapParseTags[uptoken]);
			}
			else if (string.IsNullOrEmpty(uptoken))
			{
				retval = TOKEN_NULL;
			}
			else
			{
				if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINOBJECT) == 0)
				{
					retval = TOKEN_OPEN_OBJECT;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINTYPE) == 0)
				{
					retval = TOKEN_OPEN_TYPE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDTYPE) == 0)
				{
					retval = TOKEN_CLOSE_TYPE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINID) == 0)
				{
					retval = TOKEN_OPEN_ID;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDID) == 0)
				{
					retval = TOKEN_CLOSE_ID;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINFIELD) == 0)
				{
					retval = TOKEN_OPEN_FIELD;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINDATATYPE) == 0)
				{
					retval = TOKEN_OPEN_DATATYPE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDDATATYPE) == 0)
				{
					retval = TOKEN_CLOSE_DATATYPE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINSORTTYPE) == 0)
				{
					retval = TOKEN_OPEN_SORTTYPE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDSORTTYPE) == 0)
				{
					retval = TOKEN_CLOSE_SORTTYPE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINRECORDDATA) == 0)
				{
					retval = TOKEN_OPEN_RECORDINFO;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDRECORDDATA) == 0)
				{
					retval = TOKEN_CLOSE_RECORDINFO;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINMATCHDATA) == 0)
				{
					retval = TOKEN_OPEN_MATCHINFO;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDMATCHDATA) == 0)
				{
					retval = TOKEN_CLOSE_MATCHINFO;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINEXAMPLE) == 0)
				{
					retval = TOKEN_OPEN_EXAMPLE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDEXAMPLE) == 0)
				{
					retval = TOKEN_CLOSE_EXAMPLE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINKEY) == 0)
				{
					retval = TOKEN_OPEN_KEY;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDKEY) == 0)
				{
					retval = TOKEN_CLOSE_KEY;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINVALUE) == 0)
				{
					retval = TOKEN_OPEN_VALUE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDVALUE) == 0)
				{
					retval = TOKEN_CLOSE_VALUE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDFIELD) == 0)
				{
					retval = TOKEN_CLOSE_FIELD;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDOBJECT) == 0)
				{
					retval = TOKEN_CLOSE_OBJECT;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDMARKER) == 0)
				{
					retval = TOKEN_END_FILE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINDATEHINT) == 0)
				{
					retval = TOKEN_OPEN_DATEHINT;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDDATEHINT) == 0)
				{
					retval = TOKEN_CLOSE_DATEHINT;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENBALANCEDESC) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_BALANCEDESCRIPTOR;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSEBALANCEDESC) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_BALANCEDESCRIPTOR;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENSTARTBALANCE) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_STARTBALANCE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSESTARTBALANCE) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_STARTBALANCE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENENDBALANCE) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_ENDBALANCE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSEENDBALANCE) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_ENDBALANCE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENTRANSTYPE) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_TRANSTYPE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSETRANSTYPE) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_TRANSTYPE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_SERVICECLASS) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_SERVICECLASS;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINKEYWORD) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_KEYWORD;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDKEYWORD) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_KEYWORD;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINDISTRIBUTION) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_DISTRIBUTION;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDDISTRIBUTION) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_DISTRIBUTION;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENCONFIGBLOCK) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_CONFIGBLOCK;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENDOCTYPE) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_DOCTYPE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENIDSTRING) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_IDSTRING;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSEIDSTRING) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_IDSTRING;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENROW) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_ROW;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSEROW) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_ROW;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENCOLUMN) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_COLUMN;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSECOLUMN) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_COLUMN;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSEDOCTYPE) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_DOCTYPE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSECONFIGBLOCK) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_CONFIGBLOCK;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENDISTMAP) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_DISTMAP;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSEDISTMAP) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_DISTMAP;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENDISTENTRY) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_DISTENTRY;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSEDISTENTRY) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_DISTENTRY;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENOMRKEYS) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_OMRKEYS;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENOMRFIELD) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_OMRFIELD;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSEOMRFIELD) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_OMRFIELD;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSEOMRKEYS) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_OMRKEYS;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENMATCHFILTER) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_MATCHFILTER;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENFILTERITEM) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_FILTERITEM;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSEFILTERITEM) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_FILTERITEM;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSEMATCHFILTER) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_MATCHFILTER;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_OPENSTOPITEM) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_STOPITEM;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_CLOSESTOPITEM) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_STOPITEM;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_BEGINCONTINUE) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_OPEN_CONTINUE;
					eMapParseTags[uptoken] = retval;
				}
				else if (uptoken.CompareTo(CoreDynamicDocument.PARSE_STR_ENDCONTINUE) == 0)
				{
					retval = CoreDynamicDocument.TOKEN_CLOSE_CONTINUE;
					eMapParseTags[uptoken] = retval;
				}
			}

			return retval;
		}

		/// <summary>
		/// Keeps ObjectSize in step with InternalList and returns the new count, which is one more
		/// than the index the object was stored at.
		/// </summary>
		private int Add(ExternalStatementObject _object)
		{
			ObjectSize++;
			InternalList.Add(_object);
			return ObjectSize;
		}

		/// <summary>
		/// Reads a BALANCE block after its opening tag. STARTINFO, ENDINFO and TRANSTYPE sections
		/// may come in any order and any number of times, because all three open states share one
		/// handler. Each section's text goes to ExtractBalanceInfo with the section it came from.
		/// The result is true only when the closing BALANCE tag is reached; a bad tag, non-text
		/// data or a rejected section ends the block with false.
		/// </summary>
		private bool ReadBalanceDescriptorBlock(StreamReader sr, StatementBalanceDescriptor balanceDescriptor)
		{
			int expecting = CoreDynamicDocument.EXPECT_OPENSTARTBALANCE;
			string currentToken = string.Empty;
			bool endOfBlock = false;
			bool returnValue = false;
			int currSection = -1;

			while (endOfBlock == false && ReadNextToken(sr, ref currentToken, expecting) == true)
			{
				int toktype = AnalyzeToken(currentToken);
				switch (expecting)
				{
					case CoreDynamicDocument.EXPECT_OPENSTARTBALANCE:
					case CoreDynamicDocument.EXPECT_OPENENDBALANCE:
					case CoreDynamicDocument.EXPECT_OPENTRANSTYPE:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_OPEN_STARTBALANCE)
						{
							currSection = CoreDynamicDocument.EXPECT_OPENSTARTBALANCE;
							expecting = CoreDynamicDocument.EXPECT_DATA;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_ENDBALANCE)
						{
							currSection = CoreDynamicDocument.EXPECT_OPENENDBALANCE;
							expecting = CoreDynamicDocument.EXPECT_DATA;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_TRANSTYPE)
						{
							currSection = CoreDynamicDocument.EXPECT_OPENTRANSTYPE;
							expecting = CoreDynamicDocument.EXPECT_DATA;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_CLOSE_BALANCEDESCRIPTOR)
						{
							returnValue = true;
							endOfBlock = true;
						}
						else
						{
							endOfBlock = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSESTARTBALANCE:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_STARTBALANCE)
						{
							endOfBlock = true;
						}
						else
						{
							expecting = CoreDynamicDocument.EXPECT_OPENSTARTBALANCE;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEENDBALANCE:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_ENDBALANCE)
						{
							endOfBlock = true;
						}
						else
						{
							expecting = CoreDynamicDocument.EXPECT_OPENENDBALANCE;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSETRANSTYPE:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_TRANSTYPE)
						{
							endOfBlock = true;
						}
						else
						{
							expecting = CoreDynamicDocument.EXPECT_OPENTRANSTYPE;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_DATA:
						#region
						// The close state is still chosen after a failed section, but endOfBlock
						// is already set, so the loop stops with returnValue still false.
						endOfBlock = (toktype != CoreDynamicDocument.TOKEN_UNKNOWN || balanceDescriptor.ExtractBalanceInfo(currentToken, currSection) == false);
						switch (currSection)
						{
							case CoreDynamicDocument.EXPECT_OPENSTARTBALANCE:
								expecting = CoreDynamicDocument.EXPECT_CLOSESTARTBALANCE;
								break;
							case CoreDynamicDocument.EXPECT_OPENENDBALANCE:
								expecting = CoreDynamicDocument.EXPECT_CLOSEENDBALANCE;
								break;
							case CoreDynamicDocument.EXPECT_OPENTRANSTYPE:
								expecting = CoreDynamicDocument.EXPECT_CLOSETRANSTYPE;
								break;
							default:
								throw new ArgumentException();
						}
						break;
						#endregion
					default:
						throw new ArgumentException();
				}
			}

			return (returnValue && endOfBlock);
		}

		/// <summary>
		/// Reads CONFIGBLOCK entries of the form &lt;DOCTYPE&gt; number
		/// &lt;DOCID&gt;text&lt;/DOCID&gt; &lt;ROW&gt;n&lt;/ROW&gt; &lt;COLUMN&gt;n&lt;/COLUMN&gt;
		/// &lt;/DOCTYPE&gt; until the closing CONFIGBLOCK tag, adding each entry to StmtConfigInfo.
		/// returnValue is cleared when an entry opens and set from AddDocumentInfo when it closes.
		/// So the result is true only if at least one entry was read and the last one was accepted;
		/// an empty block returns false.
		/// </summary>
		private bool ReadConfigBlock(StreamReader sr)
		{
			int expecting = CoreDynamicDocument.EXPECT_OPENDOCTYPE;
			string currentToken = string.Empty;
			bool endOfBlock = false;
			bool returnValue = false;
			int currSection = -1;

			long doctype = 0;
			string tempid = string.Empty;
			long currrow = 0;
			long currcolumn = 0;

			while (endOfBlock == false && ReadNextToken(sr, ref currentToken, expecting) == true)
			{
				int toktype = AnalyzeToken(currentToken);
				switch (expecting)
				{
					case CoreDynamicDocument.EXPECT_OPENDOCTYPE:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_CONFIGBLOCK)
						{
							endOfBlock = true;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_DOCTYPE)
						{
							returnValue = false;
							expecting = CoreDynamicDocument.EXPECT_DOCTYPE;
						}
						else
						{
							returnValue = false;
							endOfBlock = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_DOCTYPE:
						#region
						// The doc type is read in tag mode, so it ends at a line break or the next
						// '<'. It must be a number of at least 1, and non-numeric text makes
						// Convert.ToInt64 throw.
						if (toktype != CoreDynamicDocument.TOKEN_UNKNOWN)
						{
							endOfBlock = true;
						}
						else
						{
							doctype = System.Convert.ToInt64(currentToken);
							if (doctype < 1)
							{
								endOfBlock = true;
							}
							else
							{
								expecting = CoreDynamicDocument.EXPECT_OPENIDSTRING;
							}
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_OPENIDSTRING:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_OPEN_IDSTRING)
						{
							endOfBlock = true;
						}
						else
						{
							currSection = CoreDynamicDocument.EXPECT_OPENIDSTRING;
							expecting = CoreDynamicDocument.EXPECT_DATA;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEIDSTRING:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_IDSTRING)
						{
							endOfBlock = true;
						}
						else
						{
							expecting = CoreDynamicDocument.EXPECT_OPENROW;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_OPENROW:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_OPEN_ROW)
						{
							endOfBlock = true;
						}
						else
						{
							currSection = CoreDynamicDocument.EXPECT_OPENROW;
							expecting = CoreDynamicDocument.EXPECT_DATA;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEROW:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_ROW)
						{
							endOfBlock = true;
						}
						else
						{
							expecting = CoreDynamicDocument.EXPECT_OPENCOLUMN;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_OPENCOLUMN:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_OPEN_COLUMN)
						{
							endOfBlock = true;
						}
						else
						{
							currSection = CoreDynamicDocument.EXPECT_OPENCOLUMN;
							expecting = CoreDynamicDocument.EXPECT_DATA;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSECOLUMN:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_COLUMN)
						{
							endOfBlock = true;
						}
						else
						{
							expecting = CoreDynamicDocument.EXPECT_CLOSEDOCTYPE;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEDOCTYPE:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_CLOSE_DOCTYPE)
						{
							endOfBlock = true;
						}
						else
						{
							returnValue = (StmtConfigInfo.AddDocumentInfo(doctype, tempid, currrow, currcolumn) >= 0);
							expecting = CoreDynamicDocument.EXPECT_OPENDOCTYPE;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_DATA:
						#region
						if (toktype != CoreDynamicDocument.TOKEN_UNKNOWN)
						{
							endOfBlock = true;
						}
						else
						{
							switch (currSection)
							{
								case CoreDynamicDocument.EXPECT_OPENIDSTRING:
									tempid = currentToken;
									expecting = CoreDynamicDocument.EXPECT_CLOSEIDSTRING;
									break;
								case CoreDynamicDocument.EXPECT_OPENROW:
									// ROW and COLUMN text must be whole numbers, or
									// Convert.ToInt64 throws; DOCID text is kept as written.
									currrow = System.Convert.ToInt64(currentToken);
									expecting = CoreDynamicDocument.EXPECT_CLOSEROW;
									break;
								case CoreDynamicDocument.EXPECT_OPENCOLUMN:
									currcolumn = System.Convert.ToInt64(currentToken);
									expecting = CoreDynamicDocument.EXPECT_CLOSECOLUMN;
									break;
								default:
									throw new ArgumentException();
							}
						}
						break;
						#endregion
					default:
						endOfBlock = true;
						break;
				}
			}

			return (returnValue && endOfBlock);
		}
		/// <summary>
		/// Reads DISTENTRY items of the form type,key until the closing DISTMAP tag and records
		/// each one in eMapTransDistKey. The comma must not be the first char, the type must
		/// convert to a number above 0, and the key must not be DISTKEY.unknown. Any other number
		/// is cast to DISTKEY even if no member has it. For example 12,4 stores
		/// DISTKEY.streetaddress1 under the key 12, and an empty block returns true.
		/// </summary>
		private bool ReadDistMap(StreamReader sr)
		{
			int expecting = CoreDynamicDocument.EXPECT_OPENDISTENTRY;
			string currentToken = string.Empty;
			bool endOfBlock = false;
			bool returnValue = true;

			while (endOfBlock == false && ReadNextToken(sr, ref currentToken, expecting) == true)
			{
				int toktype = AnalyzeToken(currentToken);
				switch (expecting)
				{
					case CoreDynamicDocument.EXPECT_OPENDISTENTRY:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_DISTMAP)
						{
							endOfBlock = true;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_DISTENTRY)
						{
							returnValue = false;
							expecting = CoreDynamicDocument.EXPECT_DATA;
						}
						else
						{
							returnValue = false;
							endOfBlock = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEDISTENTRY:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_DISTENTRY)
						{
							returnValue = true;
							expecting = CoreDynamicDocument.EXPECT_OPENDISTENTRY;
						}
						else
						{
							returnValue = false;
							endOfBlock = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_DATA:
						#region
						bool match = true;
						if (toktype == CoreDynamicDocument.TOKEN_UNKNOWN)
						{
							int commapos = currentToken.IndexOf(',');
							if (commapos > 0)
							{
								string entitytype = currentToken.Substring(0, commapos);
								string entitydist = currentToken.Substring(commapos + 1, currentToken.Length - commapos - 1);
								long emetype = System.Convert.ToInt64(entitytype);
								CoreDynamicDocument.DISTKEY edist = (CoreDynamicDocument.DISTKEY)System.Convert.ToInt64(entitydist);
								if (emetype > 0 && edist != CoreDynamicDocument.DISTKEY.unknown)
								{
									eMapTransDistKey[entitytype] = edist;
									expecting = CoreDynamicDocument.EXPECT_CLOSEDISTENTRY;
									match = false;
								}
							}
						}
						if (match)
						{
							endOfBlock = true;
							returnValue = false;
						}
						break;
						#endregion
					default:
						endOfBlock = true;
						break;
				}
			}

			return (returnValue && endOfBlock);
		}

		/// <summary>
		/// Reads up to three OMRFIELD items of the form source,field and assigns them in order to
		/// the first, middle and last OMR keys; a fourth item fails the block. Both parts are
		/// trimmed, and a leading comma is allowed, which gives an empty source. For example ACCT,
		/// NAME as the second item sets the middle key to source ACCT and field NAME. An empty
		/// block returns true.
		/// </summary>
		private bool ReadOMRKeys(StreamReader sr)
		{
			int expecting = CoreDynamicDocument.EXPECT_OPENOMRFIELD;
			string currentToken = string.Empty;
			bool endOfBlock = false;
			bool returnValue = true;
			int whichKey = 1;

			while (endOfBlock == false && ReadNextToken(sr, ref currentToken, expecting) == true)
			{
				int toktype = AnalyzeToken(currentToken);
				switch (expecting)
				{
					case CoreDynamicDocument.EXPECT_OPENOMRFIELD:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_OMRKEYS)
						{
							endOfBlock = true;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_OMRFIELD)
						{
							if (whichKey >= 4)
							{
								returnValue = false;
								endOfBlock = true;
							}
							else
							{
								returnValue = false;
								expecting = CoreDynamicDocument.EXPECT_DATA;
							}
						}
						else
						{
							returnValue = false;
							endOfBlock = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEOMRFIELD:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_OMRFIELD)
						{
							returnValue = true;
							expecting = CoreDynamicDocument.EXPECT_OPENOMRFIELD;
						}
						else
						{
							returnValue = false;
							endOfBlock = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEOMRKEYS:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_OMRKEYS)
						{
							returnValue = true;
							endOfBlock = true;
						}
						else
						{
							returnValue = false;
							endOfBlock = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_DATA:
						#region
						bool match = true;
						if (toktype == CoreDynamicDocument.TOKEN_UNKNOWN)
						{
							int commapos = currentToken.IndexOf(',');
							if (commapos > -1)
							{
								string source = currentToken.Substring(0, commapos);
								source = source.Trim();
								string field = currentToken.Substring(commapos + 1, currentToken.Length - commapos - 1);
								field = field.Trim();
								switch (whichKey)
								{
									case 1:
										SetOMRField(CoreDynamicDocument.OMRKEY.OMRfirst, source, field);
										break;
									case 2:
										SetOMRField(CoreDynamicDocument.OMRKEY.OMRmiddle, source, field);
										break;
									case 3:
										SetOMRField(CoreDynamicDocument.OMRKEY.OMRlast, source, field);
										break;
									default:
										throw new ArgumentException();
								}
								expecting = CoreDynamicDocument.EXPECT_CLOSEOMRFIELD;
								match = false;
							}
						}
						if (match)
						{
							endOfBlock = true;
							returnValue = false;
						}
						// whichKey advances with each data token, so an item's position in the
						// block decides which key it sets.
						whichKey++;
						break;
						#endregion
					default:
						endOfBlock = true;
						break;
				}
			}

			return (returnValue && endOfBlock);
		}
		/// <summary>
		/// Reads EXCLUSION and STOP items until the closing MATCHFILTER tag, parsing each item's
		/// text with StatementFilterItem.Initialize. An EXCLUSION item goes to the filter list and
		/// must close with its own tag, and a STOP item goes to the stop list the same way. A
		/// rejected item or a mismatched close tag fails the block, and an empty block returns
		/// true.
		/// </summary>
		private bool ReadMatchFilter(StreamReader sr)
		{
			int expecting = CoreDynamicDocument.EXPECT_OPENFILTERITEM;
			string currentToken = string.Empty;
			bool endOfBlock = false;
			bool returnValue = true;
			int curSection = -1;

			while (endOfBlock == false && ReadNextToken(sr, ref currentToken, expecting) == true)
			{
				int toktype = AnalyzeToken(currentToken);
				switch (expecting)
				{
					case CoreDynamicDocument.EXPECT_OPENFILTERITEM:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_MATCHFILTER)
						{
							endOfBlock = true;
						}
						else if (toktype == CoreDynamicDocument.TOKEN_OPEN_FILTERITEM || toktype == CoreDynamicDocument.TOKEN_OPEN_STOPITEM)
						{
							returnValue = false;
							expecting = CoreDynamicDocument.EXPECT_DATA;
							// The opening token code is kept so the data step knows which list and
							// which close tag apply.
							curSection = toktype;
						}
						else
						{
							returnValue = false;
							endOfBlock = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSEFILTERITEM:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_FILTERITEM)
						{
							returnValue = true;
							expecting = CoreDynamicDocument.EXPECT_OPENFILTERITEM;
						}
						else
						{
							returnValue = false;
							endOfBlock = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_CLOSESTOPITEM:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_CLOSE_STOPITEM)
						{
							returnValue = true;
							expecting = CoreDynamicDocument.EXPECT_OPENFILTERITEM;
						}
						else
						{
							returnValue = false;
							endOfBlock = true;
						}
						break;
						#endregion
					case CoreDynamicDocument.EXPECT_DATA:
						#region
						if (toktype == CoreDynamicDocument.TOKEN_UNKNOWN)
						{
							StatementFilterItem item = new StatementFilterItem();
							if (item.Initialize(currentToken))
							{
								if (curSection == CoreDynamicDocument.TOKEN_OPEN_FILTERITEM)
								{
									MatchFilter.AddFilterItem(item);
									expecting = CoreDynamicDocument.EXPECT_CLOSEFILTERITEM;
								}
								else
								{
									MatchFilter.AddStopItem(item);
									expecting = CoreDynamicDocument.EXPECT_CLOSESTOPITEM;
								}
							}
							else
							{
								returnValue = false;
								endOfBlock = true;
							}
						}
						else
						{
							returnValue = false;
							endOfBlock = true;
						}
						break;
						#endregion
					default:
						endOfBlock = true;
						break;
				}
			}

			return (returnValue && endOfBlock);
		}

		/// <summary>
		/// Looks the key up trimmed and lower-cased, so " Name " and "name" find the same entry;
		/// result is left unchanged when no entry exists.
		/// </summary>
		public bool GlobalMapReplace(string key, ref string result)
		{
			bool returnValue = false;
			string newkey = key.Trim();
			newkey = newkey.ToLower();
			if (eGlobalMapReplace != null && eGlobalMapReplace.ContainsProperty(newkey))
			{
				result = System.Convert.ToString(eGlobalMapReplace.GetProperty(newkey));
			}

			return returnValue;
		}

		/// <summary>
		/// Stores one OMR key's source ID and field; a key outside the three members throws
		/// ArgumentException.
		/// </summary>
		private void SetOMRField(CoreDynamicDocument.OMRKEY eKey, string sourceID, string sourceField)
		{
			switch (eKey)
			{
				case CoreDynamicDocument.OMRKEY.OMRfirst:
					#region
					this.OMRFirstSourceID = sourceID;
					this.OMRFirstSourceField = sourceField;
					break;
				#endregion
				case CoreDynamicDocument.OMRKEY.OMRmiddle:
					#region
					this.OMRMiddleSourceID = sourceID;
					this.OMRMiddleSourceField = sourceField;
					break;
				#endregion
				case CoreDynamicDocument.OMRKEY.OMRlast:
					#region
					this.OMRLastSourceID = sourceID;
					this.OMRLastSourceField = sourceField;
					break;
				#endregion
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Records where the service-class value lives: the ID of the object that holds the
		/// SERVICECLASS field, plus that field's record position and length. GetClassOfServiceName
		/// later hands these to StatementParser.GetClassOfService.
		/// </summary>
		private void SetServiceClassInfo(string recordID, long recordIndex, long recordLength)
		{
			ClassOfServiceRecord = recordID;
			ClassOfServiceStart = recordIndex;
			ClassOfServiceLength = recordLength;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Returns null for an index at or past ObjectSize; a negative index reaches List indexing
		/// and throws ArgumentOutOfRangeException.
		/// </summary>
		public ExternalStatementObject GetAt(int index)
		{
			if (index >= ObjectSize)
			{
				return null;
			}
			return (ExternalStatementObject)InternalList[index];
		}

		/// <summary>
		/// Linear search with String.CompareTo, which is culture-sensitive and case-sensitive, so
		/// the ID must match as stored. The first match wins, and null means none.
		/// </summary>
		public ExternalStatementObject GetObjectByID(string id)
		{
			//This is probably less than efficient, but the list probably isn't too big, so memory probably isn't an issue...
			ExternalStatementObject retVal = null;

			for (int i = 0; i < ObjectSize; i++)
			{
				ExternalStatementObject current = GetAt(i);
				if (current.ObjectID.CompareTo(id) == 0)
				{
					retVal = current;
					break;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Same linear search, but both sides are upper-cased, so names match regardless of case,
		/// as in the parser's name-collision check.
		/// </summary>
		public ExternalStatementObject GetObjectByName(string name)
		{
			//This is probably less than efficient, but the list probably isn't too big, so memory probably isn't an issue...
			ExternalStatementObject retVal = null;

			for (int i = 0; i < ObjectSize; i++)
			{
				ExternalStatementObject current = GetAt(i);
				if (current.ObjectName.ToUpper().CompareTo(name.ToUpper()) == 0)
				{
					retVal = current;
					break;
				}
			}

			return retVal;
		}

		/// <summary>
		/// The hint path is used only when a global or field hint exists and standardFormat is
		/// false; otherwise DateTime.TryParse with the current culture decides. On the hint path,
		/// ExtractDateFromHint itself falls back to TryParse when the hint yields no date.
		/// </summary>
		public bool ResolveDate(string _rawDate, ref DateTime resolveDate, bool standardFormat = false, StatementField field = null)
		{
			//standardFormat parses the value as a normal date instead of using the date hint
			bool bOK = true;
			if (StringUtils.IsNotNullOrEmpty(GlobalDateHint) 
				|| (field != null && StringUtils.IsNotNullOrEmpty(field.DateHint))
				)
			{ 
				if (standardFormat == false) 
				{ 
					bOK = ExtractDateFromHint(_rawDate, ref resolveDate, field); 
				}
				else
				{
					bOK = System.DateTime.TryParse(_rawDate, out resolveDate);
				}
			}
			else
			{
				bOK = System.DateTime.TryParse(_rawDate, out resolveDate);
			}
			return bOK;
		}

		/// <summary>
		/// A literal character of a date hint and its position in the hint.
		/// </summary>
		private struct STATICCHARS
		{
			public char Character;
			public int Position;
		}

		/// <summary>
		/// Reads a date from raw text using a hint made of two-char codes: %m month, %d day, %y
		/// two-digit year, %c four-digit year, %n month name and %j day of year. The field's own
		/// hint replaces the global one when set. Literal chars of the hint are removed from both
		/// hint and raw text first, then the codes are consumed left to right while digits are
		/// taken from the raw text by position. If that gives no valid date, DateTime.TryParse on
		/// the untouched raw text decides.
		/// </summary>
		public bool ExtractDateFromHint(string _rawDate, ref DateTime resolveDate, StatementField field = null)
		{
			bool returnValue = false;
			// Only these chars count as hint codes; every other char, including other letters, is
			// a literal.
			char[] validChars = new char[] { '%', 'm', 'd', 'y', 'c', 'n', 'j' };
			string rawDate = string.Empty;
			rawDate = _rawDate;
			string globalDateMap = GlobalDateHint;
			if (field != null && field.DateHint != null && field.DateHint.Length > 0)
			{
				globalDateMap = field.DateHint;
			}
			List<STATICCHARS> charlist = new List<STATICCHARS>();
			//save non-replaceable chars to the front
			for (int i = 0; i < globalDateMap.Length; i++)
			{
				char current = globalDateMap[i];
				if (current.ToString().IndexOfAny(validChars) == -1)
				{
					STATICCHARS node = new STATICCHARS();
					node.Character = globalDateMap[i];
					node.Position = i;
					charlist.Add(node);
				}
			}
			//remove the non-replaceable characters and search for them in the rawString, same with rawString, to remove them...
			if (charlist.Count > 0)
			{
				string rawstring = rawDate;
				for (int i = charlist.Count - 1; i > -1; i--)
				{
					STATICCHARS node = charlist[i];
					int removepos = node.Position;
					int nextmark = rawstring.LastIndexOf(node.Character);
					globalDateMap = globalDateMap.Remove(removepos, 1);
					if (nextmark > -1)
					{
						rawstring = rawstring.Remove(nextmark, 1);
					}
				}
				rawDate = rawstring;
			}

			int pos = 0;
			int datemapsize = globalDateMap.Length;
			bool suckonotherdigit = false;
			// Raw text of odd length is taken to mean a one-digit month or day, whichever comes
			// first in the hint. For example, "%m%d%c"
			// with "3152024" gives month 3, day 15, year 2024.
			if ((rawDate.Length & 1) == 1)
			{
				suckonotherdigit = true;
			}
			int x = 0;
			int year = -1;
			int month = 0;
			int day = 0;
			int yearday = 0;


			// Codes are read in pairs, so pos advances by 2 and a trailing single char of the hint
			// is never read. Whitespace in the raw text is skipped before each code, and the loop
			// ends early once the raw text runs out.
			while (pos < datemapsize - 1)
			{
				//First find any space chars in the date string and ignore those, as well as the mapping chars...
				while (x < rawDate.Length && char.IsWhiteSpace(rawDate[x]))
				{
					x++;
				}
				if (x >= rawDate.Length)
				{
					break;
				}

				// Substring and Convert.ToInt32 throw when the raw text is too short or has no
				// digits at the expected place; those throws are not caught in this method.
				string map = globalDateMap.Substring(pos, 2);
				if (map == "%m")
				{
					if (suckonotherdigit)
					{
						month = System.Convert.ToInt32(rawDate.Substring(x, 1));
						x++;
						suckonotherdigit = false;
					}
					else
					{
						month = System.Convert.ToInt32(rawDate.Substring(x, 2));
						x += 2;
					}
				}
				else if (map == "%d")
				{
					if (suckonotherdigit)
					{
						day = System.Convert.ToInt32(rawDate.Substring(x, 1));
						x++;
						suckonotherdigit = false;
					}
					else
					{
						day = System.Convert.ToInt32(rawDate.Substring(x, 2));
						x += 2;
					}
				}
				else if (map == "%y")
				{
					year = System.Convert.ToInt32(rawDate.Substring(x, 2));
					x += 2;
				}
				else if (map == "%c")
				{
					year = System.Convert.ToInt32(rawDate.Substring(x, 4));
					x += 4;
				}
				else if (map == "%n")
				{
					// %n takes letters up to the first non-letter and looks them up lower-cased in
					// eMapMonthNames, so March, MAR and mar all give 3 under an English culture.
					// An unknown name leaves month at 0, and a matched one clears the one-digit
					// flag.
					string monthname = string.Empty;
					while (x < rawDate.Length && char.IsLetter(rawDate[x]))
					{
						monthname += rawDate[x];
						x++;
					}
					monthname = monthname.ToLower();
					if (((System.Collections.IDictionary)this.eMapMonthNames.Properties).Contains(monthname))
					{
						month = System.Convert.ToInt32(this.eMapMonthNames[monthname]);
						suckonotherdigit = false;
					}
				}
				else if (map == "%j")
				{
					yearday = System.Convert.ToInt32(rawDate.Substring(x, 3));
					x += 3;
				}

				pos += 2;
			}

			// A date needs both month and day, or a day of year. When the hint has no year code,
			// the year comes from the data source's current date.
			if ((month > 0 && day > 0) || yearday > 0)
			{
				if (year == -1)
				{
					DateTime dsdt = DataSource.GetDataSourceTime(this._session.DataSourceName).Date;
					year = dsdt.Year;
				}
				else
				{
					// Two-digit values pivot at 50: 0-49 become 2000-2049 and 50-99 become
					// 1950-1999. This applies whichever code produced the value, and values of 100
					// and above pass unchanged.
					if (year < 50)	year += 2000;
					else if (year < 100) year += 1900;
				}

				// Day of year counts from 1: %j of 060 in 2024 gives January 1 plus 59 days, which
				// is February 29. Values of 367 and above match neither branch, so the result
				// falls back to TryParse.
				if (yearday > 0 && yearday < 367)
				{
					DateTime startOfYear = new DateTime(year, 1, 1);
					resolveDate = startOfYear.AddDays(yearday - 1);
					returnValue = !Meldanix.BelviZaEmptyTime.IsBelviZaNull(resolveDate);
				}
				else if (yearday == 0)
				{
					bool success = true;
					// An impossible month or day, such as day 31 with month 2, makes the DateTime
					// constructor throw. That throw is caught here and leads to the TryParse
					// fallback.
					try
					{
						resolveDate = new DateTime(year, month, day);
					}
					catch
					{
						success = false;
					}

					returnValue = success ? !Meldanix.BelviZaEmptyTime.IsBelviZaNull(resolveDate) : false;
				}
			}


			if (returnValue == false)
			{
				returnValue = System.DateTime.TryParse(_rawDate, out resolveDate);
			}
			return returnValue;
		}
		public void InitializeMonthMap()
		{
			for (int i = 1; i <= 12; i++)
			{
				// Month names come from the current culture in full (MMMM) and short (MMM) form,
				// lower-cased; the year 2001 only serves to build a valid date. Where both forms
				// are equal, as May is in English, the second write stores the same number.
				DateTime newdate = new DateTime(2001, i, 1);
				string monthname = newdate.ToString(@"MMMM").ToLower();
				eMapMonthNames[monthname] = i;
				//also add the 3 digit month name (ex. Mar, instead of March)
				string _3digitmonth = newdate.ToString(@"MMM").ToLower();
				eMapMonthNames[_3digitmonth] = i;
			}
		}

		/// <summary>
		/// Reads the class-of-service text for one document through a StatementParser over the
		/// given range of the reader. It passes the service-class location found while parsing,
		/// plus the location of the first field, in object and field order, whose RecipientField is
		/// RECIP_CUSTOMERCLASSOFSERVICE. With no such field the object ID is empty and position and
		/// length are 0. A read error from Initialize returns false and leaves both outputs
		/// unchanged.
		/// </summary>
		public bool GetClassOfServiceName(StreamReader sr, int lOffset, int lFileSize, 
			ref string serviceClass, ref string recipCOS)
		{
			bool returnValue = false;
			StatementParser parser = new StatementParser(this);
			int retCode = parser.Initialize(sr, lOffset, lFileSize);
			if (retCode != CoreDynamicDocument.SPP_READERROR)
			{
				string objectID = string.Empty;
				int fieldPosition = 0;
				int fieldLength = 0;
				bool bFound = false;
				//	Get the information about the first recipient item in the first
				//	object that has one...
				for (int i = 0; !bFound && i < ObjectSize; i++)
				{
					ExternalStatementObject currObject = (ExternalStatementObject)InternalList[i];
					for (int j = 0; j < currObject.FieldList.ObjectSize; j++)
					{
						StatementField currField = currObject.FieldList.GetAt(j);
						if (currField.RecipientField == CoreDynamicDocument.RECIP_CUSTOMERCLASSOFSERVICE)
						{
							objectID = currObject.ObjectID;
							// Convert.ToInt32 throws OverflowException if the stored position or
							// length is outside int range.
							fieldPosition = System.Convert.ToInt32(currField.RecordPosition);
							fieldLength = System.Convert.ToInt32(currField.RecordLength);
							bFound = true;
							break;
						}
					}
				}

				returnValue = parser.GetClassOfService(ClassOfServiceRecord, this.ClassOfServiceStart, this.ClassOfServiceLength,
					ref serviceClass, objectID, fieldPosition, fieldLength, ref recipCOS);
			}

			return returnValue;
		}

		/// <summary>
		/// Accepts either an object and a field name given separately, or a combined Object+Field
		/// string in rawObject split at the first '+'. For example ACCOUNT+BALANCE looks up field
		/// BALANCE in object ACCOUNT, and rawField is then ignored. The object is found by name
		/// first, ignoring case, then by exact ID, and null is returned when no object matches.
		/// </summary>
		public StatementField FindField(string rawObject, string rawField)
		{
			StatementField field = null;
			string objName = rawObject;
			string fieldName = string.Empty;
			if (rawField != string.Empty)
			{
				fieldName = rawField;
			}

			int plus = -1;
			if ((plus = objName.IndexOf("+")) > -1)
			{ //will look like ObjectName+FIElDName
				fieldName = objName.Substring(plus + 1);
				objName = objName.Substring(0, plus);
			}

			ExternalStatementObject obj_nm = GetObjectByName(objName);
			if (obj_nm == null)
			{
				obj_nm = GetObjectByID(objName);
			}
			if (obj_nm != null)
			{
				field = obj_nm.GetFieldByName(fieldName);
			}

			return field;
		}
		#endregion


		/// <summary>
		/// Steps through text-search hits: position 1 starts a search and position 2 returns the
		/// next hit. A position-1 call with the stored text restarts from the existing first hit.
		/// New text clears the hits, loads the document and lets the rendering engine search it.
		/// Returns 0 with page and rectHit set for a hit, 1 when no hit is left, and the third
		/// constant when nothing was searched: empty text, another position value, or position 2
		/// without an active search.
		/// </summary>
		public long GetTextSearchHits(string searchString, bool caseSensitive, int position, ref int page, ref Meldanix.Drawing.RECT rectHit)
		{
			const long resultOk = 0L;
			const long resultNoMoreHits = 1L;
			const long resultNotSearched = 0x08004005L;
			long retCode = resultNotSearched;


			if (StringUtils.IsNotNullOrEmpty(searchString))
			{
				if (position == 1 || position == 2)
				{
					if (position == 2 && StringUtils.IsNotNullOrEmpty(CurrentSearchText))
					{
						// Once the index passes Count, every further position-2 call keeps
						// returning the no-more-hits code until a new position-1 call.
						CurrentSearchPos++;
						if (CurrentSearchPos < SearchHits.Count)
						{
							DynamicDocSearchHit hit = SearchHits[CurrentSearchPos];
							page = hit.page;
							// Hits store top and height with Top above Bottom in value, so Bottom
							// is ypos minus height. For example a hit at xpos 100, ypos 700 with
							// width 50 and height 12 becomes Left 100, Top 700, Right 150, Bottom
							// 688.
							rectHit = new Meldanix.Drawing.RECT { Left = hit.xpos, Top = hit.ypos, Right = hit.xpos + hit.width, Bottom = hit.ypos - hit.height };
							retCode = resultOk;
						}
						else
						{
							retCode = resultNoMoreHits;
						}
					}
					else if (CurrentSearchText.CompareTo(searchString) == 0 && position == 1)
					{
						// The stored text is lower-cased for searches that ignore case, so this
						// shortcut applies only when the new string equals that stored form
						// exactly; otherwise a fresh search runs.
						CurrentSearchPos = 0;
						if (CurrentSearchPos < SearchHits.Count)
						{
							DynamicDocSearchHit hit = SearchHits[CurrentSearchPos];
							page = hit.page;
							rectHit = new Meldanix.Drawing.RECT { Left = hit.xpos, Top = hit.ypos, Right = hit.xpos + hit.width, Bottom = hit.ypos - hit.height };
							retCode = resultOk;
						}
						else
						{
							retCode = resultNoMoreHits;
						}
					}
					else if (position == 1)
					{
						CurrentSearchPos = -1;
						SearchHits.Clear();
						CurrentSearchText = searchString;
						if (!caseSensitive)
						{
							CurrentSearchText = CurrentSearchText.ToLower();
						}

						string sTempODFFile = null;
						if (GetODFFile(out sTempODFFile))
						{
							int retCode2 = ParseDescriptorFile(sTempODFFile);
							if (retCode2 == CoreDynamicDocument.PARSE_OK)
							{
								using (Stream stream = getPageStream())
								{
									var layoutFile = string.Empty;
									if (GetLayoutFileXML(out layoutFile))
									{
										System.Text.Encoding _enc = StreamUtils.GetEncodingForSystem(
											_session.DataSourceName, stream, DisplayType.DynamicDocument);
										using (StatementRenderingEngine engine = new StatementRenderingEngine(layoutFile, this,
											new StreamReader(stream, _enc)))
										{
											// SearchHits is read right after this call, so the
											// engine's search must have filled it before
											// returning; AddSearchHit is the method here that
											// appends hits.
											engine.GetTextSearchHits(this, CurrentSearchText, caseSensitive, false);
										}
									}
								}

							}
						}

						// If any load step failed, SearchHits stays empty and the call reports no
						// hits rather than a separate error.
						CurrentSearchPos = 0;
						if (CurrentSearchPos < SearchHits.Count)
						{
							DynamicDocSearchHit hit = SearchHits[CurrentSearchPos];
							page = hit.page;
							rectHit = new Meldanix.Drawing.RECT { Left = hit.xpos, Top = hit.ypos, Right = hit.xpos + hit.width, Bottom = hit.ypos - hit.height };
							retCode = resultOk;
						}
						else
						{
							retCode = resultNoMoreHits;
						}
					}
				}
			}

			return retCode;
		}

		// FQN: Meldanix.Core.CoreDynamicDocument.AddSearchHit
		/// <summary>Adds the search hit.
		/// <para>Deprecated for 9.0</para></summary>
		/// <param name="npage"></param>
		/// <param name="rectHit"></param>
		/// <param name="entireText"></param>
		public void AddSearchHit(int npage, Meldanix.Drawing.RECT rectHit, string entireText)
		{
			// Stores a hit as a corner plus a size: width is Right - Left and height is Top -
			// Bottom, the inverse of how GetTextSearchHits rebuilds the rectangle.
			DynamicDocSearchHit hit = new DynamicDocSearchHit();
			hit.page = npage;
			hit.xpos = rectHit.Left;
			hit.ypos = rectHit.Top;
			hit.width = rectHit.Right - rectHit.Left;
			hit.height = rectHit.Top - rectHit.Bottom;
			this.SearchHits.Add(hit);
		}

		#region ODF file methods
		/// <summary>
		/// Gets ODF file (from cache if available) and returns full-path to temp file.
		/// </summary>
		/// <param name="tempODFFilePath">Output string to full-path to temp file</param>
		/// <returns>Successful</returns>
		private bool GetODFFile(out string tempODFFilePath)
		{
			// The extracted descriptor is cached per batch under BatchID, so every page and
			// document of one batch reuses one temp file. On a miss the full file stream is copied
			// by ResolveODFFile, and the cache is trimmed before the new entry goes in.
			TempFile tempOdfFile;
			CacheMap odfFileCache = StatementCacheManager.GetCache(_session, CacheKey.DynamicDocumentODFFile);
			string batchKey = System.Convert.ToString(Page.Document.BatchID);

			if (!odfFileCache.TryGetValue(batchKey, out tempOdfFile))
			{
				// Not cached, generate the temp file and store it
				using (System.IO.Stream oFileStream = getFileStream())
				{
					if (!ResolveODFFile(oFileStream, out tempOdfFile))
					{
						// On failure the new temp file is disposed rather than cached.
						tempOdfFile?.Dispose();
						tempODFFilePath = string.Empty;
						return false;
					}
				}

				StatementCacheManager.VerifyCacheSize(odfFileCache);
				// If another caller stored an entry for the batch in the meantime, the update
				// callback disposes that entry and keeps this one, so only one temp file stays
				// referenced.
				odfFileCache.AddOrUpdate(batchKey, tempOdfFile, (k, v) =>
				{
					(v as IDisposable)?.Dispose();
					return tempOdfFile;
				});
			}

			tempODFFilePath = tempOdfFile.FilePath;
			return true;
		}
		#endregion ODF file methods

		#region Layout file methods

		/// <summary>
		/// Generates the layout file (XML version) and returns the full-path to the temp file.
		/// </summary>
		/// <param name="tempXMLFilePath">Out string to full path to temp file.</param>
		/// <returns>Success</returns>
		private bool GetLayoutFileXML(out string tempXMLFilePath)
		{
			// Get layout file, store if not in cache
			string layoutFile = string.Empty;
			string classOfService = string.Empty;
			long statementId = 0;

			// Needs a parsed descriptor, since ResolveLayoutFilename reads the class of service
			// through it. The converted XML is cached per layout path, so documents that share a
			// layout share one XML temp file.
			if (ResolveLayoutFilename(Page, this, ref layoutFile, ref statementId, ref classOfService) && 
				StringUtils.IsNotNullOrEmpty(layoutFile))
			{
				// Check if the file is already in the cache
				TempFile tempXMLFile;
				CacheMap layoutCache = StatementCacheManager.GetCache(_session, CacheKey.DynamicDocumentStatementLayout);
				if (!layoutCache.TryGetValue(layoutFile, out tempXMLFile))
				{
					// File wasn't cached, generate it and cache it
					tempXMLFile = CoreUtility.GetTempFileStorage(_session).CreateNewTempFile(ExtensionString.xml, false);
					tempXMLFilePath = tempXMLFile.FilePath;
					// ConvertSMTtoXML writes the XML into the new temp file; a failed conversion
					// disposes that file and returns false without caching anything.
					if (!ConvertSMTtoXML(layoutFile, tempXMLFilePath))
					{
						tempXMLFile?.Dispose();
						tempXMLFilePath = string.Empty;
						return false;
					}

					StatementCacheManager.VerifyCacheSize(layoutCache);
					layoutCache.AddOrUpdate(layoutFile, tempXMLFile, (k, v) =>
					{
						(v as IDisposable)?.Dispose();
						return tempXMLFile;
					});
				}
				tempXMLFilePath = tempXMLFile.FilePath;
				return true;
			}

			tempXMLFilePath = string.Empty;
			return false;
		}
		#endregion Layout file methods

		#region Image file cache methods
		/// <summary>
		/// Tries to get the page from the cached image files.
		/// </summary>
		/// <param name="pageNumber">Zero-based page number.</param>
		/// <param name="imageTempFile">Full-path to image file.</param>
		/// <returns>True if successful; false otherwise.</returns>
		private bool TryGetCachedPage(int pageNumber, out string imageTempFile)
		{
			// A hit needs a cached list for this document ID and an index below that list's count.
			imageTempFile = string.Empty;
			List<TempFile> imageTempFiles;
			if (StatementCacheManager.GetCache(_session, CacheKey.DynamicDocumentImageFiles)
				.TryGetValue(System.Convert.ToString(Page.DocumentID), out imageTempFiles) &&
				pageNumber < imageTempFiles.Count)
			{
				imageTempFile = imageTempFiles[pageNumber].FilePath;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Cache generated images as temporary files on disk.
		/// </summary>
		/// <param name="images">List of image full-paths.</param>
		private void CacheImageFiles(List<TempFile> images)
		{
			// The cache is trimmed first. When a list for the document already exists, each file
			// of the old list is disposed and the new list takes its place.
			CacheMap imagesCache = StatementCacheManager.GetCache(_session, CacheKey.DynamicDocumentImageFiles);
			StatementCacheManager.VerifyCacheSize(imagesCache);
			imagesCache.AddOrUpdate(System.Convert.ToString(Page.DocumentID), images, (k, v) =>
			{
				(v as List<TempFile>)?.ForEach(f => f?.Dispose());
				return images;
			});
		}
		#endregion Image file cache methods

		// FQN: Meldanix.Core.CoreDynamicDocument.DISTKEY
		public enum DISTKEY : long
		{
			/// <summary>
			/// Values accepted as distribution keys in a DISTMAP entry; unknown is the one value
			/// ReadDistMap rejects by name.
			/// </summary>
			customername = 0,
			customerid = 1,
			emailaddress = 2,
			faxnumber = 3,
			streetaddress1 = 4,
			streetaddress2 = 5,
			streetaddress3 = 6,
			institution = 7,
			password = 8, 
			cdrecipient = 9,
			cdaddress = 10,
			cdcitystatezip = 11,
			cdstatementdate = 12,
			unknown = 13,
		}

		// FQN: Meldanix.Core.CoreDynamicDocument.OMRKEY
		public enum OMRKEY : long
		{
			/// <summary>
			/// Keys that SetOMRField switches on; ReadOMRKeys maps the first, second and third item
			/// to them in that order.
			/// </summary>
			OMRfirst = 0,
			OMRmiddle = 1,
			OMRlast = 2,
		}

		// FQN: Meldanix.Core.CoreDynamicDocument.SORTOPERATION
		public enum SORTOPERATION : long
		{
			none = 0,
			ascending = 1,
			descending = 2,
		}

	}

}
