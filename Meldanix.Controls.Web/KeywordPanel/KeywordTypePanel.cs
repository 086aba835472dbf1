/*
 * Renders a folder's keywords as an HTML entry panel. One batched service round trip fetches the
 * folder's keywords, the folder lock and the currency formats, and the results are stored in
 * fields. The markup is built only once, on the first call to GetKeywordTypePanelGenericControl or
 * GetKeywordTypeDropDown. Keyword groups become nested multi-instance blocks through
 * AddKeywordRecord, and every keyword row goes through AddKeyword, which writes data attributes
 * that the client scripts read. At PreRender a visible panel collects the configured custom
 * validators into JSON, then registers the embedded scripts, a lookup function and a stylesheet
 * link. Folder data must be loaded before the markup is built, because the build reads the keyword
 * list, the lock state and the currency formats.
 */
using Meldanix.Applications.Web;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Public.Generic;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CustomValidator = Meldanix.Controls.Web.KeywordPanel.CustomValidation.CustomValidationHandler;

namespace Meldanix.Controls.Web.KeywordPanel
{
    /// <summary>
    /// Web control for the keyword panel. The built table, the drop-down and the service results
    /// are kept in fields, so repeated getter calls on one instance reuse the same output.
    /// </summary>
    public class KeywordTypePanel : MeldanixControl
    {
        /// <summary>
        /// Never returns null: a null assignment is replaced by a new default configuration on the
        /// next read.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public KeywordPanelConfiguration Configuration
        {
            get { return _configuration ?? ( _configuration = new KeywordPanelConfiguration() ); }
            set { _configuration = value; }
        }

#region Public Methods

        /// <summary>
        /// A value of -1 means no folder; CreateChildControls then emits an empty div.
        /// </summary>
        public long FolderID
        {
            get { return _folderId; }
            set { _folderId = value; }
        }

        /// <summary>
        /// Starts true and becomes false only when the keyword response reports canEditKeywords as
        /// true; AddKeyword uses it to make every input readonly.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
        }

        /// <summary>
        /// Stays false until HandleLockResponse runs; while it is false, every keyword row is
        /// emitted with bReadOnly set to True.
        /// </summary>
        public bool LockAcquired
        {
            get { return _lockAcquired; }
        }

        /// <summary>
        /// Empty unless the lock attempt failed, in which case it holds the localized lock failure
        /// text.
        /// </summary>
        public string LockMessage
        {
            get { return _lockMessage; }
        }

        /// <summary>
        /// Besides being shown to callers, an empty FolderName tells InitializeKeywordTypePanel
        /// that folder information has not been loaded yet.
        /// </summary>
        public string FolderName { get; private set; }
        public string FolderTypeName { get; private set; }

        /// <summary>
        /// Serializes on every read, so the result includes changes made during the build, such as
        /// DisplayMikgValue read from session.
        /// </summary>
        public string ConfigurationJson
        {
            get { return MeldanixWebUtility.ScriptSerializer.Serialize( Configuration ); }
        }

        /// <summary>
        /// Fills the localized labels for and, or and to before the base init runs; RegisterScripts
        /// later serializes them under the name LogicOperatorStrings. Hashtable.Add rejects
        /// duplicate keys, so these entries can be added only once per instance.
        /// </summary>
        protected override void OnInit( EventArgs e )
        {
            LogicOperatorStrings.Add( "and", Localize( "STR_RS_BOOL_OP_AND" ) );
            LogicOperatorStrings.Add( "or", Localize( "STR_RS_BOOL_OP_OR" ) );
            LogicOperatorStrings.Add( "to", Localize( "STR_RC_TO" ) );
            // The same PreRender handler can also be attached to the panel table by
            // GetKeywordTypePanelGenericControl.
            PreRender += KeywordTypePanelPreRender;
            Load += KeywordTypePanelLoad;

            base.OnInit( e );
        }

        /// <summary>
        /// With a folder id of -1 the div stays empty. Otherwise the panel table is rendered to a
        /// string and set as the div's inner HTML, so the table takes part in the page lifecycle
        /// only through this control and is not itself a child.
        /// </summary>
        protected override void CreateChildControls()
        {
            HtmlGenericControl control = new HtmlGenericControl( "div" );

            // The div carries the ClientID, which the emitted GetKeywordTypePanel() client
            // function looks up.
            control.Attributes.Add( "id", ClientID );

            if ( _folderId != -1 )
            {
                control.InnerHtml = MeldanixWebUtility.ToHtmlString( GetKeywordTypePanelGenericControl() );
            }

            Controls.Add( control );
            base.CreateChildControls();
        }

        /// <summary>
        /// Sends three requests in one round trip. _folderId must be set first, because both the
        /// keyword request and the lock request send it. The responses are read by position, so the
        /// order of the Add calls must match indexes 0, 1 and 2.
        /// </summary>
        public void InitializeFolderInformation()
        {
            // Create a RequestList which allows us to execute multiple Requests with a round trip to the server
            IRequestList requestList = Soa.CreateRequestList();

            // Add the GetKeywords Request
            IRequest keywordRequest = Soa.CreateRequest( "Canvas", "Core\\KeywordPanel\\GetKeywords" );
            keywordRequest.AddParameter( "folderId", _folderId );

            // Add the LockFolder Request
            IRequest lockRequest = Soa.CreateRequest( "Canvas", "Core\\Foldering\\LockFolder" );
            lockRequest.AddParameter( "FolderID", _folderId );

            // This request takes no parameters; its response fills _currencyFormats, which
            // ConvertElementToKeywordType and the currency box in AddKeyword depend on.
            IRequest currencyRequest = Soa.CreateRequest( "OnBase\\Client", "AddModifyKeywords\\GetCurrencyFormats" );

            requestList.Add( keywordRequest );
            requestList.Add( lockRequest );
            requestList.Add( currencyRequest );

            IResponseList responseList = Soa.ExecuteRequestList( requestList );

            // RequestList maintains response order, so this is safe to do
            HandleKeywordResponse( responseList[0] );
            HandleLockResponse( responseList[1] );
            // This must finish before any markup is built, since the currency lookups search
            // _currencyFormats by id.
            HandleCurrencyRequest( responseList[2] );
        }

