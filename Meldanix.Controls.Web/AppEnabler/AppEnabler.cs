using Meldanix.Applications.Web;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.AppEnabler
{
    /// <summary>
    /// Represents the AppEnabler <see cref="Meldanix.Applications.Web.MeldanixWebControl"/> that creates the necessary interfaces, parameters, and code behind to use the
    /// AppEnabler within the Web Client.
    /// </summary>
    public class AppEnabler : MeldanixWebControl
    {
        /// <summary>
        /// Defaults to the Index context when the hosting page sets nothing.
        /// </summary>
        private WebClientContexts _context = WebClientContexts.Index;
        private string _option = String.Empty;
        /// <summary>
        /// Assumes the hosting page has a keyword panel with this ID unless told otherwise.
        /// </summary>
        private string _keywordPanelID = "KeywordPanel";
        private string strRcSelectDocumentType;
        private string strRcApplicationEnabler;
        private string strRcUnexpectedDHLoadingError;
        private string strRcAERequiresDesktopHost;
        private string _docTypeDropDownID;

        /// <summary>
        ///  WebClientContexts.
        /// </summary>
        public enum WebClientContexts
        {
            /// <summary>
            /// Index context.
            /// </summary>
            Index = 0,
            /// <summary>
            /// Reindex context.
            /// </summary>
            Reindex = 1,
            /// <summary>
            /// Retrieval context.
            /// </summary>
            Retrieval = 2,
            /// <summary>
            /// FolderRetrieval context.
            /// </summary>
            FolderRetrieval = 3,
            /// <summary>
            /// Import context.
            /// </summary>
            Import = 4
        }

        #region Properties

        /// <summary>
        /// Gets or sets the WebClientContext also known as DreatDocumentContext.Alignment for this instance of the AppEnabler
        /// </summary>
        public WebClientContexts WebClientContext
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>
        /// Gets or sets options that determines what is shown in the AppEnabler Web Client Panel
        /// </summary>
        public String Option
        {
            get { return _option; }
            set { _option = value; }
        }

        /// <summary>
        /// Gets or sets the ID for the KeywordPanel that must be provided by the WebClientControlFactory that is using the AppEnabler.
        /// </summary>
        public String KeywordPanelID
        {
            get { return _keywordPanelID; }
            set { _keywordPanelID = value; }
        }

        /// <summary>
        /// Gets or sets the ID for the Document Type Drop Down that must be provided by the WebClientControlFactory that is using the AppEnabler.
        /// </summary>
        public string DocTypeDropDownID
        {
            get { return _docTypeDropDownID; }
            set { _docTypeDropDownID = value; }
        }

        /// <summary>
        /// Indicates whether the AppEnabler is licensed for the current user based on user and group rights
        /// </summary>
        private Boolean IsLicensed { get; set; }

        /// <summary>
        /// Indicates whether the AppEnabler should be launched.  This value is based on a configuration setting
        /// (indicates whether AppEnabler is enabled) and license (indicates whether user has correct rights)
        /// </summary>
        private bool LaunchAppEnabler
        {
            get
            {
                // Launching needs both the licence and the sv_LaunchAppEnabler setting; a missing
                // or non-boolean setting makes Convert.ToBoolean return false or throw.
                return IsLicensed && Convert.ToBoolean(WebClientConfig.Instance["sv_LaunchAppEnabler"]);
            }
        }

        #endregion

        #region Methods


        /// <inheritdoc />
        protected override void OnInit(EventArgs e)
        {
            // Order matters: the licence result feeds LaunchAppEnabler and the translated strings
            // feed the script variables, so both must be ready before RenderScripts runs.
            AcquireLicense();
            TranslateStrings();
            CreateDocSelectMenu();
            RenderScripts();
        }

        /// <summary>
        /// Asks the service layer for a client licence on document launch, using the session ID
        /// stored in the current HTTP session.
        /// </summary>
        private void AcquireLicense()
        {
            Meldanix.Public.IRequest request = Soa.CreateRequest("OnBase\\Client", "License\\AcquireLicense", Convert.ToString(HttpContext.Current.Session["sessionId"]));
            request.AddParameter("licenseTypeCode", (long)LicenseService.LicenseTypeCode.Client);
            request.AddParameter("licenseSubTypeCode", (long)LicenseService.LicenseSubTypeCode.None);
            request.AddParameter("licenseServiceCode", (long)LicenseService.LicenseServiceCode.DtdDocumentLaunchEnabled);
            Meldanix.Public.IResponse response = Soa.ExecuteRequest(request);

            //no return LicenseReturnId for checking license availability. only error codes, so return of zero is fine
            IsLicensed = Convert.ToInt64(response.Parameters.Values["licenseReturnCode"]) == 0;
        }
        private string GetDranerelObject()
        {
            return string.Format("<object id='AEXCommServer' codebase='{0}' classid='clsid:143A07D3-30E5-425F-96DE-2F41589D1310'></object>", Meldanix.Applications.Web.Configuration.ActiveXAppEnablerCodeBasePath);
        }

        private void TranslateStrings()
        {
            strRcUnexpectedDHLoadingError = Localize("STR_RC_UNEXEPECTEDDESKTOPHOSTERROR", EscapeType.JavaScriptString);
            strRcAERequiresDesktopHost = Localize("STR_RC_AE_REQUIRES_DESKTOP_HOST", EscapeType.JavaScriptString);
            strRcSelectDocumentType = Localize("STR_RC_SELECTDOCUMENTTYPE", EscapeType.JavaScriptString);
            strRcApplicationEnabler = Localize("STR_RC_APPLICATION_ENABLER", EscapeType.JavaScriptString);
        }

        private void CreateDocSelectMenu()
        {
            // The menu starts with the "hide" class; the client script finds it through
            // js-docSelectMenu and shows it.
            Panel docSelectMenu = new Panel() { ID = "docSelectMenu", CssClass = "appEnablerPanel js-docSelectMenu hide" };
            Controls.Add(docSelectMenu);
        }

        private void RenderScripts()
        {
            // The codeBehindVars block has to be registered before AppEnabler.js, because the
            // script reads those variables.
            CreateCodeBehindVariables();

            this.Page.ClientScript.RegisterClientScriptResource(GetType(), "Meldanix.Controls.Web.AppEnabler.Scripts.AppEnabler.js");
            String styles = this.Page.ClientScript.GetWebResourceUrl(GetType(), "Meldanix.Controls.Web.AppEnabler.Styles.AppEnabler.css");
            // The link ID is taken from this control's ClientID, so each instance adds its own
            // stylesheet link.
            String styleSheetString = String.Format("<link id='{0}DFS' rel='stylesheet' type='text/css' href='{1}' />", this.ClientID, styles);

            Controls.Add(new LiteralControl(styleSheetString));
        }

        private void CreateNamedPipeScriptEvent()
        {
            CreateScriptControl("OnScrapeEvent_from_NamedPipe(bstrScrapeEvent)", "bstrScrapeEvent");
        }

        /// <summary>
        /// If they hit the scrape button, that function is called.
        /// DesktopHost can still send it information though, without the scrape button being clicked, which is why they added the OnScrapeEvent_from_NamedPipe()
        /// function, to deal with that case.
        /// </summary>
        private void CreateScrapeScriptEvent()
        {
            // Hooks the scrape event raised on the AEXCommServer object and hands its XMLInfo to
            // the shared handler.
            CreateScriptControl("OnScrapeEvent(ScrapeEvent)", "ScrapeEvent.XMLInfo");
        }

        private void CreateScriptControl(string eventStr, string eventItem)
        {
            Controls.Add(new LiteralControl(GetScript(eventStr, eventItem)));
        }

        /// <summary>
        /// The generated handler skips ProcessScrapedValues when the scraped value is an empty
        /// string, and relies on a client-side variable named context.
        /// </summary>
        private string GetScript(string eventStr, string eventItem)
        {
            //Check for empty string, once vc++ calls this function even though there is nothing but spaces as input.
            //This was causing the error message to still popup from the scrape function, even when there was no error
            return String.Format("<script type=\"text/javascript\" for=\"AEXCommServer\" event=\"{0}\">" +
                    "var scrapeXML = {1}; " +
                    "if(scrapeXML !== \"\"){{" +
                        "ProcessScrapedValues(scrapeXML, context);" +
                    "}}" + //end if
                    "</script>",
                    eventStr,
                    eventItem);
        }

        /// <summary>
        /// CreateCodeBehindVariables
        /// </summary>
        private void CreateCodeBehindVariables()
        {
            var jsvars = new JavaScriptSerializer();
            // Every value is a string, launchAppEnabler included, which is sent as "true" or
            // "false" in lower case.
            var vars = new Dictionary<string, string>()
                    {
                        {"context", WebClientContext.ToString()},
                        {"docTypeDropDownID", DocTypeDropDownID},
                        {"keywordPanelID", KeywordPanelID},
                        {"launchAppEnabler", LaunchAppEnabler.ToString().ToLowerInvariant()},
                        {"option", Option},
                        {"STR_RC_SELECTDOCUMENTTYPE", strRcSelectDocumentType},
                        {"STR_RC_APPLICATION_ENABLER", strRcApplicationEnabler},
                        {"clientType", "html"},
                        {"STR_RC_UNEXEPECTEDDESKTOPHOSTERROR", strRcUnexpectedDHLoadingError},
                        {"STR_RC_AE_REQUIRES_DESKTOP_HOST", strRcAERequiresDesktopHost}
                    };
            // The "codeBehindVars" key is registered once per page and type, so a second
            // AppEnabler on the same page does not replace the first one's variables.
            Page.ClientScript.RegisterClientScriptBlock(
                GetType(),
                "codeBehindVars",
                string.Format("<script type=\"text/javascript\">var codeBehindVars = {0};</script>\n",
                    jsvars.Serialize(vars)));

        }

        #endregion
    }
}
