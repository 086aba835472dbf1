/*
 * Renders an ASP.NET WebForms control that turns an XML collection of keyword types into an HTML
 * table of keyword inputs and connects it to client-side scripts. During Init it loads localized
 * operator strings and hooks Load and PreRender. CreateChildControls emits a div whose id is the
 * ClientID and, when KeywordTypeColl is set, fills it through GetKeywordPanelHtml, which sends
 * each element to AddKeyword or AddKeywordRecord. Load adjusts Configuration from web config and
 * session values and serializes it into ConfigurationJson. PreRender then gathers custom
 * validators, registers scripts plus a startup block keyed by ClientID, and adds the stylesheet
 * link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Controls.Web.KeywordPanel.CustomValidation;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Xml;
using Meldanix.Applications.Web;
using Newtonsoft.Json;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web.KeywordPanel;

/// <summary>
///  Keyword Panel ASP.net control
/// </summary>
[ToolboxData("<{0}:KeywordPanel runat=server></{0}:KeywordPanel>")]
public class KeywordPanel : MeldanixControl
{
    /// <summary>
    /// Specifies if the control needs to be created with the createControlClient function on the
    /// javascript side
    /// </summary>
    public bool AutoCreateClientControl
    {
        // When true, the startup script registered in RegisterScripts ends with a
        // __keywordPanel.create call for this ClientID; when false, the page must create the
        // client control itself.
        get { return m_autoCreateClientControl; }
        set { m_autoCreateClientControl = value; }
    }
        
    /// <summary>
    /// Defaults to true, so the client control is created automatically unless a page turns it off.
    /// </summary>
    private bool m_autoCreateClientControl = true;
    /// <summary>
    /// Backing field for Configuration; it stays null until first read, when the getter creates a
    /// default instance.
    /// </summary>
    private KeywordPanelConfiguration m_configuration = null;
    /// <summary>
    /// Backing field for Mode; it stays null until Mode is read or assigned, and the getter then
    /// falls back to Retrieval.
    /// </summary>
    private KeywordPanelMode m_mode = null;
    /// <summary>
    /// Per-instance cache filled lazily by GetCustomValidationHandler.
    /// </summary>
    private CustomValidationHandler m_customValidationSettings = null;
    
        /// <summary>
        /// Appended to the table id as "_&lt;InstanceID&gt;" only when greater than zero, so
        /// several panels on one page can have distinct table ids; 0 leaves the plain id.
        /// </summary>
        public long InstanceID { get; set; } = 0;

    /// <summary>
    /// The name of the CSS class to use for this control.
    /// </summary>
    public string CssClassName { get; set; }

    /// <summary>
    /// A serializable object containing keyword panel parameters.
    /// </summary>
    /// <seealso cref="KeywordPanelConfiguration"/>
    public KeywordPanelConfiguration Configuration
    {
        get
        { 
            // Lazily creates a default configuration on first read, so callers never get null from
            // the getter unless null was assigned and read back in the same step.
            return m_configuration ?? (m_configuration = new KeywordPanelConfiguration());
        }
        set
        {
            // Replacing the configuration after Mode has been set discards whatever the mode's
            // Initialize wrote into the previous instance, so assign Configuration before Mode.
            m_configuration = value; 
        }
    }

    /// <summary>
    /// Xml for the keyword type collection to be displayed in the keyword panel.
    /// </summary>
    public string KeywordTypeColl { get; set; }

    /// <summary>
    /// Stays empty until KeywordPanel_Load serializes Configuration into it, and RegisterScripts
    /// embeds it verbatim into the startup script.
    /// </summary>
    private string _configurationJson = string.Empty;
    /// <summary>
    /// JSON string version of keyword panel configuration.
    /// <seealso cref="Configuration"/>
    /// </summary>
    public string ConfigurationJson { get { return _configurationJson; } set { _configurationJson = value; } }

    /// <summary>
    /// Filled in OnInit with the localized "and", "or" and "to" strings and serialized to the page
    /// in RegisterScripts. Hashtable.Add throws on a duplicate key, so it relies on OnInit running
    /// once per instance.
    /// </summary>
    private Hashtable LogicOperatorStrings = new Hashtable(3);

    /// <summary>
    /// The Mode to run the keyword panel. If the mode is not initialized, then run as Retrieval mode.
    /// The mode will run the intialize function on the KeywordPanelConfiguration object to set
    /// default values for the keyword panel configuration.
    /// </summary>
    /// <seealso cref="KeywordPanelMode"/>
    /// <seealso cref="KeywordPanelConfiguration"/>
    public KeywordPanelMode Mode
    {
        get
        {
            // Reading Mode before it has been set goes through the setter, so the Retrieval
            // defaults are applied to Configuration rather than only stored. AddKeyword reads
            // Mode, so rendering alone can trigger this.
            if (m_mode == null)
            {
                Mode = KeywordPanelMode.Retrieval;
            }

            return m_mode;
        }
        set
        {
            // Re-assigning the same mode is ignored, so Initialize runs only when the mode
            // actually changes.
            if (value != m_mode)
            {
                ((IKeywordPanelMode)value).Initialize(Configuration);
                // Initialize runs on the current Configuration before the field is stored. Any
                // value must implement IKeywordPanelMode, or the cast throws.
                m_mode = value;
            }
        }
    }

    /// <summary>
    /// Script that is executed when the keyword panel is loaded. Use this to run custom javascript,
    /// specifically KeywordPanelRecord functions.
    /// </summary>
    public string StartupScript { get; set; }

    /// <summary>
    /// Shared by all instances; the static constructor replaces it with a complete link tag.
    /// </summary>
    private static string _stylesheetLink = string.Empty;

    /// <summary>
    /// Runs once per application domain and resolves embedded-resource URLs through a throwaway
    /// Page, so each render reuses the cached strings instead of resolving them again.
    /// </summary>
    static KeywordPanel()
    {
        var page = new Page();
        _lockedIconUrl = page.ClientScript.GetWebResourceUrl(typeof(KeywordPanel), "Meldanix.Controls.Web.CommonIcons.Locked_16.png");
        _unlockedIconUrl = page.ClientScript.GetWebResourceUrl(typeof(KeywordPanel), "Meldanix.Controls.Web.CommonIcons.Unlocked_16.png");
        _calendarIconUrl = page.ClientScript.GetWebResourceUrl(typeof(KeywordPanel), "Meldanix.Controls.Web.CommonIcons.Calendar_20.png");
        _lockedDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(KeywordPanel), "Meldanix.Controls.Web.CommonIcons.Darkmode.Locked_16.png");
        _unlockedDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(KeywordPanel), "Meldanix.Controls.Web.CommonIcons.Darkmode.Unlocked_16.png");
        _calendarDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(KeywordPanel), "Meldanix.Controls.Web.CommonIcons.Darkmode.Calendar_20.png");

        // An OEM stylesheet returned by MeldanixBasePage takes priority; only a null or empty
        // result falls back to the embedded keywordPanel_17.css resource.
        string tryStylesheetLink = MeldanixBasePage.tryGetOEMCssFile("keywordPanel_17.css");
        if (string.IsNullOrEmpty(tryStylesheetLink))
        {
            tryStylesheetLink = page.ClientScript.GetWebResourceUrl(typeof(KeywordPanel), "Meldanix.Controls.Web.KeywordPanel.Styles.keywordPanel_17.css");
        }
        // The link tag is built once here and added as a literal by RegisterStyles, with the id
        // KeywordPanel.
        _stylesheetLink = $"<link id='KeywordPanel' rel='stylesheet' href='{tryStylesheetLink}' />";
    }

    /// <summary>
    /// C# runs static field initializers before the static constructor body even when they appear
    /// later in the file, so these empty defaults are overwritten by the constructor and not the
    /// other way round.
    /// </summary>
    private static string _lockedIconUrl = string.Empty;
    private static string _unlockedIconUrl = string.Empty;
    private static string _calendarIconUrl = string.Empty;
    private static string _lockedDarkIconUrl = string.Empty;
    private static string _unlockedDarkIconUrl = string.Empty;
    private static string _calendarDarkIconUrl = string.Empty;

        private string _validatorScriptPath = string.Empty;

        /// <summary>
        /// Returns the HTML for the keyword panel, which is displayed by default within a div when the control is loaded.
        /// </summary>
        /// <param name="noKeywordsMessage">This parameter gives you the option to change the default message for 
        /// there being no keywords available for this document type.</param>
        /// <returns>
        /// HTML for rendering the keyword panel
        /// </returns>
        public string GetKeywordPanelHtml(string noKeywordsMessage = "")
        {
            // An empty argument selects the localized default message; the text ends up inside a
            // table cell exactly as given.
            if (noKeywordsMessage.Length == 0) 
            {
                noKeywordsMessage = Localize("STR_RC_NO_KEYWORDS_AVAILABLE_FOR_DOCTYPE");
            } 
            StringBuilder sbTableHtml = new StringBuilder();
            // Example: InstanceID 5 gives id "tblKeywordPanel_5", and InstanceID 0 gives
            // "tblKeywordPanel".
            sbTableHtml.AppendFormat("<table id=\"tblKeywordPanel{0}\" class=\"keywordPanelTable\" cellspacing=\"0\" cellpadding=\"0\">", InstanceID > 0 ? $"_{InstanceID}": string.Empty);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.PreserveWhitespace = true;
            // Parsing goes through SecureXmlDocument with whitespace preserved. Only Element nodes
            // directly under an ElementCollection anywhere in the document become top-level
            // keywords.
            SecureXmlDocument.SecureLoadXml(xmlDoc, KeywordTypeColl);
            XmlNodeList nodeKeywords = xmlDoc.SelectNodes("//ElementCollection/Element");

            foreach (XmlNode keyword in nodeKeywords)
            {
                // A missing Type property yields null, and Convert.ToInt64(null) returns 0, so an
                // element without a type is rendered as a plain keyword.
                long type = Convert.ToInt64(GetElementProperty(keyword, "Type"));
                if (type == 0)
                {
                    // Type 0 is a single keyword, and type 2 is rendered as a grouped record by
                    // AddKeywordRecord.
                    AddKeyword(keyword, sbTableHtml, false);
                }
                else if (type == 2)
                {
                    AddKeywordRecord(keyword, sbTableHtml);
                }
                else
                {
                    // Any other type is treated as a container whose nested PROPERTY/Element
                    // children are rendered as individual keywords.
                    XmlNodeList nodeNestedKeywordList = keyword.SelectNodes("PROPERTY/Element");

                    if (nodeNestedKeywordList.Count > 0)
                    {
                        foreach (XmlNode nestedKeyword in nodeNestedKeywordList)
                        {
                            // Only children of a type-1 container get inSIKG true, which marks
                            // them with bInGroup and can disable duplication during indexing.
                            AddKeyword(nestedKeyword, sbTableHtml, type == 1);
                        }
                    }
                    else if (Configuration.DisplayNoKeywordsWarning)
                    {
                        // An empty container shows the warning row in its own place, so one panel
                        // can show the message more than once.
                        sbTableHtml.AppendFormat("<tr><td>{0}</td></tr>", noKeywordsMessage);
                    }
                }
            }
            // This separate check covers a collection with no elements at all, where the loop
            // above emits nothing.
            if (nodeKeywords.Count == 0 && Configuration.DisplayNoKeywordsWarning)
            {
                sbTableHtml.AppendFormat("<tr><td>{0}</td></tr>", noKeywordsMessage);
            }
            if (Configuration.AutofillKeysets)
            {
                // Adds an empty focusable row that calls the same inlineTextBoxFocus handler as
                // the keyword inputs.
                sbTableHtml.Append("<tr><td><table role=\"presentation\"><tr tabIndex=\"0\" onfocus=\"__keywordPanelItem()['inlineTextBoxFocus'](this)\"></tr></table></td></tr>");
            }
            sbTableHtml.Append("</table>");
            return sbTableHtml.ToString();
        }

        private string GetServerPath(string path, bool isExternalScript = false)
        {
            string serverPath = null;
            // Paths ending in ".js" are resolved by WebPath.GetScript with the external flag;
            // every other path goes through WebPath.Get.
            if (path.EndsWith(".js"))
            {
                serverPath = WebPath.GetScript(path, isExternalScript);
            }
            else
            {
                serverPath = WebPath.Get(path);
            }

            return serverPath;
        }

        /// Raises the System.Web.UI.Control.Init
        /// event to initialize the control.
        protected override void OnInit(EventArgs e)
        {
            // Values are localized with EscapeType.All before they are serialized into the page
            // script.
            LogicOperatorStrings.Add("and", Localize("STR_RS_BOOL_OP_AND", EscapeType.All));
            LogicOperatorStrings.Add("or", Localize("STR_RS_BOOL_OP_OR", EscapeType.All));
            LogicOperatorStrings.Add("to", Localize("STR_RC_TO", EscapeType.All));

            // Handlers are attached here, not in the constructor, so Load and PreRender run only
            // for a control that has gone through Init.
            Load += new EventHandler(KeywordPanel_Load);
            PreRender += new EventHandler(KeywordPanel_PreRender);

            // Base Init runs after the strings and handlers are in place.
            base.OnInit(e);
        }

        /// <summary>
        /// Creates a div that the javascript clientside anchors the keyword panel to. Also calls this control's GetKeywordPanelHtml
        /// to build the inner HTML of the keyword panel.
        /// </summary>
        protected override void CreateChildControls()
        {
            System.Web.UI.HtmlControls.HtmlGenericControl childControl = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            // The div takes the control's ClientID, the same id RegisterScripts passes to
            // __keywordPanel.create and uses as the key in __keywordPanel.Configuration.
            childControl.Attributes.Add("id", ClientID);
            if (CssClassName is { })
            {
                childControl.Attributes.Add("class", CssClassName);
            }
            //Only call GetKeywordPanelHTML if we set this property
            if (!string.IsNullOrEmpty(KeywordTypeColl))
            {
                // Without KeywordTypeColl the div is added empty; GetKeywordPanelHtml would
                // otherwise try to parse a null or empty XML string.
                childControl.InnerHtml = GetKeywordPanelHtml();
            }
            Controls.Add(childControl);
            base.CreateChildControls();
        }

        private string GetElementProperty(XmlNode element, string propertyName)
        {
            // Looks for a direct PROPERTY child whose NAME attribute matches and returns its inner
            // text. Example: <PROPERTY NAME="Type">2</PROPERTY> yields "2". A missing property
            // yields null, which callers turn into false or 0 through Convert.
            XmlNode property = element.SelectSingleNode(string.Format("PROPERTY[@NAME='{0}']", propertyName));
            if (property is { })
            {
                return property.InnerText;
            }
            return null;
        }

        private long GetMaxLength(long dataType, long dataLength)
        {
            // 50 is the fallback for any data type not listed below.
            long maxLength = 50;
            switch (dataType)
            {
                case 3:
                case 11:
                    maxLength = 15;
                    break;
                case 4:
                    maxLength = 13;
                    break;
                case 5:
                    maxLength = 22;
                    break;
                case 6:
                    maxLength = 9;
                    break;
                case 1:
                    maxLength = 20;
                    break;
                case 2:
                case 10:
                case 12:
                case 13:
                    // These types use the element's DataLength only when it is positive. Example:
                    // type 2 with DataLength 30 gives 30, type 2 with DataLength 0 keeps 50, and
                    // type 5 always gives 22.
                    if (dataLength > 0)
                    {
                        maxLength = dataLength;
                    }
                    break;
            }
            return maxLength;
        }

        private string GetMaskDisplay(string mask, string maskStatic)
        {
            if (!string.IsNullOrEmpty(mask))
            {
                // Each 'S' in the mask is replaced by the character at the same index in
                // maskStatic, and every other mask character is copied. Example: mask "NNNSNN"
                // with static "___-__" gives "NNN-NN". maskStatic must reach every 'S' position.
                char[] maskChars = mask.ToCharArray();
                char[] maskStaticChars = maskStatic.ToCharArray();

                StringBuilder maskDisplay = new StringBuilder();
                for (int i = 0; i < maskChars.Length; i++)
                {
                    maskDisplay.Append((maskChars[i] == 'S') ? maskStaticChars[i] : maskChars[i]);
                }
                return maskDisplay.ToString();
            }
            else
            {
                // An empty or null mask gives an empty display, which also makes GetHintLabel fall
                // through to date formats.
                return string.Empty;
            }
        }

        private long GetWorkViewDataType(long dataType)
        {
            // Maps a WorkView data type code to the code the rest of the panel uses; any unlisted
            // code becomes 2.
            long output = 2;
            switch (dataType)
            {
                // Examples: 0 becomes 6, 9 becomes 15, 15 becomes 5, and 7 or any unlisted code
                // such as 12 becomes 2. So a WorkView type 9 is the one that reaches the
                // TRUE/FALSE select in AddKeyword.
                case 0:
                    output = 6;
                    break;
                case 1:
                    output = 1;
                    break;
                case 4:
                    output = 4;
                    break;
                case 2:
                    output = 3;
                    break;
                case 3:
                case 15:
                    output = 5;
                    break;
                case 9:
                    output = 15;
                    break;
                case 5:
                    output = 9;
                    break;
                case 6:
                case 7:
                case 8:
                    output = 2;
                    break;
            }
            return output;
        }

        private void AddKeyword(XmlNode element, StringBuilder builder, bool inSIKG)
        {
            // NotForRetrieval only hides a keyword when the configuration is for retrieval;
            // otherwise the keyword renders normally.
            bool notForRetrieval = Configuration.ForRetrieval && Convert.ToBoolean(GetElementProperty(element, "NotForRetrieval"));
            // A missing darkmode session value converts to false and selects the light icons.
            bool isDarkMode = Convert.ToBoolean(Context.Session["darkmode"]);
            if (notForRetrieval) { return; }

            // Values are read as raw strings; missing booleans become false and missing numbers
            // become 0 through Convert.
            string ID = GetElementProperty(element, "ID");
            string defaultValue = GetElementProperty(element, "DefaultValue") ?? string.Empty;
            bool isHidden = Convert.ToBoolean(GetElementProperty(element, "Hidden"));

            //Render hidden input if element is hidden
            if (Convert.ToBoolean(GetElementProperty(element, "HiddenFromDocType")) ||
                (isHidden && false == Configuration.DisplayInvisibleKeywords))
            {
                string optionalAttributes = string.Empty;
                if (!string.IsNullOrEmpty(defaultValue))
                {
                    optionalAttributes =
                        string.Format("defaultValue=\"{0}\" ", HttpUtility.HtmlAttributeEncode(defaultValue));
                }

                builder.AppendFormat("<input type=\"hidden\" keywordTypeId=\"{0}\" {1}/>",
                    HttpUtility.HtmlAttributeEncode(ID), optionalAttributes);
            }
            else
            {
                long dataType = Convert.ToInt64(GetElementProperty(element, "DataType"));
                if (Configuration.WorkView)
                {
                    // The WorkView mapping is applied before GetMaxLength and every later type
                    // check, so all of them see the mapped code.
                    dataType = GetWorkViewDataType(dataType);
                }
                long dataLength = Convert.ToInt64(GetElementProperty(element, "DataLength"));
                long maxLength = GetMaxLength(dataType, dataLength);
                long rawKeyTypeFlags = Convert.ToInt64(GetElementProperty(element, "rawKeyTypeFlags"));
                long cascadingDataSetID = Convert.ToInt64(GetElementProperty(element, "CascadingDataSetID"));
                // Retrieval-required only counts in retrieval configuration, and archival-required
                // only in indexing configuration; each drives its own attribute and both add the
                // isRequired title class.
                bool isRequired = Convert.ToBoolean(GetElementProperty(element, "RequiredRetrieval")) &&
                                  Configuration.ForRetrieval;
                bool isArchivalRequired = Convert.ToBoolean(GetElementProperty(element, "RequiredArchival")) &&
                                          Configuration.ForIndexing;
                bool isReadOnly = Convert.ToBoolean(GetElementProperty(element, "ReadOnly"));
                // Inputs are disabled when the configuration turns them off, or when the keyword
                // is read-only outside retrieval, so read-only keywords stay editable as search
                // criteria.
                bool inputDisabled = !Configuration.EnableInputs || (isReadOnly && !Configuration.ForRetrieval);
                bool isCaseSensitive = Convert.ToBoolean(GetElementProperty(element, "CaseSensitive"));
                // A positive CascadingDataSetID implies a dataset even when UseDataSet is false.
                bool useDataset = cascadingDataSetID > 0 || Convert.ToBoolean(GetElementProperty(element, "UseDataSet"));
                // HideDropDown overrides every other source. Otherwise a dataset, the 67108864 bit
                // of rawKeyTypeFlags, or the DropDownList property turns the dropdown on.
                bool showDropDown = !Configuration.HideDropDown && (useDataset || (rawKeyTypeFlags & 67108864) > 0 ||
                                    Convert.ToBoolean(GetElementProperty(element, "DropDownList")));
                // Full-field is set either by bit 8 of rawKeyTypeFlags or by the FullFieldRequired
                // property.
                bool isKeywordFullField = (rawKeyTypeFlags & 8) > 0 ||
                                          Convert.ToBoolean(GetElementProperty(element, "FullFieldRequired"));
                bool isMasked = Convert.ToBoolean(GetElementProperty(element, "Masked"));
                bool isForceLeftToRight =
                    Convert.ToBoolean(GetElementProperty(element, "ForceLeftToRight"));
                // Only the immediately preceding and following sibling nodes are compared by ID,
                // so the flag reflects adjacent repeats.
                bool hasDuplicates = (element.PreviousSibling is { } && GetElementProperty(element.PreviousSibling, "ID") == ID) ||
                                     (element.NextSibling is { } && GetElementProperty(element.NextSibling, "ID") == ID);
                // Fallbacks: the operator defaults to "=", the connector to the localized AND, the
                // value to the default value, and the mask applies only when Masked is true.
                string logicalOperator = GetElementProperty(element, "DefaultOp") ?? "=";
                string boolOp = GetElementProperty(element, "Connector") ?? Localize("STR_RS_BOOL_OP_AND");
                string neutralValue = GetElementProperty(element, "Value") ?? defaultValue;
                string mask = isMasked ? (GetElementProperty(element, "Mask") ?? string.Empty) : string.Empty;
                string maskStatic = GetElementProperty(element, "Static") ?? string.Empty;
                string maskDisplay = GetMaskDisplay(mask, maskStatic);
                // The prompt falls back from PromptString, read as promptString in WorkView, to
                // Name, then classAttributeName, then empty. The result is used as both the row
                // title and the aria label.
                string keywordPromptString = GetElementProperty(element, Configuration.WorkView ? "promptString" : "PromptString");
                if (keywordPromptString is null)
                {
                    keywordPromptString = GetElementProperty(element, "Name");
                }
                if (keywordPromptString is null)
                {
                    keywordPromptString = GetElementProperty(element, "classAttributeName");
                }
                if (keywordPromptString is null)
                {
                    keywordPromptString = string.Empty;
                }
                string name = keywordPromptString;
                // Passed through as the raw property text, with "False" when the property is
                // missing.
                string forcedSecurityMask = GetElementProperty(element, "ForcedSecurityMask") ?? "False";
                string workViewProps = string.Empty;
                // The extra search, filter and data-address attributes are added only in Workview
                // mode and fill the last placeholder of the keyword div.
                if (Mode == KeywordPanelMode.Workview)
                {
                    workViewProps = string.Format("searchType=\"{0}\" filterID=\"{1}\" dataAddress=\"{2}\" isFilterDataSet=\"{3}\"",
                                        new object[]{GetElementProperty(element, "SearchType"),GetElementProperty(element, "FilterID"),
                                        GetElementProperty(element, "ID"),GetElementProperty(element, "isFilterDataSet") });
                }

                builder.Append("<tr class=\"keywordRow\">");
                builder.Append("<td class=\"keywordRowSpacer\"></td><td>");
                // Booleans format as "True" or "False". User-facing strings are attribute-encoded,
                // and the two display dataset ids are forced to 0 outside WorkView.
                builder.AppendFormat(
                    "<div class=\"keywordItem\" keywordTypeId=\"{0}\" strName=\"{1}\" DataType=\"{2}\" caseSensitive=\"{3}\" strValue=\"{4}\" strDefaultValue=\"{5}\" showDropDown=\"{6}\" bFullField=\"{7}\" bRequired=\"{8}\" bRequiredArchival=\"{9}\" strMask=\"{10}\" strStatic=\"{11}\" bLockedByXml=\"{12}\" bReadOnly=\"{13}\" bUseDataSet=\"{14}\" strMaxLength=\"{15}\" keysetID=\"{16}\" cascadingDataSetID=\"{17}\" bSecurityMasked=\"{18}\" informationOnly=\"{19}\" bInGroup=\"{20}\" strMaskDisplay=\"{21}\" hasDuplicates=\"{22}\" bMustBeUnique=\"{23}\" bMustExist=\"{24}\" currencyFormatID=\"{25}\" wvDisplayDataSetID=\"{26}\" wvDisplayDataSetParentID=\"{27}\" processFilename=\"{28}\" bForcedSecurityMask=\"{29}\" {30}>",
                    HttpUtility.HtmlAttributeEncode(ID),
                    HttpUtility.HtmlAttributeEncode(name),
                    dataType,
                    isCaseSensitive,
                    HttpUtility.HtmlAttributeEncode(neutralValue),
                    HttpUtility.HtmlAttributeEncode(defaultValue),
                    showDropDown,
                    isKeywordFullField,
                    isRequired,
                    isArchivalRequired,
                    HttpUtility.HtmlAttributeEncode(mask),
                    HttpUtility.HtmlAttributeEncode(maskStatic),
                    Convert.ToBoolean(GetElementProperty(element, "Locked")),
                    isReadOnly,
                    useDataset,
                    maxLength,
                    Convert.ToInt64(GetElementProperty(element, "keysetID")),
                    cascadingDataSetID,
                    Convert.ToBoolean(GetElementProperty(element, "SecurityMasked")),
                    Convert.ToBoolean(GetElementProperty(element, "InformationOnly")),
                    inSIKG,
                    HttpUtility.HtmlAttributeEncode(maskDisplay),
                    hasDuplicates,
                    Convert.ToBoolean(GetElementProperty(element, "MustBeUnique")),
                    Convert.ToBoolean(GetElementProperty(element, "MustExist")),
                    Convert.ToInt64(GetElementProperty(element, "currencyFormat")),
                    Configuration.WorkView ? Convert.ToInt64(GetElementProperty(element, "displayDataSetID")) : 0,
                    Configuration.WorkView ? Convert.ToInt64(GetElementProperty(element, "displayDataSetParentID")) : 0,
                    Convert.ToBoolean(GetElementProperty(element, "ProcessFilename")),
                    forcedSecurityMask,
                    workViewProps
                );

                builder.Append("<table>");
                builder.Append("<tr>");

                // Duplication is disabled by configuration, by a read-only keyword, or for group
                // members while indexing; the result only adds a CSS class here.
                bool disableDuplicate = Configuration.DisableDuplicate || isReadOnly || (inSIKG && Configuration.ForIndexing);
                builder.AppendFormat(
                    "<td class=\"keywordTitleCell {0}\">",
                    disableDuplicate ? "disableDuplicate" : string.Empty
                );

                // The name passes through digit substitution before being encoded into both the
                // tooltip and the visible title.
                builder.AppendFormat(
                    "<span class=\"slimButton noSelect {0}\" title=\"{1}\"><a class=\"slimButton_anchor\" tabIndex=\"-1\" href=\"#\"><span class=\"keywordTitleButton rtl-text-align {2}\">{3}</span></a></span></td>",
                    Configuration.ViewType,
                    HttpUtility.HtmlAttributeEncode(Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(name)),
                    (isRequired || isArchivalRequired) ? "isRequired" : string.Empty,
                    HttpUtility.HtmlEncode(Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(name))
                );

                builder.Append("<td class=\"logicOpCell\">");
                // The operator button is always rendered; with LogicOps off it only gets the
                // invisible class, so the cell layout stays the same.
                builder.AppendFormat(
                    "<span class=\"slimButton noSelect {0} {1}\"><a class=\"slimButton_anchor\" tabIndex=\"-1\" href=\"#\"><span class=\"logicOpButton {1}\">{2}</span><span class=\"screenReaderLogicOp offscreen\" role=\"alert\"></span></a></span>",
                    Configuration.ViewType,
                    Configuration.LogicOps ? string.Empty : "invisible",
                    HttpUtility.HtmlEncode(logicalOperator)
                );
                builder.Append("</td></tr></table>");

                builder.Append("<table class=\"keywordInputTable\"><tr>");
                builder.AppendFormat("<td class=\"keywordInputCell\">");

                // The dataset icon appears only for an enabled input, and it takes precedence over
                // the currency box because of the else-if below.
                bool hasDataSetIcon = showDropDown && !inputDisabled;
                bool isSpecificCurrency = dataType == 11;
                // Types 4 and 9 are the ones GetHintLabel pairs with DateFormat and
                // DateTimeFormat, and they get a calendar icon only when ShowCalendar is on.
                bool hasCalendarIcon = (dataType == 4 || dataType == 9) && Configuration.ShowCalendar;

                // Only WorkView type 15 renders an empty, TRUE and FALSE select, preselected by an
                // exact match on the neutral value; every other type gets a text input.
                if (Configuration.WorkView && dataType == 15)
                {
                    builder.AppendFormat("<select size=\"1\" tabindex=\"0\" class=\"keywordInput keywordInputBool\">");
                    builder.AppendFormat("<option {0} value=\"\"></option>", neutralValue.Length == 0 ? "selected=\"selected\"" : string.Empty);
                    builder.AppendFormat("<option {0} value=\"TRUE\">TRUE</option>", neutralValue == "TRUE" ? "selected=\"selected\"" : string.Empty);
                    builder.AppendFormat("<option {0} value=\"FALSE\">FALSE</option>", neutralValue == "FALSE" ? "selected=\"selected\"" : string.Empty);
                    builder.Append("</select>");
                }
                else
                {
                    string keywordInputReadOnlyAttribute = string.Empty;
                    string keywordInputClass = "keywordInput ";
                    string ariaLabel = HttpUtility.HtmlAttributeEncode(name + " " + logicalOperator);

                    if (hasDataSetIcon || isSpecificCurrency || hasCalendarIcon)
                    {
                        keywordInputClass += " hasIcon ";
                    }

                    if (inputDisabled)
                    {
                        keywordInputClass += "readOnly ";
                        keywordInputReadOnlyAttribute = " readonly=\"readonly\" ";
                    }

                    if (isForceLeftToRight)
                    {
                        keywordInputClass += "rtl-text-align bidi-force-ltr ";
                    }

                    // Text is shown uppercase through CSS unless the keyword is case sensitive or
                    // of type 3, 9 or 11. Example: a non-case-sensitive type 2 keyword displays
                    // uppercase. CSS text-transform changes only the display, not the submitted
                    // value.
                    builder.AppendFormat(
                        "<input class=\"keywordInput {0}\" {1} style=\"{2}\" maxlength=\"{3}\" type=\"text\" onfocus=\"__keywordPanelItem()['inlineTextBoxFocus'](this)\" aria-label=\"{4}\" />",
                        keywordInputClass, keywordInputReadOnlyAttribute, !(isCaseSensitive || dataType == 3 || dataType == 9 || dataType == 11) ? "text-transform:uppercase;" : string.Empty, maxLength, ariaLabel
                    );
                }
                if (hasDataSetIcon)
                {
                    builder.AppendFormat(
                        "<span class=\"datasetIcon js-inputHelperIcon\" title=\"{0}\"></span>", Localize("STR_RC_CTRL_CLICK_DATASET"));
                }
                else if (isSpecificCurrency)
                {
                    string specificCurrencyString = GetElementProperty(element, "ISOCurrencyName");
                    if (string.IsNullOrEmpty(specificCurrencyString))
                    {
                        // A missing ISO currency name shows "$$" in the currency button.
                        specificCurrencyString = "$$";
                    }
                    builder.AppendFormat(
                        "<span class=\"specificCurrencyBox js-inputHelperIcon textButton noSelect {0}\"><a tabIndex=\"-1\" href=\"#\"><span class=\"specificCurrencyButton\">{1}</span></a></span>",
                        Configuration.ViewType, HttpUtility.HtmlEncode(specificCurrencyString)
                    );
                }
                if (hasCalendarIcon)
                {
                    // The dark or light icon URL cached by the static constructor is chosen from
                    // the session flag read at the start of the method.
                    var calendarIconUrl = isDarkMode ? _calendarDarkIconUrl : _calendarIconUrl;
                    builder.AppendFormat(
                        "<span class=\"calendarIcon js-inputHelperIcon\" title=\"{0}\"><img src=\"{1}\" alt=\"{2}\" /></span>",
                        Localize("STR_RC_CALENDARTOOLTIP"),
                        calendarIconUrl,
                        Localize("STR_RC_CALENDARVIEW")
                    );
                }
                builder.Append("</td>");
                if (Configuration.BoolOps)
                {
                    // The connector cell starts invisible and is rendered only when BoolOps is
                    // enabled.
                    builder.Append("<td class=\"boolOpCell invisible\">");
                    builder.AppendFormat(
                        "<span class=\"textButton noSelect {0}\"><a tabIndex=\"-1\" href=\"#\"><span class=\"boolOpButton\" role=\"alert\">{1}</span></a></span></td>",
                        Configuration.ViewType,
                        boolOp
                    );
                }
                if (Configuration.AllowLocking)
                {
                    var lockIconUrl = isDarkMode ? _lockedDarkIconUrl : _lockedIconUrl;
                    var unlockIconUrl = isDarkMode ? _unlockedDarkIconUrl : _unlockedIconUrl;
                    // Both icon URLs are kept in data attributes, and the initial image is the
                    // unlocked one.
                    builder.AppendFormat(
                        "<td class=\"lockIconCell\"><span class=\"lockIcon\" title=\"{0}\"><img alt=\"{0}\" src=\"{1}\" data-srcunlocked=\"{1}\" data-srclocked=\"{2}\" /></span></td>",
                        Localize("STR_RC_LOCK_KEYWORD_VALUE"),
                        unlockIconUrl,
                        lockIconUrl
                    );
                }
                builder.Append("<td class=\"keywordSpacer\"></td></tr>");

                // The hint row is added only when GetHintLabel returns text, with a forced LTR or
                // RTL class that follows ForceLeftToRight.
                string hintLabel = GetHintLabel(dataType, maskDisplay);
                if (!string.IsNullOrEmpty(hintLabel))
                {
                    string hintLabelClass = "bidi-force-rtl ";
                    if (isForceLeftToRight)
                    {
                        hintLabelClass = "bidi-force-ltr ";
                    }
                    builder.AppendFormat("<tr><td class=\"keywordHint rtl-text-align {0}\">{1}</td></tr>", hintLabelClass, HttpUtility.HtmlEncode(hintLabel));
                }

                // Closes the input table, the keyword div, and the row opened at the start of the
                // visible branch.
                builder.Append("</table></div></td></tr>");
            }
        }

        private string GetHintLabel(long dataType, string maskDisplay)
        {
            var keywordHintLabel = string.Empty;
            // A mask display takes precedence and is wrapped in parentheses. Example: "NNN-NN"
            // gives "(NNN-NN)".
            if (!string.IsNullOrEmpty(maskDisplay))
            {
                keywordHintLabel = $"({maskDisplay})";
            }
            else if (dataType == 4 && !(string.IsNullOrEmpty(Configuration.DateFormat)))
            {
                keywordHintLabel = Configuration.DateFormat;
                // For right-to-left cultures the date or date-time format string is run through
                // StringUtils.Reverse before it is used as the hint.
                if (System.Globalization.CultureInfo.CurrentCulture.TextInfo.IsRightToLeft)
                {
                    keywordHintLabel = StringUtils.Reverse(keywordHintLabel);
                }
            }
            else if (dataType == 9 && !(string.IsNullOrEmpty(Configuration.DateTimeFormat)))
            {
                keywordHintLabel = Configuration.DateTimeFormat;
                if (System.Globalization.CultureInfo.CurrentCulture.TextInfo.IsRightToLeft)
                {
                    keywordHintLabel = StringUtils.Reverse(keywordHintLabel);
                }
            }

            return keywordHintLabel;
        }

        private void AddKeywordRecord(XmlNode element, StringBuilder builder)
        {
            XmlNodeList nodeKeywords = element.SelectNodes("PROPERTY/Element");
            long keyRecordId = Convert.ToInt64(GetElementProperty(element, "ID"));
            // With DisplayMikgValue on and at least one child, the group title comes from the
            // first child's Name; otherwise it comes from the record element's own Name.
            string groupName = GetElementProperty(nodeKeywords.Count > 0 && Configuration.DisplayMikgValue ? nodeKeywords[0] : element, "Name");
            // Children are rendered into a separate builder first, so a record whose children
            // produce no markup (for example all skipped as NotForRetrieval) emits nothing.
            StringBuilder groupKeywordBuilder = new StringBuilder();
            foreach (XmlNode keyword in nodeKeywords)
            {
                // Group members are rendered with inSIKG false, so they never get the bInGroup
                // flag.
                AddKeyword(keyword, groupKeywordBuilder, false);
            }
            string groupKeywordHtml = groupKeywordBuilder.ToString();
            if (StringUtils.IsNotNullOrEmpty(groupKeywordHtml))
            {
                builder.Append("<tr class=\"mikgRow\">");
                builder.Append("<td class=\"keywordRowSpacer\"></td>");
                builder.Append("<td>");
                builder.AppendFormat(
                    "<div class=\"mikgGroup\" keyRecordID=\"{0}\" bCheckAllRequiredKeywords=\"{1}\">",
                    keyRecordId,
                    Configuration.CheckAllRequiredKeywordsInMIKG);

                builder.Append("<table class=\"mikgTable\">");
                // The header appears only if at least one visible keyword row was produced; groups
                // made only of hidden inputs get no header or divider. This test depends on the
                // exact row markup written by AddKeyword, so both must change together.
                bool showMikgHeader = groupKeywordHtml.Contains("<tr class=\"keywordRow\">");
                if (showMikgHeader)
                {
                    builder.Append("<tr><td>");
                    builder.Append("<div class=\"mikgDiv\">");
                    // With AutoShowMIKGs off the expander starts collapsed and the keyword table
                    // below starts hidden; the pointer cursor is dropped when DisableDuplicate is
                    // on.
                    builder.AppendFormat(
                        "<span class=\"mikgExpander {0} rtl-flip-horizontal\"></span><span class=\"mikgTitle bold\" style=\"{1}\" title=\"{2}\">{3}</span>",
                        Configuration.AutoShowMIKGs ? string.Empty : "collapsed",
                        Configuration.DisableDuplicate ? string.Empty : "cursor:pointer;",
                        HttpUtility.HtmlAttributeEncode(groupName),
                        HttpUtility.HtmlEncode(groupName));

                    builder.Append("<span class=\"mikgValue bold hide\"></span>");
                    if (Configuration.BoolOps)
                    {
                        builder.AppendFormat(
                            "<span class=\"mikgBoolOpContainer invisible\"><span class=\"textButton noSelect {0}\"><a tabIndex=\"-1\" href=\"#\"><span class=\"mikgBoolOpButton\">{1}</span></a></span></span>",
                            Configuration.ViewType, Localize("STR_RS_BOOL_OP_AND"));
                    }

                    builder.AppendFormat(
                        "</div></td></tr>");
                }

                builder.Append("<tr><td>");
                // Uses the same AutoShowMIKGs rule as the expander, so the collapsed icon and the
                // hidden table stay consistent.
                builder.AppendFormat("<table class=\"mikgKeywordTable {0}\">",
                    Configuration.AutoShowMIKGs ? string.Empty : "hide");
                builder.Append(groupKeywordHtml);
                builder.Append("</table></td></tr></table></div>");

                if (showMikgHeader)
                {
                    // The divider goes with the header, so headerless groups are not separated.
                    builder.Append("<hr class=\"mikgDivider\">");
                }

                builder.Append("</td></tr>");
            }
        }

        /// <summary>
        /// Custom code to execute when the keyword panel is loaded
        /// </summary>
        void KeywordPanel_Load(object sender, EventArgs e)
        {
                        // A missing EnableKeywordOperators setting counts as "true"; any false
                        // value turns off both the connector and the logic operator buttons.
                        if (!Convert.ToBoolean(WebClientConfig.Instance["EnableKeywordOperators"] ?? "true"))
            {
                Configuration.BoolOps = Configuration.LogicOps = false;
            }

            if (Configuration.ForRetrieval)
            {
                // Wildcard restrictions come from session values and apply only to retrieval; a
                // missing value converts to false.
                Configuration.PreventLeadingWildcards = Convert.ToBoolean(
                    Context.Session["PreventLeadingWildcardsInKeywordQueries"]);
                Configuration.PreventTrailingWildcards = Convert.ToBoolean(
                    Context.Session["PreventTrailingWildcardsInKeywordQueries"]);
            }
            Configuration.DisplayMikgValue = Convert.ToBoolean(Context.Session["DisplayMikgValue"]);

            // Serialization happens after every change above, so any change to Configuration made
            // later in the life cycle is not reflected in the JSON sent to the client.
            ConfigurationJson = MeldanixWebUtility.ScriptSerializer.Serialize(Configuration);

            Calendar.Calendar calendar = new Calendar.Calendar();
            // The calendar control is added as a child during Load.
            Controls.Add(calendar);
        }

        private void KeywordPanel_PreRender(object sender, EventArgs e)
        {
            // A hidden panel registers no scripts, validators or stylesheet.
            if (Visible)
            {
                // Validators must be gathered before RegisterScripts, because that method reads
                // _validatorJson to build the startup script.
                InitializeCustomValidators();
                RegisterScripts();
                RegisterStyles();
            }
        }

        /// <summary>
        /// Stays empty unless InitializeCustomValidators finds at least one validator;
        /// RegisterScripts then skips the validator assignment.
        /// </summary>
        private string _validatorJson = string.Empty;
        

        #region custom validation methods

        private void InitializeCustomValidators()
        {
            try
            {
                CustomValidationHandler customValidationHandler = GetCustomValidationHandler();
                if (customValidationHandler != null)
                {
                    var customValidators = new Dictionary<string, string>();

                    ApplicationElement applicationSettings = customValidationHandler.ApplicationSettings;

                    KeywordCollection globalKeywords = applicationSettings.Keywords;
                    if (globalKeywords.Count > 0)
                    {
                        // Application-wide validators load their script and fill the map first,
                        // keyed by keyword ID.
                        AddScriptFile("AppCustomValidator", GetServerPath(applicationSettings.ScriptLocation, true));
                        foreach (KeywordElement keywordElement in globalKeywords)
                        {
                            customValidators[keywordElement.ID.ToString()] = keywordElement.Validator;
                        }
                    }

                    string pageContext = Context.Request.AppRelativeCurrentExecutionFilePath;
                    // The app-relative path loses its leading "~" and any query part. Example:
                    // "~/folder/page.aspx" gives "/folder/page.aspx", which is used as the key
                    // into the page settings.
                    Match match = Regex.Match(pageContext, "~([^?]*)", RegexOptions.IgnoreCase);
                    string currentPage = match.Groups[1].Value;

                    PageElement pageSettings = customValidationHandler.Pages[currentPage];
                    if (pageSettings != null)
                    {
                        KeywordCollection pageKeywords = pageSettings.Keywords;
                        if (pageKeywords.Count > 0)
                        {
                            AddScriptFile("PageCustomValidator", GetServerPath(pageSettings.ScriptLocation, true));
                            foreach (KeywordElement keywordElement in pageKeywords)
                            {
                                // Page entries are assigned after the global ones, so a page
                                // validator replaces a global validator for the same keyword ID.
                                customValidators[keywordElement.ID.ToString()] = keywordElement.Validator;
                            }
                        }
                    }

                    if (customValidators.Count > 0)
                    {
                        _validatorJson = Json.SerializeObject(customValidators);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so the panel still renders; validators
                // gathered before the failure are not serialized.
                Meldanix.Logging.ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
            
        }

        private void AddScriptFile(string id, string path)
        {
            // Registration is keyed by the fixed ids passed in, so a script include is added only
            // once per page even when several panels register it.
            Page.ClientScript.RegisterClientScriptInclude(id, path);
        }

        #endregion

        private void RegisterScripts()
        {
            string initScript = string.Empty;
            if (AutoCreateClientControl)
            {
                initScript = "__keywordPanel.create(\"" + ClientID + "\");";
            }

            // Resources are emitted in registration order, so the shared helpers are registered
            // before KeywordPanel.js.
            Page.ClientScript.RegisterClientScriptResource(GetType(), "Meldanix.Controls.Web.KeywordPanel.Scripts.CurrencyFormat.js");
            Page.ClientScript.RegisterClientScriptResource(GetType(), "Meldanix.Controls.Web.KeywordPanel.Scripts.KeywordPanelRecord.js");
            Page.ClientScript.RegisterClientScriptResource(GetType(), "Meldanix.Controls.Web.KeywordPanel.Scripts.KeywordPanelItem.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.json2.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.CreatePopup.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, EmbeddedScripts.DataValidation);
            Page.ClientScript.RegisterClientScriptResource(GetType(), "Meldanix.Controls.Web.KeywordPanel.Scripts.KeywordPanel.js");

            var validatorInit = string.Empty;
            if (_validatorJson.Length > 0)
            {
                // Validators are stored under this panel's ClientID, so each panel on a page keeps
                // its own set.
                validatorInit = "__keywordPanel.Validators[\"" + ClientID + "\"] = " + _validatorJson + ";";
            }

            // The startup script key includes the ClientID, so each panel on one page keeps its
            // own registration.
            Page.ClientScript.RegisterStartupScript(GetType(), "InitKWP" + ClientID, "<script type=\"text/javascript\">__keywordPanel.Configuration[\"" + ClientID + "\"] = " + ConfigurationJson + ";" + validatorInit + initScript + StartupScript + "</script>");
            // The key is fixed, so when several panels share a page only the first registration of
            // the operator strings is emitted.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "LogicOperatorStrings", Json.SerializeObject("LogicOperatorStrings", LogicOperatorStrings), true);
        }

        private void RegisterStyles()
        {
            // The stylesheet link is added as a child literal during PreRender, so it renders
            // after the panel div.
            Controls.Add(new LiteralControl(_stylesheetLink));
        }

        private CustomValidationHandler GetCustomValidationHandler()
        {
            if (m_customValidationSettings == null)
            {
                // The settings are loaded once per instance and reused; a null result leaves the
                // cache empty, so the next call loads them again.
                m_customValidationSettings = CustomValidationHandler.GetCustomValidationSettings();
            }
            return m_customValidationSettings;
        }
    }