        /// <summary>
        /// Builds the panel on the first call and returns the cached table after that. Every call
        /// adds one more PreRender subscription to the table, so calling it repeatedly stacks
        /// handlers.
        /// </summary>
        public HtmlGenericControl GetKeywordTypePanelGenericControl()
        {
            if ( !_isControlInitialized )
            {
                InitializeKeywordTypePanel();
            }

            _keywordsHtmlControl.PreRender += KeywordTypePanelPreRender;

            return _keywordsHtmlControl;
        }

        /// <summary>
        /// Uses the same one-time build as the panel getter, so the drop-down and the table always
        /// come from the same pass. It holds one option per distinct keyword type id, in the order
        /// each id first appears.
        /// </summary>
        public DropDownList GetKeywordTypeDropDown()
        {
            if ( !_isControlInitialized )
            {
                InitializeKeywordTypePanel();
            }

            return _keywordTypeDropDown;
        }

        #endregion Public Methods

#region Private Methods

        /// <summary>
        /// Reads the folder name, the type name, the edit permission and the keyword list from the
        /// keyword response. The "as" cast leaves _keywordList null when the keywords entry is not
        /// an ElementList, and InitializeKeywordTypePanel iterates that list.
        /// </summary>
        private void HandleKeywordResponse( IResponse keywordResponse )
        {
            // Fill internal member variables with response data.
            FolderName = ( (IParameterized)keywordResponse ).Parameters.Values["name"].ToString();
            FolderTypeName = ( (IParameterized)keywordResponse ).Parameters.Values["typeName"].ToString();
            
            // Read-only is the inverse of canEditKeywords; a null value converts to false, which
            // leaves the panel read-only.
            _isReadOnly =
                !Convert.ToBoolean( ( (IParameterized)keywordResponse ).Parameters.Values["canEditKeywords"] );
            _keywordList =
                ( (IParameterized)keywordResponse ).Parameters.AccessList( "keywords" ) as ElementList;
        }

        private void HandleLockResponse( IResponse lockResponse )
        {
            // A null lockAcquired value converts to false and is treated as a failed lock.
            _lockAcquired = Convert.ToBoolean( ((IParameterized)lockResponse).Parameters.Values["lockAcquired"] );

            if ( !_lockAcquired )
            {
                // The message is set only on failure; AddKeyword separately marks every row
                // read-only when _lockAcquired is false.
                _lockMessage = Localize( "STR_UC_FOLDKEY_LOCKFAIL_GENERAL" );
            }
        }

        /// <summary>
        /// Replaces any previous list with a new one and wraps each returned element in a
        /// CurrencyFormat. The direct cast throws if currencyFormats is not an ElementList.
        /// </summary>
        private void HandleCurrencyRequest( IResponse response )
        {
            _currencyFormats = new List<CurrencyFormat> ();
            ElementList currencyFormatList = (ElementList)( (IParameterized)response ).Parameters.AccessList( "currencyFormats" );
            foreach ( Element currencyFormatElement in currencyFormatList )
            {
                _currencyFormats.Add( new CurrencyFormat( currencyFormatElement ) );
            }
        }

        /// <summary>
        /// Does nothing for a hidden panel. Validators are gathered before scripts are registered,
        /// because RegisterScripts embeds the _validatorJson that InitializeCustomValidators
        /// produces.
        /// </summary>
        private void KeywordTypePanelPreRender( object sender, EventArgs e )
        {
            // Add the Custom Validation items.
            if ( Visible )
            {
                InitializeCustomValidators();
                RegisterScripts();
                RegisterStyles();
            }
        }

        /// <summary>
        /// Adds a calendar control as a child on every Load so that it renders inside this control.
        /// </summary>
        private void KeywordTypePanelLoad( object sender, EventArgs e )
        {
            Calendar.Calendar calendar = new Calendar.Calendar();
            Controls.Add( calendar );
        }

        /// <summary>
        /// Registers the embedded scripts. ClientScriptManager registers each resource once per
        /// page, so several panels share the same script tags. The helper scripts are registered
        /// before KeywordTypePanel.js.
        /// </summary>
        private void RegisterScripts()
        {
            Page.ClientScript.RegisterClientScriptResource( GetType(), "Meldanix.Controls.Web.KeywordPanel.Scripts.CurrencyFormat.js" );
            Page.ClientScript.RegisterClientScriptResource( GetType(), "Meldanix.Controls.Web.KeywordPanel.Scripts.KeywordPanel.js" );
            Page.ClientScript.RegisterClientScriptResource( GetType(), "Meldanix.Controls.Web.KeywordPanel.Scripts.KeywordPanelItem.js" );
            Page.ClientScript.RegisterClientScriptResource( GetType(), "Meldanix.Controls.Web.KeywordPanel.Scripts.KeywordPanelRecord.js" );

            EmbeddedScripts.RegisterClientScriptResource( Page, "Meldanix.Web.Resources.Scripts.json2.js" );
            EmbeddedScripts.RegisterClientScriptResource( Page, "Meldanix.Web.Resources.Scripts.CreatePopup.js" );
            EmbeddedScripts.RegisterClientScriptResource( Page, EmbeddedScripts.DataValidation );
            Page.ClientScript.RegisterClientScriptResource( GetType(), "Meldanix.Controls.Web.KeywordPanel.Scripts.KeywordTypePanel.js" );

            string customValidatorScript = string.Empty;

            // Without validators, the emitted block only defines the lookup function and does not
            // touch __keywordPanel.Validators.
            if ( _validatorJson.Length > 0 )
            {
                // put the validator json data into a page variable that can be accessed via the __keywordPanel object on the client side
                customValidatorScript = "__keywordPanel.Validators[\"" + ClientID + "\"] = " + _validatorJson + ";";
            }

            // The doubled braces are literal braces in string.Format. With ClientID "p1" and no
            // validators, the result is a newline followed by function
            // GetKeywordTypePanel(){return document.getElementById("p1");}.
            string keywordTypePanelScript = string.Format( "{0}{1}function GetKeywordTypePanel(){{" +
                "return document.getElementById(\"{2}\");" +
            "}}", 
                customValidatorScript, 
                Environment.NewLine, 
                ClientID );

            // The key includes the control ID, so each panel with a distinct ID registers its own
            // block.
            Page.ClientScript.RegisterClientScriptBlock( GetType(), ( ID + "_getKeywordTypePanelScript" ), keywordTypePanelScript, true );
            // The key is fixed, so only the first panel on a page emits the operator labels.
            Page.ClientScript.RegisterClientScriptBlock( GetType(), "LogicOperatorStrings", Json.SerializeObject( "LogicOperatorStrings", LogicOperatorStrings ), true );
        }

