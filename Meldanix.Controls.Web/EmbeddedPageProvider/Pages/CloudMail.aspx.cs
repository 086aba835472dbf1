/*
 * Creates a mail draft in the user's web mail service, attaching one staged document or a zip of
 * several, and then logs a mail action in document history. Page_Load reads the settings and query
 * parameters. It then either sends the browser to the provider's OAuth authorization page, or
 * checks mail rights for each requested document, stages the content through service requests,
 * reads the staged stream and hands the bytes to the resolved IWebMail service. Each step leaves
 * its results in instance fields: staging sets the document name and notification text,
 * GetPageData may replace the extension, and SendMail reads them all. Settings and OAuth tokens
 * are cached in the session, so a later load can reuse them without asking again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Logging;
using System.Net.Mail;
using System.Net.Http.Headers;
using System.Security.Principal;
using System.Security;
using Meldanix.Common.Core.Utility;
using System.Web.Http.Results;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
	public partial class CloudMail : WebClientBase
	{
		#region Fields, Properties, & Enums

		/// <summary>
		/// Document that will be emailed
		/// </summary>
		private string documentID = string.Empty;
        private string documentName = string.Empty;
        /// <summary>
        /// -1 means no revision was given; GetDocumentProperties fills it from the document model
        /// only while it is still negative.
        /// </summary>
        private long revisionID = -1;
        private string fileTypeID = string.Empty;
        private string contentType = string.Empty;

        /// <summary>
        /// Comes from the query string at first, but GetDocumentProperties and GetPageData can
        /// overwrite it; the final value picks the MIME type and the file name suffix.
        /// </summary>
        private string extension = string.Empty;

		private string pageRange = string.Empty;

		/// <summary>
		/// Filled from a session entry keyed on the requested IDs and removed from the session as
		/// soon as it is read, so it is used for one staging request only.
		/// </summary>
		private string password = string.Empty;

		/// <summary>
		/// OAuth authorization code returned on the query string after the provider's consent page;
		/// an empty value means no code came back yet.
		/// </summary>
		private string code = string.Empty;
		private string accesstoken = string.Empty;
        /// <summary>
        /// Stays null unless the docIDs parameter is present or the zip path in GetDocumentToken
        /// builds it from documentID.
        /// </summary>
        private List<long> documentIDs;

		/// <summary>
		/// To use a pages HtmlMeta element name in code behind file, declare <protected strRcMailDocuments = string.Empty;
		/// /// </summary>
		protected string strRcMailDocuments = string.Empty;
		protected string strRcInsufficientPrivileges = string.Empty;
		/// <summary>
		/// Default only; LocalizeStrings and Page_Load both replace it with the ServiceType from
		/// the loaded settings before any service is resolved.
		/// </summary>
		protected WebServiceType service = WebServiceType.Office365;
        private WebServiceSettings webServiceSettings;
        /// <summary>
        /// Session key under which the IAuthToken is stored and read back.
        /// </summary>
        private const string tokenParam = "OB_WEB_INT_AUTH_TOK";

        /// <summary>
        /// Raw tId query value; it is sent to staging as notificationID only if it parses to a
        /// value of 0 or more.
        /// </summary>
        private string emailTemplateId = string.Empty;
        private string notificationSubject = string.Empty;
        private string notificationMessageText = string.Empty;

        private bool showIcon = false;
        private bool showNoteText = false;

        private enum StagingStatus
		{
			InProgress,
			Complete,
			Error
		}

        /// <summary>
        /// Raw context query value; GetDocumentModel receives it only when it is non-empty.
        /// </summary>
        protected string ContextLocation
        {
            get
            {
                return Request.QueryString["context"];
            }
        }

        /// <summary>
        /// True for Internet Explorer and Edge, and SendMail then percent-escapes the attachment
        /// file name for those browsers.
        /// </summary>
        protected bool IsIEOrEdge
        {
            get
            {
                return HttpContext.Current.Request.GetBrowserType() == BrowserType.Explorer || HttpContext.Current.Request.GetBrowserType() == BrowserType.Edge;
            }
        }


        protected string strRcError = string.Empty;

        #endregion // Fields, Properties, & Enums

        #region Methods

        #region Loading & Initializing

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Registers the page with ASP.NET's client postback script.
                ClientScript.GetPostBackEventReference(this, string.Empty);

                LocalizeStrings();
                // Must run before the OAuth check below, because that check reads the code field
                // filled here.
                GetRequestParameters();

                // Get config settings
                var webServiceLogger = Meldanix.Logging.Logger.CreateLogger<WebService>();
                // The settings are the user's: GetWebServiceSettings keeps them in the session with
                // the user's email address, whose mailbox an impersonating account writes to.
                webServiceSettings = webServiceSettings ?? GetWebServiceSettings();
                // Loads only the authentication and mail parts of the service; SendMail later
                // resolves IWebAuthentication and IWebMail from this same instance.
                webService = new WebService(webServiceSettings, WebServiceLoadOptions.WebAuth | WebServiceLoadOptions.WebMail, webServiceLogger);
                service = webServiceSettings.ServiceType;

                var serviceAuth = webService.Resolve<IWebAuthentication>(service);

                // Authorization is requested only when the provider needs OAuth and neither a
                // returned code nor an unexpired session token exists. Otherwise the code path
                // goes on to the token exchange inside SendMail.
                if (serviceAuth.RequiresOAuth && this.code == string.Empty && this.GetSessionToken(tokenParam) == string.Empty)
                {
                    RequestAuthorization(serviceAuth);
                }
                else
                {
                    bool canMail = CheckPrivileges();

                    // Stage document
                    if (canMail)
                    {
                        // If the file was successfuly staged, log it to history and send the mail
                        string documentToken = GetDocumentToken();

                        // An empty token means staging failed or neither docID nor a zip extension
                        // was given, and this is reported with the same privileges message.
                        if (StringUtils.IsNullOrEmpty(documentToken))
                        {
                            Response.Write(strRcInsufficientPrivileges);
                        }
                        else
                        {
                            SendMailAndLog(documentToken);
                        }
                    }
                    else
                    {
                        Response.Write(strRcInsufficientPrivileges);
                    }
                }
            }
            catch (Exception ex)
            {
                DiagnosticsLogger.WriteError(ex);
                Response.Write(ex.Message);
                return;
            }
        }
		
		/// <summary>
		/// Localize strings for the page
		/// </summary>
		private void LocalizeStrings()
		{
            strRcError = Localize("STR_RC_ERROR");
            strRcMailDocuments = Localize("STR_RC_MAILDOCUMENTS");
			strRcInsufficientPrivileges = Localize("STR_EXTERNMAILPRIV");

            // Loads the settings here as well, so the null-coalescing call in Page_Load finds them
            // already set and does not load them again.
            webServiceSettings = webServiceSettings ?? GetWebServiceSettings();
            service = webServiceSettings.ServiceType;
        }

		/// <summary>
		/// Get the needed request parameters
		/// </summary>
		private void GetRequestParameters()
		{
            // Holds the raw docID or docIDs text for the password session key. If both are
            // present, docIDs wins; with docID=42 alone the key is "pdfPassword42".
            string toString = string.Empty;

            if (Request.QueryString["docID"] != null)
			{
				documentID = Request.QueryString["docID"];
				toString = documentID;
			}
            if (Request.QueryString["docIDs"] != null)
            {
                documentIDs = new List<long>();
                toString = Request.QueryString["docIDs"];

                // Entries that do not parse as long are skipped silently; "12,abc,15" yields the
                // list 12, 15.
                string[] docIdsIValues = toString.Split(new[] { ',' });

                foreach(string id in docIdsIValues)
                {
                    long docId = -1;
                    if(long.TryParse(id, out docId))
                    {
                        documentIDs.Add(docId);
                    }
                }
            }
            if (Request.QueryString["contentType"] != null)
            {
                contentType = Request.QueryString["contentType"];
            }
            if (Request.QueryString["revisionID"] != null)
            {
                // Convert.ToInt64 throws on a non-numeric value, and Page_Load's catch then writes
                // that message to the response.
                revisionID = Convert.ToInt64(Request.QueryString["revisionID"]);
            }
            if (Request.QueryString["extension"] != null)
            {
                extension = Request.QueryString["extension"];
            }
            if (Request.QueryString["pageRange"] != null)
            {
                pageRange = Request.QueryString["pageRange"];
            }
            if (Request.QueryString["showIcon"] != null)
            {
                showIcon = Convert.ToBoolean(Request.QueryString["showIcon"]);
            }
            if (Request.QueryString["showNoteText"] != null)
            {
                showNoteText = Convert.ToBoolean(Request.QueryString["showNoteText"]);
            }
            if (Session["pdfPassword" + toString] != null)
			{
				password = Session["pdfPassword" + toString].ToString();
				Session.Remove("pdfPassword" + toString);
			}
			if (Request.QueryString["code"] != null)
			{
				code = Request.QueryString["code"];
			}

            if (Request.QueryString["tId"] != null)
            {
                emailTemplateId = Request.QueryString["tId"];
            }
        }

        /// <summary>
        /// Sends one CheckMailRecipientRights request per document as a single batch. The result is
        /// true only if at least one response comes back and every response grants rights; the
        /// first denial stops the scan. Any exception is written out and leaves the result false.
        /// </summary>
        private bool CheckPrivileges()
        {
            bool hasMailRecipientRights = false;
            try
            {
                List<long> docList = new List<long>();

                // A single docID and a docIDs list can both be present, and then both are checked.
                if (StringUtils.IsNotNullOrEmpty(documentID))
                {
                    docList.Add(Convert.ToInt64(documentID));
                }
                if (documentIDs != null)
                {
                    docList.AddRange(documentIDs);
                }

                RequestList rl = new RequestList();

                // iterate throught all docs being sent and do the rights check for each
                foreach(long doc in docList)
                {
                    IRequest request = Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\CheckMailRecipientRights");
                    request.AddParameter("documentID", doc);
                    rl.Add(request);
                }

                ResponseList response = Soa.ExecuteRequestList(rl) as ResponseList;

                foreach(IResponse r in response)
                {
                    if (Convert.ToBoolean(r.Parameters.Values["hasMailRecipientRights"]))
                    {
                        hasMailRecipientRights = true;
                    }
                    else
                    {
                        hasMailRecipientRights = false;
                        break;
                    }
                }                
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }

            return hasMailRecipientRights;
        }

        private string GetDocumentToken()
        {
            string documentToken = string.Empty;

            // If we're sending a zip file we don't need to get document properties
            bool isZip = StringUtils.IsNotNullOrEmpty(extension) && extension.Equals("zip", StringComparison.InvariantCultureIgnoreCase);

            if (isZip)
            {
                // We need to add logging of the mail action in this case, but we only have IDsso we need to load the list and pass it to log
                long docID;
                // When the zip holds a single docID, that ID is wrapped in a list so StageZipFile
                // and LogToHistory can iterate it.
                if (documentIDs == null && long.TryParse(documentID, out docID))
                {
                    documentIDs = new List<long>();
                    documentIDs.Add(docID);
                }

                // Stage zip file
                documentToken = StageZipFile();
            }
            else if (StringUtils.IsNotNullOrEmpty(documentID))
            {
                // Get file properties
                GetDocumentProperties();

                // Stage document
                documentToken = StageDocument();
            }

            return documentToken;
        }

        /// <summary>
        /// Reads the document model for the current documentID and copies revision, file type, name
        /// and extension into fields. LogToHistory also calls it once per document, after setting
        /// documentID. Failures are written out and leave the earlier field values in place.
        /// </summary>
        private void GetDocumentProperties()
        {
            try
            {
                // Get document properties
                IRequest request = Soa.CreateRequest("GenericViewer", "GenericViewer\\GetDocumentModel");
                if (!string.IsNullOrEmpty(ContextLocation))
                {
                    request.AddParameter("Context", ContextLocation);
                }
                request.AddParameter("DocumentHandle", documentID);
                IResponse response = Soa.ExecuteRequest(request);
                Meldanix.Applications.Web.Controls.GenericViewer.Models.DocumentModel docModel = Meldanix.Applications.Web.Controls.GenericViewer.Models.DocumentModel.Deserialize(response.Parameters.AccessElement("DocumentModel"));
                // A revision given on the query string is kept and is not replaced by the model's
                // current revision.
                if (revisionID < 0)
                {
                    revisionID = docModel.RevisionId;
                }
                fileTypeID = docModel.FileTypeId.ToString();
                documentName = docModel.DocumentName;
                extension = docModel.FileExtension;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }

        /// <summary>
        /// Stage the document
        /// </summary>
        private string StageDocument()
        {
            string documentToken = string.Empty;

            try
            {
                IRequest request = Soa.CreateRequest("OnBase\\Controls", "Viewer\\StageDocumentForSavingMailOrClipboard");
                request.AddParameter("action", "mail");
                request.AddParameter("documentID", documentID);
                request.AddParameter("pdfPassword", password);
                request.AddParameter("revisionID", revisionID);
                request.AddParameter("fileTypeID", fileTypeID);
                request.AddParameter("contentType", contentType);
                request.AddParameter("pageRange", pageRange);
                request.AddParameter("renderNoteAnnotation", showIcon);
                request.AddParameter("renderNoteText", showNoteText);
                long emailTemplateIdValue = -1;
                if(Int64.TryParse(emailTemplateId, out emailTemplateIdValue))
                {
                    // A tId of "7" sends notificationID 7, while "-1" or a non-numeric value sends
                    // none.
                    if(emailTemplateIdValue > -1)
                    {
                        request.AddParameter("notificationID", emailTemplateIdValue);
                    }
                }

                IResponse response = Soa.ExecuteRequest(request);
                documentToken = Convert.ToString(response.Parameters.Values["documentToken"]);
                documentName = Convert.ToString(response.Parameters.Values["attachmentName"]);
                // Subject and body are taken only when both keys are present; otherwise they stay
                // empty and the draft is created with empty text.
                if(response.Parameters.Values.ContainsKey("notificationSubject") && response.Parameters.Values.ContainsKey("notificationMessageText"))
                {
                    notificationSubject = Convert.ToString(response.Parameters.Values["notificationSubject"]);
                    notificationMessageText = Convert.ToString(response.Parameters.Values["notificationMessageText"]);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }

            return documentToken;
        }

        /// <summary>
        /// Stage the zip file
        /// </summary>
        /// <returns></returns>
        private string StageZipFile()
        {
            string documentToken = string.Empty;

            try
            {
                IRequest request = Soa.CreateRequest("OnBase\\Controls", "DocumentSelect\\StageSignedPackage");
                ElementList elementList = new ElementList();
                foreach (long documentID in documentIDs)
                {
                    PropertyBag docParam = new PropertyBag();
                    docParam.Add("docID", documentID);
                    docParam.Add("ftID", -1);
                    docParam.Add("revID", -1);
                    Element inputDocSpec = new Element("Document", docParam);
                    elementList.Add(inputDocSpec);
                }
                request.AddParameter("documents", elementList);
                request.AddParameter("action", "mail");
                request.AddParameter("packageType", "zip");

                long emailTemplateIdValue = -1;
                if (Int64.TryParse(emailTemplateId, out emailTemplateIdValue))
                {
                    if (emailTemplateIdValue > -1)
                    {
                        request.AddParameter("notificationID", emailTemplateIdValue);
                    }
                }

                IResponse response = Soa.ExecuteRequest(request);
                documentToken = Convert.ToString(response.Parameters.Values["documentToken"]);

                if (response.Parameters.Values.ContainsKey("notificationSubject") && response.Parameters.Values.ContainsKey("notificationMessageText"))
                {
                    notificationSubject = Convert.ToString(response.Parameters.Values["notificationSubject"]);
                    notificationMessageText = Convert.ToString(response.Parameters.Values["notificationMessageText"]);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }

            return documentToken;
        }

        /// <summary>
        /// Get the page data
        /// </summary>
        private Guid? GetPageData(string documentToken)
        {
            Guid? streamID = null;
            streamID = new Guid();
            string streamIDstring = String.Empty;
            try
            {
                IResponse response = null;
                while (String.IsNullOrEmpty(streamIDstring))
                {
                    IRequest request = Soa.CreateRequest("OnBase\\Controls", "Viewer\\GetDocumentStreamId");

                    request.AddParameter("documentToken", documentToken);
                    response = Soa.ExecuteRequest(request);
                    streamIDstring = response.Parameters.Values["streamID"].ToString();
                }

                streamID = new Guid(streamIDstring);
                string fileExtension = response.Parameters.Values["fileExtension"].ToString();
                if (fileExtension != null)
                {
                    // An extension of exactly "html" (case-sensitive) is kept; any other is
                    // replaced by the stream's extension, so "tif" with a returned "pdf" becomes
                    // "pdf".
                    extension = extension.Equals("html") ? extension : fileExtension;
                }
            }
            catch (Exception ex)
            {
                streamID = null;
                ErrorViewerWriter.Write(ex);
            }
            return streamID;
        }

        /// <summary>
        /// Send the email & log history
        /// </summary>
        /// <param name="streamID"></param>
        /// <returns></returns>
        private bool SendMail(Guid streamID)
        {
            bool mailSucceeded = false;

            // Check attachment size - Content uploading from browser cannot exceed 3.125MB
            long filesize = 0;

            try
            {
                var authService = webService.Resolve<IWebAuthentication>(service);
                var mailService = webService.Resolve<IWebMail>(service);
                // When Locale.AsciiCharactersOnly() returns false, the fixed name "MailedDocument"
                // is used and documentName is ignored.
                string fileName = !Meldanix.Applications.Web.Utilities.Locale.AsciiCharactersOnly() ? "MailedDocument" : FilenameUtility.GetFileNameWithUnicode(documentName);

                if (StringUtils.IsNullOrEmpty(fileName))
                {
                    fileName = "MailedDocument";
                }

                if (this.IsIEOrEdge)
                {
                    // Runs before the extension is added, so "Q1 Report" with extension pdf
                    // becomes "Q1%20Report.pdf".
                    fileName = Uri.EscapeDataString(fileName);
                }

                // add extension
                fileName += string.Format(".{0}", extension);

                var fileBytes = Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToBase64String(Soa.ServiceClient, Meldanix.Services.Client.ServiceClientConfiguration.Instance.Url, streamID);

                // We should be receiving the authorization token from the session
                accesstoken = this.GetSessionToken(tokenParam);

                // A code with no stored token is exchanged once, and the token is stored so later
                // loads in the session skip the exchange.
                if (accesstoken == string.Empty && this.code != string.Empty)
                {
                    var token = ExchangeAuthCodeForToken(authService, this.code);
                    accesstoken = token.AuthorizationToken();
                    StoreSessionToken(token, tokenParam);
                }

                var att = mailService.CreateAttachment(GetContentType(), fileName, fileBytes);
                // Recorded before the draft call so that the general catch below can tell an
                // oversized attachment from other failures.
                filesize = att.contentBytes.Length;

                var mail = mailService.CreateMailMessage(notificationSubject, notificationMessageText);
                var draft = mailService.CreateDraft(mail, new[] { att }, accesstoken);
                var mailLink = draft.GetMailLink();

                if (mailLink != string.Empty)
                {
                    this.ViewDraft(mailLink);
                }
                mailSucceeded = true;
            }
            catch (System.Web.HttpException httpex)
            {
                ErrorViewerWriter.Write(httpex);
                lblMessage.Text = httpex.Message;
                var mmessage = divMessage;
                // Removes every "hide" substring from the class attribute, so "msg hide" becomes
                // "msg " and the message element becomes visible.
                mmessage.Attributes.Add("class", mmessage.Attributes["class"].ToString().Replace("hide", ""));
            }
            catch (Exception ex)
            {
                // An attachment of 3,200,000 bytes gets the localized too-large text; a smaller
                // one shows the inner exception's message if there is one, and otherwise the
                // exception's own message.
                if (filesize > 2999999)
                {
                    lblMessage.Text = Localize("STR_RC_Attachment_Too_Large");
                }
                else
                {
                    lblMessage.Text = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                }
                var mmessage = divMessage;
                mmessage.Attributes.Add("class", mmessage.Attributes["class"].ToString().Replace("hide", ""));
            }

            return mailSucceeded;
        }

        /// <summary>
        /// Get the WebServiceSettings
        /// </summary>
        /// <returns>WebServiceSettings</returns>
        private WebServiceSettings GetWebServiceSettings()
        {
            WebServiceSettings webService = webServiceSettings;

            if (webServiceSettings == null)
            {
                if (Session["WebServiceSettings"] == null)
                {
                    IRequest request = Soa.CreateRequest("OnBase\\Controls", "Viewer\\GetWebIntegrationSettings");
                    request.AddParameter("type", "WebMail");
                    IResponse response = Soa.ExecuteRequest(request);
                    if (response.Parameters.Values.Contains("settings"))
                    {
                        Element settings = (Element)response.Parameters.AccessElement("settings");

                        //settings are specific to mail
                        if (settings != null)
                        {
                            WebServiceType serType = (WebServiceType)Convert.ToInt64(settings["ServiceType"]);

                            webService = new WebServiceSettings(Convert.ToString(settings["ClientID"]), Convert.ToString(settings["ClientSecret"]),
                                serType, Convert.ToString(settings["ServerURL"]), WebServiceAuthenticationType.NoAuth,
                                HttpUtility.HtmlEncode(Convert.ToString(Session["useremailaddress"])), "", "");

                            webService.AuthenticationType = (WebServiceAuthenticationType)Convert.ToInt64(settings["AuthType"]);

                            // Only the impersonated authentication type carries a mail account
                            // name and password, and these become a NetworkCredential.
                            if (webService.AuthenticationType == WebServiceAuthenticationType.Impersonated)
                            {
                                string impUser = Convert.ToString(settings["MailAcctUser"]);

                                // create password
                                SecureString secpass = new SecureString();
                                string passwordStr = Convert.ToString(settings["MailAcctPass"]);
                                // SecureString accepts characters one at a time, so the password
                                // string is copied into it character by character.
                                for (int i = 0; i < passwordStr.Length; i++)
                                {
                                    secpass.AppendChar(passwordStr[i]);
                                }

                                // assign credentials
                                webService.ImpersonationUser = new NetworkCredential(impUser, secpass);
                            }

                            Session["WebServiceSettings"] = webService;
                        }
                    }
                    else
                    {
                        var message = "External Mail has not been configured for this system. Please configure your Web Integration Settings";
                        DiagnosticsLogger.WriteErrorMessage(message);
                        throw new ApplicationException(Localize("STR_RC_EXTERNAL_WEB_MAIL_NOT_CONFIGURED"));
                    }
                }
                else
                {
                    webService = Session["WebServiceSettings"] as WebServiceSettings;
                }
            }
            return webService;
        }

        /// <summary>
        /// Looks up the current extension in the base extension-to-MIME mapping and returns an
        /// empty string when it is not found. This means it depends on GetPageData having set the
        /// final extension first.
        /// </summary>
        private string GetContentType()
        {
            var mappings = FileTypeMappingUtility.GetBaseExtensionToFileTypeMimeTypeMappings();

            Meldanix.Common.Core.ExtensionToFileTypeMimeType mapping;
            if (mappings.TryGetValue(extension, out mapping))
            {
                return mapping.MimeType;
            }

            return string.Empty;
        }

        /// <summary>
        /// Retrieves OAuth token from session if stored
        /// </summary>
        /// <param name="param">OAuth Token Parameter Name</param>
        /// <returns>authorization token or empty</returns>
        private string GetSessionToken(string param)
        {
            try
            {
                // A missing entry, an expired token or any exception while reading it, such as a
                // value that is not an IAuthToken, all give an empty string.
                if (Session[param] != null)
                {                    
                    var token = Session[param] as IAuthToken;
                    if (!token.IsExpired())
                    {
                        return token.AuthorizationToken();
                    }
                }
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Stores the OAuth Token in the session. Used after exchanging auth codes for tokens
        /// </summary>
        /// <param name="token"></param>
        /// <param name="param"></param>
        private void StoreSessionToken(IAuthToken token, string param)
        {
            Session[param] = token;
        }

        /// <summary>
        /// Attempt token request with auth code
        /// </summary>
        /// <param name="authService"></param>
        /// <param name="code"></param>
        /// <returns>IAuthToken</returns>
        private IAuthToken ExchangeAuthCodeForToken(IWebAuthentication authService, string code)
        {
            // Passes the same redirect path that RequestAuthorization sends, since OAuth token
            // exchange checks the redirect URI against the one used to get the code.
            var token = authService.GetWebAuthenticationToken(code, $"{WebConfiguration.VirtualRoot}/Mail/ExternalMailAuthorization.aspx");
            return token;
        }

        /// <summary>
        /// Loads url to show draft
        /// </summary>
        /// <param name="draftlink">outlook message editing link</param>
        private void ViewDraft(string draftlink)
        {
            this.Redirect(draftlink);
        }

        /// <summary>
        /// Asks provider to log in and ask user for permission to attach files
        /// </summary>
        /// <param name="authService"></param>
        private void RequestAuthorization(IWebAuthentication authService)
        {
            // pass the request params for when we get the callback and need to send mail
            var state = Request.QueryString.ToString() + $"&caller={(long)OAuthRedirectPages.ExternalMail}";

            var url = authService.GetWebAuthorizationCodeUrl($"{WebConfiguration.VirtualRoot}/Mail/ExternalMailAuthorization.aspx&state={HttpUtility.UrlEncode(state)}", false);

            this.Redirect(url);
        }

        /// <summary>
        /// Redirect and ensure that it's a full page redirect.
        /// </summary>
        /// <param name="path">url for redirect</param>
        /// <remarks>
        /// IE does odd things with iframes and full page redirects.
        /// We can remedy this by specifying the popup window without 
        /// menu bars, toolbars, or other frills
        /// and specifying it to open in the current window (_self)
        /// which will overwrite the iframe with our full page redirect
        /// Such hacks needed to ensure deep linking is ok.
        /// </remarks>
        private void Redirect(string path)
        {
            // JavaScriptStringEncode escapes the URL for the single-quoted script literal, and the
            // '_self' target replaces the current window or frame once the page has loaded.
            this.Response.Write($@"<script type='text/javascript'>
				window.onload = function(){{
					window.open('{HttpUtility.JavaScriptStringEncode(path)}', '_self', 'menubar=no,scrollbars=no,toolbar=no,location=no,resizable=no,status=no,width=605,height=605');
				}}</script>");
        }

        /// <summary>
        /// A null stream ID writes the save-file error. History is written only when SendMail
        /// reports success, so a failed draft leaves no log entry.
        /// </summary>
        private void SendMailAndLog(string documentToken)
        {
            // Get the page data
            Guid? streamID = GetPageData(documentToken);

            if (!streamID.HasValue) // There was an error
            {
                Response.Write(Localize("STR_RC_ERRORSAVINGFILE"));
            }
            else
            {
                // If the mail succeeded, log to history
                if (SendMail(streamID.Value))
                {
                    LogToHistory();
                }
            }
        }

        /// <summary>
        /// Write to history
        /// </summary>
        private void LogToHistory()
		{
			try
			{
                // A single document with a known revision is logged once. Otherwise each ID in
                // documentIDs is loaded in turn, which reassigns documentID and the model fields
                // before each log call.
                if(StringUtils.IsNotNullOrEmpty(documentID) && revisionID > -1)
                {
                    LogMailAction();
                }
                else
                {
                    foreach(long docID in documentIDs)
                    {
                        documentID = docID.ToString();
                        GetDocumentProperties();
                        LogMailAction();
                    }
                }
            }
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex);
			}
		}


		/// <summary>
		/// Logs the mail action
		/// </summary>
		private void LogMailAction()
        {
            // Sends whatever documentID and revisionID the fields hold at the moment of the call,
            // so the caller must set them first.
            IRequest request = Soa.CreateRequest("OnBase\\Controls", "Viewer\\LogMailDocumentAction");
            request.AddParameter("documentID", documentID);
            request.AddParameter("revisionID", revisionID);
            request.AddParameter("logAction", "Mail");
            Soa.ExecuteRequest(request);
        }

        #endregion // Loading & Initializing

        #endregion // Methods

		/// <summary>
		/// Created in Page_Load before any branch runs; SendMail resolves its mail and
		/// authentication services from it.
		/// </summary>
		private WebService webService = null; 
	}
}
