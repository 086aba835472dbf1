using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.UI;
using Meldanix.Canvas.Automation;
using Meldanix.Core;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.Types;
using Meldanix.Web.ArchiveLink.Authentication;
using Meldanix.Applications.Web.Security;
using Meldanix.Logging;

namespace Meldanix.ArchiveLink
{
    /// <summary>
    /// This is the service handler for the ArchiveLink Web Service.
    /// 
    /// It first builds an ArchiveLinkRequest that is populated from the POST parameters
    /// of the current HTTP request, passes that request to the local service provider and sends the output back to SAP.
    /// </summary>
    public class Service : Page
    {
        // NOTE: This is to hard-code the options that are used to call the HTTPRequest endpoints from SAP.
        // SAP sometimes does not send explicit parameters from the desktop R3GUI.EXE and we need to know
        // what to do anyway without knowing the context of the request type.
        private static IDictionary<string, List<string>> validOperation = new Dictionary<string, List<string>>()
        {
            { "serverInfo", new List<string>() { "", "info", "get", "docGet", "create", "mCreate", "append", "update", "delete", "search", "attrSearch" } },
            { "putCert", new List<string>() { "" } },
            { "bapiRegister", new List<string>() { "" } },
            { "info", new List<string>() { "" } },
            { "get", new List<string>() { "" } },
            { "docGet", new List<string>() { "" } },
            { "create", new List<string>() { "" } },
            { "mCreate", new List<string>() { "" } },
            { "append", new List<string>() { "" } },
            { "update", new List<string>() { "" } },
            { "delete", new List<string>() { "" } },
            { "search", new List<string>() { "" } },
            { "attrSearch", new List<string>() { "" } }
        };

        // NOTE: Used to check whether the request comes from a browser.
        private const string MOZZILA_COMPATIBLE_BROWSER_SOURCE = "Mozilla";

        private const string GET_METHOD = "Get";

        /// <summary>
        /// Writes the contents of <see cref="Response" /> back to the HTTPResponse
        /// </summary>
        private void writeResponse(Response response)
        {
            Hashtable parameters = response.Parameters.Values;

            if (parameters.ContainsKey("status"))
            {
                Response.StatusCode = System.Convert.ToInt32(parameters["status"]);
            }

            try
            {
                response.Validate();
            }
            catch (Meldanix.Public.ServiceException e)
            {
                Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, "error", e,
                    "ServiceException while validating the Response during writeResponse() back to SAP;  " +
                    "Error Message:  " + e.Error.Message);
                Response.StatusCode = System.Convert.ToInt32(ArchiveLinkStatus.ArchiveLinkError);
            }

            if (parameters.ContainsKey("errorMessage"))
            {
                Logger.ILogger.LogTraceProfile(
                    Microsoft.Extensions.Logging.LogLevel.Trace,
                    "Response error message: " + (string) parameters["errorMessage"]);
                Response.AddHeader("X-ErrorDescription", (string) parameters["errorMessage"]);
            }

            if (parameters.ContainsKey("docId"))
            {
                Response.AddHeader("X-docId", System.Convert.ToString(parameters["docId"]));
            }

            if (parameters.ContainsKey("documentTypeId"))
            {
                Response.AddHeader("X-documentTypeId", System.Convert.ToString(parameters["documentTypeId"]));
            }

            if (parameters.ContainsKey("form"))
            {
                MultipartFormUpload form = (MultipartFormUpload) parameters["form"];

                foreach (string name in form.Headers.Keys)
                {
                    HeaderItem header = (HeaderItem) form.Headers[name];

                    if (header.Name.ToUpper().CompareTo("CONTENT-LENGTH") != 0)
                    {
                        if (header.Name.ToUpper().CompareTo("CONTENT-TYPE") == 0)
                        {
                            Response.ContentType = header.ToString();
                        }
                        else
                        {
                            Response.AddHeader(header.Name, header.ToString());
                        }
                    }
                }

                form.WriteSelf(Response);
            }
            else
            {
                if (parameters.ContainsKey("content-type"))
                {
                    Response.ContentType = (string) parameters["content-type"];
                }

                if (parameters.ContainsKey("body"))
                {
                    Response.BinaryWrite((byte[]) parameters["body"]);
                }
            }
        }