        /// <summary>
        /// The stylesheet URL is resolved against the KeywordPanel type's assembly. The link id is
        /// prefixed with the ClientID, and the link is added as a literal child, so it renders
        /// within this control's output.
        /// </summary>
        private void RegisterStyles()
        {
            string styleLocation = Page.ClientScript.GetWebResourceUrl( typeof( KeywordPanel ), "Meldanix.Controls.Web.KeywordPanel.Styles.keywordPanel_17.css" );
            string styleElement =
                string.Format( "<link id='{0}KeywordPanelStyle' rel='stylesheet' type='text/css' href='{1}' />",
                    ClientID,
                    styleLocation );

            Controls.Add( new LiteralControl( styleElement ) );
        }

        /// <summary>
        /// Holds the three operator labels added in OnInit, keyed by "and", "or" and "to".
        /// </summary>
        private Hashtable LogicOperatorStrings = new Hashtable( 3 );

        /// <summary>
        /// Records each keyword type seen during a build. Equality and hashing use only ID, so two
        /// items with the same ID but a different name or value count as equal.
        /// </summary>
        internal class KeyTypeItem
        {
            public long ID { get; set; }
            public string Name { get; set; }
            public string Value { get; set; }

            public KeyTypeItem( long id, string name, string value )
            {
                ID = id;
                Name = name;
                Value = value;
            }

            public override bool Equals( object obj )
            {
                KeyTypeItem objItem = obj as KeyTypeItem;

                // Any object that is not a KeyTypeItem falls back to reference equality.
                return objItem != null ? ID.Equals( objItem.ID ) : base.Equals( obj );
            }

            public override int GetHashCode()
            {
                return ID.GetHashCode();
            }
        }

        /// <summary>
        /// Loads folder information itself only when the folder id is -1 and no FolderName has been
        /// set; in every other case the caller must have loaded it. It then creates fresh controls
        /// and a fresh _keytypes list, renders every keyword element into a single StringBuilder,
        /// and marks the panel as built so later getter calls reuse it.
        /// </summary>
        private void InitializeKeywordTypePanel()
        {
            if ( _folderId == -1L && StringUtils.IsNullOrEmpty( FolderName ) )
            {
                InitializeFolderInformation();
            }
            
            InitializeKeywordTypePanelControls();

            _keytypes = new ObservableCollection<KeyTypeItem>();
            StringBuilder builder = new StringBuilder();

            // The categories are checked in order: an element with a Keywords property is always a
            // group, even when it also carries SIKGMember. SIKGMember true makes a single-instance
            // row, and everything else is loose.
            foreach ( Element keyword in _keywordList )
            {
                if ( keyword.ContainsProperty( "Keywords" ) )
                {
                    AddKeywordRecord( keyword, builder );
                }
                else if ( keyword.ContainsProperty( "SIKGMember" ) && Convert.ToBoolean( keyword.GetProperty( "SIKGMember" ) ) )
                {
                    AddKeyword( keyword, builder, KeywordGroupType.SingleInstance );
                }
                else
                {
                    AddKeyword( keyword, builder, KeywordGroupType.Loose );
                }
            }

            // All rows go into the table as one literal control, so individual rows cannot be
            // reached as server controls.
            _keywordsHtmlControl.Controls.Add( new LiteralControl( builder.ToString() ) );
            _isControlInitialized = true;
        }


        /// <summary>
        /// The drop-down's onchange calls the client GetKeywordTypePanel() function that
        /// RegisterScripts emits. The format string has no placeholder, so the ClientID argument
        /// does not appear in it.
        /// </summary>
        private void InitializeKeywordTypePanelControls()
        {
            _keywordsHtmlControl = new HtmlGenericControl("table");
            _keywordsHtmlControl.Attributes.Add("class", "keywordPanelTable keywordItems");
            _keywordsHtmlControl.ID = "tblKeywordPanel";

            _keywordTypeDropDown = new DropDownList();
            _keywordTypeDropDown.Attributes.Add( "onchange", string.Format( "GetKeywordTypePanel().KeywordTypeChanged()", ClientID ) );
            _keywordTypeDropDown.ID = "keywordTypeDropDown";

            // A missing session value converts to false, so the group title then shows the group
            // name.
            Configuration.DisplayMikgValue = Convert.ToBoolean( Context.Session["DisplayMikgValue"] );
        }

        /// <summary>
        /// The group type controls visibility and duplication: MultiInstance rows are visible, the
        /// others get the hidden class. Only Loose rows get canDuplicate True and bInGroup False.
        /// </summary>
        private enum KeywordGroupType
        {
            MultiInstance,
            SingleInstance,
            Loose
        }

