/*
 * Serves a SharePoint integration: it archives SharePoint items as repository documents or new
 * revisions, keeps the configuration, mapping, rule and schedule tables behind archiving and BLAQ
 * actions, and wraps BLAQ batch and process operations. Nearly every member works through the
 * Session held in _session, which the session-taking constructor sets or SetSessionFromGuid sets
 * later from a static guid-to-session-ID map, and through the lazily built DataAccess in OBData.
 * ArchiveDocument is the main path: it picks a document type, chooses between a new document and a
 * revision, builds keywords from the item's fields, stores the content, records the item in the
 * SPS document table and always writes an audit entry. Configuration lookups walk a content type's
 * Parent chain until a stored row is found, so child content types inherit their ancestors'
 * settings.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.IO;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Data;
using FenteLor;
using System.Linq;
using System.Text;

using Meldanix.Core.XML.FormatProvider;

using Meldanix.Core.ApplicationQueue;
using Meldanix.Core.License;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Meldanix.Common.Core;
using Meldanix.Applications.Sharepoint.SearchAdapter;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Localization;
using Meldanix.Workflow.Providers;

namespace Meldanix.Applications.Sharepoint.Services
{
    /// <summary>
    /// Holds functions to connect, disconnect to server.
    /// Call OnBase main functions to check for rights, search
    /// and delete an object. Deals with the name/value pair object
    /// and translates it into OnBase objects.
    /// </summary>
    public class Module
    {
        /// <summary>
        /// The session every lookup, license check and storage call runs under; it stays null after
        /// the parameterless constructor until SetSessionFromGuid assigns it.
        /// </summary>
        private Session _session;
        public Session Session
        {
            get
            {
                return _session;
            }
        }
        /// <summary>
        /// Backing field for OBData; null until first use or until a caller assigns one through the
        /// setter.
        /// </summary>
        private DataAccess _obData = null;

        /// <summary>
        /// Built on first read from the session's data source name, so _session must already be set
        /// by then; later reads reuse the same instance, and the setter can replace it.
        /// </summary>
        public DataAccess OBData
        {
            get
            {
                if (_obData == null)
                {
                    _obData = new DataAccess(_session.DataSourceName);
                }
                return _obData;
            }
            set { _obData = value; }
        }

        // SPS-22 reserves 1-21
        private const long SYS_VERIFICATION_DOC_TYPE_ID = 2; // System Verification
        private const long TEXT_REPORT_FILE_FORMAT = 1; // Txt format
        private const long DESCRIPTION_KEYWORD_TYPE_ID = 1; // Description Keyword - needed for storing reports
        private const string DESC_KEYWORD_VALUE = "Content Connector Batch: ";
        private const string DESC_KEYWORD_VALUE_SCHEDULED = "Scheduled Archive: ";
        /// <summary>
        /// Localization key whose resolved text both constructors load into
        /// _invalidKeywordDataMessage; that text becomes the error message whenever keyword data
        /// stops an archive.
        /// </summary>
        private const string INVALID_KEYWORD_DATA = "STR_RC_ARCHIVE_FAILURE_INVALID_KEYWORD_DATA";
        private string _invalidKeywordDataMessage = string.Empty;
        /// <summary>
        /// These three flags are static, so every Module instance in the process shares them,
        /// whatever session or data source it holds.
        /// </summary>
        private static bool _checkedLicense = false;
        private static bool _spsArchiveServicesLicensed = false;
        private static bool _isContentConnectorLicensed = false;
        private static bool _isadhocScanningLicensed = false;
        /// <summary>
        /// Nullable per-instance cache: null means not yet checked, so unlike the static flags
        /// above a false result is cached as well.
        /// </summary>
        private bool? _isSiteProvisioningLicensed;

        /// <summary>
        /// Asks the license manager once per process; after the first call _checkedLicense stays
        /// true and the cached answer is returned for every later call, true or false.
        /// </summary>
        public bool IsArchiveServicesLicensed
        {
            get
            {
                if (!_checkedLicense)
                {
                    LicenseManager licenseManager = LicenseManager.GetLicenseManager(_session.DataSourceName);
                    _spsArchiveServicesLicensed = licenseManager.IsProductLicensed(ServerProductCode.SHAREPOINT_ARCHIVE_SERVICES);
                    _checkedLicense = true;
                }
                return _spsArchiveServicesLicensed;
            }
        }

        /// <summary>
        /// Caches only a positive result: while the product reads as unlicensed, every call asks
        /// the license manager again, and once it is true it is never asked again.
        /// </summary>
        public bool IsContentConnectorLicensed
        {
            get
            {
                if (!_isContentConnectorLicensed)
                {
                    LicenseManager licenseManager = LicenseManager.GetLicenseManager(_session.DataSourceName);
                    _isContentConnectorLicensed = licenseManager.IsProductLicensed(ServerProductCode.SHAREPOINT_CONTENT_CONNECTOR);
                }
                return _isContentConnectorLicensed;
            }
        }

        /// <summary>
        /// Same caching as IsContentConnectorLicensed: a false answer makes each call query the
        /// license manager again, and a true answer is kept for the process.
        /// </summary>
        public bool IsAdHocScaningLicensed
        {
            get
            {
                if (!_isadhocScanningLicensed)
                {
                    LicenseManager licenseManager = LicenseManager.GetLicenseManager(_session.DataSourceName);
                    _isadhocScanningLicensed = licenseManager.IsProductLicensed(ServerProductCode.ONBASE_TO_SHAREPOINT_CONNECTION);
                }
                return _isadhocScanningLicensed;
            }
        }

        /// <summary>
        /// The first call stores the answer in the nullable field, so each instance queries the
        /// license manager at most once.
        /// </summary>
        public bool IsSiteProvisioningLicensed
        {
            get
            {
                if (!_isSiteProvisioningLicensed.HasValue)
                {
                    LicenseManager licenseManager = LicenseManager.GetLicenseManager(_session.DataSourceName);
                    _isSiteProvisioningLicensed = licenseManager.IsProductLicensed(ServerProductCode.MS_SHAREPOINT_SITE_PROVISIONING);
                }
                return _isSiteProvisioningLicensed.Value;
            }
        }

        /// <summary>
        /// Loads the localized invalid-keyword message up front so the archive paths can report it
        /// without another dictionary lookup.
        /// </summary>
        public Module(Session session)
        {
            _session = session;
            _invalidKeywordDataMessage = new LocalizedDictionary().LocalizedStrings[INVALID_KEYWORD_DATA];
        }

        /// <summary>
        /// Leaves _session null, so a caller must use SetSessionFromGuid before any member that
        /// touches the session or OBData.
        /// </summary>
        public Module()
        {
            _invalidKeywordDataMessage = new LocalizedDictionary().LocalizedStrings[INVALID_KEYWORD_DATA];
        }

        /// <summary>
        /// Returns the localized strings as an Element so a client can receive them in one
        /// structure.
        /// </summary>
        public Meldanix.Types.Element GetLocalizedDictionary()
        {
            LocalizedDictionary localizedDictionary = new LocalizedDictionary();
            return localizedDictionary.GetElement();
        }

        /// <summary>
        /// Without a domain, logs in with username and password under ClassicSecure as a service
        /// login; with a domain, uses WindowsSecure with no password and asks for timeout bypass.
        /// The props object built first is discarded in either branch, and connectSession sets the
        /// data source again from configuration.
        /// </summary>
        public Session InitialzeArchiveSession(string username, string password, string domain)
        {
            AuthenticationProperties props = new AuthenticationProperties();
            props.Datasource = Configuration.Settings.DataSourceName;
            Session session = null;
            if (string.IsNullOrEmpty(domain))
            {
                props = new AuthenticationProperties();
                props.Username = username;
                props.Password = password;
                props.SignedProperties.ServiceLogin = true;
                props.AuthenticationMethod = Authentication.AuthenticationMethod.ClassicSecure;
                session = connectSession(props);
            }
            else
            {
                props = new AuthenticationProperties();
                props.Username = username;
                props.Domain = domain;
                props.Password = null;
                props.SignedProperties.BypassTimeout = true;
                props.AuthenticationMethod = Authentication.AuthenticationMethod.WindowsSecure;
                session = connectSession(props);
            }
            return session;
        }

        //store session state in a static dictionary. Other methods can use these stored sessions
        private static Dictionary<string, string> _sessionDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Guards _sessionDictionary, which is static and shared by all callers and threads.
        /// </summary>
        private static readonly object _sessionDictionaryLock = new object();

        /// <summary>
        /// Generates a fresh guid, maps it to the session's ID in the static dictionary and returns
        /// the guid, so later calls can refer to the session by this handle alone.
        /// </summary>
        public string GetSessionGuid(Session session)
        {
            string sessionGuid = Guid.NewGuid().ToString();
            lock (_sessionDictionaryLock)
            {
                _sessionDictionary.Add(sessionGuid, session.ID);
            }
            return sessionGuid;
        }

        /// <summary>
        /// Looks the guid up and makes the matching session this instance's _session; an unknown
        /// guid makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public void SetSessionFromGuid(string sessionGuid)
        {
            AppServices ap = new AppServices();
            string sessionId;
            lock (_sessionDictionaryLock) { sessionId = _sessionDictionary[sessionGuid]; }
            _session = ap.GetSession(sessionId);
        }

        /// <summary>
        /// Same lookup as SetSessionFromGuid, but returns the session without changing _session.
        /// </summary>
        public Session GetSession(string sessionGuid)
        {
            AppServices ap = new AppServices();
            string sessionId;
            lock (_sessionDictionaryLock) { sessionId = _sessionDictionary[sessionGuid]; }
            return ap.GetSession(sessionId);
        }

        /// <summary>
        /// Resolves the guid to its session ID and disconnects that session through AppServices; an
        /// unknown guid throws before any disconnect.
        /// </summary>
        public void CloseArchiveSession(string sessionGuid)
        {
            AppServices ap = new AppServices();
            string sessionId;
            lock (_sessionDictionaryLock) { sessionId = _sessionDictionary[sessionGuid]; }
            ap.Disconnect(sessionId);    
        }

        /// <summary>
        /// Builds an Element named info with the document's name and a wfinfo element holding
        /// isDocInWorkflow and, when any qualify, a queues list of lifecycle and queue IDs and
        /// names. A queue qualifies only if it holds the document, the current user can see it, and
        /// it either has no load balancing or balances the document to this user.
        /// </summary>
        public Meldanix.Types.Element GetDocumentInformation(long docid)
        {
            Meldanix.Types.Element elem = new Meldanix.Types.Element("info");

            Document doc = null;

            // Document query security is overridden only for this lookup, so the name is found
            // even if the user could not search for the document; queue visibility is still
            // checked below.
            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                doc = Document.FromID(_session, docid);
            }

            if (doc != null)
            {
                elem.Properties.Add("name", doc.Name);
                // queuesWithDoc lists every queue holding the document; queues below lists the
                // queues this user is granted; the loop keeps their intersection.
                IQueueProvider queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
                // Item is in these queues, if any
                ICoreObjectList<IQueue> queuesWithDoc = queueProvider.GetQueuesForItem(_session.DataSourceName, doc);

                // create workflow element (with no values)
                Meldanix.Types.Element wfElem = new Meldanix.Types.Element("wfinfo");
                // isDocInWorkflow starts false and is set to true by the first qualifying queue,
                // so it matches whether the queues list ends up non-empty.
                PropertyBag wfInfoData = (PropertyBag)wfElem.Properties;
                wfInfoData.Add("isDocInWorkflow", false);

                //check for document in lifecycles
                Meldanix.Types.ElementList queuelist = new Meldanix.Types.ElementList("WorkFlowQueues");
                // Authenticated User is granted these queues, if permissions exist
                ICoreObjectList<IQueue> queues = queueProvider.GetQueues(_session);
                
                ILifeCycleProvider lifecycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
                foreach (IQueue q in queuesWithDoc)
                {
                    if (queues.Find(q.ID) != null)
                    {
                        // For a load-balanced queue the document counts only when it is assigned
                        // to this user, directly or through a group or role.
                        if (q.LoadBalanceMemberType == LoadBalanceMemberType.NoLoadBalancing || DocumentIsLoadbalancedToUser(_session, q, doc))
                        {
                            Meldanix.Types.Element workflowElem = new Meldanix.Types.Element("WorkFlowQueue");
                            PropertyBag data = (PropertyBag)workflowElem.Properties;
                            data.Add("lifecycle", q.LifeCycleID);
                            // Each qualifying queue fetches its lifecycle by ID to add the
                            // lifecycle's display name.
                            ILifeCycle l = lifecycleProvider.GetLifeCycle(
                                _session.DataSourceName,
                                q.LifeCycleID);
                            data.Add("lifecycleName", l.Name);
                            data.Add("queue", q.ID);
                            data.Add("queueName", q.Name);

                            queuelist.Add(workflowElem);
                            wfInfoData["isDocInWorkflow"] = true;
                        }
                    }
                }
                // if document is in lifecycle(s)
                if (queuelist.Count > 0)
                {
                    // The queues key is added only when at least one queue qualified, so clients
                    // must handle its absence.
                    wfInfoData.Add("queues", queuelist);
                }
                // Add workflow element containing queues/lifecycles to info element.
                elem.Properties.Add("workflow", wfElem);
            }
            else
            {
                // A missing document is reported through the name property as a localized
                // not-found text, and no workflow element is added.
                elem.Properties.Add("name", Strings.GetString("STR_RC_NODOCUMENTSFOUND"));
            }

            return elem;
        }

        /// <summary>
        /// Decides from the queue's load-balance member type: User checks the user list for the
        /// current user, UserGroup checks whether any assigned group is one of the user's groups,
        /// Role checks each assigned role's users. Any other member type gives false.
        /// </summary>
        private bool DocumentIsLoadbalancedToUser(Session _session, IQueue wfqueue, Document doc)
        {
            bool ret = false;
            User currentUser = _session.User;
            switch (wfqueue.LoadBalanceMemberType)
            {
                case LoadBalanceMemberType.User:
                    ICoreObjectList<IUserInfo> users = wfqueue.GetUsersAssignedToWorkItem(
                        _session,
                        doc);

                    if (users.Find(currentUser.ID) != null)
                    {
                        ret = true;
                    }
                    break;

                case LoadBalanceMemberType.UserGroup:
                    ICoreObjectList<IUserGroupInfo> userGroups = wfqueue.GetUserGroupsAssignedToWorkItem(
                        _session,
                        doc);
                    UserGroupList userGroupList = currentUser.GetUserGroups();
                    foreach (IUserGroupInfo ugInfo in userGroups)
                    {
                        if (userGroupList.Find(ugInfo.ID) != null)
                        {
                            ret = true;
                            break;
                        }
                    }
                    break;

                // Every assigned role is checked even after a match; the result is true if any
                // role contains the current user.
                case LoadBalanceMemberType.Role:
                    ICoreObjectList<IRole> roles = wfqueue.GetRolesAssignedToWorkItem(
                        _session,
                        doc);
                    foreach (IRole role in roles)
                    {
                        ICoreObjectList<IUser> rolesUser = role.GetUsers();
                        if (rolesUser.Find(currentUser.ID) != null)
                        {
                            ret = true;
                        }
                    }
                    break;
                default:
                    ret = false;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Archives one SharePoint item and reports through DocumentArchiveResults rather than
        /// exceptions: any failure is caught, recorded as a message with DocId -1, and the method
        /// returns normally. LastRevision stays -1 unless the version was already archived.
        /// </summary>
        public DocumentArchiveResults ArchiveDocument(SpsDocument spsDoc, long configId, bool isAddingToSearch)
        {
            // Wrap Archive within try..catch
            // to properly set archive status.
            // Do not want to rethrow exception
            // since we do not want SPS to be receiving exceptions.
            DocumentArchiveResults results = new DocumentArchiveResults();
            results.LastRevision = -1;
            results.FailedArchiveErrorMessage = string.Empty;

            string auditLogEntryText = string.Empty;

            // Every return path, including the skip and the catch, passes through the finally
            // block, so each call writes exactly one audit entry with whatever DocId and text were
            // set.
            try
            {
                SpsDocumentData currentsps = null;
                // find the doctype assoc with the SharePoint Content Type
                DocumentType dt = DocumentType.GetDocumentTypes(_session).Find(spsDoc.TypeID);
                // doc type must be revisable in order to support versioning
                
                if (dt == null)
                {
                    // A type ID missing from the session's document type list is reported as a
                    // rights failure.
                    throw new Exception(Strings.GetString("STR_RC_USERNORIGHTSOPERATION"));
                }
                // revisable becomes true only when the document type allows revisions, the item
                // has a non-empty list item ID, and an earlier archived copy that still exists is
                // found; otherwise a new document is stored.
                bool revisable = false;
                if (dt != null)
                {
                    if (dt.Options.Revisable == true)
                    {
                        if (!spsDoc.ListItemID.Equals(Guid.Empty))
                        {
                            currentsps = FindPreviousRevision(spsDoc.ListItemID, spsDoc.TypeID);
                            // if REV doc found, versioning is required
                            if (currentsps != null)
                            {
                                // For a revisable item, a version at or below the last archived
                                // SharePoint revision is skipped. For example, with revision 3
                                // already stored, version 3 or 2 returns DocId 0 and LastRevision
                                // 3 without storing anything, while version 4 becomes a revision.
                                if (spsDoc.IsRevisable && spsDoc.Version <= currentsps.SharepointRevision)
                                {
                                    //  Content Connector archives duplicate items if no version-number metadata is archived
                                    results.LastRevision = currentsps.SharepointRevision;
                                    results.DocId = 0;
                                    auditLogEntryText = string.Format("{0} SKIPPED archive of '{1}' [id:{2} v:{3}] because version already archived.", _session.User.DisplayName, spsDoc.Name, spsDoc.ListItemID.ToString(), spsDoc.Version);
                                    return results;
                                }
                                revisable = true;
                            }
                        }
                    }
                }
                // store the document and add it to SPS table
                if (revisable == true)
                {
                    // Adds the content as a new revision of the item number recorded for the
                    // earlier copy.
                    StoreDocumentRevision(currentsps.Itemnum, spsDoc, results);
                    auditLogEntryText = string.Format("{0} archived '{1}' [id:{2} v:{3}] as {4} to itemnum {5}", _session.User.DisplayName, spsDoc.Name, spsDoc.ListItemID.ToString(), spsDoc.Version, "New Revision", results.DocId);
                    // throw error since invalid data stopped archive
                    if (results.SuccessfulArchive == false)
                    {
                        throw new Exception(_invalidKeywordDataMessage);
                    }
                }
                else
                {
                    // Stores a brand new document and records its item number against the list
                    // item ID for later revisions.
                    StoreNewDocument(spsDoc, configId, results);
                    auditLogEntryText = string.Format("{0} archived '{1}' [id:{2} v:{3}] as {4} to itemnum {5}", _session.User.DisplayName, spsDoc.Name, spsDoc.ListItemID.ToString(), spsDoc.Version, "New Document", results.DocId);
                    // throw error since invalid data stopped archive
                    if (results.SuccessfulArchive == false)
                    {
                        throw new Exception(_invalidKeywordDataMessage);
                    }
                }
                // Add document to search
                if (results.SuccessfulArchive && isAddingToSearch)
                {
                    // Search indexing runs only after a successful store and only when the caller
                    // asks for it.
                    SearchAdaptor.AddArchivedDocument(_session, results.DocId);
                }
                return results;
            }
            catch (Exception ex)
            {
                // Exceptions from keyword building or storage end up here, so their message
                // becomes the failure text returned to the caller.
                results.FailedArchiveErrorMessage = ex.Message;
                results.SuccessfulArchive = false;
                results.DocId = -1;

                ErrorViewerWriter.Write(ex);

                auditLogEntryText = string.Format("{0} FAILED to archive '{1}' [id:{2} v:{3}]: {4}", _session.User.DisplayName, spsDoc.Name, spsDoc.ListItemID.ToString(), spsDoc.Version, ex.Message);

                return results;
            }
            finally
            {
                // Logs against the config ID with the final DocId: the new item number, 0 for a
                // skipped version, or -1 for a failure.
                logEntry(ActionType.Archive, configId, results.DocId, 0, spsDoc.Version, auditLogEntryText);
            }
        }

        public void UpdateLastScheduledRunDate(string siteid, string contenttypeid, DateTime lastRunDate)
        {
            OBData.UpdateLastScheduledRunDate(siteid, contenttypeid, lastRunDate);
        }

        public SpsConfigList GetScheduledConfigurations (string[] siteGuids)
        {
            return OBData.GetScheduledConfigurations(siteGuids);
        }

        /// <summary>
        /// Returns null when config is null. Otherwise wraps config itself, not a copy, so setting
        /// Flags and schedule fields below also changes the caller's SpsConfig object.
        /// </summary>
        public ConfigSettings CreateConfigSettingsFromHierarchy(SpsConfig config, SpsContentTypeId contenttype)
        {
            ConfigSettings settings = null;
            if (config != null)
            {
                settings = new ConfigSettings();
                settings.ConfigData = config;
                if (contenttype != null)
                {
                    // Mappings come from the nearest ancestor content type that has any, then each
                    // is marked when column searches depend on it.
                    settings.Mappings = GetMappingsFromHierarchy(contenttype, config);
                    setDependencies (settings.Mappings);
                    SpsConfig archiveServices = GetArchiveServicesFromHierarchy(config.SiteGuid, contenttype);
                    if (archiveServices != null)
                    {
                        // Flags, rules and schedule come from the archive-services row found by
                        // walking up the content type chain, not from config itself.
                        settings.ConfigData.Flags = archiveServices.Flags;
                        settings.Rules = OBData.GetRules(archiveServices.ID);
                        SpsSchedule schedule = OBData.GetSchedule(archiveServices.ID);
                        if (schedule != null)
                        {
                            settings.ConfigData.AllowScheduled = true;
                            settings.ConfigData.ScheduleValue = schedule;
                        }
                    }
                }
            }
            return settings;
        }

        /// <summary>
        /// Looks for a stored row for this content type, then recursively for its ancestors. An
        /// inherited result is a new SpsConfig for this content type that keeps the ancestor's ID,
        /// Flags and hash, so the ancestor's rules and schedule are loaded through that ID.
        /// </summary>
        private SpsConfig GetArchiveServicesFromHierarchy(string siteId, SpsContentTypeId contenttype)
        {
            SpsConfig config = OBData.GetConfiguration(siteId, contenttype.ID);
            if (config == null && contenttype.Parent != null)
            {
                SpsConfig parentConfig = GetArchiveServicesFromHierarchy(siteId, contenttype.Parent);
                if (parentConfig != null)
                {
                    config = new SpsConfig();
                    config.SiteGuid = siteId;
                    config.ID = parentConfig.ID;
                    config.ContentTypeID = contenttype.ID;
                    config.Flags = parentConfig.Flags;
                    config.CtHashID = parentConfig.CtHashID;
                }
            }
            return config;
        }

        /// <summary>
        /// Returns the first non-null mapping list found walking up from contenttype through its
        /// parents, or null if no level has mappings.
        /// </summary>
        public SpsMappingList GetMappingsFromHierarchy(SpsContentTypeId contenttype, SpsConfig config)
        {
            SpsMappingList mappings = OBData.GetMappings(contenttype, config);
            if (mappings == null && contenttype.Parent != null)
            {
                mappings = GetMappingsFromHierarchy(contenttype.Parent, config);
            }
            return mappings;
        }

        /// <summary>
        /// Returns one HistoryItem per non-null transaction log entry, with message, display name
        /// and date as text. It returns null when the search yields nothing or when any exception
        /// is thrown, which is logged rather than rethrown.
        /// </summary>
        public Meldanix.Types.ElementList GetDocumentHistory(long itemID)
        {
            try
            {
                TransactionLogHistorySearchDetail transKeyValue = new TransactionLogHistorySearchDetail(Document.FromID(Session, itemID));
                using (TransactionLogHistoryResults trans = new TransactionLogHistorySearch(_session).Execute(transKeyValue))
                {
                    if (trans != null)
                    {
                        Meldanix.Types.ElementList histlist = new Meldanix.Types.ElementList("HistoryList");
                        foreach (TransactionLogHistoryEntry role in trans)
                        {
                            if (role != null)
                            {
                                Meldanix.Types.PropertyBag props = new Meldanix.Types.PropertyBag();
                                props.Add("Message", role.Message);
                                props.Add("DisplayName", role.DisplayName);
                                props.Add("Date", role.LogDate.ToString());
                                Meldanix.Types.Element histelem = new Meldanix.Types.Element("HistoryItem", props);
                                histlist.Add(histelem);
                            }
                        }
                        return histlist;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
            // Reached when trans was null or an exception was caught.
            return null;
        }
        public SpsDocumentData GetSpsDocumentData(Guid listitemid)
        {
            return OBData.GetSpsDocumentData(listitemid);
        }

        public SpsConfigList GetAllConfigurations()
        {
           return OBData.GetAllConfigurations();
        }

        public SpsConfig GetConfigurationFromHierarchy(string siteId, string contentTypeId)
        {
            return GetConfigurationFromHierarchy(siteId, new SpsContentTypeId(contentTypeId));
        }
        public SpsConfigList GetConfiguredTypes(string siteId)
        {
            return OBData.GetConfigured(siteId);
        }

        /// <summary>
        /// Walks up the content type chain for the document type. A missing row inherits the
        /// nearest ancestor's DocTypeID and hash and gets ID 0 to mark it as not stored. A stored
        /// row with DocTypeID 0 takes its parent's DocTypeID. For example, a child with no row
        /// under a parent mapped to type 7 returns ID 0 and DocTypeID 7.
        /// </summary>
        public SpsConfig GetConfigurationFromHierarchy(string siteId, SpsContentTypeId contenttype)
        {
            // Returns null when neither this content type nor any ancestor has a row.
            SpsConfig mapping = OBData.GetConfiguration(siteId, contenttype.ID);
            if (mapping == null)
            {
                if (contenttype.Parent != null)
                {

                    SpsConfig parentConfig = GetConfigurationFromHierarchy(siteId, contenttype.Parent);
                    if (parentConfig != null)
                    {
                        mapping = new SpsConfig();
                        mapping.SiteGuid = siteId;
                        mapping.ContentTypeID = contenttype.ID;
                        mapping.DocTypeID = parentConfig.DocTypeID;
                        mapping.CtHashID = parentConfig.CtHashID;
                        mapping.ID = 0;
                    }
                }
            }
            else if (mapping.DocTypeID == 0)
            {
                // DocTypeID 0 on a stored row means inherit, so the parent chain must supply one;
                // a root with 0, or a parent chain with no configuration, throws.
                if (contenttype.Parent != null)
                {
                    SpsConfig parentMapping = GetConfigurationFromHierarchy(siteId, contenttype.Parent);
                    if (parentMapping != null)
                    {
                        mapping.DocTypeID = parentMapping.DocTypeID;
                    }
                    else
                    {
                        throw new Exception(string.Format("Root Content Type ({0}) does not have any configuration.", contenttype.Parent.ID));
                    }
                }
                else
                {
                    throw new Exception(string.Format("Root Content Type ({0}) does not have a Document Type mapped.", contenttype.ID));
                }
            }
            return mapping;
        }

        // returns SpsDocument containing previous itemnum if available, otherwise null
        public SpsDocumentData FindPreviousRevision(Guid listitemid, long itemtypenum)
        {
            // Returns the stored record for the list item only if its document still exists with
            // status Ok and the expected type. Otherwise the stale record and its versions are
            // deleted and null is returned, so the caller stores the item as a new document.
            SpsDocumentData mapping = OBData.GetSpsDocumentData(listitemid);
            if (mapping == null)
                return null;
            else if (hasBeenDeleted(mapping.Itemnum, itemtypenum))
            {
                // fix error when deleted item and onserver missing.
                // remove invalid record from SPSDocuments table
                //
                // The record for the deleted document along with all its versions will get deleted. 
                // So in order to allow archiving of a new document and it is versions, 
                // the record for deleted document and its versions have to be deleted from SPSDocuments table.
                //
                OBData.DeletePreviousSpsDocument(mapping.Itemnum);
                return null;
            }
            return mapping;
        }

        // Retrieve all document types that exist that all users can access,
        // return in a ElementList structure.
        public ElementList GetDocumentTypes()
        {
            // The list is returned even when an exception interrupts the loop, so callers may
            // receive only the types gathered before the error.
            ElementList result = new ElementList("DocumentTypes"); ;

            try
            {                
                // A type is listed only when the session has both view and scan privileges on it.
                foreach (DocumentType type in DocumentType.GetDocumentTypes(_session))
                {
                    // only return ELEMENTS which the user has rights to.
                    if (type.GetDocumentTypePrivilege(_session, DocumentPrivilege.DocTypePrivilegeView) && type.GetDocumentTypePrivilege(_session, DocumentPrivilege.DocTypePrivilegeScan))
                    {
                        Element res = new Element("DocumentType");
                        res.SetProperty("Text", type.Name);
                        res.SetProperty("ID", type.ID);
                        result.Add(res);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
            return result;
        }

        /// <summary>
        /// Saves a content type's document type and field mappings. A chosen document type equal to
        /// the inherited one is stored as 0, meaning inherit. Only mappings not yet stored are
        /// inserted, and stored ones the client no longer sends are deleted.
        /// </summary>
        public void SaveMappings(SpsConfig config, SpsMappingList mappings)
        {
            SpsContentTypeId contenttype = new SpsContentTypeId(config.ContentTypeID);
            // USE INHERITED doctype
            if (config.DocTypeID > 0 && contenttype.Parent != null)
            {
                SpsConfig parentConfig = GetConfigurationFromHierarchy(config.SiteGuid, contenttype.Parent);
                if (parentConfig != null)
                {
                    if (parentConfig.DocTypeID == config.DocTypeID)
                    {
                        // inherited docType was selected
                        config.DocTypeID = 0;
                    }
                }
            }

            // requiredSave is true only when no row exists yet; if one exists, config is replaced
            // by the stored row carrying the user's DocTypeID, so the stored ID is used from here
            // on.
            bool requiredSave = mergeStoredConfig(ref config, contenttype);
            SpsMappingList deleteMappings;
            // Afterwards mappings holds only new, de-duplicated pairs; requiredDelete is true when
            // any new pair remains or any stored pair was sent again.
            bool requiredDelete = filterMappings(config, contenttype, ref mappings, out deleteMappings);

            // A new row is inserted only with an explicit document type or with mappings to keep;
            // an existing row is updated whenever mappings remain.
            if ((requiredSave == true && config.DocTypeID != 0) || requiredDelete)
            {
                if (requiredSave)
                {
                    OBData.InsertConfig(config);
                }
                else
                {
                    OBData.UpdateConfig(config);
                }
            }
            else if (requiredSave == false && config.DocTypeID == 0)
            {
                // A stored row left with DocTypeID 0 and no mappings to keep is removed together
                // with all its mappings.
                OBData.DeleteConfig(config);
                OBData.DeleteMappings(config.ID);
            }

            // Runs in every branch, so mapping inserts use config.ID, which for a row not inserted
            // above is whatever ID the incoming config carried.
            saveMappings(mappings, deleteMappings, config.ID);
        }

        /// <summary>
        /// Saves flags, rules and schedule for a content type. A new row goes through the same
        /// inherited-document-type check as SaveMappings; an existing row keeps its stored ID,
        /// DocTypeID and hash, so the document type cannot be changed here.
        /// </summary>
        public void SaveArchiveSettings(SpsConfig config, SpsRuleList rules)
        {
            SpsContentTypeId contenttype = new SpsContentTypeId(config.ContentTypeID);
            // Only this content type's own row is considered here, not an ancestor's.
            SpsConfig dbConfig = OBData.GetConfiguration(config.SiteGuid, config.ContentTypeID);

            if (dbConfig == null)
            {
                // USE INHERITED doctype
                if (config.DocTypeID > 0 && contenttype.Parent != null)
                {
                    SpsConfig parentConfig = GetConfigurationFromHierarchy(config.SiteGuid, contenttype.Parent);
                    if (parentConfig != null)
                    {
                        if (parentConfig.DocTypeID == config.DocTypeID)
                        {
                            // inherited docType was selected
                            config.DocTypeID = 0;
                        }
                    }
                }

                OBData.InsertConfig(config);
            }
            else
            {
                // Copying the stored ID makes the update, rules and schedule all target the
                // existing row.
                config.ID = dbConfig.ID;
                config.DocTypeID = dbConfig.DocTypeID;
                config.CtHashID = dbConfig.CtHashID;

                OBData.UpdateConfig(config);
            }
            // Rules and schedule are replaced after the config is saved, so they use the ID the
            // insert or copy set.
            saveRules(rules, config.ID);
            saveSchedule(config);
        }

        // save the BLAQ settings for a SPS web and content type
        public void SaveBlaqSettings(
            string url, 
            SpsBlaqAction action)
        {
            SpsBlaqAction actionDb = OBData.GetBlaqAction(action);
            // A new action first inserts its web URL and links the action to the returned web ID;
            // an existing action keeps its stored ID, site, content type and hash, and only the
            // other fields are updated.
            if (actionDb == null)
            {
                // insert SPSWebURLs
                long webIdDb = OBData.InsertWeb(url);
                // insert SpsWebAction
                action.SpsWebID = webIdDb;
                // insert SpsAction
                OBData.InsertBlaqAction(action);
            }
            else
            {
                // update selected action
                action.ID = actionDb.ID;
                // don't update SPSWebURLS - shouldn't have changed..
                // don't update SPSWebAction - shouldn't have changed..
                // insert or update SPSAction
                action.SiteGuid = actionDb.SiteGuid;
                action.ContentTypeID = actionDb.ContentTypeID;
                action.CtHashID = actionDb.CtHashID;
                OBData.UpdateBlaqAction(action);
            }
            // insert/update SPSAction
            if (action.ActionType == BlaqActionType.Folder)
            {
                // update folder action settings
                OBData.UpdateFolderInfo(action.FolderInfo, action.ID);
            }
            // delete and re-insert rules and mappings
            saveBlaqRules(action.Rules, action.ID);
            // Rules and column searches are deleted and re-inserted under the action ID, so the
            // lists passed in fully replace the stored ones.
            saveBlaqCols(action.SelectedMappings, action.ID);
        }

        public ElementList GetBlaqApplications()
        {
            // Returns the application list from QueueManager for this session.
            return new QueueManager(_session).GetApplicationList();
        }

        /// <summary>
        /// Function calls HSO Main to return all of the batch processes. 
        /// The resulting LongIntList is converted into an array of Element
        /// as an output. Each Element contains a number and a name value of 
        /// the batch process.
        /// </summary>
        /// <returns></returns>
        public ElementList GetBlaqProcesses()
        {
            // QueueManager reports permission problems through the rights text instead of
            // throwing.
            string rights;
            ElementList result = new QueueManager(_session).GetProcessList(out rights);
            MarkProcessesAsTaken(result);
            
            //Throws an exception if the user does not have enough rights in blaq to view processes.
            if (!String.IsNullOrEmpty(rights) && rights != "No process is granted for the current user.")
            {
                // Any rights text other than the exact no-process message is raised as an error;
                // that message alone is treated as a normal empty or partial result.
                throw new Exception(rights);
            }
            
            return result; 
        }

        /// <summary>
        /// Marks each blaq process that already has mappings as taken
        /// </summary>
        /// <param name="result"></param>
        private void MarkProcessesAsTaken(ElementList result)
        {
            // Adds an istaken flag to each process, true when at least one mapping row exists for
            // its processNum; this makes one count query per process.
            foreach(Element process in result)
            {
                PropertyBag properties = (PropertyBag)process.Properties;
                DataAccess access = new DataAccess(_session.DataSourceName);
                bool processMappingCount = access.GetProcessMappingCount(Convert.ToInt64(properties["processNum"])) > 0;
                properties.Add("istaken", processMappingCount);
            }
        }

        /// <summary>
        /// Gets the specified BLAQ process based on the process ID
        /// </summary>
        /// <param name="processID"></param>
        /// <returns></returns>
        public Element GetBlaqProcess(long processID)
        {
            string rights;
            Element result = new QueueManager(_session).GetProcess(processID, out rights);
            // Same rights handling as GetBlaqProcesses: only the exact no-process message is
            // tolerated.
            if (!String.IsNullOrEmpty(rights) && rights != "No process is granted for the current user.")
            {
                throw new Exception(rights);
            }
            return result;
        }



        public SpsBlaqActionList GetBlaqActions()
        {
            // Passing null for both filters asks DataAccess for the unfiltered action list.
            DataAccess access = new DataAccess(_session.DataSourceName);
            return access.GetBlaqActionList(null, null);
        }

        public SpsBlaqActionList GetBlaqActions(string siteID, SpsContentTypeId contentType)
        {
            DataAccess access = new DataAccess(_session.DataSourceName);
            return access.GetBlaqActionList(siteID, contentType);
        }

        /// <summary>
        /// Rules combine with AND: the first failing rule ends the loop and returns false, and an
        /// action without rules always passes.
        /// </summary>
        public bool TestRules(long blaqActionId, long documentId)
        {
            SpsBlaqRuleList ruleList = GetBlaqRuleList(blaqActionId);
            // if no rules, return true - in other words, there are no rules tested so all succeeded and returned true.
            if (ruleList.Count == 0)
            {
                return true;
            }

            // Stays false only if no rule is evaluated; with at least one rule it ends as the last
            // evaluated rule's result.
            bool ret = false;

            Document document = Document.FromID(_session, documentId);
            foreach (SpsBlaqRule rule in ruleList)
            {
                ret = testRule(rule, document);
                if (ret == false)
                {
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the mapping and, through out parameters, the actions using it and the process
        /// for each action; processes is an empty list when there are no actions.
        /// </summary>
        public SpsMapping GetMapDependencies(long mapID, out SpsBlaqActionList actions, out ElementList processes)
        {
            SpsMapping mapping = OBData.GetMapping(mapID);
            actions = OBData.GetBlaqActionsByMapping(mapID);

            processes = new ElementList("Process");
            if (actions != null && actions.Count > 0)
            {
                foreach (SpsBlaqAction action in actions)
                {
                    // One QueueManager call per action; a rights failure for any process throws
                    // out of this method.
                    processes.Add(GetBlaqProcess(action.BlaqProcessID));
                }
            }

            return mapping;
        }

        public SpsColumnSearchList GetColumnSearchList (long blaqActionNum)
        {
            DataAccess access = new DataAccess(_session.DataSourceName);
            return access.GetColumnSearchList(blaqActionNum);
        }
        public SpsColumnSearchList GetColumnSearchList (SpsMapping mapping)
        {
            DataAccess access = new DataAccess(_session.DataSourceName);
            return access.GetColumnSearchList(mapping);
        }
        public SpsBlaqRuleList GetBlaqRuleList(long blaqActionNum)
        {
            DataAccess access = new DataAccess(_session.DataSourceName);
            return access.GetBlaqRuleList(blaqActionNum);
        }

        public SpsWeb GetWeb(long webID)
        {
            DataAccess access = new DataAccess(_session.DataSourceName);
            return access.GetWeb(webID);
        }

        public SpsBlaqAction GetBlaqAction(string siteID, SpsContentTypeId contentType, long processID)
        {
            SpsBlaqAction action = OBData.GetBlaqAction(siteID, contentType.ID, processID);
            if (action != null)
            {
                action.Rules = OBData.GetBlaqRuleList(action.ID);
                action.SelectedMappings = OBData.GetColumnSearchList(action.ID);
                action.FolderInfo = OBData.GetBlaqFolderInfo(action.ID);
            }
            return action;
        }

        public void DeleteBlaqAction(long blaqActionId)
        {
            DeleteCascadingBlaqActionData(blaqActionId);
        }

        public bool DeleteConfiguration(string siteID, SpsContentTypeId contentType)
        {
            // Data access decides whether the configuration may be deleted; settings are removed
            // only when it says yes, and that answer is returned.
            bool delete = OBData.GetDeleteConfiguration(siteID, contentType.ID);
            if (delete)
            {
                DeleteContentTypeSettings(siteID, contentType);
            }
            return delete;
        }

        // this is currently only used in the Disable Content Type button of the SPS designer
        // but the core method: DataAccess.GetBlaqActionList(siteID, contentType) also supports
        // deleting Blaq settings along with archive settings
        public void DeleteContentTypeSettings(string siteID, SpsContentTypeId contentType)
        {
            // Nothing is removed unless a stored row with a positive ID exists for exactly this
            // content type; ancestor rows are not touched.
            SpsConfig config = OBData.GetConfiguration(siteID, contentType.ID);
            if (config != null && config.ID > 0)
            {
                // delete archive settings
                OBData.DeleteConfig(config);
                OBData.DeleteRulesMappingsSchedule(config.ID);

                // delete blaq settings
                SpsBlaqActionList blaqActions = OBData.GetBlaqActionList(siteID, contentType);

                // Each BLAQ action for the site and content type is removed with its rules, column
                // searches and folder settings.
                if (blaqActions != null &&
                    blaqActions.Count > 0)
                {
                    foreach (SpsBlaqAction tBlaqAction in blaqActions)
                    {
                        DeleteCascadingBlaqActionData(tBlaqAction.ID);
                    }
                }
            }
        }

        public BlaqBatchList GetUnlockedBlaqBatches(long processNum)
        {
            return new QueueManager(_session).GetUnlockedBatchList(processNum);
        }

        public BlaqBatchList GetLockedBlaqBatches(long processNum)
        {
            return new QueueManager(_session).GetLockedBatchList(processNum);
        }

        public List<long> GetDocumentIdList(long processId, long batchId, bool lockBatch)
        {
            // pass DocumentList to more general grid, only pass list documentnum to designer
            // difference is in the results: DocumentList contains 'ReadOnly' flag for each item
            // while DocumentID list doesnt.
            DocumentList docIdList = new QueueManager(_session).GetDocList(processId, batchId, lockBatch);
            // Returns an empty list, never null, when QueueManager returns no document list.
            List<long> resultIds = new List<long>();
            if (docIdList != null)
            {
                foreach (Document doc in docIdList)
                {
                    resultIds.Add(doc.ID);
                }
            }
            return resultIds;
        }

        public DocumentList GetDocumentList(long processId, long batchId, bool lockBatch)
        {
            return new QueueManager(_session).GetDocList(processId, batchId, lockBatch);
        }

        public DocumentList GetLockedBatchDocumentList(long processId, long batchId)
        {
            return new QueueManager(_session).GetLockedBatchDocList(processId, batchId);
        }

        public void TransferDocument(long processId, long batchId, long documentId)
        {
            // QueueManager takes the document, batch, process order, the reverse of this method's
            // parameters; the batch methods below also pass batch before process.
            new QueueManager(_session).TransferDocument(documentId, batchId, processId);
        }

        public void UnlockBatch(long processId, long batchId)
        {
            new QueueManager(_session).UnlockBatch(batchId, processId);
        }

        public void LockBatch(long processId, long batchId)
        {
            new QueueManager(_session).LockBatch(batchId, processId);
        }

        public void DeleteBatch(long batchId, long processId)
        {
            new QueueManager(_session).DeleteBatch(batchId, processId);
        }

        public void RemoveDocumentFromBatch(long processId, long batchId, long documentId)
        {
            new QueueManager(_session).RemoveDocumentFromBatch(batchId, processId, documentId);
        }

        public SpsFolderInfo GetFolderInfo(long blaqActionId)
        {
            return OBData.GetBlaqFolderInfo(blaqActionId);
        }

        /// <summary>
        /// Stores a text report as a document of the system verification type, with one description
        /// keyword holding the job name or a fixed placeholder when the name is empty.
        /// </summary>
        public void StoreScheduledArchiveReport(string report, string jobName)
        {
            StorageProvider storageProvider = new StorageProvider(_session);
            DocumentStorageProperties props = new DocumentStorageProperties();
            //set doc type to system verification
            props.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(_session).Find(SYS_VERIFICATION_DOC_TYPE_ID);
            //set file type to txt
            props.SystemProperties.FileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(TEXT_REPORT_FILE_FORMAT);

            // The report is encoded as ASCII, so characters outside that set are stored as
            // question marks.
            PageData pageData = PageData.CreatePageDataOnBytes(Encoding.ASCII.GetBytes(report), ExtensionString.txt);
            string keywordValue = jobName;
            if (string.IsNullOrEmpty(jobName))
            {
                keywordValue = DESC_KEYWORD_VALUE_SCHEDULED + "No 'Job Name' received from SharePoint server!";
            }
            // The keyword value is cut to at most 50 characters: a 72-character name keeps its
            // first 50, and a 30-character name is kept whole.
            int keywordLength = 50;
            if (keywordValue.Length < 50)
            {
                keywordLength = keywordValue.Length;
            }
            KeywordType keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(Session.DataSourceName, DESCRIPTION_KEYWORD_TYPE_ID);
            Meldanix.Common.Core.Keywords.Keyword descriptionKw = Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(Session,keywordType);
            // The normalized string is set directly here, unlike StoreReport, which truncates to
            // the keyword type's own maximum length.
            descriptionKw.SetNormalizedString(keywordValue.Substring(0, keywordLength));
            props.KeywordProperties.Keywords = new KeywordList();
            props.KeywordProperties.Keywords.Add(descriptionKw);
            //store report as document
            storageProvider.StoreNewDocument(pageData, props);
        }

        // Function to retrieve the string value from keyword
        public string GetKeywordValue(long documentId, long keywordId)
        {
            // Returns the first keyword of the given type in localized form, or an empty string
            // when the document has none.
            Meldanix.Common.Core.Keywords.Keyword kw;
            Meldanix.Core.Document doc = Meldanix.Core.Document.FromID(_session, documentId);
            if (doc.TryGetFirstKeyword(Meldanix.Common.Core.Keywords.KeywordType.FromID(_session.DataSourceName, keywordId), out kw))
            {
                return kw.GetLocalizedString();
            }
            return string.Empty;
        }

        public string GetKeywordValueForFolder(long documentId, long keywordId)
        {
            // The keyword value is passed through Utility.GetSafeFolderName before it is returned.
            return Utility.GetSafeFolderName(GetKeywordValue(documentId, keywordId));
        }

        //function to store processing reports
        public void StoreReport(string report, string batchName)
        {
            // Same storage as StoreScheduledArchiveReport, but the description keyword holds the
            // batch name, truncated to the keyword type's maximum length.
            StorageProvider storageProvider = new StorageProvider(_session);
            DocumentStorageProperties props = new DocumentStorageProperties();
            //set doc type to system verification
            props.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(_session).Find(SYS_VERIFICATION_DOC_TYPE_ID);
            //set file type to txt
            props.SystemProperties.FileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(TEXT_REPORT_FILE_FORMAT);

            PageData pageData = PageData.CreatePageDataOnBytes(Encoding.ASCII.GetBytes(report), ExtensionString.txt);

            Meldanix.Common.Core.Keywords.Keyword descriptionKw = Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(Session, DESCRIPTION_KEYWORD_TYPE_ID);

            // For example, with a maximum of 40, a 55-character batch name is stored as its first
            // 40 characters.
            if (batchName.Length > descriptionKw.KeywordType.MaximumLength)
            {
                batchName = batchName.Substring(0, Convert.ToInt32(descriptionKw.KeywordType.MaximumLength));
            }

            descriptionKw.SetNormalizedString(batchName);

            props.KeywordProperties.Keywords = new KeywordList();
            props.KeywordProperties.Keywords.Add(descriptionKw);
            //store report as document
            storageProvider.StoreNewDocument(pageData, props);
        }

        public Document GetDocument(long documentId)
        {
            return Document.FromID(_session, documentId);
        }

        public SpsWeb GetWeb(string spsWebUrl)
        {
            return OBData.GetWeb(spsWebUrl);
        }

        /// <summary>
        /// Calls the site-management web service under the parent site URL to create the sub-site,
        /// then records the new site as a managed web and logs its creation. The service result
        /// string is returned unchanged.
        /// </summary>
        public string CreateSubSite(CreateSubSiteParams parameters)
        {
            SiteManagement.SiteManagement sm = new SiteManagement.SiteManagement();
            sm.Url = parameters.SiteURL + "/_vti_bin/SiteManagement.asmx";
            sm.Credentials = parameters.Credentials;
            string result = sm.CreateSubSite(
                parameters.SiteURL,
                parameters.Url,
                parameters.Title,
                parameters.Description,
                (uint)parameters.LCID,
                parameters.WebTemplate,
                parameters.Credentials.Domain,
                parameters.Credentials.UserName,
                parameters.OwnerName,
                parameters.OwnerEmail,
                parameters.UseUniquePermissions,
                true, // Hardcode to match client level value
                parameters.OwnersGroupName,
                parameters.MembersGroupName,
                parameters.VistorsGroupName,
                parameters.OwnersRoleName,
                parameters.MembersRoleName,
                parameters.VistorsRoleName,
                parameters.SiteProperties);

            // The managed URL is the parent URL and the relative URL joined by a slash: parent R
            // with Url team gives R/team.
            string siteUrl = parameters.SiteURL + "/" + parameters.Url;
            long dropId = OBData.InsertWeb(siteUrl, true);
            logEntry(ActionType.SiteCreation, 0, dropId, 0, 0, "Created SharePoint Site '" + siteUrl + "'.");

            return result;
        }

        /// <summary>
        /// Queries the same site-management service under the parent URL; Url is checked relative
        /// to that site.
        /// </summary>
        public bool SiteExists(CreateSubSiteParams paramaeters)
        {
            bool result = new SiteManagement.SiteManagement()
            {
                Url = paramaeters.SiteURL + "/_vti_bin/SiteManagement.asmx",
                Credentials = paramaeters.Credentials
            }.SiteExists(paramaeters.Url);

            return result;
        }
        
        public SpsWebList GetManagedSites()
        {
            return OBData.GetManagedSites();
        }

        public SpsLogList GetManagedSiteHistory(long spsWebID)
        {
            return OBData.GetSpsLogList(spsWebID);
        }

        public long AddManagedSite(string url)
        {
            return OBData.InsertWeb(url, true);
        }

        #region privates

        /// <summary>
        /// Treats a document as deleted unless its ID is positive, it loads with status Ok, and its
        /// type matches itemtypeNum; -1 skips the type check. Any exception also counts as deleted,
        /// after it is logged.
        /// </summary>
        private bool hasBeenDeleted(long docID, long itemtypeNum)
        {
            bool deleted = true;

            try
            {
                if (docID > 0)
                {
                    Document doc = Document.FromID(_session, docID);
                    if (doc != null && doc.Status == DocumentStatus.Ok)
                    {
                        if (itemtypeNum == -1 || doc.DocumentTypeID == itemtypeNum)
                        {
                            deleted = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                deleted = true;
                ErrorViewerWriter.Write(0, ex.Message);
            }
            return deleted;
        }

        /// <summary>
        /// Fits a field value to its keyword type. A value longer than a positive DataLength is
        /// cut, and the cut value plus keyword name are appended to the truncation message with the
        /// flag set. For example, DataLength 10 and a 14-character value keep the first 10
        /// characters.
        /// </summary>
        private string parseOBKeyValue(long keyTypeID, string keywordValue, DocumentArchiveResults results)
        {
            KeywordType keyType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(_session.DataSourceName).Find(keyTypeID);
            if (keyType.DataLength > 0 && keywordValue.Length > keyType.DataLength)
            {
                // truncate values that are too long
                results.KeywordTruncationMessage += string.Format("\r\n------------------------------------\r\n{0} is an invalid length for keyword {1} (id: {2})",
                    keywordValue.ToString(), keyType.Name, keyTypeID);
                    
                keywordValue = keywordValue.Substring(0, Convert.ToInt32(keyType.DataLength));

                results.HasKeywordTruncation = true;
            }

            // this is for Alpha keywords only after a Sync
            if (keywordValue.Contains("\\'"))
            {
                // Backslash-escaped single quotes are turned into plain single quotes.
                return keywordValue.Replace("\\'", "'");
            }

            return keywordValue;
        }

        /// <summary>
        /// Expands keyword sets on the stored document and reindexes it so the expanded keywords
        /// are saved; the reindex privilege check is overridden only for that call.
        /// </summary>
        private void expandKeysets(long docId)
        {
            Document doc = Document.FromID(_session, docId);
            if (doc != null)
            {
                Meldanix.Core.Keysets.KeysetExpansionProperties keysetExpansionProps = new Meldanix.Core.Keysets.KeysetExpansionProperties();
                Keyset.ExpandKeysets(_session, doc, keysetExpansionProps);

                StorageProvider storageProvider = new StorageProvider(_session);
                DocumentStorageProperties storageProps = new DocumentStorageProperties();
                storageProps.DocumentProperties.Document = doc;
                storageProps.DocumentProperties.DocumentType = doc.DocumentType;
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DocTypePrivilegeReIndex))
                {
                    storageProvider.ReindexDocument(storageProps);
                }
                
            }
        }

        /// <summary>
        /// Records the SharePoint item against the new item number with its revision, so
        /// FindPreviousRevision can later find it by list item ID; configuration and list item
        /// number are stored as 0.
        /// </summary>
        private void addSpsDocument(string spsType, long newItemNum, long versionNbr, Guid listitemid)
        {
            SpsDocumentData doc = new SpsDocumentData();
            doc.FiletypeExtension = spsType;
            doc.Flags = 0;
            doc.Itemnum = newItemNum;
            doc.SpsConfigurationID = 0;
            doc.SpsListItemID = 0;
            doc.SharepointRevision = versionNbr;
            doc.ListItemUniqueID = listitemid.ToString();
            OBData.InsertDocument(doc);
        }

        private void updateSpsDocumentRevision(long itemnum, long versionNbr)
        {
            OBData.UpdateDocumentVersion(itemnum, versionNbr);
        }

        /// <summary>
        /// Returns the file type ID mapped to the SharePoint file extension; 0 means no mapping,
        /// and GetDocumentFileType then uses the document type's default.
        /// </summary>
        private long convertToOnBaseDocType(string spsType, string dataSourceName)
        {
            return XmlFormatProvider.GetFileTypeID(dataSourceName, spsType);
        }

        /// <summary>
        /// Saves one audit entry for this session with the action, configuration, item IDs,
        /// SharePoint revision and message text.
        /// </summary>
        private void logEntry(ActionType action, long configID, long itemID, long spsItemID, long spsVersion, string message)
        {
            SharePointAuditEntry entry = (new SharePointAuditEntry()
            { Session = _session, 
              Event = action, 
              ConfigID = configID, 
              SpsListItemID = spsItemID, 
              SpsItemRevision = spsVersion,
              MessageText = message,
              ItemID = itemID});
            
            entry.Save();
        }

        /// <summary>
        /// Deletes the stored schedule first, so turning AllowScheduled off removes it; when on,
        /// ScheduleValue must be set and is linked to the config ID before insert.
        /// </summary>
        private void saveSchedule(SpsConfig config)
        {
            OBData.DeleteSchedule(config.ID);
            if (config.AllowScheduled)
            {
                config.ScheduleValue.SpsConfigID = config.ID;
                OBData.InsertSchedule(config.ScheduleValue);
            }
        }

        /// <summary>
        /// Unlike rules, mappings are not cleared first: only the new mappings are inserted, and
        /// only the listed stale ones are deleted.
        /// </summary>
        private void saveMappings(SpsMappingList mappings, SpsMappingList deleteMappings, long cfgId)
        {
            if (mappings != null && mappings.Count > 0)
            {
                foreach (SpsMapping newmap in mappings)
                {
                    newmap.SpsConfigID = cfgId;
                    OBData.InsertMapping(newmap);
                }
            }
            if (deleteMappings != null && deleteMappings.Count > 0)
            {
                OBData.DeleteMappings(deleteMappings);
            }
        }

        /// <summary>
        /// Deletes all rules for the config, then inserts the given list, so an empty or null list
        /// leaves the config with no rules.
        /// </summary>
        private void saveRules(SpsRuleList rules, long cfgId)
        {
            OBData.DeleteRules(cfgId);
            if (rules != null && rules.Count > 0)
            {
                foreach (SpsRule newRule in rules)
                {
                    newRule.SpsConfigID = cfgId;
                }
                OBData.InsertRules(rules);
            }
        }

        /// <summary>
        /// Replaces all column searches of an action: delete all, then insert each given column
        /// with the action ID.
        /// </summary>
        private void saveBlaqCols(SpsColumnSearchList cols, long actionID)
        {
            OBData.DeleteBlaqCols(actionID);
            if (cols != null && cols.Count > 0)
            {
                foreach (SpsColumnSearch col in cols)
                {
                    col.ActionID = actionID;
                    OBData.InsertBlaqCol(col);
                }
            }
        }

        /// <summary>
        /// Replaces all rules of an action the same way.
        /// </summary>
        private void saveBlaqRules(SpsBlaqRuleList rules, long actionID)
        {
            OBData.DeleteBlaqRules(actionID);
            if (rules != null && rules.Count > 0)
            {
                foreach (SpsBlaqRule rule in rules)
                {
                    rule.ActionID = actionID;
                    OBData.InsertBlaqRule(rule);
                }
            }
        }

        /// <summary>
        /// Builds one keyword per SharePoint field. It returns null, abandoning the whole list,
        /// when a field hidden or read-only for this session carries anything other than the
        /// default value; callers treat that as invalid keyword data. Other keyword errors are
        /// rethrown with the keyword type name.
        /// </summary>
        private KeywordList CreateKeywordList(SpsDocument doc, DocumentArchiveResults results)
        {
            KeywordList ret = new KeywordList();
            DocumentType dt = DocumentType.FromID(_session, doc.TypeID);
            foreach (SpsFieldData fieldData in doc.Fields)
            {
                // parse for expected OB format for dates, times, alphanumeric.
                string keyvalue = parseOBKeyValue(fieldData.KeyTypeID, fieldData.Value, results);

                KeywordType keyType = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(fieldData.KeyTypeID);
                Meldanix.Common.Core.Keywords.Keyword tempKw = Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(_session, keyType);
                try
                {

                    // The default comparison ignores case, so a field value differing from the
                    // default only by letter case is accepted.
                    if ( dt.IsKeywordTypeHiddenForSession( _session, keyType ) ||
                        dt.IsKeywordTypeReadOnlyForSession(_session, keyType))
                    {
                        string defaultValue = keyType.DefaultValue(_session, dt);
                        if (!keyvalue.Equals( defaultValue, StringComparison.InvariantCultureIgnoreCase ) )
                        {
                            return null;
                        }
                    }

                    // Masked keyword types are formatted through the mask before being set, so the
                    // value matches the view format; empty values skip this.
                    if (tempKw.IsMasked && !string.IsNullOrEmpty(keyvalue))
                    {
                        MaskedString mstring = new MaskedString();
#pragma warning disable CS0618
                        mstring.SetMask(keyType.Mask, keyType.Static, MaskedString.Style.Blank);
                        mstring.SetValue(keyvalue);
#pragma warning restore CS0618
                        keyvalue = mstring.GetString(MaskedString.Format.ViewMask);
                    }
                    
                    tempKw.SetLocalizedString(keyvalue);
                    ret.Add(tempKw);
                }
                catch (Meldanix.Common.Core.Keywords.Exceptions.InvalidKeywordValueException ikvEx)
                {
                    // InvalidKeywordValueException is caught first so the inner exception's text,
                    // when present, joins the keyword name.
                    string msg = string.Format("Error with keyword '{0}. ", tempKw.KeywordType.Name);
                    if (ikvEx.InnerException != null)
                    {
                        msg += ikvEx.InnerException.Message;
                    }
                    throw new Exception(msg);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error with keyword '{0}'. ", tempKw.KeywordType.Name) + ex.Message);
                }
            }
            return ret;
        }

        /// <summary>
        /// Stores the item as a new document with its create date, the mapped file type and the
        /// field keywords, then records the new item number. On invalid keyword data it sets the
        /// failure fields and returns without storing.
        /// </summary>
        private void StoreNewDocument(SpsDocument spsdocprops, long configId, DocumentArchiveResults results)
        {
            StorageProvider localStorageProvider = new StorageProvider(_session);
            DocumentStorageProperties props = new DocumentStorageProperties();

            // Document Date is hardcoded in SAA
            // including try/catch here since invalid document dates will cause archive to fail.
            DateTime docDateKw = DateTime.Now;
            // An unparsable create date does not stop the archive: the current time is used and
            // the invalid-date flag and message are set in the results.
            if (spsdocprops.CreateDate != null)
            {
                try
                {
                    docDateKw = Convert.ToDateTime(spsdocprops.CreateDate);
                }
                catch (Exception e)
                {
                    docDateKw = DateTime.Now;
                    ErrorViewerWriter.Write(e);
                    results.HasInvalidDocumentDate = true;
                    results.InvalidDocumentDateMessage = e.Message;
                }
            }

            props.SystemProperties.DocumentDate = docDateKw;

            DocumentType dtype = DocumentType.GetDocumentTypes(_session).Find(spsdocprops.TypeID);
            props.DocumentProperties.DocumentType = dtype;
            props.SystemProperties.FileType = GetDocumentFileType(spsdocprops, dtype);

            // For new documents keyword sets are expanded during storage; revisions expand
            // afterwards through expandKeysets.
            if (Configuration.Settings.ExpandKeysets)
            {
                props.KeywordProperties.ExpandKeywordSets = true;
            }

            // Keywords are built before any content is stored, so a keyword failure leaves nothing
            // behind.
            KeywordList keywords = CreateKeywordList(spsdocprops, results);

            // Keywords cannot be null if there was invalid data
            // Keyword Error messages are lost Start
            //We are still passing the error msg for error handling, but returning the error flag.
            if(keywords == null)
            {
                results.FailedArchiveErrorMessage = _invalidKeywordDataMessage;
                results.SuccessfulArchive = false;
                return;
            }
            // Keyword Error messages are lost End

            props.KeywordProperties.Keywords = keywords;

            PageData content = PageData.CreatePageDataOnStream(spsdocprops.DataStream, spsdocprops.FileType);

            Document newDoc = null;
            // The create privilege check is overridden only for the store call.
            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DocTypePrivilegeCreate))
            {
                newDoc = localStorageProvider.StoreNewDocument(content, props);
            }

            results.DocId = newDoc.ID;
            // Set return value before leaving this function
            results.SuccessfulArchive = true;

            // The SPS record is written only after a successful store, using the new item number.
            addSpsDocument(spsdocprops.FileType, newDoc.ID, spsdocprops.Version, spsdocprops.ListItemID);
        }

        /// <summary>
        /// Uses the file type mapped to the SharePoint extension, or the document type's default
        /// file type when the mapping gives 0.
        /// </summary>
        private FileType GetDocumentFileType(SpsDocument spsdocprops, DocumentType dtype)
        {
            long mappedOBDocTypeId = convertToOnBaseDocType(spsdocprops.FileType, _session.DataSourceName);
            if (mappedOBDocTypeId == 0)
            {
                mappedOBDocTypeId = dtype.FileTypeID;
            }
            return FileType.GetFileTypesForSystem(_session.DataSourceName).Find(mappedOBDocTypeId);
        }

        /// <summary>
        /// Adds the content as a revision of an existing item and updates the stored SharePoint
        /// revision, following the same keyword checks as StoreNewDocument.
        /// </summary>
        private void StoreDocumentRevision(long itemnum, SpsDocument spsdocprops, DocumentArchiveResults results)
        {
            StorageProvider localStorageProvider = new StorageProvider(_session);
            DocumentStorageProperties props = new DocumentStorageProperties();
            // The file type fallback uses the existing document's type, not the type sent with the
            // item.
            props.DocumentProperties.Document = Document.FromID(_session, itemnum);
            props.SystemProperties.FileType = GetDocumentFileType(spsdocprops, props.DocumentProperties.Document.DocumentType);
            KeywordList keywords = CreateKeywordList(spsdocprops, results);

            // Keywords cannot be null if there was invalid data
            // Keyword Error messages are lost Start
            if (keywords == null)
            {
                results.FailedArchiveErrorMessage = _invalidKeywordDataMessage;
                results.SuccessfulArchive = false;
                return;
            }
            // Keyword Error messages are lost End

            props.KeywordProperties.Keywords = keywords;

            PageData content = PageData.CreatePageDataOnStream(spsdocprops.DataStream, spsdocprops.FileType);

            // The revise privilege check is overridden only for storing the revision.
            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DocTypePrivilegeRevise))
            {
                localStorageProvider.StoreRevision(content, props);
            }

            if (Configuration.Settings.ExpandKeysets)
            {
                expandKeysets(props.DocumentProperties.Document.ID);
            }

            // The stored SharePoint revision is raised only after the revision is stored, so a
            // failed store leaves the older version number in place.
            updateSpsDocumentRevision(props.DocumentProperties.Document.ID, spsdocprops.Version);

            results.DocId = props.DocumentProperties.Document.ID;
            results.SuccessfulArchive = true;
        }

        /// <summary>
        /// Marks each mapping that has column searches depending on it.
        /// </summary>
        private void setDependencies(SpsMappingList mappings)
        {
            if (mappings != null && mappings.Count > 0)
            {
                foreach (SpsMapping map in mappings)
                {
                    SpsColumnSearchList dependents = OBData.GetColumnSearchList(map);
                    if (dependents != null && dependents.Count > 0)
                    {
                        map.HasDependents = true;
                    }
                }
            }
        }

        // returns true if passes rule, false otherwise
        private bool testRule(SpsBlaqRule rule, Document document)
        {
            // Compares the document's first keyword of the rule's type with the rule value using a
            // comparer built for the rule. An operator outside the six cases returns false.
            bool ret = false;

            Meldanix.Common.Core.Keywords.Keyword keyword = null;
            if (document.TryGetFirstKeyword(KeywordType.FromID(_session.DataSourceName, rule.KeywordType), out keyword))
            {
                KeyValueComparerFactory factory = new KeyValueComparerFactory(_session);
                IKeyValueComparer comparer = factory.Create(rule);

                switch (rule.Oper)
                {
                    case BlaqRuleOper.Equal:
                        ret = comparer.EqualTo(keyword);
                        break;
                    case BlaqRuleOper.GreaterThan:
                        ret = comparer.GreaterThan(keyword);
                        break;
                    case BlaqRuleOper.GreaterThanOrEqual:
                        ret = comparer.GreaterThanEqualTo(keyword);
                        break;
                    case BlaqRuleOper.LessThan:
                        ret = comparer.LessThan(keyword);
                        break;
                    case BlaqRuleOper.LessThanOrEqual:
                        ret = comparer.LessThanEqaulTo(keyword);
                        break;
                    case BlaqRuleOper.NotEqual:
                        ret = comparer.NotEqualTo(keyword);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Empty Date Rule Processing
                // return true if rule was "NotEqual" and the keyword value rule passed in is not empty (has some text)
                // return true if rule was "Equal" and the keyword value rule passed in is empty (no text present)
                // otherwise return false.
                if (rule.Oper == BlaqRuleOper.NotEqual)
                {
                    // Without a keyword, NotEqual passes only for a non-empty rule value and Equal
                    // only for an empty one; every other case falls through to false.
                    if (rule.KeywordValue != String.Empty)
                    {
                        return true;
                    }
                }
                else if (rule.Oper == BlaqRuleOper.Equal)
                {
                    if (rule.KeywordValue == String.Empty)
                    {
                        return true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns true when no row exists, leaving config unchanged. Otherwise config is replaced
        /// by the stored row, keeping only the caller's DocTypeID, and false is returned.
        /// </summary>
        private bool mergeStoredConfig(ref SpsConfig config, SpsContentTypeId contenttype)
        {
            SpsConfig mergeConfig = OBData.GetConfiguration(config.SiteGuid, contenttype.ID);
            if (mergeConfig == null)
            {
                return true;
            }
            long userDocTypeId = config.DocTypeID;
            config = mergeConfig;
            config.DocTypeID = userDocTypeId;
            return false;
        }
        /// <summary>
        /// Drops repeated pairs, moves stored pairs the client omitted into deleteMappings and
        /// removes stored pairs it sent from mappings. Returns true when new mappings remain or any
        /// stored one was matched.
        /// </summary>
        private bool filterMappings(SpsConfig config, SpsContentTypeId contenttype, ref SpsMappingList mappings, out SpsMappingList deleteMappings)
        {
            // A null input becomes an empty list, so later steps can use mappings without null
            // checks.
            mappings = filterDuplicates(config, contenttype, mappings) ?? new SpsMappingList();
            bool updateExisting = filterExisting(config, contenttype, mappings, out deleteMappings);
            return (mappings.Count > 0 || updateExisting);
        }
        private bool filterExisting(SpsConfig config, SpsContentTypeId contenttype, SpsMappingList mappings, out SpsMappingList deleteMappings)
        {
            deleteMappings = new SpsMappingList();
            bool updateExisting = false;
            // really only want to get the mappings for this content type, no inheritance..
            SpsMappingList existingMaps = OBData.GetMappings(contenttype, config, false);
            // Only this content type's own stored mappings are compared, without inheritance.
            if (existingMaps != null && existingMaps.Count > 0)
            {
                foreach (SpsMapping existingMap in existingMaps)
                {
                    // Matching uses the keyword type and field pair; a matched pair is removed so
                    // it is not inserted again.
                    SpsMapping posMatch = mappings.Find(existingMap.KeyTypeID, existingMap.SpsFieldID);
                    if (posMatch == null)
                    {
                        // should be deleted
                        deleteMappings.Add(existingMap);
                    }
                    else
                    {
                        // was found and sent by client - need to update
                        updateExisting = true;
                        // filter out found mappings
                        mappings.Remove(posMatch);
                    }
                }
            }

            return updateExisting;
        }

        // returns null if no mappings were passed in
        private SpsMappingList filterDuplicates(SpsConfig config, SpsContentTypeId contenttype, SpsMappingList mappings)
        {
            // Keeps the first mapping of each keyword type and field pair and drops later ones;
            // for example, two mappings of keyword type 5 to field 9 share the key 5_9, so only
            // the first remains.
            if (mappings == null)
            {
                return null;
            }

            HashSet<string> matches = new HashSet<string>();
            SpsMappingList newMappings = new SpsMappingList();

            foreach (SpsMapping mapping in mappings)
            {
                string key = mapping.KeyTypeID + "_" + mapping.SpsFieldID;
                if (!matches.Contains(key))
                {
                    newMappings.Add(mapping);
                    matches.Add(key);
                }
            }

            return newMappings;
        }

        /// <summary>
        /// Sets the data source from configuration, connects and fetches the new session. Any
        /// failure, in connect or fetch, is rethrown as AuthenticationException wrapping the
        /// original.
        /// </summary>
        private Session connectSession(AuthenticationProperties props)
        {
            Session session = null;
            try
            {
                props.Datasource = Configuration.Settings.DataSourceName;

                AppServices ap = new AppServices();
                string sessionID = ap.Connect(props);
                session = ap.GetSession(sessionID);
            }
            catch (Exception e)
            {
                throw new AuthenticationException(e);
            }
            return session;
        }

        /// <summary>
        /// Removes an action row and its rules, column searches and folder settings, in that order.
        /// </summary>
        private void DeleteCascadingBlaqActionData(long blaqActionID)
        {
            //delete SPSAction
            OBData.DeleteBlaqAction(blaqActionID);
            //delete BLAQ rules
            OBData.DeleteBlaqRules(blaqActionID);
            //delete BLAQ column searches
            OBData.DeleteBlaqCols(blaqActionID);
            //delete BLAQ folder properties
            OBData.DeleteBlaqFolders(blaqActionID);
        }
        #endregion
    }
}
