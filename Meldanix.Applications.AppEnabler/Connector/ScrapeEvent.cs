/*
 * Turns the XML of a scrape event into typed objects and two derived strings, and can also render
 * the parsed result as a local HTML page. LoadAndParseXml loads the text and calls ParseXML.
 * ParseXML runs ProcessXML, which sends each direct child of the root element, by its name, to a
 * Process method that fills a list or a single-valued field. It then runs CreateProcessedXML and
 * CreateXMLSIK, which read what ProcessXML left behind. Placeholder names are shortened inside the
 * XmlDocument before it is serialized again, and the unique-keyword map must be full before the
 * SIK string is built. The lists are only ever appended to, so parsing again on the same instance
 * adds entries rather than replacing them.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.Web;
using System.Linq;

namespace Meldanix.Applications.AppEnabler.Connector
{
	/// <summary>
	/// This class represents all the information included in an AppEnabler Scrape Event
	/// in a way thats easy to read and manipulate.
	/// </summary>
	[DataContract]
	public class ScrapeEvent
	{
		public const string DEFAULTAPPNAME = "<< DefaultConnection >>";
		public const string DEFAULTSCREENNAME = "<< DefaultCategory >>";

		/// <summary>
		/// Holds the input text only after it loaded as XML. A failed load leaves it at its earlier
		/// value, which is null on a fresh instance.
		/// </summary>
		protected string _xml;
		/// <summary>
		/// An indented copy of the parsed document, written by CreateProcessedXML. It includes the
		/// edits ProcessDocCompPlaceholder made to the nodes, while _xml keeps the text exactly as
		/// received.
		/// </summary>
		protected string _processedXML;
		/// <summary>
		/// A compact SCRAPE string that CreateXMLSIK builds from the unique keyword map and the
		/// document type list.
		/// </summary>
		protected string _xmlSIK;
		/// <summary>
		/// Both mode flags come from the ADDITIONALINFO element, and any non-zero number there
		/// counts as true.
		/// </summary>
		private bool _GeneratedForLiveMode;
		private bool _GeneratedForDiscoveryMode;
		private string _appName;
		/// <summary>
		/// Set only when a patient window or viewer URL attributes element carries exactly one
		/// attribute, named bannertype. Otherwise it stays null, or keeps an earlier value.
		/// </summary>
		private string _bannerType;
		/// <summary>
		/// Stays false unless a DOCPACKETATTRIBUTES element sets it. ProcessDocPacketAttributes
		/// holds the parsing rules, which fall back to false on anything unexpected.
		/// </summary>
		private bool _createDocPacketPrimaryDocIfMissingDocHandle;

		/// <summary>
		/// Single-valued parts. A later element of the same kind replaces an earlier one. Each
		/// stays null when its element is absent, and several also stay null when their required
		/// attributes fail to convert.
		/// </summary>
		private Screen _screen;
		private Hotspot _hotspot;
		private FolderType _folderType;
		private DocTrackingFolderType _docTrackingFolderType;
		private WorkflowInfo _workflowInfo;
		private DocCompInfo _doccompInfo;
		private CustomQueryType _customQueryType;
		private EFormType _eformType;
		private CaseViewerInfo _caseViewerInfo;

		/// <summary>
		/// Multi-valued parts, with one entry per matching element in document order. They start
		/// empty, so the rendering loops run without null checks.
		/// </summary>
		private List<Context> _contextList = new List<Context>();
		private List<Keyword> _keywordList = new List<Keyword>();
		private List<KeywordEx> _keywordExList = new List<KeywordEx>();
		private List<WorkviewFilter> _WorkviewFilterList = new List<WorkviewFilter>();
		private List<WorkviewAttribute> _WorkviewAttributeList = new List<WorkviewAttribute>();
		private List<DocType> _docTypeList = new List<DocType>();
		private List<SystemDate> _systemDateList = new List<SystemDate>();
		private List<UnityFormField> _UnityFormFieldList = new List<UnityFormField>();
		private List<UnityForm> _UnityFormList = new List<UnityForm>();

		/// <summary>
		/// Maps a keyword id to the KEYWORD or SEARCHKEYWORD node with the shortest name seen for
		/// that id. CreateXMLSIK writes one entry per id from this map.
		/// </summary>
		private Dictionary<long, XmlNode> _receivedUniqueKeywords = new Dictionary<long, XmlNode>();

		/// <summary>
		/// Default construcutor.
		/// Set the test properties manually.
		/// </summary>
		public ScrapeEvent()
		{
		}

		/// <summary>
		/// Create a new ScrapeEvent.
		/// </summary>
		/// <param name="xml">The XML that the Scrape Event contained.</param>
		public ScrapeEvent(string xml)
		{
			// Exceptions from the Process methods, such as a missing required attribute, are not
			// caught and leave the constructor. Text that is not well-formed XML instead yields an
			// event with empty lists and null fields.
			LoadAndParseXml(xml);
		}

       /// <summary>
       /// Loads the and parse XML.
       /// </summary>
       /// <param name="xml">The XML.</param>
		private void LoadAndParseXml(string xml)
		{
			// Parses into a new XmlDocument. Any load error returns early and leaves every field
			// untouched, so on a fresh instance a failed load shows only as XML still being null.
			XmlDocument doc = new XmlDocument();
			try
			{
				XmlReaderSettings settings = new XmlReaderSettings();

				// Ignore lets a document that contains a DOCTYPE declaration load instead of
				// failing, as it would under the default Prohibit setting, and nothing from that
				// DTD is processed.
				settings.DtdProcessing = DtdProcessing.Ignore;
				using ( var reader = new StringReader(xml) )
                {
				    using ( XmlReader readr = XmlReader.Create( reader, settings ) )
						{
                            doc.Load(readr);
						}
                }
			}
			catch (Exception)
			{
				return;
			}

			// Assigned after the load succeeded but before ParseXML, so XML is available even if a
			// Process method throws later.
			_xml = xml;
			ParseXML(doc);
		}

		/// <summary>
		/// Get an array of all the keywords the client can provide to the Scrape Event.
		/// </summary>
		/// <returns>An array of the Keyword objects for the Scrape Event.</returns>
		public Keyword[] CreateKeywordArray()
		{
			// Returns a new array, so changing its slots leaves KeywordList as it was.
			return KeywordList.ToArray();
		}

      /// <summary>
      /// Displays the demo mode.
      /// </summary>
      /// <param name="xml">The XML.</param>
      /// <returns></returns>
		public bool DisplayDemoMode( string xml )
		{
			// Parses xml into this instance first. Because parsing appends, calling this on an
			// event already built from XML makes its lists appear twice in the page. If xml fails
			// to load, the page shows whatever state the instance already had.
			LoadAndParseXml( xml );

			// Never set to false. The method returns true whenever it returns, and errors from
			// writing the file or starting the process propagate as exceptions.
			bool success = true;

			//create the temporary HTML file and display it
			string tmpFolder = Path.GetTempPath();
			// A fixed file name in the user's temp folder. Each call overwrites the previous page,
			// and calls made at the same time write to the same file.
			string fileName = tmpFolder + "AEDemoModeEvent.html";
			string encodedText;

           // bool append needs to be fasle to always create a new file first
			bool append = false;

			// Encoding.Unicode writes UTF-16 little-endian with a byte order mark, so the browser
			// can detect the encoding without a charset meta tag.
			StreamWriter writer = new StreamWriter( fileName, append, Encoding.Unicode );
			try
			{
				//html declaration
				writer.WriteLine( "<!DOCTYPE html>" );
				writer.WriteLine( "<html>" );

				//header
				writer.WriteLine( "<head>" );
				writer.WriteLine( "<title>AppEnabler Demo Mode Event</title>" );

				writer.WriteLine( "<style>" );
				writer.WriteLine( "td {border:.5pt solid windowtext;background:LightSteelBlue;}" );
				writer.WriteLine( "th {border:1pt solid windowtext;background:SteelBlue;color:WhiteSmoke;}" );
				writer.WriteLine( "body {background:WhiteSmoke;}" );
				writer.WriteLine( "table {border:2pt; border-collapse:collapse; width:80%}" );

				writer.WriteLine( "textarea { background-color:#e5fff3; width: 80%}" );
				writer.WriteLine( ".buttonToApplyStyle {" );
				writer.WriteLine( "  text-align: left;" );
				writer.WriteLine( "  border-color: #BE952C #A68226 #9B7924;" );
				writer.WriteLine( "  background: linear-gradient(#FEE6B0 0%, #EEBA37 100%) repeat scroll 0% 0% #EEBA37;" );
				writer.WriteLine( "  background-color:#EEEEEE;" );
				writer.WriteLine( "  width:200px; " );
				writer.WriteLine( "  padding:2px 6px 2px 6px;" );
				writer.WriteLine( "  border-top:2px;" );
				writer.WriteLine( "  border-top: 1px solid #CCCCCC;" );
				writer.WriteLine( "  border-right: 1px solid #333333;" );
				writer.WriteLine( "  border-bottom: 1px solid #333333;" );
				writer.WriteLine( "  border-left: 1px solid #CCCCCC;" );
				writer.WriteLine( "}" );
			 
				// The URI tools start hidden. On the first toggle the inline style is empty, not
				// 'block', so toggleVisibilityByID takes its else branch and shows them.
				writer.WriteLine( "#divAEURIInformationArea { display: none; }" );
			    
				writer.WriteLine( "</style>" );

				writer.WriteLine( "<script type=\"text/javascript\">" );

				// Runs once when the page loads and again on every keystroke in the raw XML box,
				// so the generated URI follows each edit. Typing directly in the URI box only
				// refreshes the length display.
				writer.WriteLine( "function onbodyload()" );
				writer.WriteLine( "{" );
				writer.WriteLine( "  decodeAndGenerateURI();" );
				writer.WriteLine( "  document.getElementById('textareaRawScrapeEvent').onkeyup = function() {" );
				writer.WriteLine( "      decodeAndGenerateURI();" );
				writer.WriteLine( "  }" );
				writer.WriteLine( "  document.getElementById('textareaFinalAEURI').onkeyup = function() {" );
				writer.WriteLine( "      document.getElementById('divTotalLength').innerHTML = 'AE URI total length: <span style=\"color:blue;font-size:50px\">' + document.getElementById('textareaFinalAEURI').value.length + '</span>';" );
				writer.WriteLine( "  }" );
				writer.WriteLine( "}" );
				writer.WriteLine( "" );

				writer.WriteLine( "function charToASCII(c)" );
				writer.WriteLine( "{" );
				writer.WriteLine( "  return '&#' + c.charCodeAt(0) + ';';" );
				writer.WriteLine( "}" );
				writer.WriteLine( "function stringToASCII(str)" );
				writer.WriteLine( "{" );
				// Each non-ASCII UTF-16 code unit becomes a numeric character reference, so 'é'
				// becomes '&#233;'. This lets btoa see only ASCII, since it throws on characters
				// above U+00FF.
				writer.WriteLine( "  return str.replace(/[^\\x00-\\x7F]/g, charToASCII);" );
				writer.WriteLine( "}" );

				// Input shorter than the 32-character minimal sample disables both buttons and
				// leaves the URI box with its last contents.
				writer.WriteLine( "function decodeAndGenerateURI()" );
				writer.WriteLine( "{" );
				writer.WriteLine( "  var unencoded = document.getElementById('textareaRawScrapeEvent').value;" );
				writer.WriteLine( "  var minimumScrapeEvent = '<Scrape><Context name=></Scrape>'" );
				writer.WriteLine( "  if (unencoded.length < minimumScrapeEvent.length)" );
				writer.WriteLine( "  {" );
				writer.WriteLine( "      document.getElementById('btnOpenAEURIInIFrame').disabled = true;" );
				writer.WriteLine( "      document.getElementById('btnOpenAEURIInNewWindow').disabled = true;" );
				writer.WriteLine( "  }" );
				writer.WriteLine( "  else" );
				writer.WriteLine( "  {" );
				writer.WriteLine( "      try {" );
				writer.WriteLine( "          var asciival = stringToASCII(unencoded);" );
				// btoa produces standard Base64. The next three replacements turn '+', '/' and '='
				// into '-', '_' and ','. For example, 'a' encodes as 'YQ==' and becomes 'YQ,,',
				// which leaves no characters that need escaping in the query string.
				writer.WriteLine( "          var encodedval = window.btoa(asciival);" );
				writer.WriteLine( "          var origBase64Str = encodedval;" );
				writer.WriteLine( "          var replacedBase64Str = origBase64Str;" );
				writer.WriteLine( "         replacedBase64Str = replacedBase64Str.replace(/\\+/g, '-');" );
				writer.WriteLine( "         replacedBase64Str = replacedBase64Str.replace(/\\//g, '_');" );
				writer.WriteLine( "         replacedBase64Str = replacedBase64Str.replace(/\\=/g, ',');" );
				writer.WriteLine( "          document.getElementById('textareaFinalAEURI').value = 'onbase://ae/xml/?xmlInfo=' + replacedBase64Str;" );
				writer.WriteLine( "          document.getElementById('btnOpenAEURIInIFrame').disabled = false;" );
				writer.WriteLine( "          document.getElementById('btnOpenAEURIInNewWindow').disabled = false;" );
				writer.WriteLine( "      }" );
				// On any exception both buttons are disabled and the error message replaces the
				// URI, so a stale URI cannot be opened.
				writer.WriteLine( "      catch (err) {" );
				writer.WriteLine( "          document.getElementById('btnOpenAEURIInIFrame').disabled = true;" );
				writer.WriteLine( "          document.getElementById('btnOpenAEURIInNewWindow').disabled = true;" );
				writer.WriteLine( "          document.getElementById('textareaFinalAEURI').value = 'Failed to process AE Scrape Event XML string(non-ASCII characters are not supported at this moment). Error Message: ' + err;" );
				writer.WriteLine( "      }" );
				// Sizes the URI box at one row per 150 characters plus two, so a 450-character URI
				// gives 3 + 2 = 5 rows.
				writer.WriteLine( "      document.getElementById('textareaFinalAEURI').rows = document.getElementById('textareaFinalAEURI').value.length / document.getElementById('textareaFinalAEURI').cols + 2;" );
				writer.WriteLine( "      document.getElementById('divTotalLength').innerHTML = 'AE URI total length: <span style=\"color:blue;font-size:50px\">' + document.getElementById('textareaFinalAEURI').value.length + '</span>';" );
				writer.WriteLine( "  }" );
				writer.WriteLine( "  return false" );
				writer.WriteLine( "}" );
				writer.WriteLine( "" );

				// Opens the URI in a new window and sets a 3000 ms timer that closes that window.
				writer.WriteLine( "function onOpenAEURIInNewWindow()" );
				writer.WriteLine( "{" );
				writer.WriteLine( "  var finalAEURI= document.getElementById('textareaFinalAEURI').value;" );
				writer.WriteLine( "  tempWindow = window.open(finalAEURI);" );
				writer.WriteLine( "  var timerVar=setInterval(function(){onTimerTimeout()},3000);" );
				writer.WriteLine( "  function onTimerTimeout() {" );
				writer.WriteLine( "      tempWindow.close();" );
				writer.WriteLine( "      windows.clearInterval(timerVar);" );
				writer.WriteLine( "  }" );
				writer.WriteLine( "}" );

				writer.WriteLine( "function onOpenAEURIInIFrame()" );
				writer.WriteLine( "{" );
				// Removes the previous hidden frame first, so each click starts a fresh navigation
				// to the URI and the page never holds more than one such frame.
				writer.WriteLine( "  var oldiframe = document.getElementById('iframeHiddenIFrame');" );
				writer.WriteLine( "  if (oldiframe) { oldiframe.parentNode.removeChild(oldiframe);};" );
				writer.WriteLine( "  var finalAEURI = document.getElementById('textareaFinalAEURI').value;" );
				writer.WriteLine( "  var newiframe = document.createElement('iframe');" );
				writer.WriteLine( "  newiframe.setAttribute('id', 'iframeHiddenIFrame');" );
				writer.WriteLine( "  newiframe.src = finalAEURI;" );
				writer.WriteLine( "  newiframe.style.display = 'none';" );
				writer.WriteLine( "  document.body.appendChild(newiframe);" );
				writer.WriteLine( "}" );

				writer.WriteLine( "function toggleVisibilityByID(elementID)" );
				writer.WriteLine( "{" );
				writer.WriteLine( "  var e = document.getElementById(elementID);" );
				writer.WriteLine( "  if(e.style.display == 'block'){ e.style.display = 'none';}" );
				writer.WriteLine( "  else { e.style.display = 'block';}" );
				writer.WriteLine( "}" );

				writer.WriteLine( "function toggleVisibilityOfAEURIAreas()" );
				writer.WriteLine( "{" );
				writer.WriteLine( "  toggleVisibilityByID('divAEURIInformationArea');" );
				writer.WriteLine( "}" );

				writer.WriteLine( "</script>" );

				//close header
				writer.WriteLine( "</head>" );

				writer.WriteLine( "<body onload=\"onbodyload()\">" );
				writer.WriteLine( "<button class='buttonToApplyStyle' id='btnToggleAEURI' onclick='toggleVisibilityOfAEURIAreas()'>Show/Hide AE URI areas</button><br>" );
				writer.WriteLine( "<br>" );

				writer.WriteLine( "<div id='divAEURIInformationArea'>" );
				writer.WriteLine( "<textarea cols=\"150\" rows=\"20\" id=\"textareaRawScrapeEvent\">" );
				// The raw XML is HTML-encoded so its markup appears inside the textarea as text.
				// The browser decodes it again, so the script reads the original XML from the
				// textarea's value.
				string converted = HttpUtility.HtmlEncode( XML );
				writer.WriteLine( converted );
				writer.WriteLine( "</textarea><br>" );
				writer.WriteLine( "<div id='divTotalLength'>AE URI total length: </div>" );
				writer.WriteLine( "<textarea cols=\"150\" rows=\"20\" id=\"textareaFinalAEURI\">" );
				StringBuilder uriText = new StringBuilder( 500 );
				// Only the URI prefix is written here. onbodyload replaces the whole box with a
				// generated URI when the raw XML is at least 32 characters long.
				uriText.Append( "onbase://ae/xml?xmlInfo=" );
				string uriString = uriText.ToString();
				writer.WriteLine( uriString );
				writer.WriteLine( "</textarea>" );
				writer.WriteLine( "<p><button class='buttonToApplyStyle' id='btnOpenAEURIInIFrame' onclick='onOpenAEURIInIFrame()'>Open AE URI in iFrame</button>" );
				writer.WriteLine( "<p><button class='buttonToApplyStyle' id='btnOpenAEURIInNewWindow' onclick='onOpenAEURIInNewWindow()'>Open AE URI in new window</button> <span>Beware of IE's length limits (e.g. 507 bytes)<span>" );
				writer.WriteLine( "" );
				writer.WriteLine( "</div>" );

				//Table 1: Event Info
				writer.WriteLine( "<table id='tableEventInfo'>" );
				writer.WriteLine( "<caption><b><big>Event Info</big></b></caption>" );
				writer.WriteLine( "<tr>  <th>Type</th>    <th>Name</th>  </tr>" );
				writer.WriteLine( "" );

				// The Screen and Hotspot cells stay empty when those parts were not parsed.
				// Hotspot is also null when any of its numeric attributes failed to convert.
				writer.WriteLine( "<tr><td>Screen</td> <td>" );
				if ( Screen != null ) {
					encodedText = HttpUtility.HtmlEncode( Screen.Name );
					writer.WriteLine( encodedText );
				}
				writer.WriteLine( "</td></tr>" );

				writer.WriteLine( "<tr><td>Hotspot</td> <td>" );
				if ( Hotspot != null ) {
					encodedText = HttpUtility.HtmlEncode( Hotspot.Name );
					writer.WriteLine( encodedText );
				}
				writer.WriteLine( "</td></tr>" );

				writer.WriteLine( "<tr><td>Allow Live Document Retrieval</td> <td>" );
				if ( Hotspot != null ) {
					// Written through WriteLine(bool), which prints True or False.
					writer.WriteLine( Hotspot.AllowLiveDocumentRetrieval );
				}
				writer.WriteLine( "</td></tr>" );

				writer.WriteLine( "<tr><td>Allow Live Exceptions</td> <td>" );
				if ( Hotspot != null ) {
					writer.WriteLine( Hotspot.AllowLiveException );
				}
				writer.WriteLine( "</td></tr>" );

				writer.WriteLine( "</table></br>" );

				//Table 2: Contexts
				writer.WriteLine( "<table id=\"tableContexts\">" );
				writer.WriteLine( "<caption><b><big>Context(s)</big></b></caption>" );
				writer.WriteLine( "<tr> <th>Name</th>  </tr>" );
				foreach ( Context context in ContextList ) {
					writer.WriteLine( "<tr><td>" );
					encodedText = HttpUtility.HtmlEncode( context.LocalName );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}

				writer.WriteLine( "</table></br>" );

				//Table 3: Document Types
				writer.WriteLine( "<table id=\"tableDocumentTypes\">" );
				writer.WriteLine( "<caption><b><big>Document Type(s)</big></b></caption>" );
				writer.WriteLine( "<tr> <th>ID</th> <th>Name</th>  </tr>" );
				foreach ( DocType docType in DocTypeList ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( docType.ID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( docType.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}

				writer.WriteLine( "</table></br>" );




				//Table 4: Retrieval Keywords
				writer.WriteLine( "<table id=\"tableRetrievalKeywords\">" );
				writer.WriteLine( "<caption><b><big>Retrieval Keyword(s)</big></b></caption>" );
				writer.WriteLine( "<tr> <th>ID</th> <th>Name</th>  <th>Value</th> </tr>" );
				// This table lists only keywords and system dates whose IndexOnly is false. The
				// all-keywords table below repeats them together with the index-only ones, and
				// adds extended keywords, WorkView attributes and Unity form fields.
				foreach ( Keyword keyword in KeywordList ) {
					//Skip the keyword that are marked with indexOnly property
					if ( keyword.IndexOnly ) {
						continue;
					}
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( keyword.ID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( keyword.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( keyword.Value );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				foreach ( SystemDate systemDate in SystemDateList ) {
					//Skip the system date that are marked with indexOnly property
					if ( systemDate.IndexOnly ) {
						continue;
					}
					writer.WriteLine( "<tr><td>" );
					// The enum is converted back to its number, which is the id attribute
					// ProcessSystemDate cast it from.
					writer.WriteLine( Convert.ToInt64( systemDate.SystemDateType ) );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( systemDate.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( systemDate.Value );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );

				//Table 5: All Keywords
				writer.WriteLine( "<table id=\"tableAllKeywords\">" );
				writer.WriteLine( "<caption><b><big>All Keyword(s)</big></b></caption>" );
				writer.WriteLine( "<tr> <th>ID</th> <th>Name</th>  <th>Value</th> </tr>" );
				foreach ( Keyword keyword in KeywordList ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( keyword.ID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( keyword.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( keyword.Value );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				foreach ( SystemDate systemDate in SystemDateList ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( Convert.ToInt64( systemDate.SystemDateType ) );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( systemDate.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( systemDate.Value );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				foreach ( KeywordEx keyword in KeywordExList ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( keyword.ID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( keyword.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( keyword.Value );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				foreach ( WorkviewAttribute wvAttribute in WorkviewAttributeList ) {
					writer.WriteLine( "<tr><td>" );
					// WorkView attributes carry a string DottedID instead of a numeric ID, so it
					// is HTML-encoded like the names.
					encodedText = HttpUtility.HtmlEncode( wvAttribute.DottedID );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( wvAttribute.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( wvAttribute.Value );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				foreach ( UnityFormField unityFormField in UnityFormFieldList ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( unityFormField.ID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( unityFormField.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( unityFormField.Value );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );

				//Table 6: Custom Query
				writer.WriteLine( "<table id=\"tableCustomQueries\">" );
				writer.WriteLine( "<caption><b><big>Custom Queries</big></b></caption>" );
				writer.WriteLine( "<tr> <th>ID</th> <th>Name</th>  </tr>" );
				// The custom query, tracking folder, folder, workflow, e-form and composition
				// tables each hold at most one row, because each part is a single field.
				if ( CustomQueryType != null ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( CustomQueryType.ID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( CustomQueryType.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );

				//Table 7: Document Tracking Folders
				writer.WriteLine( "<table id=\"tableDocumentTrackingFolders\">" );
				writer.WriteLine( "<caption><b><big>Document Tracking Folder(s)</big></b></caption>" );
				writer.WriteLine( "<tr> <th>ID</th> <th>Name</th>  </tr>" );
				if ( DocTrackingFolderType != null ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( DocTrackingFolderType.ID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( DocTrackingFolderType.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );

				//Table 8: Folders
				writer.WriteLine( "<table id=\"tableFolders\">" );
				writer.WriteLine( "<caption><b><big>Folder(s)</big></b></caption>" );
				writer.WriteLine( "<tr> <th>ID</th> <th>Name</th>  </tr>" );
				if ( FolderType != null ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( FolderType.ID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( FolderType.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );


				//Table 9: Workflow
				writer.WriteLine( "<table id=\"tableWorkflow\">" );
				writer.WriteLine( "<caption><b><big>Workflow</big></b></caption>" );
				writer.WriteLine( "<tr><th>Life Cycle ID</th><th>Life Cycle Name</th><th>Queue ID</th><th>Queue Name</th></tr>" );
				if ( WorkflowInfo != null ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( WorkflowInfo.LifeCycleID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( WorkflowInfo.LifeCycleName );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					writer.WriteLine( WorkflowInfo.QueueID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( WorkflowInfo.QueueName );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );



				//Table 10: EForms
				writer.WriteLine( "<table id=\"tableEForm\">" );
				writer.WriteLine( "<caption><b><big>E-Form(s)</big></b></caption>" );
				writer.WriteLine( "<tr><th>ID</th><th>Name</th></tr>" );
				if ( EFormType != null ) {
					writer.WriteLine( "<tr><td>" );
					// The ID column of the e-form table shows the document type ID the e-form was
					// constructed from.
					writer.WriteLine( EFormType.DocTypeID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( EFormType.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );

				//Table 11: Document Composition Templates
				writer.WriteLine( "<table id=\"tableDocumentComposition\">" );
				writer.WriteLine( "<caption><b><big>Document Composition Template(s)</big></b></caption>" );
				writer.WriteLine( "<tr><th>ID</th><th>Name</th></tr>" );
				if ( DocCompInfo != null ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( DocCompInfo.TemplateID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( DocCompInfo.TemplateName );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );

				//Table 12: WorkView
				writer.WriteLine( "<table id=\"tableWorkView\">" );
				writer.WriteLine( "<caption><b><big>WorkView</big></b></caption>" );
				writer.WriteLine( "<tr><th>Application ID</th><th>Application Name</th><th>Class ID</th><th>Class Name</th><th>Filter ID</th><th>Filter Name</th></tr>" );
				// Only the first parsed WorkView filter is shown, even when several WORKVIEW
				// elements were accepted.
				if ( WorkviewFilterList.Count > 0 ) {
					WorkviewFilter wvFilter = WorkviewFilterList[ 0 ];
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( wvFilter.WVApplicationID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( wvFilter.WVApplicationName );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					writer.WriteLine( wvFilter.WVClassID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( wvFilter.WVClassName );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					writer.WriteLine( wvFilter.WVFilterID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( wvFilter.WVFilterName );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );


				//Table 13: Extended Keywords
				writer.WriteLine( "<table id=\"tableExtendedKeywords\">" );
				writer.WriteLine( "<caption><b><big>Extended Keyword(s)</big></b></caption>" );
				writer.WriteLine( "<tr> <th>ID</th> <th>Name</th>  <th>Value</th> </tr>" );
				foreach ( KeywordEx kw in KeywordExList ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( kw.ID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( kw.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( kw.Value );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );

				//Table 14: WorkView Attributes
				writer.WriteLine( "<table id=\"tableWorkviewAttributes\">" );
				writer.WriteLine( "<caption><b><big>WorkView Attributes(s)</big></b></caption>" );
				writer.WriteLine( "<tr> <th>ID</th> <th>Name</th>  <th>Value</th> </tr>" );
				foreach ( WorkviewAttribute attr in WorkviewAttributeList ) {
					writer.WriteLine( "<tr><td>" );
					encodedText = HttpUtility.HtmlEncode( attr.DottedID );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( attr.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( attr.Value );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );

				//Table 15: Unity Forms
				writer.WriteLine( "<table id=\"tableUnityForms\">" );
				writer.WriteLine( "<caption><b><big>Unity Form(s)</big></b></caption>" );
				writer.WriteLine( "<tr> <th>ID</th> <th>Name</th>  <th>Revision Number</th> </tr>" );
				foreach ( UnityForm unityForm in UnityFormList ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( unityForm.ID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( unityForm.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					writer.WriteLine( unityForm.RevisionNum );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );

				//Table 16: Unity Form Fields
				writer.WriteLine( "<table id=\"tableUnityFormFields\">" );
				writer.WriteLine( "<caption><b><big>Unity Form Field(s)</big></b></caption>" );
				writer.WriteLine( "<tr> <th>ID</th> <th>Name</th>  <th>Value</th> </tr>" );
				foreach ( UnityFormField unityFormField in UnityFormFieldList ) {
					writer.WriteLine( "<tr><td>" );
					writer.WriteLine( unityFormField.ID );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( unityFormField.Name );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td>" );
					writer.WriteLine( "<td>" );
					encodedText = HttpUtility.HtmlEncode( unityFormField.Value );
					writer.WriteLine( encodedText );
					writer.WriteLine( "</td></tr>" );
				}
				writer.WriteLine( "</table></br>" );

				//end body tag
				writer.WriteLine( "</body>" );

				//end html
				writer.WriteLine( "</html>" );
			}
			finally {
				// Disposing in finally flushes and closes the file before Process.Start hands it
				// to another program, and still releases it when writing throws.
				if ( writer != null )
					writer.Dispose();
			}

			//display the temporary HTML file
			Process.Start( fileName );

			return success;
		}

		/// <summary>
		/// Validate XML.
		/// </summary>
		/// <param name="_value"></param>
		/// <returns></returns>
		public static string ValidateXML(string _value)
		{
			// Escapes all five predefined XML entities, so the result can sit inside a
			// double-quoted attribute as CreateXMLSIK places it. For example, say "hi" becomes say
			// &quot;hi&quot;.
			string command = _value;

			// '&' must be replaced first. If it came later, it would re-escape the entities made
			// by the other lines, turning 'a<b' into 'a&amp;lt;b' instead of 'a&lt;b'. A null
			// argument throws.
			command = command.Replace( "&", "&amp;");
			command = command.Replace( "<", "&lt;" );
			command = command.Replace( ">", "&gt;" );
			command = command.Replace( "'", "&apos;" );
			command = command.Replace( "\"", "&quot;" );

			return command;
		}

		/// <summary>
		/// Create a processed, indented version of the xml.
		/// </summary>
		/// <param name="xmlDoc"></param>
		protected void CreateProcessedXML(XmlDocument xmlDoc)
		{
			using ( StringWriter writer = new StringWriter() )
			{ 
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;
				// Indents by five spaces per nesting level and omits the XML declaration, so each
				// child of the root appears on its own line indented five spaces.
				settings.IndentChars = "     ";
				settings.OmitXmlDeclaration = true;

				using ( XmlWriter xmlWriter = XmlWriter.Create( writer, settings ) )
				{
				    // Write the document and auto-indent the output.
	                xmlDoc.WriteTo(xmlWriter);
				}

				// Read only after the inner using has disposed the XmlWriter. Disposing flushes
				// its buffered output into the StringWriter, and reading earlier could miss the
				// end of the document.
				_processedXML = writer.GetStringBuilder().ToString();
			}
		}

		/// <summary>
		/// Create the SIK XML.
		/// </summary>
		protected void CreateXMLSIK()
		{
			StringBuilder content = new StringBuilder( 100 );
			// Output shape: "<SCRAPE>\r\n<KEYWORD id="5" name="Acct" value="a&amp;b" indexonly="0"
			// dataType="1" />\r\n<DOCTYPE id="12" name="Invoice"/></SCRAPE>". There is one KEYWORD
			// line per unique id, and the DOCTYPE elements follow with no line breaks between
			// them.
			content.Append( "<SCRAPE>\r\n" );

			// AE v14.2 Build 1297 - KEYWORD END
			foreach ( KeyValuePair<long, XmlNode> entry in _receivedUniqueKeywords )
			{
				XmlNode node = entry.Value;
				// Only the name and value go through ValidateXML; id, indexonly and dataType are
				// copied as received. All five attributes are present on every stored node,
				// because ProcessKeyword reads each of them before the node is added to the map.
				string formattedString = string.Format( "<KEYWORD id={0} name={1} value={2} indexonly={3}  dataType={4} />\r\n", 
															"\"" + node.Attributes["id"].Value + "\"", 
															"\"" + ValidateXML( node.Attributes["name"].Value ) + "\"", 
															"\"" + ValidateXML( node.Attributes["value"].Value ) + "\"", 
															"\"" + node.Attributes["indexonly"].Value + "\"",
															"\"" + node.Attributes["dataType"].Value + "\"" );

				content.Append( formattedString );
			}

			// Document types come straight from _docTypeList, so unlike keywords they keep
			// duplicate ids and source order. Only the name is escaped, and the numeric id is
			// written with ToString.
			foreach ( DocType docType in _docTypeList )
			{
				string formattedString = string.Format( "<DOCTYPE id={0} name={1}/>", "\"" + docType.ID.ToString() + "\"", "\"" + ValidateXML( docType.Name ) + "\"" );

				content.Append( formattedString );
			}

			content.Append( "</SCRAPE>" );
			_xmlSIK = content.ToString();
		}

		/// <summary>
		/// Only this property, Screen, Hotspot and KeywordList carry DataMember attributes, so a
		/// DataContractSerializer writes just these four, under the names Connection, Category,
		/// Action and Keywords. EmitDefaultValue false omits Connection and Category when they are
		/// null.
		/// </summary>
		[DataMemberAttribute(Name = "Connection", EmitDefaultValue = false)]
		public string ApplicationName
		{
			get { return _appName; }
			set { _appName = value; }
		}

		/// <summary>
		/// Read-only. ProcessUniversalPatientViewerURLAttributes is the only code that sets it.
		/// </summary>
		public String BannerType
		{
			get { return _bannerType; }
		}

		/// <summary>
		/// Does the AE client have "Create DocPacket Primary Doc if Missing DocHandle" is enabled?
		/// </summary>
		public bool CreateDocPacketPrimaryDocIfMissingDocHandle
		{
			get { return _createDocPacketPrimaryDocIfMissingDocHandle; }			
		}

		/// <summary>
		/// Get the Scrape Event XML
		/// </summary>
		public string XML
		{
			get { return _xml; }
		}

		/// <summary>
		/// Get the processed Scrape Event XML
		/// </summary>
		public string ProcessedXML
		{
			get { return _processedXML; }
		}

		/// <summary>
		/// Get the SIK XML
		/// </summary>
		public string XMLSIK
		{
			get { return _xmlSIK; }
		}

		/// <summary>
		/// Get the GeneratedForLiveMode flag
		/// </summary>
		public Boolean GeneratedForLiveMode
		{
			get { return _GeneratedForLiveMode; }
		}

		/// <summary>
		/// Get the GeneratedForDiscoveryMode flag
		/// </summary>
		public Boolean GeneratedForDiscoveryMode
		{
			get { return _GeneratedForDiscoveryMode; }
		}

		/// <summary>
		/// Get the collection of all Context for this Scrape Event.
		/// </summary>
		public List<Context> ContextList
		{
			get { return _contextList; }
			// Unlike the other lists, this one has a public setter. Assigning it replaces the list
			// that any later parsing appends to.
			set { _contextList = value; }
		}

		/// <summary>
		/// Get the Screen for this Scrape Event.
		/// </summary>
		[DataMemberAttribute(Name = "Category", EmitDefaultValue = false)]
		public Screen Screen
		{
			get { return _screen; }
			// The protected setter lets derived classes replace the Screen, while parsing writes
			// the backing field directly.
			protected set { _screen = value; }
		}
		
		/// <summary>
		/// Get the Hotspot for this Scrape Event.
		/// </summary>
		[DataMemberAttribute(Name = "Action")]
		public Hotspot Hotspot
		{
			get { return _hotspot; }
			protected set { _hotspot = value; }
		}

		/// <summary>
		/// Get the collection of all Keyword for this Scrape Event.
		/// </summary>
	    [DataMemberAttribute(Name = "Keywords")]
		public List<Keyword> KeywordList
		{
			get { return _keywordList; }
			protected set { _keywordList = value; }
		}

		/// <summary>
		/// Get the collection of all KeywordEx for this Scrape Event.
		/// </summary>
		public List<KeywordEx> KeywordExList
		{
			get { return _keywordExList; }
		}

		/// <summary>
		/// One entry per WORKVIEW element whose required attributes converted. The demo page shows
		/// only the first entry.
		/// </summary>
		public List<WorkviewFilter> WorkviewFilterList
		{
			get { return _WorkviewFilterList; }
		}
		public List<WorkviewAttribute> WorkviewAttributeList
		{
			get { return _WorkviewAttributeList; }
		}

		/// <summary>
		/// Get the collection of all DocumentType for this Scrape Event.
		/// </summary>
		public List<DocType> DocTypeList
		{
			get { return _docTypeList; }
		}

	    /// <summary>
	    /// Gets the system date list.
	    /// </summary>
	    /// <value>
	    /// The system date list.
	    /// </value>
		public List<SystemDate> SystemDateList
		{
			get { return _systemDateList; }
		}

		/// <summary>
		/// Get the Folder for this Scrape Event.
		/// </summary>
		public FolderType FolderType
		{
			get { return _folderType; }
		}

		/// <summary>
		/// Get the Document Tracking Folder for this Scrape Event.
		/// </summary>
		public DocTrackingFolderType DocTrackingFolderType
		{
			get { return _docTrackingFolderType; }
		}

		/// <summary>
		/// Get the WorkflowInfo for this Scrape Event.
		/// </summary>
		public WorkflowInfo WorkflowInfo
		{
			get { return _workflowInfo; }
		}

		/// <summary>
		/// Get the DocComp for this Scrape Event.
		/// </summary>
		public DocCompInfo DocCompInfo
		{
			get { return _doccompInfo; }
		}

		/// <summary>
		/// Get the CustomQuery for this Scrape Event.
		/// </summary>
		public CustomQueryType CustomQueryType
		{
			get { return _customQueryType; }
		}

		/// <summary>
		/// Get the EForm for this Scrape Event.
		/// </summary>
		public EFormType EFormType
		{
			get { return _eformType; }
		}

        /// <summary>
        /// Gets the case viewer (formerly known as combined view).
        /// </summary>
        /// <value>
        /// The case viewer information.
        /// </value>
		public CaseViewerInfo CaseViewerInfo
		{
			get { return _caseViewerInfo; }
		}

		/// <summary>
		/// Get the collection of all UnityForm for this Scrape Event.
		/// </summary>
		public List<UnityForm> UnityFormList
		{
			get { return _UnityFormList; }
		}

		/// <summary>
		/// Get the collection of all UnityFormField for this Scrape Event.
		/// </summary>
		public List<UnityFormField> UnityFormFieldList
		{
			get { return _UnityFormFieldList; }
		}

		/// <summary>
		/// Each step reads what the step before it produced. Nothing here catches exceptions, so a
		/// throw in ProcessXML leaves ProcessedXML and XMLSIK unset.
		/// </summary>
		protected void ParseXML(XmlDocument xmlDoc)
		{
			ProcessXML(xmlDoc);
			CreateProcessedXML(xmlDoc);
			CreateXMLSIK();
		}
		
        /// <summary>
        /// Processes the XML.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
		protected void ProcessXML(XmlDocument xmlDoc)
		{
			// Only direct children of the root are visited, and names are matched
			// case-sensitively. Nested elements, text and comment nodes, and unknown element names
			// all fall through the switch untouched.
			XmlNodeList scrapeList = xmlDoc.DocumentElement.ChildNodes;
			foreach (XmlNode node in scrapeList)
			{
				switch (node.Name)
				{
					case "ADDITIONALINFO":
						ProcessAdditionalInfo(node);
						break;
					case "CONTEXT":
						ProcessContext(node);
						break;
					case "CUSTOMQUERY":
						ProcessCustomQuery(node);
						break;
					case "DOCTYPE":
						ProcessDocType(node);
						break;
					case "EFORM":
						ProcessEForm(node);
						break;
					case "HOTSPOT":
						ProcessHotspot(node);
						break;
					case "SCREEN":
						ProcessScreen(node);
						break;
					// SEARCHKEYWORD and KEYWORD are handled alike: both become Keyword entries,
					// and both compete for their id in the unique map.
					case "SEARCHKEYWORD":
					case "KEYWORD":
						// ProcessKeyword runs first and reads every attribute, so a node missing
						// one throws before it can reach the map.
						ProcessKeyword(node);
						// AE v14.2 Build 1297 - KEYWORD END
						// Save keyNode to Dictionary if the document doesn't contain the keyword or the keyword length is smaller than the current registered one
						Int64 keyID = Convert.ToInt64(node.Attributes["id"].Value);
						string name = node.Attributes["name"].Value;
						// Example for id 5: a first node named 'Account Number' (14 characters) is
						// replaced by a later 'Acct' (4 characters). A still later 'Acct2' (5
						// characters) does not replace it, and a name of equal length keeps the
						// earlier node.
						if( !_receivedUniqueKeywords.ContainsKey( keyID ) || _receivedUniqueKeywords[keyID].Attributes["name"].Value.Length > name.Length )
						{
							_receivedUniqueKeywords[keyID] = node;
						}
						break;
					case "KEYWORD_EX":
						ProcessKeywordEx(node);
						break;
					case "WORKVIEW":
						ProcessWorkviewFilter(node);
						break;
					case "WORKVIEWATTRIBUTE":
						ProcessWorkviewAttribute(node);
						break;
					case "WORKFLOW":
						ProcessWorkflow(node);
						break;
					case "DOCCOMP":
						ProcessDocComp(node);
						break;
					case "DOCCOMPPLACEHOLDER":
						ProcessDocCompPlaceholder(node);
						break;
					case "SYSTEMDATE":
						ProcessSystemDate(node);
						break;
					case "FOLDERTYPE":
						ProcessFolderType(node);
						break;
					case "DOCTRACKINGFOLDERTYPE":
						ProcessDocTrackingFolderType(node);
						break;
					case "UNITYFORM":
						ProcessUnityForm(node);
						break;
					case "UNITYFORMFIELD":
						ProcessUnityFormField(node);
						break;
					case "PATIENTWINDOWURLATTRIBUTES":
					case "PATIENTVIEWERURLATTRIBUTES":
						ProcessUniversalPatientViewerURLAttributes(node);
						break;
					case "DOCPACKETATTRIBUTES":
						ProcessDocPacketAttributes(node);
						break;
					case "COMBINEDVIEWTYPE":
						ProcessCaseViewer(node);
						break;
				}
			}
		}

		private void ProcessUniversalPatientViewerURLAttributes(XmlNode node)
		{
			XmlAttributeCollection attributes = node.Attributes;
			// Only an element with exactly one attribute, named bannertype in any letter case,
			// sets the banner type. Any other shape leaves the previous value. Both patient URL
			// element names arrive here.
			if (attributes.Count == 1)
			{
				if (attributes[0].Name.Equals("bannertype", StringComparison.InvariantCultureIgnoreCase))
				{
					_bannerType = attributes[0].Value;
				}
			}
		}

		private void ProcessDocPacketAttributes(XmlNode node)
		{
			XmlAttributeCollection attributes = node.Attributes;
			// Any shape other than a single createDocPacketPrimaryDocIfMissingDocHandle attribute
			// sets false, and so does any value Boolean.TryParse rejects. TryParse accepts 'true'
			// or 'FALSE' in any case, with surrounding whitespace, but not '1', so '1' also gives
			// false.
			if (attributes.Count == 1)
			{
				if (attributes[0].Name.Equals("createDocPacketPrimaryDocIfMissingDocHandle", StringComparison.InvariantCultureIgnoreCase))
				{
					Boolean booleanValue;
					bool parseResult = Boolean.TryParse( attributes[0].Value, out booleanValue );
					if ( parseResult )
					{
						_createDocPacketPrimaryDocIfMissingDocHandle = booleanValue;
					}
					else
					{
						_createDocPacketPrimaryDocIfMissingDocHandle = false;
					}
				}
				else
				{
					_createDocPacketPrimaryDocIfMissingDocHandle = false;
				}
			}
			else
			{
				_createDocPacketPrimaryDocIfMissingDocHandle = false;
			}
		}

		private void ProcessAdditionalInfo(XmlNode node)
		{
			// Both attributes are required. A missing one throws NullReferenceException out of
			// parsing, and a non-numeric one throws FormatException. Any non-zero number,
			// including a negative one, means true.
			if (Convert.ToInt64(node.Attributes["GeneratedForLiveMode"].Value) == 0)
			{
				_GeneratedForLiveMode = false;
			}
			else
			{
				_GeneratedForLiveMode = true;
			}
			if (Convert.ToInt64(node.Attributes["GeneratedForDiscoveryMode"].Value) == 0)
			{
				_GeneratedForDiscoveryMode = false;
			}
			else
			{
				_GeneratedForDiscoveryMode = true;
			}
		}

		private void ProcessUnityForm(XmlNode node)
		{
			Boolean displayUnityForm;
			// displayUnityForm, name, id and revisionNum are all required. A missing or
			// non-numeric one throws out of parsing, and no form is added.
			if (Convert.ToInt64(node.Attributes["displayUnityForm"].Value) == 0)
			{
				displayUnityForm = false;
			}
			else
			{
				displayUnityForm = true;
			}
			UnityForm frm = new UnityForm(node.Attributes["name"].Value, Convert.ToInt64(node.Attributes["id"].Value),
				Convert.ToInt64(node.Attributes["revisionNum"].Value),
				displayUnityForm);
			_UnityFormList.Add(frm);
		}

		private void ProcessUnityFormField(XmlNode node)
		{
			Boolean indexOnly;
			if (Convert.ToInt64(node.Attributes["indexonly"].Value) == 0)
			{
				indexOnly = false;
			}
			else
			{
				indexOnly = true;
			}
			String unityFormName = node.Attributes["UnityFormName"].Value;
			// For UnityFormName 'Intake' the prefix is '( Intake ) - ', which is 2 + 6 + 5 = 13
			// characters, so the name '( Intake ) - Phone' becomes 'Phone'.
			String nameWithRemovedFormName = "( " + unityFormName + " ) - ";
			String name = node.Attributes["name"].Value;
			// Only the prefix length is used and the leading text is never compared. The name must
			// be at least as long as the prefix, or Substring throws ArgumentOutOfRangeException.
			String nameWithoutSpecialDesignators = name.Substring(nameWithRemovedFormName.Length);

			UnityFormField udLite = new UnityFormField(nameWithoutSpecialDesignators,
														node.Attributes["value"].Value,
														(Int64)0,
														indexOnly,
														(OBDATATYPE)Convert.ToInt64(node.Attributes["dataType"].Value),
														Convert.ToInt64(node.Attributes["UnityFormID"].Value));

			_UnityFormFieldList.Add(udLite);
		}

		private void ProcessContext(XmlNode node)
		{
			// vbscript and unityscript are optional and default to 0. name and localename are
			// required.
			Int64 vbscript = 0;
			XmlNode vbNode = node.Attributes["vbscript"];
			if (vbNode != null)
			{
				vbscript = Convert.ToInt64(vbNode.Value);
			}
			Int64 unityScript = 0;
			XmlNode unityScriptNode = node.Attributes["unityscript"];
			if (unityScriptNode != null)
			{
				unityScript = Convert.ToInt64(unityScriptNode.Value);
			}
			_contextList.Add(
				new Context( node.Attributes["name"].Value, node.Attributes["localename"].Value, vbscript, unityScript )
				);
		}

		private void ProcessCustomQuery(XmlNode node)
		{
			// Without an id the element is ignored and any earlier custom query stays. The name is
			// optional.
			if (node.Attributes["id"] != null)
			{
				_customQueryType = new CustomQueryType();
				_customQueryType.ID = Convert.ToInt64(node.Attributes["id"].Value);
				if (node.Attributes["name"] != null)
				{
					_customQueryType.Name = node.Attributes["name"].Value;
				}
			}
		}

		private void ProcessEForm(XmlNode node)
		{
			// can only create the e-form if the type if specified, may or may not have a name
			if (node.Attributes["docTypeID"] != null)
			{
				_eformType = new EFormType(Convert.ToInt64(node.Attributes["docTypeID"].Value));
				if (node.Attributes["eformName"] != null)
				{
					_eformType.Name = node.Attributes["eformName"].Value;
				}
				// E-Form display property
				if (node.Attributes["displayEForm"] != null) {
				    // Left untouched when displayEForm is absent, so whatever value EFormType
				    // starts with applies.
				    _eformType.DisplayEForm = Convert.ToInt64(node.Attributes["displayEForm"].Value) != 0;
				}
			}
		}

		private void ProcessDocType(XmlNode node)
		{
			// Both name and id are required. Every DOCTYPE adds an entry, even when its id repeats
			// an earlier one.
			_docTypeList.Add(
				new DocType(node.Attributes["name"].Value, Convert.ToInt64(node.Attributes["id"].Value))
				);
		}

		private void ProcessHotspot(XmlNode node)
		{
			bool clearValues = false;
			long warningLevel = 0;
			bool requireData = false;
            bool alsoFireEvents = false;
            bool memorizeOnly = false;
			// The two allow-live flags start true and turn false only on an explicit 0, while the
			// other flags turn true on any non-zero value. If any of the eight attributes read
			// below is missing or not numeric, the empty catch leaves Hotspot null or at its
			// earlier value.
			bool allowLiveDocumentRetrieval = true;
			bool allowLiveException = true;

			try
			{
				if (Convert.ToInt64(node.Attributes["AllowLiveException"].Value) == 0)
				{
					allowLiveException = false;
				}

				if (Convert.ToInt64(node.Attributes["AutoClearMemorizedData"].Value) != 0)
				{
					clearValues = true;
				}

				warningLevel = Convert.ToInt64(node.Attributes["WarningLevel"].Value);

				if (Convert.ToInt64(node.Attributes["RequireMemorizedData"].Value) != 0)
				{
					requireData = true;
				}
                if (Convert.ToInt64(node.Attributes["AlsoFireEvents"].Value) != 0)
                {
                    alsoFireEvents = true;
                }
                if (Convert.ToInt64(node.Attributes["MemorizeOnly"].Value) != 0) {
                    memorizeOnly = true;
                }
                if(Convert.ToInt64(node.Attributes["AllowLiveDocumentRetrieval"].Value) == 0)
                {
                    allowLiveDocumentRetrieval=false;
                }
				_hotspot = new Hotspot(node.Attributes["name"].Value, clearValues, warningLevel, requireData, alsoFireEvents, memorizeOnly, allowLiveDocumentRetrieval, allowLiveException);
			}
			catch
			{
			}
		}

		private void ProcessScreen(XmlNode node)
		{
			// Both name and id are passed as strings; id is not converted to a number.
			_screen = new Screen(node.Attributes["name"].Value, node.Attributes["id"].Value);
		}

		private void ProcessKeyword(XmlNode node)
		{
			Boolean indexOnly;
			// All five attributes are required. dataType is cast to OBDATATYPE with no range
			// check, so a number outside the enum still becomes an enum value.
			if (Convert.ToInt64(node.Attributes["indexonly"].Value) == 0)
			{
				indexOnly = false;
			}
			else
			{
				indexOnly = true;
			}
			Keyword keyword = new Keyword(node.Attributes["name"].Value, node.Attributes["value"].Value, Convert.ToInt64(node.Attributes["id"].Value),
											indexOnly, (OBDATATYPE)Convert.ToInt64( node.Attributes["dataType"].Value ) );

			_keywordList.Add(keyword);
		}

		private void ProcessKeywordEx(XmlNode node)
		{
			// Follows the same attribute rules as ProcessKeyword, but the entry goes only to the
			// extended list. It never enters the unique keyword map, so it does not appear in
			// XMLSIK.
			Boolean indexOnly;
			if (Convert.ToInt64(node.Attributes["indexonly"].Value) == 0)
			{
				indexOnly = false;
			}
			else
			{
				indexOnly = true;
			}

			_keywordExList.Add(
				new KeywordEx(node.Attributes["name"].Value, node.Attributes["value"].Value, Convert.ToInt64(node.Attributes["id"].Value), indexOnly, (OBDATATYPE)Convert.ToInt64(node.Attributes["dataType"].Value))
				);
		}

		private void ProcessWorkviewFilter(XmlNode node)
		{
			Int64 appId = 0;
			Int64 classId = 0;
			Int64 filterId = 0;
			bool displayObject = false;

			try
			{
				appId = Convert.ToInt64(node.Attributes["WVApplicationID"].Value);
				classId = Convert.ToInt64(node.Attributes["WVClassID"].Value);
				// WVFilterID must be present but may be empty, in which case filterId stays 0.
				// WVApplicationID and WVClassID must be numeric. Any failure returns without
				// adding a filter.
				if (!String.IsNullOrEmpty(node.Attributes["WVFilterID"].Value))
				{
					filterId = Convert.ToInt64(node.Attributes["WVFilterID"].Value);
				}
				if (node.Attributes["WVDisplayObject"] != null)
				{
					if (Convert.ToInt64(node.Attributes["WVDisplayObject"].Value) == 0)
					{
						displayObject = false;
					}
					else
					{
						displayObject = true;
					}
				}
				else
				{
					displayObject = false;
				}
			}
			catch
			{
				return;
			}

			WorkviewFilter filter = new WorkviewFilter(appId, classId, filterId, displayObject);
			// The names are optional and set after construction, so a filter without them is still
			// added.
			if (node.Attributes["WVApplicationName"] != null)
			{
				filter.WVApplicationName = node.Attributes["WVApplicationName"].Value;
			}
			if (node.Attributes["WVClassName"] != null)
			{
				filter.WVClassName = node.Attributes["WVClassName"].Value;
			}
			if (node.Attributes["WVFilterName"] != null)
			{
				filter.WVFilterName = node.Attributes["WVFilterName"].Value;
			}
			_WorkviewFilterList.Add(filter);
		}

		private void ProcessWorkviewAttribute(XmlNode node)
		{
			Boolean indexOnly;
			if (Convert.ToInt64(node.Attributes["indexonly"].Value) == 0)
			{
				indexOnly = false;
			}
			else
			{
				indexOnly = true;
			}
			// The id is kept as a string, which the demo page shows as DottedID. All six
			// attributes read here are required, and there is no try block, so a missing one
			// throws out of parsing.
			WorkviewAttribute wvAttribute = new WorkviewAttribute(node.Attributes["name"].Value, 
																	node.Attributes["value"].Value, 
																	node.Attributes["id"].Value, 
																	indexOnly, 
																	Convert.ToInt64(node.Attributes["WVApplicationID"].Value), 
																	Convert.ToInt64(node.Attributes["WVClassID"].Value) );
			_WorkviewAttributeList.Add( wvAttribute );
		}

		private void ProcessWorkflow(XmlNode node)
		{
			Int64 lifeCycleID = 0;
			Int64 queueID = 0;
			bool selectFirstDocument = false;

			// lifeCycleID, queueID and selectFirstDocument are required. If any is missing or
			// non-numeric, the element is ignored and any earlier WorkflowInfo stays.
			try
			{
				lifeCycleID = Convert.ToInt64(node.Attributes["lifeCycleID"].Value);
				queueID = Convert.ToInt64(node.Attributes["queueID"].Value);
				selectFirstDocument = Convert.ToInt64(node.Attributes["selectFirstDocument"].Value) != 0;
			}
			catch (Exception)
			{
				return;
			}

			_workflowInfo = new WorkflowInfo(lifeCycleID, queueID, selectFirstDocument);
			if (node.Attributes["lifeCycleName"] != null)
			{
				_workflowInfo.LifeCycleName = node.Attributes["lifeCycleName"].Value;
			}
			if (node.Attributes["queueName"] != null)
			{
				_workflowInfo.QueueName = node.Attributes["queueName"].Value;
			}
		}

		private void ProcessDocComp(XmlNode node)
		{
			Int64 destDocType = 0;
			bool disableImportDialog = false;
			bool forceDocType = false;
			bool forcePreview = false;
			bool inheritFromFields = false;
			Int64 templateID = 0;
			Int64 templateSettingsOption = 0;
			bool viewAfterArchiving = false;

			try
			{
				// The seven attributes read before ViewAfterArchiving are required;
				// ViewAfterArchiving itself is optional and defaults to false. Any failure ignores
				// the element and keeps any earlier DocCompInfo.
				destDocType = Convert.ToInt64( node.Attributes[ "DestDocTypeID" ].Value );
				disableImportDialog = Convert.ToInt64( node.Attributes[ "DisableImportDialog" ].Value ) != 0;
				forceDocType = Convert.ToInt64( node.Attributes[ "ForceDocType" ].Value ) != 0;
				forcePreview = Convert.ToInt64( node.Attributes[ "ForcePreview" ].Value ) != 0;
				inheritFromFields = Convert.ToInt64( node.Attributes[ "InheritKeywordsFromFields" ].Value ) != 0;
				templateID = Convert.ToInt64( node.Attributes[ "TemplateID" ].Value );
				templateSettingsOption =  Convert.ToInt64( node.Attributes[ "TemplateSettingsOption" ].Value );
				if (node.Attributes["ViewAfterArchiving"] != null)
				{
				    viewAfterArchiving = Convert.ToInt64(node.Attributes["ViewAfterArchiving"].Value) != 0;
				}
			}
			catch( Exception )
			{
				return;
			}

			_doccompInfo = new DocCompInfo( destDocType, disableImportDialog, forceDocType, forcePreview, inheritFromFields, templateID, templateSettingsOption, viewAfterArchiving );
			if (node.Attributes["TemplateName"] != null)
			{
				// The template name is attached only after construction succeeded, and it stays
				// unset when the attribute is absent.
				_doccompInfo.TemplateName = node.Attributes["TemplateName"].Value;
			}
		}

		/// <summary>
		/// Removes the template name from DocComp place holder field names.
		/// </summary>
        /// <remarks>
        /// For AE presentation purposes, remove the template name from DocComp Place Holder Fields.
        /// If placeholder name is something like '( T5 ) - T5V300', then
        /// this will change the name to 'T5V300'.
        /// This is safe to do because AE and OBTDK.DLL only matches the placeholder value
        /// and not name.
        /// </remarks>
        /// <param name="node">XmlNode.</param>
		private void ProcessDocCompPlaceholder(XmlNode node)
		{
			// Get the template name.
			String templateName = node.Attributes[ "TemplateName" ].Value;
			// For template T5 the prefix '( T5 ) - ' is 9 characters, and Substring(9) returns the
			// rest of the name. The result is written back into the XmlNode, so ProcessedXML shows
			// the short name while XML keeps the original. The name must be at least as long as
			// the prefix, or Substring throws.
			String templateNameInParentheses = string.Format( "( {0} ) - ", templateName );

			// Get the placeholder name with template name in parentheses
			String placeholderName = node.Attributes[ "name" ].Value;

			// Get the placeholder name without template name.
			String placeholderNameWithoutTemplateNameInParentheses = placeholderName.Substring( templateNameInParentheses.Length );

			// Save the placeholder name without template name.
			node.Attributes[ "name" ].Value = placeholderNameWithoutTemplateNameInParentheses;
		}

		/// <summary>
		/// Processes the system date.
		/// </summary>
        /// <remarks>AE v12.1 Build 858 - We need to distinguish system date types later by checking the <see cref="SystemDate.SystemDateType"/></remarks>
        /// <param name="node">The node.</param>
		private void ProcessSystemDate(XmlNode node)
		{
			// Any non-zero indexonly marks the date index-only, which keeps it out of the demo
			// page's retrieval table.
			bool indexOnly = Convert.ToInt64( node.Attributes[ "indexonly" ].Value ) != 0;
	        // need to first process the value as an int64, then cast it to the SystemDateTypes ( which extend it )
            // cant convert directly from a string to a ( int ) SystemDateTypes var type
            Int64 systemDateTypes = Convert.ToInt64(node.Attributes["id"].Value);

			// AE v12.1 Build 858
            // if api changes, this cast might NOT break compilation, but it will break if
			// a value from some hex sequence will actually map to a ( int ) mapping
			// in the system date setup.
            SystemDate systemDate =  new SystemDate(node.Attributes["name"].Value, 
													node.Attributes["value"].Value,
													(SystemDateTypes)systemDateTypes, 
													indexOnly);
			_systemDateList.Add(systemDate);
		}

		private void ProcessFolderType(XmlNode node)
		{
			// id is required and numeric, and name is optional. A later FOLDERTYPE replaces an
			// earlier one.
			_folderType = new FolderType(Convert.ToInt64(node.Attributes["id"].Value));
			if (node.Attributes["name"] != null)
			{
				_folderType.Name = node.Attributes["name"].Value;
			}
		}

		private void ProcessDocTrackingFolderType(XmlNode node)
		{
			// Follows the same rules as ProcessFolderType: a numeric id is required, the name is
			// optional, and the last such element wins.
			_docTrackingFolderType = new DocTrackingFolderType(Convert.ToInt64(node.Attributes["id"].Value));
			if (node.Attributes["name"] != null)
			{
				_docTrackingFolderType.Name = node.Attributes["name"].Value;
			}
		}

		private void ProcessCaseViewer( XmlNode node )
		{
			// Only the numeric id is read, and a missing id throws out of parsing. The result
			// feeds CaseViewerInfo, which the demo page does not display.
			_caseViewerInfo = new CaseViewerInfo( Convert.ToInt64( node.Attributes[ "id" ].Value ) );
		}
	}
}