        /// <summary>
        /// Writes one keyword row. It maps the element to a KeywordType, derives the display
        /// values, and emits an outer row whose div.keywordItem carries data attributes, a title
        /// and logic-operator table, and an input table. That input table holds the text box,
        /// optional dataset, currency or calendar icons, an optional connector cell and an optional
        /// hint row.
        /// </summary>
        private void AddKeyword( Element keyword, StringBuilder builder, KeywordGroupType keywordGroupType )
        {
            KeywordType mappedKeyword = ConvertElementToKeywordType( keyword );

            long keywordTypeId = mappedKeyword.ID;
            string name = mappedKeyword.Name;
            // The stored normalized value is converted to its localized form for display.
            string value = KeywordValueUtility.LocalizedFromNormalized(mappedKeyword, GetKeywordString(keyword, "Value"));
            // The mask takes effect only when the Masked flag is set; otherwise the mask is empty,
            // and so are maskDisplay and any mask hint.
            string mask = mappedKeyword.Masked ? mappedKeyword.Mask : string.Empty;
            string maskStatic = mappedKeyword.MaskStatics;
            string maskDisplay = GetMaskDisplay(mask, maskStatic);
            string defaultValue = GetKeywordString(keyword, "DefaultValue");
            // Fallbacks apply only when the property is null: the operator becomes "=" and the
            // connector becomes the unescaped localized AND.
            string defaultOp = GetKeywordString(keyword, "DefaultOp", "=");
            string connector = GetKeywordString(keyword, "Connector", Localize( "STR_RS_BOOL_OP_AND", EscapeType.None ));
            string dateFormat = GetKeywordString(keyword, "DateFormat");
            string dateTimeFormat = GetKeywordString(keyword, "DateTimeFormat");
            long dataType = GetKeywordLong(keyword, "DataType");
            long dataLength = mappedKeyword.DataLength;
            long flags = mappedKeyword.RawKeyTypeFlags;
            long maxLength = GetMaxLength( dataType, dataLength );
            long currencyFormatId = mappedKeyword.CurrencyFormatID;
            long keysetId = mappedKeyword.KeysetID;
            long cascadingDataSetId = GetKeywordLong(keyword, "CascadingDataSetID");
            bool caseSensitive = mappedKeyword.CaseSensitive;
            bool usesDataSet = mappedKeyword.UsesDataSet;
            bool dropDownList = mappedKeyword.DropDownList;
            // The drop-down shows when the keyword uses a data set, has the Server flag, or is a
            // drop-down list. ConvertElementToKeywordType sets Server whenever DropDownList is
            // true.
            bool showDropDown = usesDataSet || ( ( flags & (long)RawKeyTypeFlags.Server ) > 0 ) || dropDownList;
            bool fullField = ( flags & (long)RawKeyTypeFlags.FullField ) > 0 || mappedKeyword.FullFieldRequired;
            bool info = mappedKeyword.InformationOnly;
            bool mustBeUnique = mappedKeyword.MustBeUnique;
            bool mustExist = mappedKeyword.MustExist;
            bool processFile = mappedKeyword.ProcessFileName;
            bool security = mappedKeyword.IsSecurityMasked;
            bool required = GetKeywordBool(keyword, "RequiredArchival");
            bool locked = GetKeywordBool(keyword, "locked");
            // Each row is read-only either through its own ReadOnly property or because the panel
            // failed to get the folder lock.
            bool readOnly = GetKeywordBool(keyword, "ReadOnly") || !_lockAcquired;
            bool inGroup = ( keywordGroupType != KeywordGroupType.Loose );

            // _keytypes receives every occurrence, but the drop-down gets an option only for the
            // first one. For example, type 7 appearing in two group records adds two items and one
            // option.
            KeyTypeItem newKeyType = new KeyTypeItem( Convert.ToInt64( keywordTypeId ), name, value );
            bool exists = _keytypes.Contains( newKeyType );
            _keytypes.Add( newKeyType );

            if ( !exists )
            {
                ListItem newOption = new ListItem( name, keywordTypeId.ToString() );
                _keywordTypeDropDown.Items.Add( newOption );
            }

            // Only rows inside a multi-instance group are visible at first; single-instance and
            // loose rows start with the hidden class.
            builder.AppendFormat("<tr class=\"keywordRow{0}\">", keywordGroupType == KeywordGroupType.MultiInstance ? "" : " hidden");
            builder.Append("<td class=\"keywordRowSpacer\"></td><td>");
            // The client scripts read these attributes. Text values are attribute-encoded, and
            // bools are written as True or False through their default formatting.
            builder.AppendFormat(
                "<div class=\"keywordItem\" keywordTypeId=\"{0}\" strName=\"{1}\" DataType=\"{2}\" caseSensitive=\"{3}\" strValue=\"{4}\" strDefaultValue=\"{5}\" " +
                    "showDropDown=\"{6}\" bFullField=\"{7}\" bRequired=\"{8}\" strMask=\"{9}\" strStatic=\"{10}\" bLockedByXml=\"{11}\" bReadOnly=\"{12}\" bUseDataSet=\"{13}\" " +
                    "strMaxLength=\"{14}\" keysetID=\"{15}\" cascadingDataSetID=\"{16}\" bSecurityMasked=\"{17}\" informationOnly=\"{18}\" bInGroup=\"{19}\" strMaskDisplay=\"{20}\" " +
                    "bMustBeUnique=\"{21}\" bMustExist=\"{22}\" currencyFormatID=\"{23}\" processFilename=\"{24}\" ", 
                    keywordTypeId,
                    HttpUtility.HtmlAttributeEncode( name ),
                    dataType,
                    caseSensitive,
                    HttpUtility.HtmlAttributeEncode( value ),
                    HttpUtility.HtmlAttributeEncode( defaultValue ), 
                    showDropDown,
                    fullField,
                    required,
                    HttpUtility.HtmlAttributeEncode( mask ),
                    HttpUtility.HtmlAttributeEncode( maskStatic ),
                    locked,
                    readOnly,
                    usesDataSet,
                    maxLength,
                    keysetId,
                    cascadingDataSetId,
                    security,
                    info,
                    inGroup,
                    HttpUtility.HtmlAttributeEncode( maskDisplay ),
                    mustBeUnique,
                    mustExist,
                    currencyFormatId,
                    processFile );
            // Closes the div's opening tag; only Loose keywords are marked as duplicable.
            builder.AppendFormat( " canDuplicate=\"{0}\">", keywordGroupType == KeywordGroupType.Loose );

            builder.Append( "<table>" );
            builder.Append( "<tr>" );
            // With DisableDuplicate set, the title cell gets the disableDuplicate class for the
            // client to act on.
            builder.AppendFormat(
                "<td class=\"keywordTitleCell {0}\">", Configuration.DisableDuplicate ? "disableDuplicate" : string.Empty );
            // The title and the button text both use the name after digit substitution; they are
            // encoded for an attribute and for element text respectively.
            builder.AppendFormat(
                "<span class=\"slimButton {0}\" title=\"{1}\">" +
                "<a class=\"slimButton_anchor\" tabIndex=\"-1\" href=\"#\">" +
                "<span class=\"keywordTitleButton rtl-text-align\">{2}</span>" +
                "</a>" +
                "</span></td>",
                Configuration.ViewType,
                HttpUtility.HtmlAttributeEncode( DateTimeFormatUtility.PerformDigitSubstitution(name) ),
                HttpUtility.HtmlEncode( DateTimeFormatUtility.PerformDigitSubstitution(name) ) );

            builder.Append( "<td class=\"logicOpCell\">" );
            // The operator button is hidden unless Configuration.LogicOps is on, and it shows the
            // default operator.
            builder.AppendFormat(
                "<span class=\"slimButton {0} {1}\">" +
                    "<a class=\"slimButton_anchor\" tabIndex=\"-1\" href=\"#\"><span class=\"logicOpButton {1}\">{2}</span>" +
                    "<span class=\"screenReaderLogicOp offscreen\" role=\"alert\"></span></a>" +
                    "</span>",
                Configuration.ViewType,
                Configuration.LogicOps ? string.Empty : "invisible",
                HttpUtility.HtmlEncode( defaultOp ) );
            builder.Append( "</td>" );
            builder.Append( "</tr>" );
            builder.Append( "</table>" );

            builder.Append( "<table class=\"keywordInputTable\">" );
            builder.Append( "<tr>" );
            builder.AppendFormat("<td class=\"keywordInputCell\">");

            // Example: a keyword named Amount with operator "=" gets the aria label "Amount =".
            string keywordInputAriaLabel = HttpUtility.HtmlAttributeEncode(name + " " + defaultOp);
            // The panel-level IsReadOnly, set when the user lacks edit rights, makes the input
            // itself readonly. The per-keyword readOnly value only reaches the bReadOnly
            // attribute.
            if ( IsReadOnly )
            {
                // Upper-case display applies unless the keyword is case sensitive or its data type
                // is 3, 9 or 11.
                builder.AppendFormat( "<input class=\"keywordInput readOnly\" style=\"{0}\" maxlength=\"{1}\" readonly=\"readonly\" type=\"text\" onfocus=\"__keywordPanelItem()['inlineTextBoxFocus'](this)\" aria-label=\"{2}\" value=\"{3}\" />",
                     ( !caseSensitive && ( dataType != 3 && dataType != 9 && dataType != 11 ) ) ? "text-transform:uppercase;" : string.Empty, maxLength, keywordInputAriaLabel, HttpUtility.HtmlEncode(value) );
            }
            else
            {
                builder.AppendFormat( "<input class=\"keywordInput\" style=\"{0}\" maxlength=\"{1}\" type=\"text\" onfocus=\"__keywordPanelItem()['inlineTextBoxFocus'](this)\" aria-label=\"{2}\" value=\"{3}\" />", ( !caseSensitive && ( dataType != 3 && dataType != 9 && dataType != 11 ) ) ? "text-transform:uppercase;" : string.Empty, maxLength, keywordInputAriaLabel, HttpUtility.HtmlEncode(value) );
            }

            // The dataset icon takes precedence: a keyword with a drop-down and data type 11 gets
            // no currency box.
            if ( showDropDown )
            {
                builder.AppendFormat(
                    "<span class=\"datasetIcon\" title=\"{0}\"></span>",
                    Localize( "STR_RC_CTRL_CLICK_DATASET", EscapeType.None ) );
            }
            else if ( dataType == 11 )
            {
                // Looks up the ISO name of the keyword's currency format by id; when the list is
                // empty or has no match, the literal "$$" is shown.
                string currencyFormatName = string.Empty;
                if ( _currencyFormats != null && _currencyFormats.Count > 0 )
                {
                    foreach ( CurrencyFormat format in _currencyFormats )
                    {
                        if ( format.ID == currencyFormatId )
                        {
                            currencyFormatName = format.IsoCurrencyName;
                            break;
                        }
                    }
                }

                if ( string.IsNullOrEmpty( currencyFormatName ) )
                {
                    currencyFormatName = "$$";
                }

                builder.AppendFormat(
                    "<span class=\"specificCurrencyBox textButton {0}\">" +
                        "<a tabIndex=\"-1\" href=\"#\">" +
                            "<span class=\"specificCurrencyButton\">{1}</span>" +
                        "</a>" +
                    "</span>",
                    Configuration.ViewType,
                    HttpUtility.HtmlEncode( currencyFormatName ) );
            }

            // The calendar icon is independent of the branch above, so a type 4 or 9 keyword with
            // a drop-down shows both icons.
            if ( dataType == 4 || dataType == 9 )
            {
                builder.AppendFormat("<span class=\"calendarIcon\" title=\"{0}\"></span>", Localize("STR_RC_CALENDARTOOLTIP", EscapeType.None));
            }

            builder.Append( "</td>" );

            // The connector cell is emitted only for a non-empty connector and starts invisible. A
            // connector property set to an empty string suppresses the cell, because the default
            // applies only to null.
            if ( StringUtils.IsNotNullOrEmpty( connector ) )
            {
                builder.Append( "<td class=\"boolOpCell invisible\">" );
                builder.AppendFormat(
                    "<span class=\"textButton\">" +
                        "<a tabIndex=\"-1\" href=\"#\">" +
                            "<span class=\"boolOpButton\" role=\"alert\">{0}</span>" +
                        "</a>" +
                    "</span></td>",
                    HttpUtility.HtmlEncode( connector ) );
            }

            builder.Append( "<td class=\"keywordSpacer\"></td>" );
            builder.Append( "</tr>" );

            // The hint row is added only when GetHintLabel returns text.
            string hintLabel = GetHintLabel( dataType, maskDisplay );

            if(!String.IsNullOrEmpty(hintLabel))
            {
                builder.AppendFormat("<tr><td class=\"keywordHint rtl-text-align bidi-force-rtl\">{0}</td></tr>", HttpUtility.HtmlEncode( hintLabel ) );
            }

            builder.Append( "</table>" );
            builder.Append( "</div></td></tr>" );
        }

