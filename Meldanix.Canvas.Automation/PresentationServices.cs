using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Xml;
using System.Data;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix;
using Meldanix.Public;
using Meldanix.Deployment.Client.Registration;
using System.Windows.Forms;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace Meldanix.Canvas.Automation
{
    public class PresentationServices
    {
        /// <summary>
        /// The name is fixed, so every process that loads this class computes the same pipe name.
        /// GetPipeName appends a session suffix to it.
        /// </summary>
        private static readonly string PIPE_NAME = "net.pipe://localhost/UnityAutomation";

        private dynamic aeCommServices = null;
        private static bool runAsLegacyAppEnabler = false; //set to true to use Legacy Engine
        private static Hashtable legacyContexts = null;
        private static Hashtable unityContexts = null;

        /// <summary>
        /// Checks if the user executing the processes is using a remote desktop
        /// session and provides a custom PIPE name for the user session.
        /// The pipe is used by Automation API to connect to Unity Front Office or
        /// Legacy PWS based on the runnAsLegacyAE flag. The new Legacy Engine sets
        /// the aggregator automatically, so this is only for backwards compatibility
        /// </summary>
        /// <returns></returns>
        public static string GetPipeName()
        {
            // In a Remote Desktop session several users can run this on one machine, so the
            // session id is added to keep their pipe names apart.
            bool isRemoteDesktop = SystemInformation.TerminalServerSession;
            string pipeName = PIPE_NAME;

            if (isRemoteDesktop)
            {
                int sessionId = 0;

                //If this fails for some reason just fallback to session 0.
                try
                {
                    // If the session id can't be read, the suffix becomes "_0" rather than the
                    // call failing.
                    sessionId = Process.GetCurrentProcess().SessionId;
                }
                catch (Exception e)
                {
                    e.ToString();
                    sessionId = 0;
                }

                // For example, session 3 gives "<PIPE_NAME>_3". Outside a terminal session the
                // name is returned without a suffix.
                pipeName = pipeName + "_" + Convert.ToString(sessionId); //Appending session id
            }

            return pipeName;
        }

        private delegate void UnityEventDelegate(RequestList requestList, ResponseDelegate responseDelegate, object obj);

        public delegate void ResponseDelegate(IResponseList responseList, object obj);

        public PresentationServices()
        {
            // Every request below goes through UnityEvent, which only ever has this one handler.
            // The BeginInvoke calls depend on it having exactly one subscriber.
            this.UnityEvent += new UnityEventDelegate(this.UnityEventHandler);
        }

        private void UnityEventHandler(RequestList requestList, ResponseDelegate responseDelegate, object obj)
        {
            // All requests built in this class go to the shared dispatcher singleton with the flag
            // set to true.
            AutomationDispatcher.Instance.DispatchAutomationCalls(requestList, responseDelegate, obj, true);
        }
        
        #region Unity Client Launching Methods

        /// <summary>
        /// GetProcessesByName matches the bare process name without its extension, on the local
        /// machine and across all users.
        /// </summary>
        private static bool AppIsRunning(string appName)
        {
            //Return any/all instances of the current process
            Process[] processes = Process.GetProcessesByName(appName);
            WindowsIdentity user = WindowsIdentity.GetCurrent();
            foreach (Process p in processes)
            {
                if (IsCurrentUserProcess(p.Id, user))
                    return true;
            }
            return false;
        }

        static private bool IsCurrentUserProcess(int ProcessID, WindowsIdentity user)
        {
            string userString = string.Empty;
            CurrentProcessInfo.ExGetProcessInfoByPID(ProcessID, out userString);
            // Compares the SID string of the process owner with the given user's SID, ignoring
            // case and culture.
            return (string.Compare(userString, user.User.Value, true, System.Globalization.CultureInfo.InvariantCulture) == 0);
        }

        /// <summary>
        /// Checks if the current user has any instances of unity running
        /// </summary>
        /// <returns></returns>
        public static bool IsUnityRunning()
        {
            bool ret = false;
            // The client's install path is looked up by this registration GUID. LaunchUnity uses
            // the same GUID, so changing one means changing both.
            string actualPath = RegistrationService.GetRegisteredPath("D271589A-6A84-4af0-B55E-986606229270");
            if (!string.IsNullOrEmpty(actualPath))
            {
                FileInfo f = new FileInfo(actualPath);
                // Turns a path such as "...\Client.exe" into "Client", the form the process lookup
                // expects.
                ret = AppIsRunning(f.Name.Replace(f.Extension, string.Empty));
            }
            return ret;
        }

        /// <summary>
        /// Returns false only when LaunchLegacyAE is non-zero and the AppEnabler.AEEngine COM
        /// object can be created. Any exception falls through to true, including a registry value
        /// that is not a DWORD, whose (int) cast throws.
        /// </summary>
        private static bool DoILaunchUnity()
        {
            bool retVal = true;
            try
            {
                using (RegistryKey optionsKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Meldanix\AppEnabler\Options", RegistryKeyPermissionCheck.ReadSubTree))
                {
                    if (optionsKey != null)
                    {
                        object val = optionsKey.GetValue("LaunchLegacyAE", 0);
                        // The value defaults to 0 when absent, so without the setting the front
                        // office client is launched.
                        if ((int)val != 0) // for legacy launcher
                        {
                            // if AEEngine is registered, we don't need to launch front office
                            Type aeItem = Type.GetTypeFromProgID("AppEnabler.AEEngine");
                            // Creating the instance is the test that the COM server really works,
                            // not just that its ProgID is registered.
                            if (aeItem != null && Activator.CreateInstance(aeItem) != null)
                            {
                                retVal = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return retVal;
        }

        /// <summary>
        /// Gets the information of the current unity session
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="serviceURL"></param>
        /// <param name="datasource"></param>
        public static void GetUnityClientCurrentSession(out string serviceURL, out string datasource, out string sessionID)
        {
            AuthenticationHelper.GetCurrentSession(out serviceURL, out datasource, out sessionID);
        }

        /// <summary>
        /// Launches unity if it is not already running for our current user
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="serviceURL"></param>
        /// <param name="datasource"></param>
        /// <param name="OnUserExit">Event that triggers when unity is closed by user</param>
        public static void LaunchUnity(string sessionID, string serviceURL, string datasource, Action OnUserExit)
        {
            AuthenticationHelper.AddSessionID(sessionID, serviceURL, datasource);
            LaunchUnity(OnUserExit);
        }

        /// <summary>
        /// Stores session information
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="serviceURL"></param>
        /// <param name="datasource"></param>
        public static void AddSessionInfo(string sessionID, string serviceURL, string datasource)
        {
            AuthenticationHelper.AddSessionID(sessionID, serviceURL, datasource);
        }

        /// <summary>
        /// Removes information for a session info
        /// </summary>
        /// <param name="sessionID"></param>
        public static void RemoveSessionID(string sessionID)
        {
            AuthenticationHelper.RemoveSessionID(sessionID);
        }


        /// <summary>
        /// Launches unity if it is not already running for our current user
        /// </summary>
        public static void LaunchUnity()
        {
            // Only this overload consults the legacy registry setting. The overloads that take a
            // callback or session details always try to launch.
            if(DoILaunchUnity())
            {
                LaunchUnity(() => { });
            }
        }


        /// <summary>
        /// Launches unity if it is not already running for our current user
        /// </summary>
        /// <param name="OnUserExit">Event that triggers when unity is closed by user</param>
        public static void LaunchUnity(Action OnUserExit)
        {
            // The check is by process name and owner, so only a client started by the current
            // user counts as running and then no new one is started.
            if (!IsUnityRunning())
            {
                //not running already
                string actualPath = RegistrationService.GetRegisteredPath("D271589A-6A84-4af0-B55E-986606229270");
                if (!string.IsNullOrEmpty(actualPath))
                {
                    Process myProcess = new Process();
                    // Exited is only raised when this flag is set before Start. OnUserExit must
                    // not be null, because it is called unconditionally when the process exits.
                    myProcess.EnableRaisingEvents = true;
                    myProcess.Exited += new EventHandler((object obj, EventArgs sender) => { OnUserExit(); });
                    myProcess.StartInfo = new ProcessStartInfo()
                    {
                        Arguments = "-startminimized -showinnotificationtray -deferredlogin",
                        FileName = actualPath
                    };
                    myProcess.Start();
                }
                else
                {
                    // Reached only when no install path is registered. When the client is already
                    // running, nothing happens and nothing is thrown.
                    throw new InvalidOperationException("A Unity Client instance has not been registered.");
                }
            }
        }

        #endregion

        /// <summary>
        /// Read by InitializeUnityEventsTable when it first builds the table. Setting it after the
        /// first FireScrapeEvent does not change which contexts are routed.
        /// </summary>
        public static bool RunAsLegacyAppEnabler
        {
            get 
            { 
                return PresentationServices.runAsLegacyAppEnabler; 
            }
            set 
            { 
                PresentationServices.runAsLegacyAppEnabler = value; 
            }
        }

        private static void InitializeLegacyEventsTable()
        {
            // Built once on first use. The values are placeholders, and only the keys are looked
            // up.
            if (legacyContexts == null)
            {
                // add the legacy contexts that should be valid
                legacyContexts = new Hashtable();
                legacyContexts.Add("(No Filter)", 1);
                legacyContexts.Add("Desktop - Index", 1);
                legacyContexts.Add("Disconnected Scan - Index", 1);
                legacyContexts.Add("Disconnected Scan - Cancel", 1);
                legacyContexts.Add("Front Office Scanning", 1);
                legacyContexts.Add("Thick Client - Cancel", 1);
                legacyContexts.Add("Thick Client - Folder Retrieval", 1);
                legacyContexts.Add("Thick Client - Index", 1);
                legacyContexts.Add("Thick Client - Retrieve", 1);
                legacyContexts.Add("Web Client - Cancel", 1);
                legacyContexts.Add("Web Client - Index", 1);
                legacyContexts.Add("Web Client - Folder Retrieval", 1);
                legacyContexts.Add("Barcode Rendering", 1);
            }
        }

        private static void InitializeUnityEventsTable()
        {
            if (unityContexts == null)
            {
                //if this is the new LegacyAE - it aggregates to Unity
                unityContexts = new Hashtable();
                unityContexts.Add("Unity Client - Index", 1);
                unityContexts.Add("Unity Client - Retrieval", 1);
                unityContexts.Add("Unity Client - WorkView Retrieval", 1);
                unityContexts.Add("Unity Client - WorkView Object Creation", 1);
                unityContexts.Add("Unity Client - Custom Query", 1);
                unityContexts.Add("Unity Client - Workflow Retrieval", 1);
                unityContexts.Add("Unity Client - Ad hoc Scanning", 1);
                unityContexts.Add("Unity Client - Express Scanning", 1);
                unityContexts.Add("Unity Client - E-Form Creation", 1);
                unityContexts.Add("Unity Client - Folder Retrieval", 1);
                unityContexts.Add("Unity Client - Document Composition", 1); //External client DocComp contexts
                unityContexts.Add("Canvas Client - Index", 1);
                unityContexts.Add("Canvas Client - Retrieval", 1);
                unityContexts.Add("Unity Client - Upload", 1);
                unityContexts.Add("Unity Client - Unity Form Creation", 1);
                unityContexts.Add("AE - Run Script", 1);
                unityContexts.Add("Unity Client - Retrieve Plan Review Projects", 1);
                unityContexts.Add("AE - Patient Viewer", 1);
                unityContexts.Add("Unity Client - Retrieve Document Tracking Folder", 1);
                unityContexts.Add("Unity Client - Document Packet Generation", 1);
                unityContexts.Add("Unity Client - Run Unity Script", 1);
                unityContexts.Add("Unity Client - Retrieve Combined View", 1);

                // For an executable this is normally the file name of the host process, such as
                // "AECommServer.exe".
                string processName = AppDomain.CurrentDomain.FriendlyName;
                if (!RunAsLegacyAppEnabler)
                {
                    // Without the legacy engine, the desktop and AE pop contexts are also handled
                    // by the Unity client.
                    unityContexts.Add("AE - FolderPop", 1);
                    unityContexts.Add("AE - ChartPop", 1);
                    unityContexts.Add("AE - DeficiencyPop", 1);
                    unityContexts.Add("AE - LongitudinalPop", 1);
                    unityContexts.Add("AE - MRNPop", 1);
                    unityContexts.Add("AE - Retrieval", 1);
                    unityContexts.Add("Desktop - Custom Query", 1);
                    unityContexts.Add("Desktop - E-Form Creation", 1);
                    unityContexts.Add("Desktop - Folder Retrieval", 1);
                    unityContexts.Add("Desktop - Retrieve", 1);
                    unityContexts.Add("Desktop - Workflow Retrieval", 1);
                    unityContexts.Add("Desktop - VBScript", 1);
                    unityContexts.Add("Web Server - Retrieve", 1);
                }
                else
                {
                    // With the legacy engine, only the comm server process routes the Desktop
                    // contexts to Unity. In any other process those contexts are not added.
                    if (processName == "AECommServer.exe")
                    {
                        unityContexts.Add("Desktop - Custom Query", 1);
                        unityContexts.Add("Desktop - E-Form Creation", 1);
                        unityContexts.Add("Desktop - Folder Retrieval", 1);
                        unityContexts.Add("Desktop - Retrieve", 1);
                        unityContexts.Add("Desktop - Workflow Retrieval", 1);
                        unityContexts.Add("Desktop - VBScript", 1);
                    }
                }
            }
        }

        #region Firing Automation Events
        public void FireScrapeEvent(string xmlInfo)
        {
            // Both tables must exist before ContainsEvent runs, because a null table makes it
            // return false.
            InitializeLegacyEventsTable();
            InitializeUnityEventsTable();
            // The two checks are independent. XML with contexts from both tables fires both the
            // Unity and the legacy event, and XML matching neither fires nothing.
            if (ContainsEvent(xmlInfo, unityContexts)) 
            {
                FireScrapeEvent(xmlInfo, null, null);    
            }

            if (ContainsEvent(xmlInfo, legacyContexts))
            {
                FireLegacyScrapeEvent(xmlInfo);
            }
        }

        /// <summary>
        /// True as soon as any CONTEXT element, at any depth, has a name in the table. Every
        /// CONTEXT must carry a name attribute, and the XML must have a root element, or this
        /// throws.
        /// </summary>
        private static bool ContainsEvent(string _ScrapeXML, Hashtable hashtable)
        {
            bool ret = false;
            if (hashtable != null)
            {
                XmlDocument docXmlDoc = new XmlDocument();
                Meldanix.SecureXmlDocument.SecureLoadXml(docXmlDoc, _ScrapeXML);
                XmlNodeList nlContexts = docXmlDoc.DocumentElement.SelectNodes("//CONTEXT");
                foreach (System.Xml.XmlNode node in nlContexts)
                {
                    string name = node.Attributes["name"].Value;
                    if (hashtable.ContainsKey(name))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        private void FireScrapeEvent(string xmlInfo, ResponseDelegate responseDelegate = null, object obj = null)
        {
            Request request = new Request();
            request.Name = @"AppEnabler\FireScrapeEvent";
            request.ServiceProvider = "Automation";
            request["xmlInfo"] = xmlInfo;
            RequestList requestList = new RequestList();
            requestList.Add(request);
            // BeginInvoke runs the dispatcher on a thread-pool thread and returns at once. Results
            // come back only through responseDelegate, which may be null here.
            this.UnityEvent.BeginInvoke(requestList, responseDelegate, obj, null, null);
        }

        public void FireLegacyScrapeEvent(string _ScrapeXml)
        {
            // The COM object is created once per instance and reused. The
            // AECommServer.AECommServices ProgID must be registered, or the instance creation
            // throws.
            if (aeCommServices == null)
            {
                Type CommCompClass = Type.GetTypeFromProgID("AECommServer.AECommServices");
                aeCommServices = Activator.CreateInstance(CommCompClass);
            }
            if (aeCommServices != null)
            {
                // The calls are late-bound through dynamic, so member name errors show up only at
                // run time as binder exceptions.
                dynamic iScrapEvent = aeCommServices.CreateScrapeEvent();
                iScrapEvent.XMLInfo = _ScrapeXml;
                aeCommServices.FireLegacyScrapeEvent(iScrapEvent);
            }
        }

        /// <summary>
        /// Creates a new eForm and optionally distributes values to its keywords.
        /// </summary>
        public void CreateEForm(long templateId, IEnumerable<KeyValuePair<long, string>> keywords, bool displayCompleted = true, bool openInNewWindow = true, ResponseDelegate responseDelegate = null, object obj = null)
        {
                Request request = new Request();
                request.ServiceProvider = "Automation";
                request.Name = @"EForm\CreateEForm";
                request.AddParameter("templateId", templateId);
                // keywords must not be null, because it is enumerated while the request is built.
                // An empty sequence sends an empty "keywords" list.
                request.AddParameter("keywords", GetKeywordsAsElementList(keywords));
                request.AddParameter("displayCompleted", displayCompleted);
                request.AddParameter("openInNewWindow", openInNewWindow);
                RequestList requestList = new RequestList();
                requestList.Add(request);
                this.UnityEvent.BeginInvoke(requestList, responseDelegate, obj, null, null);
        }

        /// <summary>
        /// Performs a folder retrieval in the Unity client.
        /// </summary>
        public void PerformFolderRetrieval(long folderId, IEnumerable<KeywordConstraint> keywords, bool openInNewWindow = true, ResponseDelegate responseDelegate = null, object obj = null)
        {
                Request request = new Request();
                request.ServiceProvider = "Automation";
                request.Name = @"Folder\PerformFolderRetrieval";

                request.AddParameter("folderId", folderId);
                request.AddParameter("keywords", GetKeywordsAsElementList(keywords));
                request.AddParameter("openInNewWindow", openInNewWindow);
                RequestList requestList = new RequestList();
                requestList.Add(request);
                this.UnityEvent.BeginInvoke(requestList, responseDelegate, obj, null, null);
        }

        /// <summary>
        /// Performs a custom/unity query
        /// </summary>
        /// <param name="customQueryId">The DD Id of the custom/unity query</param>
        /// <param name="keywords">The keywords to include in this query</param>
        /// <param name="responseDelegate">Response Delegate for async call</param>
        /// <param name="obj">Any additional object parameters to pass to the response delegate.</param>
        public void PerformCustomQuery(long customQueryId, IEnumerable<KeywordConstraint> keywords, DateTime? fromDate = null, DateTime? toDate = null, bool openInNewWindow = true, ResponseDelegate responseDelegate = null, object obj = null)
        {
                Request request = new Request();
                request.ServiceProvider = "Automation";
                request.Name = @"CustomQuery\PerformCustomQuery";

                request.AddParameter("customQueryId", customQueryId);
                request.AddParameter("keywords", GetKeywordsAsElementList(keywords));
                // The dates are sent only when supplied, under the lowercase keys "fromdate" and
                // "todate".
                if (fromDate != null)
                    request.AddParameter("fromdate", fromDate);
                if (toDate != null)
                    request.AddParameter("todate", toDate);
                request.AddParameter("openInNewWindow", openInNewWindow);
                RequestList requestList = new RequestList();
                requestList.Add(request);
                this.UnityEvent.BeginInvoke(requestList, responseDelegate, obj, null, null);
        }
        
        /// <summary>
        /// Perform retrieval
        /// </summary>
        /// <param name="docTypeIds">The IDs of the doc types to search</param>
        /// <param name="keywords">Keywords to include in the search</param>
        /// <param name="fromDate">Earliest Document Date to Find</param>
        /// <param name="toDate">Latest Document Date to Find</param>
        /// <param name="openInNewWindow">Whether or not to open the workview in a new window.</param>
        /// <param name="responseDelegate">Method to invoke following retrieval request</param>
        /// <param name="obj">Additional object parameters to pass to the method.</param>
        public void PerformRetrieval(IEnumerable<long> docTypeIds, IEnumerable<KeywordConstraint> keywords, DateTime? fromDate = null, DateTime? toDate = null, bool openInNewWindow = true, ResponseDelegate responseDelegate = null, object obj = null)
        {
            Request request = new Request();
            request.ServiceProvider = "Automation";
            request.Name = @"Retrieval\PerformRetrieval";

            // docTypeIds and keywords must both be non-null. Each is enumerated here on the
            // caller's thread, before the asynchronous send.
            request.AddParameter("docTypeIds", GetDocTypesAsElementList(docTypeIds));
            request.AddParameter("keywords", GetKeywordsAsElementList(keywords));
            if (fromDate != null)
                request.AddParameter("fromdate", fromDate);
            if (toDate != null)
                request.AddParameter("todate", toDate);
            request.AddParameter("openInNewWindow", openInNewWindow);
            RequestList requestList = new RequestList();
            requestList.Add(request);
            this.UnityEvent.BeginInvoke(requestList, responseDelegate, obj, null, null);
        }

        /// <summary>
        /// Performs an upload/index in Unity
        /// </summary>
        /// <param name="docTypeIds">The IDs of the doc types chosen by the calling module</param>
        /// <param name="keywords">The keywords populated by the calling module</param>
        /// <param name="documentDate">Optionally specify the document date to pass to unity.</param>
        /// <param name="openInNewWindow">Whether or not to open the workview in a new window.</param>
        /// <param name="responseDelegate">Method to invoke following retrieval request</param>
        /// <param name="obj">Additional object parameters to pass to the method.</param>
        /// <param name="forceDocType">Force the upload window to only allow the calling doc type</param>
        /// <param name="filePath">Optionally specify the file to upload</param>
        /// <param name="deleteOptionChecked">Check delete file option</param>
        public void PerformUploadIndex(IEnumerable<long> docTypeIds, IEnumerable<KeyValuePair<long, string>> keywords, DateTime? documentDate = null, bool openInNewWindow = true, ResponseDelegate responseDelegate = null, object obj = null, bool forceDocType = false, string filePath = null, bool deleteOptionChecked = false)
        {
            Request request = new Request();
            request.ServiceProvider = "Automation";
            request.Name = @"Index\PerformUploadIndex";

            request.AddParameter("docTypeIds", GetDocTypesAsElementList(docTypeIds));
            request.AddParameter("keywords", GetKeywordsAsElementList(keywords));
            if (documentDate != null)
                request.AddParameter("documentDate", documentDate);
            // The flag is sent only when true. An absent parameter stands for false.
            if(forceDocType)
                request.AddParameter("forceDocType", true);
            // An empty or null path sends no "filePath" parameter at all.
            if (!string.IsNullOrEmpty(filePath))
                request.AddParameter("filePath", filePath);
            request.AddParameter("openInNewWindow", openInNewWindow);
            request.AddParameter("deleteOptionChecked", deleteOptionChecked);
            RequestList requestList = new RequestList();
            requestList.Add(request);
            this.UnityEvent.BeginInvoke(requestList, responseDelegate, obj, null, null);
        }

        /// <summary>
        /// Performs an upload/index in Unity
        /// </summary>
        /// <param name="docTypeIds">The IDs of the doc types chosen by the calling module</param>
        /// <param name="keywords">The keywords populated by the calling module</param>
        /// <param name="documentDate">Optionally specify the document date to pass to unity.</param>
        /// <param name="fallbackToUpload">Set to true if you just want unity to proceed to Uploading.</param>
        /// <param name="openInNewWindow">Whether or not to open the workview in a new window.</param>
        /// <param name="responseDelegate">Method to invoke following retrieval request</param>
        /// <param name="obj">Additional object parameters to pass to the method.</param>
        public void PerformIndex(IEnumerable<long> docTypeIds, IEnumerable<KeyValuePair<long, string>> keywords, DateTime? documentDate = null, bool fallbackToUpload = false, bool openInNewWindow = true, ResponseDelegate responseDelegate = null, object obj = null)
        {
            Request request = new Request();
            request.ServiceProvider = "Automation";
            request.Name = @"Index\PerformIndex";

            request.AddParameter("docTypeIds", GetDocTypesAsElementList(docTypeIds));
            request.AddParameter("keywords", GetKeywordsAsElementList(keywords));
            if (documentDate != null)
                request.AddParameter("documentDate", documentDate);
            // The key is spelled "fallBackToUpload" with a capital B, unlike the parameter name.
            request.AddParameter("fallBackToUpload", fallbackToUpload);
            request.AddParameter("openInNewWindow", openInNewWindow);
            RequestList requestList = new RequestList();
            requestList.Add(request);
            this.UnityEvent.BeginInvoke(requestList, responseDelegate, obj, null, null);
        }

        /// <summary>
        /// Performs a workflow retrieval within Unity.
        /// </summary>
        /// <param name="docTypeIds">The document types to search for</param>
        /// <param name="keywords">The keywords for the search</param>
        /// <param name="lifeCycleId">The ID of the lifecycle state representing the workflow type to retrieve</param>
        /// <param name="queueId">The ID of the queue in the workflow type to retrieve</param>
        /// <param name="fromDate">The earliest document date (inclusive)</param>
        /// <param name="toDate">The latest document date (inclusive)</param>
        /// <param name="selectFirstDocument">True to have the first result in the list selected, False otherwise</param>
        /// <param name="openInNewWindow">Whether or not to open the workview in a new window.</param>
        /// <param name="responseDelegate">Method to invoke following retrieval request</param>
        /// <param name="obj">Additional object parameters to pass to the method</param>
        public void PerformWorkflowRetrieval(IEnumerable<long> docTypeIds, IEnumerable<KeywordConstraint> keywords, long lifeCycleId, long queueId, DateTime? fromDate = null, DateTime? toDate = null, bool selectFirstDocument = false, bool openInNewWindow = true, ResponseDelegate responseDelegate = null, object obj = null)
        {
            Request request = new Request();
            request.ServiceProvider = "Automation";
            request.Name = @"Workflow\PerformWorkflowRetrieval";

            request.AddParameter("docTypeIds", GetDocTypesAsElementList(docTypeIds));
            request.AddParameter("keywords", GetKeywordsAsElementList(keywords));
            if (fromDate != null)
                request.AddParameter("fromdate", fromDate);
            if (toDate != null)
                request.AddParameter("todate", toDate);
            request.AddParameter("openInNewWindow", openInNewWindow);
            request.AddParameter("lifeCycleId", lifeCycleId);
            request.AddParameter("queueId", queueId);
            request.AddParameter("selectFirstDocument", selectFirstDocument);
            RequestList requestList = new RequestList();
            requestList.Add(request);
            this.UnityEvent.BeginInvoke(requestList, responseDelegate, obj, null, null);
        }
        
        /// <summary>
        /// Perform document composition.
        /// </summary>
        /// <param name="templateId">Reuired if no DocId. If specified, it will be used tto create new DocComp doc.</param>
        /// <param name="documentId">Specified only if modifying existing DocComp doc.</param>
        /// <param name="objectId">If passed in AND in a workflow, the workview will be set to this one instead of the backing view only.</param>
        /// <param name="xml">If sent, this XML will be used to import data. Should never be sent when DocId is present.</param>
        /// <param name="overrideDocDate">Optionally override the document date field value.</param>
        /// <param name="overrideDocTypeId">Optionally override the document type.</param>
        /// <param name="forceInheritKeywords">Forceably inherit keywords from the parent doc / backing / workview (Created MOSTLY for HC calls)</param>
        /// <param name="forceDisableImportDialog">Forcibly DISABLE the import dialog.. used for proxy calls from Procedures where the Procedures UI handles the import UI.</param>
        /// <param name="forcePreview">Forcibly turn a component lifecycle preview into just preview (to allow for HC adding multiple components)</param>
        /// <param name="forceEmailDisabled">Forcibly turn off email to patientiif enabled.</param>
        /// <param name="responseDelegate">The method to invoke as a call back</param>
        /// <param name="obj">Additional object parameters to pass to the call back method</param>
        /// <param name="viewAfterArchiving">If the finish action is to archive then archive the document.</param>
        public void PerformDocComp(long templateId = 0, long documentId = 0, long objectId = 0, string xml = null, DateTime? overrideDocDate = null, long? overrideDocTypeId = null, bool? forceInheritKeywords = null, bool? forceDisableImportDialog = null, bool? forcePreview = null, bool? forceEmailDisabled = null, ResponseDelegate responseDelegate = null, object obj = null, bool? viewAfterArchiving = null)
        {
            // Unlike the other requests, the options travel as properties of one nested element
            // rather than as separate request parameters.
            Element docCompRequest = new Element("PresServDocCompRequest");

            PropertyBag bag = new PropertyBag();
            // These four are always sent, so 0 or null stand for "not specified". Per the docs, at
            // least templateId or documentId is expected.
            bag["templateId"] = templateId;
            bag["documentId"] = documentId;
            bag["objectId"] = objectId;
            bag["xml"] = xml;
            // Null nullable options are left out of the bag, so the receiver can tell "not given"
            // apart from false or 0.
            addToBagIfNotNull(bag, "ovrDocDate", overrideDocDate);
            addToBagIfNotNull(bag, "ovrDocTypeId", overrideDocTypeId);
            addToBagIfNotNull(bag, "frcInheritKwds", forceInheritKeywords);
            addToBagIfNotNull(bag, "frcDisImpDiag", forceDisableImportDialog);
            addToBagIfNotNull(bag, "vwAftrArchv", viewAfterArchiving);
            addToBagIfNotNull(bag, "frcPreview", forcePreview);
            addToBagIfNotNull(bag, "frcEmailDsbld", forceEmailDisabled);

            docCompRequest.Properties = bag;

            Request request = new Request { ServiceProvider = "Automation", Name = @"DocComp\PerformDocComp" };
            request.AddParameter("PresServDocCompRequest", docCompRequest);

            RequestList requestList = new RequestList();
            requestList.Add(request);

            this.UnityEvent.BeginInvoke(requestList, responseDelegate, obj, null, null);
        }

        public void PerformUpopAutomation(string fileName, Action onCompleted, Action<Exception> onError)
        {
            PerformUpopAutomation(fileName, onCompleted, onError, false);
        }
        public void PerformUpopAutomation(string fileName, Action onCompleted, Action<Exception> onError, bool deleteFile)
        {
            Request request = new Request();
            request.ServiceProvider = "Automation";
            request.Name = @"Upop\PerformUpopAutomation";

            request.AddParameter("filename", fileName);
            request.AddParameter("delete", deleteFile);

            RequestList requestList = new RequestList();
            requestList.Add(request);

            // Here Invoke runs synchronously inside the task. onCompleted runs only if the
            // dispatcher calls the response delegate, and it ignores the response contents.
            Task task = new Task(() => this.UnityEvent.Invoke(requestList, (r, o) => { onCompleted(); }, null));
            // Exceptions from the dispatch reach onError as the task's AggregateException. onError
            // is not called on success.
            task.ContinueWith(t => onError(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            task.Start();
        }

        private static void addToBagIfNotNull(PropertyBag bag, string propKey, object o)
        {
            if (o != null)
                bag[propKey] = o;
        }

        /// <summary>
        /// GetDocTypesAsElements is a lazy iterator. The foreach here is what runs it, so any
        /// enumeration error surfaces in this method.
        /// </summary>
        private static ElementList GetDocTypesAsElementList(IEnumerable<long> docTypes)
        {
            ElementList elList = new ElementList("DocTypes");
            foreach (Element el in GetDocTypesAsElements(docTypes))
                elList.Add(el);
            return elList;
        }

        private static IEnumerable<Element> GetDocTypesAsElements(IEnumerable<long> docTypes)
        {
            foreach (long val in docTypes)
            {
                // Each id becomes a "docType" element with one "id" property. For example, {10,
                // 12} gives two elements.
                Element el = new Element("docType");
                el["id"] = val;

                yield return el;
            }
        }

        private static ElementList GetKeywordsAsElementList(IEnumerable<KeywordConstraint> keywords)
        {
            ElementList elList = new ElementList("keywords");
            foreach (Element el in GetKeywordsAsElements(keywords))
                elList.Add(el);
            return elList;
        }

        private static IEnumerable<Element> GetKeywordsAsElements(IEnumerable<KeywordConstraint> keywords)
        {
            foreach (KeywordConstraint val in keywords)
            {
                Element el = new Element("keyword");
                el["ID"] = val.Id;
                el["value"] = val.Value;
                // Operator and Connector are sent as their Int64 numeric values, not their names,
                // so reordering those enums changes what the receiver gets.
                el["operator"] = Convert.ToInt64(val.Operator);
                el["connector"] = Convert.ToInt64(val.Connector);

                yield return el;
            }
        }

        private static ElementList GetKeywordsAsElementList(IEnumerable<KeyValuePair<long, string>> keywords)
        {
            ElementList elList = new ElementList("keywords");
            foreach (Element el in GetKeywordsAsElements(keywords))
                elList.Add(el);
            return elList;
        }

        private static IEnumerable<Element> GetKeywordsAsElements(IEnumerable<KeyValuePair<long, string>> keywords)
        {
            foreach (KeyValuePair<long, string> val in keywords)
            {
                // This overload carries only ID and value, with no operator or connector, for
                // requests that fill in keyword values rather than search on them.
                Element el = new Element("keyword");
                el["ID"] = val.Key;
                el["value"] = val.Value;

                yield return el;
            }
        }
        #endregion
        /// <summary>
        /// This is private, so the only handler is the one the constructor attaches.
        /// </summary>
        private event UnityEventDelegate UnityEvent;
    }
}
