using System;
using System.Text;
using System.Web;
using System.Web.UI;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Public;

namespace Meldanix.Controls.Web.IDOL
{
    /// <summary>
    /// Provides a Full Text Search box which supports IDOL boolean operators. Hits in the Result Grid can be triggered by this control.
    /// <remarks>This control will create a new IDOL Query Session, and perform a search to display the full text search hits in the Result Grid.</remarks>
    /// </summary>
    [System.Web.UI.ParseChildren(true)]
    [System.Web.UI.PersistChildren(false)]
    public class IdolFullTextSearch : ClientScriptFactoryControl
    {
        #region Private Fields
        private string _helpIconURL = string.Empty;
        private string _searchIconURL = string.Empty;
        private string _tooltipImageURL = string.Empty;
        private string _idolControlID = string.Empty;
        private string _idolWrapperDivID = string.Empty;
        private string _idolHelpContentsID = string.Empty;
        private string _idolTextInputID = string.Empty;
        private string _idolHelpImageID = string.Empty;
        private string _strRcFullTextSearch = string.Empty;
        private string _strIdolMinimumCharacters = string.Empty;
        private string _strIdolExactPhraseLabel = string.Empty;
        private string _strIdolExactPhraseExample = string.Empty;
        private string _strIdolBooleanLabel = string.Empty;
        private string _strIdolBooleanExample = string.Empty;
        private string _strIdolSoundExLabel = string.Empty;
        private string _strIdolSoundExExample = string.Empty;
        private string _strIdolFuzzyLabel = string.Empty;
        private string _strIdolFuzzyExample = string.Empty;
        private string _strIdolNearLabel = string.Empty;
        private string _strIdolNearExample = string.Empty;
        private string _strIdolThesaurusLabel = string.Empty;
        private string _strIdolThesaurusExample = string.Empty;
        /// <summary>
        /// Defaults to true, which registers the script through the client factory.
        /// </summary>
        private bool m_autoCreateClientControl = true;
        #endregion