        /// <summary>
        /// The mask display wins: a display of "999-99" gives "(999-99)". Otherwise data type 4
        /// uses Configuration.DateFormat and data type 9 uses DateTimeFormat, each only when
        /// configured and passed through StringUtils.Reverse in a right-to-left culture. Any other
        /// case yields an empty string.
        /// </summary>
        private string GetHintLabel( long dataType, string maskDisplay )
        {
            string hintLabel = string.Empty;

            if ( !string.IsNullOrEmpty( maskDisplay ) )
            {
                hintLabel = string.Format( "({0})", maskDisplay );
            }
            else if ( dataType == 4 && !string.IsNullOrEmpty( Configuration.DateFormat ) )
            {
                // Add the date format only if the date format is not empty.
                hintLabel = Configuration.DateFormat;

                // If RTL culture, we must reverse the format string
                if ( CultureInfo.CurrentCulture.TextInfo.IsRightToLeft )
                {
                    hintLabel = StringUtils.Reverse( Configuration.DateFormat );
                }
            }
            else if ( dataType == 9 && !string.IsNullOrEmpty( Configuration.DateTimeFormat ) )
            {
                // Add the date time format only if the date time format is not empty.
                hintLabel = Configuration.DateTimeFormat;

                // If RTL culture, we must reverse the format string
                if ( CultureInfo.CurrentCulture.TextInfo.IsRightToLeft )
                {
                    hintLabel = StringUtils.Reverse( Configuration.DateTimeFormat );
                }
            }

            return hintLabel;
        }