        /// <summary>
        /// Executes the http request against the local service provider.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Expires = -1;

            ArchiveLinkRequest request = ArchiveLinkRequestHelper.getArchiveLinkRequest(Request, Response);
            request.MirrorRequest = false;
            request.AuthenticationToken = ArchiveLinkAuthentication.CreateAuthenticationToken();

            Hashtable rawParameters = request.RawParameters;

            if (UseDocpopViewing(request, Request))
            {
                ArchiveLinkMethodDefinition.GetMethod(request.Name).ValidateRequestParameters(request);
                string redirectURL = string.Empty;
                List<long> onbaseDocIDs = getOnBaseDocIDs(request);
                if (onbaseDocIDs.Count > 0)
                {
                    if (onbaseDocIDs.Count == 1 || IsLicensedForFIORI())
                    {
                        string docIds = getCommaSeparatedDocIds(onbaseDocIDs);
                        //Pop up html doc viewer
                        redirectURL = ConfigurationManager.AppSettings["SAPDocPopURL"] + "?docid=" + docIds;

                        if (StringUtils.IsNotNullOrEmpty(docIds))
                        {
                            redirectURL = addCheckSumToURL(redirectURL, docIds);
                        }
                        Response.Redirect(redirectURL);
                        return;
                    }
                }
                redirectURL = string.Format("{0}/response_message.aspx?icon=Error&localizedMessage=STR_RC_SAP_DOCPOP_NOTLICENSEDFORFIORI", ConfigurationManager.AppSettings["SAPDocPopURL"]);
                Response.Redirect(redirectURL);
                return;
            }
            else if (UsePdfpopViewing(request, Request))
            {
                ArchiveLinkMethodDefinition.GetMethod(request.Name).ValidateRequestParameters(request);
                string redirectURL = string.Empty;
                List<long> onbaseDocIDs = getOnBaseDocIDs(request);
                if (onbaseDocIDs.Count > 0)
                {
                    if (onbaseDocIDs.Count == 1 || IsLicensedForFIORI())
                    {
                        string docIds = getCommaSeparatedDocIds(onbaseDocIDs);
                        //Pop up html doc viewer
                        redirectURL = ConfigurationManager.AppSettings["SAPPdfPopURL"] + "?docid=" + docIds;

                        if (StringUtils.IsNotNullOrEmpty(docIds))
                        {
                            redirectURL = addCheckSumToURL(redirectURL, docIds);
                        }
                        Response.Redirect(redirectURL);
                        return;
                    }
                }
                redirectURL = string.Format("{0}/response_message.aspx?icon=Error&localizedMessage=STR_RC_SAP_DOCPOP_NOTLICENSEDFORFIORI", ConfigurationManager.AppSettings["SAPPdfPopURL"]);
                Response.Redirect(redirectURL);
                return;
            }
            else if (UseUnitypopViewer(request, Request))
            {

                ArchiveLinkMethodDefinition.GetMethod(request.Name).ValidateRequestParameters(request);
                string redirectURL = getdocumentViewerUri(getOnBaseDocIDs(request));
                Response.Redirect(redirectURL);
                return;
            }
            else
            {

                if ((rawParameters.Contains("operation")) || (rawParameters.Contains("VERB")))
                {
                    if (!IsValidOnBaseOperation((string)rawParameters["VERB"], (string)rawParameters["operation"]))
                    {
                        Logger.ILogger.LogTraceProfile(
                            Microsoft.Extensions.Logging.LogLevel.Trace,
                            "Bypassing operation " + (string)rawParameters["operation"]);
                        /// If we were sent an operation we don't understand, we should ignore it and see if
                        /// there are additional ones.  That way, when SAP calls us from their GUI with both an operation 
                        /// of "B" and "E", we can handle the E*R logic.
                        return;
                    }
                }

                try
                {
                    ArchiveLinkMethodDefinition.GetMethod(request.Name).ValidateAgainstDefinedParameters(request);
                    Meldanix.Services.LocalServiceClient serviceClient = new Meldanix.Services.LocalServiceClient();

                    RequestList inputRequests = new RequestList();
                    inputRequests.Add(request);

                    Response response = serviceClient.Execute(inputRequests)[0] as Response;

                    writeResponse(response);
                }
                catch (Meldanix.Public.ServiceException exception)
                {
                    Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, "error", exception,
                        " ServiceException in ArchiveLink Service method; " +
                        "Error Message:  " + exception.Error.Message);
                    Response.StatusCode = System.Convert.ToInt32(ArchiveLinkStatus.ArchiveLinkError);
                }
                catch (Exception exception)
                {
                    Logger.ILogger.LogWithProfile(
                        Microsoft.Extensions.Logging.LogLevel.Error,
                        "error",
                        exception,
                        " Exception in ArchiveLink Service method; " +
                        "Error Message:  " + exception.Message);
                    Response.StatusCode = System.Convert.ToInt32(ArchiveLinkStatus.ArchiveLinkError);
                }
            }
        }

        /// <summary>
        /// Will verify whether this verb is defined and whether this operation is allowed
        /// based upon the list contained in this class
        /// </summary>
        /// <param name="verb">Protocol Type (GET, POST, etc.)</param>
        /// <param name="operation">Invoked operation</param>
        /// <returns>Returns a boolean IsValidOnBaseOperation - true (valid operation) or false (not a valid operation)</returns>
        private bool IsValidOnBaseOperation(string verb, string operation)
        {
            bool retValue = true;

            if (StringUtils.IsNullOrEmpty(operation))
            {
                operation = "";
            }
            if (StringUtils.IsNullOrEmpty(verb))
            {
                verb = "";
            }

            if (validOperation.ContainsKey(verb))
            {
                foreach (string operationList in validOperation[verb])
                {
                    if (operationList.Equals(operation))
                    {
                        retValue = true;
                        break;
                    }
                    else
                    {
                        retValue = false;
                    }
                }
            }
            else
            {
                retValue = false;
            }

            return retValue;
        }

        /// <summary>
        /// Will take the archivelink request and return a comma seperated list of docids.
        /// </summary>
        /// <param name="archiveLinkRequest">Archivelink request object</param>
        /// <returns>Returns the a List of Doc Ids.</returns>
        private static List<long> getOnBaseDocIDs(ArchiveLinkRequest archiveLinkRequest)
        {
            string onBaseDocID = archiveLinkRequest["docId"].ToString();
            string compId = string.Empty;
            if (archiveLinkRequest.RawParameters.Contains("compId"))
                compId = archiveLinkRequest.RawParameters["compId"].ToString();
            char[] csvdelim = ",".ToCharArray();
            return getOnBaseDocumentIDs(onBaseDocID.Split(csvdelim), compId);
        }


        /// <summary>
        /// Takes a url and Csv docIds and creates a cheksum and appends query string.
        /// </summary>
        /// <param name="redirectURL">The uri.</param>
        /// <param name="docIds">CSV list of doc Ids.</param>
        /// <returns>String with check sum appended.</returns>
        private static string addCheckSumToURL(string redirectURL, string docIds) 
        {
            //Get the installId. BugFix(6.0): 10511
            string installId = ConfigurationManager.AppSettings["checksum"];
            string connName = ConfigurationManager.AppSettings["dmsDataSource"];
            if (StringUtils.IsNullOrEmpty(installId))
            {
                installId = SystemProperties.GetSystemProperties(connName).InstallId;
            }

            ChecksumCreator checksumCreator = new ChecksumCreator(docIds, installId);
            redirectURL = redirectURL + "&chksum=" + checksumCreator.CreateChecksum();

            return redirectURL;
        }
        

        private string getCommaSeparatedDocIds(List<long> docIds)
        {
            string docIDs = string.Empty;
            if (docIds != null)
            {
                docIDs = string.Join(",", docIds);
            }
            return docIDs;
        }
    
        /// <summary>
        /// Gets the normalized URI to view the documents.
        /// </summary>
        /// <param name="onbaseDocids">The onbase docids.</param>
        /// <returns>The documentViewerUri based on the documents passed.</returns>
        private static string getdocumentViewerUri(List<long> onbaseDocids)
        {
            string documentViewerUri = string.Empty;

            if (onbaseDocids.Count == 1)
            {
                documentViewerUri = new ShowDocumentAction { DocId = onbaseDocids[0] }.ResolveUri();
            }
            else
            {
                documentViewerUri = new ShowDocumentListAction { DocIds = onbaseDocids }.ResolveUri();
            }

            return documentViewerUri;
        }

        /// <summary>
        /// This method converts the SAP Archive IDs to Onbase Document IDs.
        /// </summary>
        /// <param name="sapIds">An array of strings containing the SAP Archive IDs. 
        /// These correspond to the 40-hex-character GUID's on the SAP side.</param>
        /// <param name="compId">the Component ID for reference</param>
        /// <returns>An array of DocumentIDs that correspond to the SAP Archive IDs passed in.</returns>
        private static List<long> getOnBaseDocumentIDs(string[] sapIds, string compId)
        {
            List<long> onBaseDocIds = new List<long>();
            
            Meldanix.Services.LocalServiceClient serviceClient = new Meldanix.Services.LocalServiceClient();

            foreach (string sapId in sapIds)
            {
                ArchiveLinkRequest docPopRequest = new ArchiveLinkRequest();
                docPopRequest.Name = "getOnBaseDocId";
                docPopRequest.ServiceProvider = "ARCHIVELINK";
                docPopRequest.AuthenticationToken = ArchiveLinkAuthentication.CreateAuthenticationToken();
                docPopRequest.AddParameter("docId", sapId);
                docPopRequest.AddParameter("compId", compId);

                RequestList inputRequests = new RequestList();
                inputRequests.Add(docPopRequest);

                Response response = serviceClient.Execute(inputRequests)[0] as Response;
                long onBaseDocID = System.Convert.ToInt64((response).Parameters.Values["docid"]);
                onBaseDocIds.Add(onBaseDocID);
            }

            return onBaseDocIds;
        }

        /// <summary>
        /// This method checks if the server has the license for SapDocPop.
        /// </summary>
        /// <returns>A boolean that indicates if we are licensed.</returns>
        private static bool IsLicensedForFIORI()
        {
            Meldanix.Services.LocalServiceClient serviceClient = new Meldanix.Services.LocalServiceClient();

            ArchiveLinkRequest docPopRequest = new ArchiveLinkRequest();
            docPopRequest.Name = "IsLicensedForFIORI";
            docPopRequest.ServiceProvider = "ARCHIVELINK";
            docPopRequest.AuthenticationToken = ArchiveLinkAuthentication.CreateAuthenticationToken();

            RequestList inputRequests = new RequestList();
            inputRequests.Add(docPopRequest);

            Response response = serviceClient.Execute(inputRequests)[0] as Response;
            return System.Convert.ToBoolean(response.Parameters.Values["result"]);
        }

        /// <summary>
        /// Determines whether [use docpop viewing] [the specified al request].
        /// </summary>
        /// <param name="alRequest">The al request.</param>
        /// <param name="r">The r.</param>
        /// <returns></returns>
        private static bool UseDocpopViewing(ArchiveLinkRequest alRequest, HttpRequest r)
        {
            string userAgent = r.UserAgent;

            if (string.IsNullOrEmpty(userAgent))
            {
                return false;
            }

            //Check if we are invoking the GET method.
            bool isGetMethod = string.Compare(alRequest.Name, GET_METHOD, true, CultureInfo.InvariantCulture) == 0;
            //Check if we are suppost to use docpop.
            bool useDocpopAsGetViewer = Convert.ToBoolean(ConfigurationManager.AppSettings["UseDocPopAsGetViewer"]);
            //check if the docpop url is specified.
            bool isDocpopUrlSpecified = ConfigurationManager.AppSettings["SAPDocPopURL"].Length > 0;
            //check if the userAgent is supposedly a mozilla-type browser

            bool browserIsCompatible = (CultureInfo.CurrentUICulture.CompareInfo.IndexOf(userAgent, MOZZILA_COMPATIBLE_BROWSER_SOURCE, CompareOptions.IgnoreCase) != -1);

            return isGetMethod && useDocpopAsGetViewer && isDocpopUrlSpecified && browserIsCompatible;
        }

         /// <summary>
        /// Determines whether [use pdfpop viewing] [the specified al request].
        /// </summary>
        /// <param name="alRequest">The al request.</param>
        /// <param name="r">The r.</param>
        /// <returns></returns>
        private static bool UsePdfpopViewing(ArchiveLinkRequest alRequest, HttpRequest r)
        {
            string userAgent = r.UserAgent;

            if (string.IsNullOrEmpty(userAgent))
            {
                return false;
            }

            //Check if we are invoking the GET method.
            bool isGetMethod = string.Compare(alRequest.Name, GET_METHOD, true, CultureInfo.InvariantCulture) == 0;
            //Check if we are suppost to use pdfpop.
            bool usePdfpopAsGetViewer = Convert.ToBoolean(ConfigurationManager.AppSettings["UsePdfPopAsGetViewer"]);
            //check if the pdfpop url is specified.
            bool isPdfpopUrlSpecified = ConfigurationManager.AppSettings["SAPPdfPopURL"].Length > 0;
            //check if the userAgent is supposedly a mozilla-type browser

            bool browserIsCompatible = (CultureInfo.CurrentUICulture.CompareInfo.IndexOf(userAgent, MOZZILA_COMPATIBLE_BROWSER_SOURCE, CompareOptions.IgnoreCase) != -1);

            return isGetMethod && usePdfpopAsGetViewer && isPdfpopUrlSpecified && browserIsCompatible;
        }

        /// <summary>
        /// Determines whether [use unitypop viewer] [the specified al request].
        /// </summary>
        /// <param name="alRequest">The al request.</param>
        /// <param name="r">The r.</param>
        /// <returns></returns>
        private static bool UseUnitypopViewer(ArchiveLinkRequest alRequest, HttpRequest r)
        {
            string userAgent = r.UserAgent;

            if (string.IsNullOrEmpty(userAgent))
            {
                return false;
            }

            //Check if we are invoking the GET method.
            bool isGetMethod = string.Compare(alRequest.Name, GET_METHOD, true, CultureInfo.InvariantCulture) == 0;
            //Check if we are suppost to use the unitypop viewer.
            bool useUnitypopViewer = Convert.ToBoolean(ConfigurationManager.AppSettings["UseUnityPopAsGetViewer"]);
            //check if the userAgent is supposedly a mozilla-type browser
            bool browserIsCompatible = (CultureInfo.CurrentUICulture.CompareInfo.IndexOf(userAgent, MOZZILA_COMPATIBLE_BROWSER_SOURCE, CompareOptions.IgnoreCase) != -1);

            return isGetMethod && useUnitypopViewer && browserIsCompatible;
        }

        #region Web Form Designer generated code

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }
        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

        }
    }
}