        #region Public Properties
        /// <summary>
        /// Specifies whether the client control should be auto-instantiated when the markup contains the control
        /// </summary>
        public bool AutoCreateClientControl
        {
            get
            {
                return m_autoCreateClientControl;
            }

            set
            {
                m_autoCreateClientControl = value;
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Override of the OnInit base class method so we can add event handlers.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            // The handlers are attached before base.OnInit so they are in place for this request's
            // Load and PreRender.
            Load += IdolFullTextSearch_Load;
            PreRender += IdolFullTextSearch_PreRender;
            base.OnInit(e);
        }

        /// <summary>
        /// Renders the Idol Full Text Search Control and all hidden content (tooltip).
        /// </summary>
        /// <param name="writer"></param>
        protected override void RenderInnerContent(HtmlTextWriter writer)
        {
            // These three must run before any markup is written, because the builders below read
            // the fields they set.
            LocalizeStrings();
            CreateElementIds();
            SetImageResourceURLS();

            // Allow inheritors to control writing out interstitial boilerplate here
            base.RenderInnerContent(writer);

            //main wrapper for Idol Control
            writer.Write("<div id=\"" + _idolControlID + "\" class=\"idolControl\">");
                //wrapper for input that forms rounded corners
                writer.Write("<div id=\"" + this._idolWrapperDivID + "\" class=\"idolWrapperDiv\">");

                // The tooltip is written before the input inside the same wrapper; the script and
                // styles select these elements by class.
                writer.Write(CreateHelpTooltipContainer());

                writer.Write(CreateIdolInputContainer());

                //close wrapper div
                writer.Write("</div>");
            //close idolControl div
            writer.Write("</div>");
        }

        /// <summary>
        /// Called on the OnLoad event of the Idol Full Text Search Web Control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IdolFullTextSearch_Load(object sender, EventArgs e)
        {
            EnsureStrings();
        }

        private void EnsureStrings()
        {
            ClientStrings.Ensure("STR_RC_FULL_TEXT_SEARCH");
        }

        /// <summary>
        /// Called on the OnPreRender event of the Idol Full Text Search Web Control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IdolFullTextSearch_PreRender(object sender, EventArgs e)
        {
            // Hidden controls register no script or styles.
            if (Visible)
            {
                RegisterScripts();
                RegisterStyles();
            }
        }

        /// <summary>
        /// Responsible for registering the client-side Javascript file and referencing the createInstance function.
        /// </summary>
        private void RegisterScripts()
        {
            if (AutoCreateClientControl)
            {
                // change from server only control that autocreates to a server and client control
                string url = Page.ClientScript.GetWebResourceUrl(GetType(), "Meldanix.Controls.Web.IDOL.IdolFullTextSearch.IdolFullTextSearch.js");
                // Keeps only the part of the URL from WebResource.axd onward, which drops the
                // application path prefix. If that text is not present, IndexOf returns -1 and
                // Substring throws.
                RegisterClientFactory(url.Substring(url.IndexOf("WebResource.axd")), "__idolFullTextSearch.create");
            }
            else
            {
                // Without auto-creation the script is still loaded, but no instance is created.
                Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Meldanix.Controls.Web.IDOL.IdolFullTextSearch.IdolFullTextSearch.js");
            }
        }

        /// <summary>
        /// Responsible for registering the style sheet resource.
        /// </summary>
        private void RegisterStyles()
        {
            string stylesheetUrl = Page.ClientScript.GetWebResourceUrl(typeof(IdolFullTextSearch), "Meldanix.Controls.Web.IDOL.IdolFullTextSearch.IdolFullTextSearch.css");

            string idolStylesheetLink =
                string.Format("<link id='{0}IdolFullTextSearchStyle' rel='stylesheet' type='text/css' href='{1}' />", ClientID, stylesheetUrl);

            // The stylesheet link is added as a child control; its id includes ClientID so each
            // instance gets its own link element.
            Controls.Add(new LiteralControl(idolStylesheetLink));
        }

        /// <summary>
        /// Loads the localized caption of the search box and the tooltip texts.
        /// </summary>
        protected void LocalizeStrings()
        {
            // Only this string is attribute-encoded, because it is placed inside title and value
            // attributes. The tooltip strings use Localize's default escaping.
            _strRcFullTextSearch = HttpUtility.HtmlAttributeEncode(Localize("STR_RC_FULL_TEXT_SEARCH", EscapeType.None));

            //Tooltip Text Examples
            _strIdolMinimumCharacters = Localize("STR_RC_IDOL_MINIMUM_CHARACTERS");
            _strIdolExactPhraseLabel = Localize("STR_RC_FT_EXACTPHRASE_CAPTION");
            _strIdolExactPhraseExample = Localize("STR_RC_FT_EXACTPHRASE_TEXT");
            _strIdolBooleanLabel = Localize("STR_RC_FT_BOOLEAN_CAPTION");
            _strIdolBooleanExample = Localize("STR_RC_FT_BOOLEAN_TEXT");
            _strIdolSoundExLabel = Localize("STR_RC_FT_SOUNDEX_CAPTION");
            _strIdolSoundExExample = Localize("STR_RC_FT_SOUNDEX_TEXT");
            _strIdolFuzzyLabel = Localize("STR_RC_FT_FUZZY_CAPTION");
            _strIdolFuzzyExample = Localize("STR_RC_FT_FUZZY_TEXT");
            _strIdolNearLabel = Localize("STR_RC_FT_NEAR_CAPTION");
            _strIdolNearExample = Localize("STR_RC_FT_NEAR_TEXT");
            _strIdolThesaurusLabel = Localize("STR_RC_FT_THESAURUS_CAPTION");
            _strIdolThesaurusExample = Localize("STR_RC_FT_THESAURUS_TEXT");
        }

        /// <summary>
        /// Each id carries the ClientID suffix so several instances on one page do not clash.
        /// </summary>
        protected void CreateElementIds()
        {
            _idolControlID = "idolControl_" + ClientID;
            _idolWrapperDivID = "idolWrapperDiv_" + ClientID;
            _idolHelpContentsID = "idolHelpContents_" + ClientID;
            _idolTextInputID = "idolTextInput_" + ClientID;
            _idolHelpImageID = "idolHelpImage_" + ClientID;
        }

        protected void SetImageResourceURLS()
        {
            bool darkMode = false;
            string darkModeFolder = string.Empty;

            // A missing session value converts to false, which selects the normal images.
            darkMode = Convert.ToBoolean(Context.Session["darkmode"]);
            // The dark mode images come from a parallel resource folder named Images.Darkmode.
            darkModeFolder = darkMode ? ".Darkmode" : string.Empty;

            //search icon
            _searchIconURL = Page.ClientScript.GetWebResourceUrl(GetType(), $"Meldanix.Controls.Web.IDOL.IdolFullTextSearch.Images{darkModeFolder}.SelectSearch_over.gif");

            //tooltip images
            _tooltipImageURL = Page.ClientScript.GetWebResourceUrl(GetType(), $"Meldanix.Controls.Web.IDOL.IdolFullTextSearch.Images{darkModeFolder}.tiparrow-right-white.png");
            // Right-to-left locales get a mirrored help icon.
            if (Locale.IsRTL)
            {
                _helpIconURL = Page.ClientScript.GetWebResourceUrl(GetType(), $"Meldanix.Controls.Web.IDOL.IdolFullTextSearch.Images{darkModeFolder}.HelpSmall-rtl.png");
            }
            else
            {
                _helpIconURL = Page.ClientScript.GetWebResourceUrl(GetType(), $"Meldanix.Controls.Web.IDOL.IdolFullTextSearch.Images{darkModeFolder}.HelpSmall.png");
            }
        }

        /// <summary>
        /// Builds the help tooltip list. Its items rely on the strings set by LocalizeStrings.
        /// </summary>
        protected string CreateHelpTooltipContainer()
        {
            var returnMarkup = new StringBuilder();

            //main container for help tooltip div element
            returnMarkup.AppendFormat("<div id=\"{0}\" class=\"idolHelpContents\">", _idolHelpContentsID);
                //tooltip list
                returnMarkup.Append("<ul>");
                returnMarkup.AppendFormat("<li><span>{0}</span></li>", _strIdolMinimumCharacters);
                returnMarkup.AppendFormat("<li><span>{0}</span>&nbsp;{1}</li>", _strIdolExactPhraseLabel, _strIdolExactPhraseExample);
                returnMarkup.AppendFormat("<li><span>{0}</span>&nbsp;{1}</li>", _strIdolBooleanLabel, _strIdolBooleanExample);
                returnMarkup.AppendFormat("<li><span>{0}</span>&nbsp;{1}</li>", _strIdolSoundExLabel, _strIdolSoundExExample);
                returnMarkup.AppendFormat("<li><span>{0}</span>&nbsp;{1}</li>", _strIdolFuzzyLabel, _strIdolFuzzyExample);
                returnMarkup.AppendFormat("<li><span>{0}</span>&nbsp;{1}</li>", _strIdolNearLabel, _strIdolNearExample);
                returnMarkup.AppendFormat("<li><span>{0}</span>&nbsp;{1}</li>", _strIdolThesaurusLabel, _strIdolThesaurusExample);
                returnMarkup.AppendFormat("</ul>");

                //tooltip point image
                returnMarkup.AppendFormat("<img class=\"idolTooltipPointyImage\" src=\"{0}\" />", _tooltipImageURL);

            //close tooltip div
            returnMarkup.Append("</div>");
            return returnMarkup.ToString();
        }

        /// <summary>
        /// The localized caption serves as both the tooltip and the initial input value.
        /// </summary>
        protected string CreateIdolInputContainer()
        {
            var returnMarkup = new StringBuilder();

            //main container for input box and images inside the input box (search and help)
            returnMarkup.AppendFormat("<div class=\"searchContents\" title=\"{0}\">", _strRcFullTextSearch);

            //search icon
            returnMarkup.AppendFormat("<img class=\"idolSearchImage\" src=\"{0}\" />", _searchIconURL);

            //input string box
            returnMarkup.AppendFormat("<input id=\"{0}\" type=\"text\" class=\"idolTextInput\" value=\"{1}\" />", _idolTextInputID, _strRcFullTextSearch);

            //help icon
            returnMarkup.AppendFormat("<img id=\"{0}\" class=\"idolHelpImage\" src=\"{1}\" />", _idolHelpImageID, _helpIconURL);

            //close container div
            returnMarkup.Append("</div>");

            return returnMarkup.ToString();
        }
        #endregion
    }
}