        /// <summary>
        /// Writes a multi-instance group block. The title is the group's Name, unless
        /// DisplayMikgValue is set and the group has members, in which case it is the first
        /// member's name and value. For example, "Invoice" and "1001" give "Invoice 1001". The
        /// keyRecordID attribute carries GroupID, and the ID attribute carries the element's ID.
        /// </summary>
        private void AddKeywordRecord( Element keyword, StringBuilder builder )
        {
            ElementList keywordList = keyword["Keywords"] as ElementList;
            string name = Convert.ToString( !Configuration.DisplayMikgValue || keywordList.Count <= 0
                ? ( (IDictionary)keyword.Properties )["Name"]
                : ( (IDictionary)keywordList[0].Properties )["name"] + " " +
                    ( (IDictionary)keywordList[0].Properties )["value"] );
            long keyRecordId = Convert.ToInt64( ( (IDictionary)keyword.Properties )["ID"] );
            long groupId = Convert.ToInt64( ( (IDictionary)keyword.Properties )["GroupID"] );

            builder.Append( "<tr class=\"mikgRow\">" );
            builder.Append( "<td class=\"keywordRowSpacer\"></td><td>" );
            builder.AppendFormat(
                "<div class=\"mikgGroup\" keyRecordID=\"{0}\" ID=\"{1}\" bCheckAllRequiredKeywords=\"{2}\">",
                groupId,
                keyRecordId,
                Configuration.CheckAllRequiredKeywordsInMIKG );
            builder.AppendFormat( "<table class=\"mikgTable\">" );
            builder.AppendFormat( "<tr><td>" );
            builder.AppendFormat( "<div class=\"mikgDiv\">" );
            // The expander starts collapsed and the member table hidden unless AutoShowMIKGs is
            // set; the title gets a pointer cursor only when duplication is allowed.
            builder.AppendFormat(
                "<span class=\"mikgExpander {0} rtl-flip-horizontal\"></span>" +
                "<span class=\"mikgTitle\" style=\"{1}\" title=\"{2}\">{3}</span>",
                Configuration.AutoShowMIKGs ? string.Empty : "collapsed",
                Configuration.DisableDuplicate ? string.Empty : "cursor:pointer;",
                HttpUtility.HtmlAttributeEncode( name ),
                HttpUtility.HtmlEncode( name ) );
            // The group boolean button starts invisible and holds the literal text AND, which is
            // not localized.
            builder.AppendFormat(
                "<span class=\"mikgBoolOpContainer invisible\">" +
                    "<span class=\"textButton {0}\">" +
                        "<a tabIndex=\"-1\" href=\"#\">" +
                            "<span class=\"mikgBoolOpButton\">AND</span>" +
                        "</a>" +
                    "</span>" +
                "</span>",
                Configuration.ViewType );
            builder.Append( "<tr><td>" );
            builder.AppendFormat(
                "<table class=\"mikgKeywordTable {0}\">",
                Configuration.AutoShowMIKGs ? string.Empty : "hide" );

            // Members are rendered as MultiInstance rows, so they are visible inside the group's
            // own table.
            foreach ( Element keywordRecord in keywordList )
            {
                AddKeyword( keywordRecord, builder, KeywordGroupType.MultiInstance );
            }

            builder.Append( "</table></td></tr></table></div>" );
            builder.Append( "<hr class=\"mikgDivider\">" );
            builder.Append( "</td></tr>" );
        }

        /// <summary>
        /// Merges the application-level and page-level keyword validators into one map from keyword
        /// id to validator, and registers each level's script include only when that level has
        /// keywords. Page entries overwrite application entries with the same id. Any exception is
        /// logged and swallowed, so the panel still renders without validators.
        /// </summary>
        private void InitializeCustomValidators()
        {
            try
            {
                CustomValidator validationSettings = GetCustomValidationHandler();

                if ( validationSettings != null )
                {
                    Dictionary<string, string> validatorIds = new Dictionary<string, string>();
                    CustomValidation.ApplicationElement appSettings = validationSettings.ApplicationSettings;
                    CustomValidation.KeywordCollection appKeywords = appSettings.Keywords;

                    if ( appKeywords.Count > 0 )
                    {
                        // Only register the script if there are keywords to be validated.
                        AddScriptFile( "AppCustomValidator", GetServerPath( appSettings.ScriptLocation, true ) );

                        foreach ( CustomValidation.KeywordElement keyword in appKeywords )
                        {
                            // for each keyword, add an id/validator pair that will be
                            // available on the client side via the __keywordPanel.Validators object
                            validatorIds[keyword.ID.ToString()] = keyword.Validator;
                        }
                    }
                    
                    // match the current page name
                    string url = Context.Request.AppRelativeCurrentExecutionFilePath;
                    // Strips the leading tilde and anything from a question mark on; for example,
                    // "~/Forms/Edit.aspx" becomes "/Forms/Edit.aspx", which is the key used to
                    // look up page settings.
                    Match match = Regex.Match( url, @"~([^?]*)", RegexOptions.IgnoreCase );
                    string pageName = match.Groups[1].Value;

                    // see if the page manager contains a setting for the current page
                    CustomValidation.PageElement pageSettings = validationSettings.Pages[pageName];
                    // A page with no entry in the settings gets only the application-level
                    // validators.
                    if ( pageSettings != null )
                    {
                        CustomValidation.KeywordCollection pageKeywords = pageSettings.Keywords;

                        if ( pageKeywords.Count > 0 )
                        {
                            // Only register the script if there are keywords to be validated.
                            AddScriptFile( "PageCustomValidator", GetServerPath( pageSettings.ScriptLocation, true ) );

                            foreach ( CustomValidation.KeywordElement keyword in pageKeywords )
                            {
                                // for each keyword, add an id/validator pair that will be
                                // available on the client side via the __keywordPanel.Validators object
                                validatorIds[keyword.ID.ToString()] = keyword.Validator;
                            }
                        }
                    }

                    // With no validators, _validatorJson keeps its empty value and RegisterScripts
                    // emits no assignment.
                    if ( validatorIds.Count > 0 )
                    {
                        _validatorJson = Json.SerializeObject( validatorIds );
                    }
                }
            }
            catch ( Exception ex )
            {
                // The error is logged at Error level and rendering continues.
                ErrorViewerWriter.Write( ex, null, Microsoft.Extensions.Logging.LogLevel.Error );
            }
        }

        /// <summary>
        /// Registers a script include under the given key; the two keys used above keep the
        /// application and page scripts as separate tags.
        /// </summary>
        private void AddScriptFile( string id, string path )
        {
            Page.ClientScript.RegisterClientScriptInclude( id, path );
        }

        /// <summary>
        /// Paths ending in ".js" are resolved as scripts, passing the external flag; all other
        /// paths go through WebPath.Get. The suffix check is case sensitive, so ".JS" takes the
        /// second branch.
        /// </summary>
        private string GetServerPath( string path, bool isExternalScript = false)
        {
            string serverPath = null;

            if ( path.EndsWith( ".js" ) )
            {
                serverPath = WebPath.GetScript( path, isExternalScript );
            }
            else
            {
                serverPath = WebPath.Get( path );
            }

            return serverPath;
        }

        /// <summary>
        /// Loads the settings once and caches them; a null result is not cached, so the load is
        /// attempted again on the next call.
        /// </summary>
        private CustomValidator GetCustomValidationHandler()
        {
            if ( _customValidationSettings == null )
            {
                _customValidationSettings = CustomValidator.GetCustomValidationSettings();
            }

            return _customValidationSettings;
        }

        /// <summary>
        /// The default applies only when the property is null; an empty string is returned as it
        /// is.
        /// </summary>
        private string GetKeywordString( Element keyword, string property, string defaultValue = "" )
        {
            return keyword[property] == null ? defaultValue : Convert.ToString( keyword[property] );
        }

        /// <summary>
        /// A null property converts to 0.
        /// </summary>
        private long GetKeywordLong( Element keyword, string property )
        {
            return Convert.ToInt64( keyword[property] );
        }

        /// <summary>
        /// A null property converts to false.
        /// </summary>
        private bool GetKeywordBool( Element keyword, string property )
        {
            return Convert.ToBoolean( keyword[property] );
        }

        /// <summary>
        /// Tries the CurrencyFormat property first, then CurrencyFormatID. Ids of zero or less are
        /// skipped, and null is returned when neither id matches a loaded format.
        /// </summary>
        private ICurrencyFormat GetCurrencyFormat( Element keyword )
        {
            ICurrencyFormat mappedCurrencyFormat = null;
            if ( keyword["CurrencyFormat"] != null )
            {
                long id = Convert.ToInt64( keyword["CurrencyFormat"] );
                if ( id > 0 )
                {
                    mappedCurrencyFormat = GetCurrencyFormatByID( id);
                }
            }
            if ( mappedCurrencyFormat == null && keyword["CurrencyFormatID"] != null )
            {
                long id = Convert.ToInt64( keyword["CurrencyFormatID"] );
                if ( id > 0)
                {
                    mappedCurrencyFormat = GetCurrencyFormatByID( id );
                }
            }

            return mappedCurrencyFormat;
        }

        /// <summary>
        /// A linear search of _currencyFormats that returns the first format with a matching id.
        /// The list must already be loaded by HandleCurrencyRequest.
        /// </summary>
        private ICurrencyFormat GetCurrencyFormatByID( long currencyFormatID )
        {
            ICurrencyFormat mappedCurrencyFormat = null;
            if ( currencyFormatID > 0 )
            {
                foreach ( CurrencyFormat format in _currencyFormats )
                {
                    if ( format.ID == currencyFormatID )
                    {
                        mappedCurrencyFormat = format;
                        break;
                    }
                }
            }

            return mappedCurrencyFormat;
        }

        /// <summary>
        /// The limit defaults to 50. Data types 2, 10, 12 and 13 use the keyword's own length when
        /// it is positive, so type 2 with length 0 stays at 50. Types 3 and 11 get 15, type 6 gets
        /// 9, type 1 gets 20, type 4 gets 13 and type 5 gets 22.
        /// </summary>
        private long GetMaxLength( long dataType, long dataLength )
        {
            long maxLength = 50;

            switch ( dataType )
            {
                case 2:
                case 10:
                case 12:
                case 13:
                    if ( dataLength > 0 )
                    {
                        maxLength = dataLength;
                    }
                    break;
                case 3:
                case 11:
                    maxLength = 15;
                    break;
                case 6:
                    maxLength = 9;
                    break;
                case 1:
                    maxLength = 20;
                    break;
                case 4:
                    maxLength = 13;
                    break;
                case 5:
                    maxLength = 22;
                    break;
            }

            return maxLength;
        }

        /// <summary>
        /// Each 'S' in the mask is replaced by the static character at the same index, and all
        /// other mask characters are kept. For example, mask "NNSNN" with statics "  -  " gives
        /// "NN-NN". maskStatic must be at least as long as the position of the last 'S'.
        /// </summary>
        private string GetMaskDisplay( string mask, string maskStatic )
        {
            if ( !string.IsNullOrEmpty( mask ) )
            {
                char[] maskChars = mask.ToCharArray();
                char[] staticChars = maskStatic.ToCharArray();
                StringBuilder maskDisplay = new StringBuilder();

                for ( int i = 0; i < maskChars.Length; i++ )
                {
                    maskDisplay.Append( maskChars[i] == 'S' ? staticChars[i] : maskChars[i] );
                }

                return maskDisplay.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds the two flag words from the element's boolean properties, fills a keytypetable
        /// row, and maps it to a KeywordType with As. The currency format is resolved first, so its
        /// id goes into the row and the object is attached after mapping.
        /// </summary>
        private KeywordType ConvertElementToKeywordType( Element keyword )
        {
            var format = GetCurrencyFormat( keyword );

            long keywordTypeFlags = 0;

            if ( GetKeywordBool( keyword, "Masked" ) )
            {
                keywordTypeFlags |= (long)KeyTypeFlags.Masked;
            }
            if ( GetKeywordBool( keyword, "DropDownList" ) )
            {
                keywordTypeFlags |= (long)RawKeyTypeFlags.Server;
            }
            if ( GetKeywordBool( keyword, "FullFieldRequired" ) )
            {
                keywordTypeFlags |= (long)RawKeyTypeFlags.FullField;
            }
            if ( GetKeywordBool( keyword, "UsesDataSet" ) )
            {
                keywordTypeFlags |= (long)RawKeyTypeFlags.UseSet;
            }
            if ( GetKeywordBool( keyword, "InformationOnly" ) )
            {
                keywordTypeFlags |= (long)RawKeyTypeFlags.Information;
            }
            if ( GetKeywordBool( keyword, "StoreMask" ) )
            {
                keywordTypeFlags |= (long)KeyTypeFlags.StoreMask;
            }
            if ( GetKeywordBool( keyword, "MustExist" ) )
            {
                keywordTypeFlags |= (long)RawKeyTypeFlags.MustExist;
            }
            if ( GetKeywordBool( keyword, "MustBeUnique" ) )
            {
                keywordTypeFlags |= (long)RawKeyTypeFlags.MustBeUnique;
            }

            // Raw flags from the configuration are OR-ed in only when positive, so they can add
            // bits but never clear the ones set above.
            long flagsFromConfig = GetKeywordLong( keyword, "RawKeyTypeFlags" );
            if ( flagsFromConfig > 0 )
            {
                keywordTypeFlags |= flagsFromConfig;
            }
            if ( GetKeywordBool( keyword, "Invisible" ) )
            {
                keywordTypeFlags |= (long)RawKeyTypeFlags.Invisible;
            }
            if ( GetKeywordBool( keyword, "NotForRetrieval" ) )
            {
                keywordTypeFlags |= (long)RawKeyTypeFlags.NoRetrieval;
            }

            // Case sensitivity, forced left-to-right and file-name processing go into the second
            // flag word.
            long keywordTypeFlags2 = 0;

            if ( GetKeywordBool( keyword, "CaseSensitive" ) )
            {
                keywordTypeFlags2 |= (long)KeyTypeFlags2.Sensitive;
            }
            if ( GetKeywordBool( keyword, "ForceLeftToRight" ) )
            {
                keywordTypeFlags2 |= (long)KeyTypeFlags2.ForceLTR;
            }
            if ( GetKeywordBool( keyword, "ProcessFileName" ) )
            {
                keywordTypeFlags2 |= (long)KeyTypeFlags2.ProcessFileName;
            }

            // Fields not carried by the element are set to zero or empty.
            keytypetable keytypetable = new keytypetable();
            keytypetable.keytypenum = GetKeywordLong( keyword, "ID" );
            keytypetable.keytype = GetKeywordString( keyword, "Name" );
            keytypetable.keytypemask = GetKeywordString( keyword, "Mask" );
            keytypetable.keytypeflags = keywordTypeFlags;
            keytypetable.datatype = GetKeywordLong( keyword, "DataType" );
            keytypetable.keytypelen = GetKeywordLong( keyword, "DataLength" );
            keytypetable.compositeflag = 0;
            keytypetable.badprimarykey = 0;
            keytypetable.numrows = 0;
            keytypetable.numrefs = 0;
            keytypetable.disttype = GetKeywordLong( keyword, "DistributionType" );
            keytypetable.staticstring = GetKeywordString( keyword, "Static" );
            keytypetable.dropdownset = 0;
            keytypetable.keywordsetnum = GetKeywordLong( keyword, "KeysetID" );
            keytypetable.lockkeys = 0;
            keytypetable.keytypeflags2 = keywordTypeFlags2;
            keytypetable.columnwidth = 0;
            keytypetable.dateformat = 0;
            keytypetable.dateseparator = 0;
            // Zero stands for no currency format when none was resolved.
            keytypetable.currencyformatnum = format != null ? format.ID : 0;
            keytypetable.mulkeysetablenum = GetKeywordLong( keyword, "CascadingDataSetID" );
            keytypetable.securitymask = string.Empty;
            KeywordType mappedKeyword = keytypetable.As<keytypetable, KeywordType>();

            if ( format != null )
            {
                mappedKeyword.CurrencyFormat = format;
            }

            return mappedKeyword;
        }

        /// <summary>
        /// A currency format read from a service element; every value is set in the constructor and
        /// is read-only afterwards.
        /// </summary>
        internal class CurrencyFormat : ICurrencyFormat, ICoreObject
        {
            public CurrencyFormat( Element e )
            {
                ID = Convert.ToInt64( e["ID"] );
                CurrencyName = e["Name"].ToString();
                DecimalSymbol = e["DecimalSymbol"].ToString();
                GroupingSymbol = e["GrouPSymbol"].ToString();
                CurrencySymbol = e["CurrencySymbol"].ToString();
                CurrencyMask = (CurrencyFlags)Convert.ToInt64( e["CurrencyMask"] );
                GroupingDigits = Convert.ToInt64( e["GroupDigits"] );
                DecimalPlaces = Convert.ToInt64( e["DecimalPlaces"] );
                IsoCurrencyName = e["ISOCurrencyName"].ToString();
                // CurrencyFormatId always mirrors ID.
                CurrencyFormatId = ID;
            }

            public long ID { get; private set; }
            public string CurrencyName { get; private set; }
            public string DecimalSymbol { get; private set; }
            public string GroupingSymbol { get; private set; }
            public string CurrencySymbol { get; private set; }
            public CurrencyFlags CurrencyMask { get; private set; }
            public long GroupingDigits { get; private set; }
            public long DecimalPlaces { get; private set; }
            public string IsoCurrencyName { get; private set; }
            /// <summary>
            /// Rebuilt from this format on every read.
            /// </summary>
            public NumberFormatInfo CurrencyFormatInfo { get
                {
                    return CurrencyFormatUtility.GetNumberFormatInfo(this);
                }
            }
            public long CurrencyFormatId { get; private set; }
            public long InUse { get; private set; }
        }

        /// <summary>
        /// Null until HandleKeywordResponse sets it; the build iterates it.
        /// </summary>
        private ElementList _keywordList = null;
        private CustomValidator _customValidationSettings = null;
        /// <summary>
        /// Null until HandleCurrencyRequest runs; the currency lookups read it.
        /// </summary>
        private List<CurrencyFormat> _currencyFormats = null;
        private ObservableCollection<KeyTypeItem> _keytypes;
        private HtmlGenericControl _keywordsHtmlControl;
        private DropDownList _keywordTypeDropDown;

        /// <summary>
        /// -1 means no folder, and it changes both what CreateChildControls renders and whether the
        /// build loads folder data.
        /// </summary>
        private long _folderId = -1;
        /// <summary>
        /// Starts as read-only until the keyword response grants edit rights.
        /// </summary>
        private bool _isReadOnly = true;
        private bool _lockAcquired = false;
        private bool _isControlInitialized = false;
        private string _lockMessage = string.Empty;
        private KeywordPanelConfiguration _configuration;
        /// <summary>
        /// Stays empty unless InitializeCustomValidators finds at least one validator.
        /// </summary>
        private string _validatorJson = string.Empty;

#endregion Private Methods
    }
}
