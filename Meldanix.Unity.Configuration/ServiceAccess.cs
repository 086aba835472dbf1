/*
 * Wraps a UnityServiceClient session and turns each configuration operation into a named Request
 * for the UnityConfiguration or Workview service provider, then converts the returned Elements and
 * ElementLists into client model objects such as CodeProject, ProjectReference and
 * ConfigurationItem. Construction attaches the session and at once downloads the scripting
 * assembly and its XML documentation into the temp folder, so an instance exists only after that
 * download has succeeded. Bulk data never travels inside a request. To upload, upload first
 * creates StreamedFile slots on the server with PrepareStreams, fills each slot with its own
 * FileUploadProcess, and then the StreamedFileList goes into the real request. To download,
 * FileDownloadProcess runs against stream IDs that a response returned. Most calls go through
 * executeRequest, which validates each response, and Dispose releases the one client the instance
 * owns.
 */
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Unity.Automation;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.Compilation;
using Meldanix.Unity.Common.ScriptLookup;
using Meldanix.Unity.Configuration.ConfigUtil;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.Text;
using System.Linq;
using Utility = Meldanix.Public.Utility;

namespace Meldanix.Unity.Configuration
{
	#region ServiceAccess
    ///<summary>
    /// Calls methods in the UnityConfiguration service
    ///</summary>
	public sealed class ServiceAccess : IDisposable
	{
        #region Constants

		/// <summary>
		/// Size of the buffer to use when uploading or downloading data to/from the server.
		/// </summary>
		const int BUFFER_SIZE = 51200;

        #endregion

        #region Members

        /// <summary>
        /// The session connection used for every request, upload and download; each constructor
        /// assigns a new one, and Dispose releases it.
        /// </summary>
        private UnityServiceClient _unityServiceClient;

        /// <summary>
        /// Stays null until the AppSettings getter first runs and creates it.
        /// </summary>
        private AppSettings _appSettings;

        #endregion

        #region Properties

        /// <summary>
        /// The connection object for the current service account.
        /// </summary>
        public UnityServiceClient UnityServiceClient
        {
            get
            {
                return _unityServiceClient;
            }
        }

        /// <summary>
        /// The AppSettings currently in use by all IIS servers in the network.
        /// </summary>
        public AppSettings AppSettings
        {
            get
            {
                // The object is assigned before loadApplicationSettings runs, because that method
                // writes the server values into _appSettings. The first read costs one GetSettings
                // round trip, and later reads reuse the same object. If the request throws, the
                // field stays assigned, so a later read returns that object without sending
                // another request.
                if (_appSettings == null)
                {
                    _appSettings = new AppSettings();
                    this.loadApplicationSettings();
                }
                return _appSettings;
            }
        }

        /// <summary>
        /// The Meldanix Sessions SessionId used by the service client.
        /// </summary>
        public string SessionID
        {
            get
            {
                // Read straight from the client, so it reflects whatever session AttachSession
                // attached.
                return _unityServiceClient.SessionId;
            }
        }
        #endregion

        /// <summary>
        /// Attaches to an existing session by URL, session ID and cookies, then downloads the
        /// scripting files. Any failure in that download surfaces as LoadUnityException, so no
        /// instance is returned unless those files were written to the temp folder.
        /// </summary>
        internal ServiceAccess(string url, string sessionID, string cookies)
        {
            // Culture settings are taken from the calling thread only when none are set yet; once
            // IsSet is true, later constructions leave them unchanged.
            if (!ClientCultureSettings.IsSet)
            {
                ClientCultureSettings.SetFromCurrentThread();
            }
            if (_unityServiceClient != null && _unityServiceClient.IsConnected
                && _unityServiceClient.SessionId != sessionID)
            {
                _unityServiceClient.Disconnect();
            }

            // A new client is created for every instance, and the instance owns it: Dispose
            // releases it.
            _unityServiceClient = new UnityServiceClient();
            _unityServiceClient.AttachSession(url, sessionID, cookies);
            this.loadUnityFiles();
        }

        /// <summary>
        /// Same steps as the URL constructor, but attaches to the session carried by an existing
        /// internal service client instead of a URL and cookies.
        /// </summary>
        internal ServiceAccess(IServiceClientInternal serviceClient, string sessionID)
        {
            if (!ClientCultureSettings.IsSet)
            {
                ClientCultureSettings.SetFromCurrentThread();
            }
            if (_unityServiceClient != null && _unityServiceClient.IsConnected
                && _unityServiceClient.SessionId != sessionID)
            {
                _unityServiceClient.Disconnect();
            }

            _unityServiceClient = new UnityServiceClient();
            _unityServiceClient.AttachSession(serviceClient, sessionID);
            this.loadUnityFiles();
        }        

        /// <summary>
        /// Downloads the scripting API assembly and its XML documentation into the temp folder.
        /// </summary>
        private void loadUnityFiles()
        {
            // The steps run in a fixed order. The request is built, the local automation assembly
            // is uploaded and attached when it can be read, the request is executed, and only then
            // are the dll and xml streams downloaded using the stream IDs from the response.
            try
            {
                // Uploading the automation assembly is optional. When getAutomationBytes cannot
                // read the file it returns a null name, and the request goes out without the name
                // and streamedData parameters.
                Request request = getRequest("BeginMeldanixUnityDownloadStream");
                string automationName;
                byte[] automationBytes = getAutomationBytes(out automationName);
                if (!string.IsNullOrWhiteSpace(automationName))
                {
                    // The bytes are uploaded before executeRequest, so the StreamedFileList passed
                    // as streamedData already refers to filled server streams.
                    StreamedFileList serverData = upload(new List<byte[]> { automationBytes });
                    request.AddParameter("name", automationName);
                    request.AddParameter("streamedData", serverData);
                }

                Response response = executeRequest(request);
                // Files go to the user's temp folder under fixed names, so each construction
                // overwrites the files written by any earlier one.
                string tempPath = Path.GetTempPath();
                // The dll stream is required: if the response lacks it, dllStream is null, reading
                // its Id throws, and the catch below turns that into LoadUnityException.
                StreamedFile dllStream = response.GetStreamedFile("dll") as StreamedFile;
                using (MemoryStream memStream = new MemoryStream())
                {
                    // The whole file is buffered in memory and written in one call, so a download
                    // that throws writes nothing and leaves any earlier file in place.
                    using (var process = new FileDownloadProcess(dllStream.Id, memStream, new byte[BUFFER_SIZE], false))
                    {
                        _unityServiceClient.Execute(process);
                        File.WriteAllBytes(Path.Combine(tempPath, "Meldanix.Unity.dll"), memStream.ToArray());
                    }
                }

                // The XML documentation is optional. Its stream is only read when the server
                // reports a positive length, and otherwise any earlier Meldanix.Unity.xml in the
                // temp folder is left as it is.
                if (Convert.ToInt64(response.Parameters.Values["xmlDocLength"]) > 0)
                {
                    // Same in-memory download as the dll, written to Meldanix.Unity.xml in the
                    // same folder.
                    StreamedFile xmlStream = response.GetStreamedFile("xmlDoc") as StreamedFile;
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        using (var process = new FileDownloadProcess(xmlStream.Id, memStream, new byte[BUFFER_SIZE], false))
                        {
                            _unityServiceClient.Execute(process);
                            File.WriteAllBytes(Path.Combine(tempPath, "Meldanix.Unity.xml"), memStream.ToArray());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, whether in upload, request validation, download or disk writes,
                // is wrapped, so callers of both constructors see one exception type with the
                // original exception passed into it.
                throw new LoadUnityException(ex);
            }
        }

        /// <summary>
        /// Returns the bytes of the assembly that defines UnityClientAutomation, read from the path
        /// in its CodeBase, and that assembly's name as produced by
        /// AssemblyNameSansMinorVersionAndBuild. A read failure of any kind sets both outputs to
        /// null, which loadUnityFiles treats as nothing to upload. A CodeBase that is not a valid
        /// URI throws before the try and reaches the catch in loadUnityFiles instead.
        /// </summary>
        private static byte[] getAutomationBytes(out string fullName)
        {
            Assembly automationAssembly = typeof(UnityClientAutomation).Assembly;
            fullName = Meldanix.Unity.Common.Utility.AssemblyNameSansMinorVersionAndBuild(automationAssembly);
            // CodeBase is a file URI; LocalPath converts it into a file-system path that
            // File.ReadAllBytes accepts.
            Uri codeBase = new Uri(automationAssembly.CodeBase);
            string localPath = codeBase.LocalPath;
            try
            {
                return File.ReadAllBytes(localPath);
            }
            catch
            {
                fullName = null;
                return null;
            }
        }

        /// <summary>
        /// Fills the lazily created _appSettings from one GetSettings request. The thirteen length
        /// values are passed positionally, so their order here must match the parameter order of
        /// SetLengths.
        /// </summary>
        private void loadApplicationSettings()
        {
            Request request = getRequest("GetSettings");
            Response response = executeRequest(request);
            var values = response.Parameters.Values;
            _appSettings.SetLengths(
                Convert.ToInt64(values["fileName"]),
                Convert.ToInt64(values["projVerComments"]),
                Convert.ToInt64(values["projName"]),
                Convert.ToInt64(values["projDescription"]),
                Convert.ToInt64(values["operationName"]),
                Convert.ToInt64(values["connStrName"]),
                Convert.ToInt64(values["connStrValue"]),
                Convert.ToInt64(values["connStrDesc"]),
                Convert.ToInt64(values["configItemName"]),
                Convert.ToInt64(values["configItemValue"]),
                Convert.ToInt64(values["configItemDesc"]),
                Convert.ToInt64(values["clientDisplayName"]),
                Convert.ToInt64(values["clientDisplayHelpText"]));
            // IsUnityAdmin and CurrentUserId come from the same response as the lengths, and later
            // AppSettings reads do not refresh them.
            _appSettings.IsUnityAdmin = Convert.ToBoolean(values["isUnityAdmin"]);
            _appSettings.CurrentUserId = Convert.ToInt64(values["userId"]);
        }

        /// <summary>
        /// Retrieves the icons shown on many of our dialogs.
        /// </summary>
        /// <returns>
        /// The icons as an ElementList. Each icon element may have as many as three streamIDs,
        /// which will need to be resolved with calls to RetrieveImage.
        /// </returns>
        internal ElementList GetIcons()
		{
			Request request = getRequest("GetIcons");
			Response response = executeRequest(request);
			// The as cast gives null rather than throwing when the icons entry is not an
			// ElementList.
			return response.Parameters.AccessList("icons") as ElementList;
		}

		#region ConnectionStrings
        /// <summary>
        /// Builds a map from connection ID to ConnectionInfo from one GetAllConnectionInfos request
        /// and passes the shared appSettings into each entry. Entries are stored with the indexer,
        /// so if the server lists an ID twice, the later entry replaces the earlier one instead of
        /// throwing.
        /// </summary>
        internal Dictionary<long, ConnectionInfo> GetAllConnectionStrings(AppSettings appSettings)
		{
			Request request = getRequest("GetAllConnectionInfos");
			Response response = executeRequest(request);
			ElementList el = response.Parameters.AccessList("connectionInfos") as ElementList;
			var connStrings = new Dictionary<long, ConnectionInfo>();
			foreach (Element elem in el)
			{
				long id = Convert.ToInt64(elem.GetProperty("Id"));
				// ConnectionType arrives as a number and is cast to the enum without a range
				// check, so an unknown value becomes an undefined ConnectionTypeEnum rather than
				// an error.
				ConnectionTypeEnum connType = (ConnectionTypeEnum)Convert.ToInt32(elem.GetProperty("ConnectionType"));
				// Convert.ToString turns a null property value into an empty string, so an absent
				// name, string or description comes back empty rather than null.
				string name = Convert.ToString(elem.GetProperty("Name"));
				string connString = Convert.ToString(elem.GetProperty("ConnectionString"));
				string desc = Convert.ToString(elem.GetProperty("Description"));
				long scopeId = Convert.ToInt64(elem.GetProperty("ScopeId"));
                string scopeName = Convert.ToString(elem.GetProperty("ScopeName"));
				var connectionInfo = new ConnectionInfo(appSettings, id, connType, name, connString, desc, scopeId, scopeName);
				connStrings[id] = connectionInfo;
			}
			return connStrings;
		}

        /// <summary>
        /// Returns the scopes in which connection strings may be edited, in the order the server
        /// lists them; duplicates are kept.
        /// </summary>
        internal List<Scope> GetEditableConnectionStringScopes()
		{
			Request request = getRequest("GetEditableConnectionStringScopes");
			Response response = executeRequest(request);
			ElementList el = response.Parameters.AccessList("scopes") as ElementList;
			List<Scope> scopes = new List<Scope>();
			foreach (Element elem in el)
			{
				long id = Convert.ToInt64(elem.GetProperty("Id"));
				string name = Convert.ToString(elem.GetProperty("Name"));
				var scope = new Scope(id, name);
				scopes.Add(scope);
			}
			return scopes;
		}

        /// <summary>
        /// Sends the new connection's fields and returns the server-assigned ID read from the id
        /// value of the response.
        /// </summary>
        internal long CreateConnectionString(ConnectionTypeEnum type, string name, string connectionString, string description, long scopeId)
		{
			Request request = getRequest("CreateConnectionInfo");
			request.AddParameter("connectionType", type);
			request.AddParameter("connectionName", name);
			request.AddParameter("connectionString", connectionString);
			request.AddParameter("connectionDescription", description);
			request.AddParameter("scopeId", scopeId);
			Response response = executeRequest(request);
			return Convert.ToInt64(response.Parameters.Values["id"]);
		}

        /// <summary>
        /// Deletion returns nothing; a failure can show up only through the validation in
        /// executeRequest.
        /// </summary>
        internal void DeleteConnectionString(long id)
		{
			Request request = getRequest("DeleteConnectionInfo");
			request.AddParameter("id", id);
			executeRequest(request);
		}

        /// <summary>
        /// Only the ID is sent, so the server tests the connection as it is stored, and the boolean
        /// comes from the result value of the response.
        /// </summary>
        internal bool TestConnectionString(long id)
		{
			Request request = getRequest("TestConnectionInfo");
			request.AddParameter("id", id);
			Response response = executeRequest(request);
			return Convert.ToBoolean(response.Parameters.Values["result"]);
		}

        /// <summary>
        /// Every field is sent, not only the changed ones, so callers pass the complete current
        /// state of the connection.
        /// </summary>
        internal void UpdateConnectionString(long id, ConnectionTypeEnum connectionType, string connectionName,
            string connectionString, string description, long scopeId)
		{
			Request request = getRequest("UpdateConnectionInfo");
			request.AddParameter("id", id);
			request.AddParameter("connectionType", connectionType);
			request.AddParameter("connectionName", connectionName);
			request.AddParameter("connectionString", connectionString);
			request.AddParameter("connectionDescription", description);
			request.AddParameter("scopeId", scopeId);
			executeRequest(request);
		}
		#endregion

		#region ConfigurationItems
        /// <summary>
        /// Same shape as GetAllConnectionStrings: one request, a map keyed by item ID where a
        /// repeated ID overwrites the earlier entry, and the shared appSettings handed to each
        /// item.
        /// </summary>
        internal Dictionary<long, ConfigUtil.ConfigurationItem> GetAllConfigurationItems(AppSettings appSettings)
		{
			Request request = getRequest("GetAllConfigurationItems");
			Response response = executeRequest(request);
			ElementList el = response.Parameters.AccessList("configItems") as ElementList;
			var configItems = new Dictionary<long, ConfigUtil.ConfigurationItem>();
			foreach (Element elem in el)
			{
				long id = Convert.ToInt64(elem.GetProperty("Id"));
				long scope = Convert.ToInt64(elem.GetProperty("ScopeId"));
                string scopeName = Convert.ToString(elem.GetProperty("ScopeName"));
				// CanModify comes from the server for each item, so one result can mix editable
				// and read-only items.
				bool canModify = Convert.ToBoolean(elem.GetProperty("CanModify"));
				string name = Convert.ToString(elem.GetProperty("Name"));
				string value = Convert.ToString(elem.GetProperty("Value"));
				string desc = Convert.ToString(elem.GetProperty("Description"));
				// IsMasked is read with a default of 0L, so an item without the property is
				// unmasked. Only the exact value 1 counts as masked; values such as 2 or -1 also
				// give false.
				bool isMasked = Convert.ToInt64(elem.GetRequestProperty("IsMasked", 0L)) == 1L;
				var configItem = new ConfigUtil.ConfigurationItem(appSettings, id, scope, scopeName, canModify, name, value, desc, isMasked);
				configItems[id] = configItem;
			}
			return configItems;
		}

        /// <summary>
        /// Returns the scopes where configuration items may be edited. It is built like the
        /// connection-string scopes but from a separate request.
        /// </summary>
        internal List<Scope> GetEditableConfigurationItemScopes()
        {
            Request request = getRequest("GetEditableConfigurationItemScopes");
            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("scopes") as ElementList;
            List<Scope> scopes = new List<Scope>();
            foreach (Element elem in el)
            {
                long id = Convert.ToInt64(elem.GetProperty("Id"));
                string name = Convert.ToString(elem.GetProperty("Name"));
                var scope = new Scope(id, name);
                scopes.Add(scope);
            }
            return scopes;
        }

		/// <summary>
		/// Returns the server-assigned ID, read from the response value keyed Id.
		/// </summary>
		internal long CreateConfigurationItem(long scopeId, string name, string value, string desc, bool isMasked)
		{
			Request request = getRequest("CreateConfigurationItem");
			request.AddParameter("scopeId", scopeId);
			request.AddParameter("name", name);
			request.AddParameter("value", value);
			request.AddParameter("desc", desc);
			request.AddParameter("isMasked", isMasked);
			Response response = executeRequest(request);
			return Convert.ToInt64(response.Parameters.Values["Id"]);
		}

		internal void DeleteConfigurationItem(long id)
		{
			Request request = getRequest("DeleteConfigurationItem");
			request.AddParameter("id", id);
			executeRequest(request);
		}

		/// <summary>
		/// Like UpdateConnectionString, every field, including scopeId and isMasked, is sent on
		/// each call.
		/// </summary>
		internal void UpdateConfigurationItem(long id, long scopeId, string name, string value, string desc, bool isMasked)
		{
			Request request = getRequest("UpdateConfigurationItem");
			request.AddParameter("id", id);
			request.AddParameter("scopeId", scopeId);
			request.AddParameter("name", name);
			request.AddParameter("value", value);
			request.AddParameter("desc", desc);
			request.AddParameter("isMasked", isMasked);
			executeRequest(request);
		}
		#endregion

		#region Security
        /// <summary>
        /// One request returns two rights lists: the rights list is the return value and the
        /// hiddenRights list goes through the out parameter. Both are converted by
        /// getCodeRightsFromElementList, which needs each list to be present.
        /// </summary>
        internal List<CodeRights> GetProjectSecurity(long projectID, out List<CodeRights> hiddenRights)
        {
            Request request = getRequest("GetProjectSecurity");
            request.AddParameter("projectID", projectID);
            
			Response response = executeRequest(request);

			hiddenRights = getCodeRightsFromElementList(response.Parameters.AccessList("hiddenRights") as ElementList);
			return getCodeRightsFromElementList(response.Parameters.AccessList("rights") as ElementList);
        }

        /// <summary>
        /// Only groups whose SecurityFlags are non-zero are sent, because getElementList drops zero
        /// entries. A group whose rights were cleared to zero is therefore absent from the saved
        /// list.
        /// </summary>
        internal void SaveProjectSecurity(long projectID, List<CodeRights> ugRights)
        {
            Request request = getRequest("SaveProjectSecurity");

            request.AddParameter("projectID", projectID);
            request.AddParameter("rights", getElementList(ugRights));

            executeRequest(request);
        }

		#region Oven
		/// <summary>
		/// Returns each user group as an ID and a Name, in server order.
		/// </summary>
		internal List<UserGroup> GetUserGroupListForUserGroupAdmin()
		{
			Request request = getRequest("GetUserGroupList");
			Response response = executeRequest(request);
			ElementList el = response.Parameters.AccessList("usergroups") as ElementList;

			List<UserGroup> userGroups = new List<UserGroup>();
			foreach (var item in el)
			{
				userGroups.Add(new UserGroup(Convert.ToInt64(item.GetProperty("ID")),
											  Convert.ToString(item.GetProperty("Name"))));
			}

			return userGroups;
		}

        /// <summary>
        /// Marked obsolete with error set to true, so any reference to this method fails to
        /// compile. GetUserGroupMembershipInformation returns the same users list, together with
        /// groups and memberships.
        /// </summary>
        [Obsolete("This method is obsolete.  Use GetUserGroupMembershipInformation().", true)]
		internal List<UserInfo> GetUserList()
		{
			Request request = getRequest("GetUserList");
			Response response = executeRequest(request);
			ElementList el = response.Parameters.AccessList("users") as ElementList;

			List<UserInfo> users = new List<UserInfo>();
			foreach (var item in el)
			{
				users.Add(new UserInfo(Convert.ToInt64(item.GetProperty("ID")), Convert.ToString(item.GetProperty("DisplayName"))));
			}

			return users;
		}

        /// <summary>
        /// Also a compile error to reference. The memberships it builds are the third list that
        /// GetUserGroupMembershipInformation returns.
        /// </summary>
        [Obsolete("This method is obsolete.  Use GetUserGroupMembershipInformation().", true)]
		internal List<UserGroupMembership> GetUserGroupMembershipList()
		{
			Request request = getRequest("GetUserGroupMembershipList");
			Response response = executeRequest(request);
			ElementList el = response.Parameters.AccessList("memberships") as ElementList;

			List<UserGroupMembership> memberships = new List<UserGroupMembership>();
			foreach (var item in el)
			{
				memberships.Add(new UserGroupMembership(Convert.ToInt64(item.GetProperty("UserID")), Convert.ToInt64(item.GetProperty("GroupID"))));
			}

			return memberships;
		}

        /// <summary>
        /// Returns the users, groups and the membership information for users and groups.
        /// This will minimize the number of queries being run when getting a lot of information.
        /// </summary>
        /// <param name="users">List of the users</param>
        /// <param name="usergroups">List of the usergroups</param>
        /// <param name="memberships">List of the user group memberships</param>
        internal void GetUserGroupMembershipInformation(out List<UserInfo> users, out List<UserGroup> usergroups, out List<UserGroupMembership> memberships)
        {
            // A single request returns users, usergroups and memberships. Each membership holds
            // only a user ID and a group ID, so callers join them against the other two lists.
            Request request = getRequest("GetUserGroupMembershipInformation");
            Response response = executeRequest(request);
            ElementList userElems = response.Parameters.AccessList("users") as ElementList;

            users = new List<UserInfo>();
            foreach (var item in userElems)
            {
                users.Add(new UserInfo(Convert.ToInt64(item.GetProperty("ID")), Convert.ToString(item.GetProperty("DisplayName"))));
            }

            ElementList ugroupElems = response.Parameters.AccessList("usergroups") as ElementList;
            usergroups = new List<UserGroup>();
            foreach (var item in ugroupElems)
            {
                usergroups.Add(new UserGroup(Convert.ToInt64(item.GetProperty("ID")), Convert.ToString(item.GetProperty("Name"))));
            }

            ElementList membershipElems = response.Parameters.AccessList("memberships") as ElementList;
            memberships = new List<UserGroupMembership>();
            foreach (var item in membershipElems)
            {
                memberships.Add(new UserGroupMembership(Convert.ToInt64(item.GetProperty("UserID")), Convert.ToInt64(item.GetProperty("GroupID"))));
            }
        }
		#endregion //Oven
		#endregion //Security

		#region Assemblies
        /// <summary>
        /// Looks up an assembly already stored on the server by its full name and DLL hash, and
        /// returns the ID the server reports.
        /// </summary>
        internal long FindAssemblyByNameAndHash(CompiledAssembly assembly)
        {
            Request request = getRequest("GetAssemblyID");
            request.AddParameter("name", assembly.FullName);
            request.AddParameter("hash", assembly.GetDllHash());

            Response response = executeRequest(request);

            return Convert.ToInt64(response.Parameters.Values["id"]);
        }

        /// <summary>
        /// Looks up by full name only. An id of -1 in the response means there is no match and
        /// gives null. On a match, the reference combines the local assembly's FullName with the
        /// server's display name, description, type, hash and modified time; runtime and file name
        /// are empty, and library ID and version are 0.
        /// </summary>
        internal ProjectReference FindAssemblyByName(CompiledAssembly assembly)
        {
            Request request = getRequest("GetAssemblyInfo");
            request.AddParameter("name", assembly.FullName);

            Response response = executeRequest(request);

            long id = Convert.ToInt64(response["id"]);

            if (id == -1)
            {
                return null;
            }

            return new ProjectReference(
                    id,
                    assembly.FullName,
                    response["displayName"].ToString(),
                    response["description"].ToString(),
                    (AssemblyType)Convert.ToInt64(response["type"]),
                    //Remaining ctor parameters are hash, runtime, filename, modified, library id and library version.
                    response["hash"].ToString(),
                    string.Empty,
                    string.Empty,
                    Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(response["modified"])),
                    0,
                    0
                    );
        }

        /// <summary>
        /// Fetches an assembly's dll, pdb and XML documentation together with its references. The
        /// response carries three stream IDs, and each file is then pulled into memory by its own
        /// FileDownloadProcess. All three streams must exist, since each Id is read without a null
        /// check, and an empty stream yields an empty array.
        /// </summary>
        internal void GetAssemblyBytes(long assemblyID,
            out byte[] dll,
            out byte[] pdb,
            out byte[] xmlDoc,
            out List<ProjectReference> references)
        {
            Request request = getRequest("GetAssemblyBytes");
            request.AddParameter("id", assemblyID);
            Response response = executeRequest(request);

            StreamedFile dllStream = response.GetStreamedFile("dll") as StreamedFile;
            StreamedFile pdbStream = response.GetStreamedFile("pdb") as StreamedFile;
            StreamedFile xmlStream = response.GetStreamedFile("xmlDoc") as StreamedFile;
            using (MemoryStream memStream = new MemoryStream())
            {
                var process = new FileDownloadProcess(dllStream.Id, memStream, new byte[BUFFER_SIZE], false);
                _unityServiceClient.Execute(process);
                dll = memStream.ToArray();
            }
            using (MemoryStream memStream = new MemoryStream())
            {
                var process = new FileDownloadProcess(pdbStream.Id, memStream, new byte[BUFFER_SIZE], false);
                _unityServiceClient.Execute(process);
                pdb = memStream.ToArray();
            }
            using (MemoryStream memStream = new MemoryStream())
            {
                var process = new FileDownloadProcess(xmlStream.Id, memStream, new byte[BUFFER_SIZE], false);
                _unityServiceClient.Execute(process);
                xmlDoc = memStream.ToArray();
            }
            // References are converted by GetReferenceFromElement with no error tolerance, so a
            // conversion failure on any entry propagates from this method.
            references = new List<ProjectReference>();
            var el = response.Parameters.AccessList("references") as ElementList;
            foreach (Element elem in el)
            {
                references.Add(GetReferenceFromElement(elem));
            }
        }

        /// <summary>
        /// Uploads the three parts of a compiled assembly, taken from GetDllBytes, GetPdbBytes and
        /// GetXmlDocBytes.
        /// </summary>
        private StreamedFileList uploadAssembly(
            CompiledAssembly assembly,
            out string uploadTag)
        {
            return uploadAssembly(
                assembly.GetDllBytes(),
                assembly.GetPdbBytes(),
                assembly.GetXmlDocBytes(),
                out uploadTag);
        }

        /// <summary>
        /// The dll is always uploaded first. The pdb and the XML doc follow only when they are
        /// non-null and non-empty, and uploadTag records which parts were sent, in the same order,
        /// joined with a pipe. For example, a dll with an empty pdb and an XML doc gives two
        /// streams and the tag dll|xml, so the second stream is the XML doc even though the pdb
        /// would otherwise sit there.
        /// </summary>
        private StreamedFileList uploadAssembly(
            byte[] dllByes,
            byte[] pdbBytes,
            byte[] xmlDocBytes,
            out string uploadTag)
        {
            List<byte[]> data = new List<byte[]>();
            data.Add(dllByes);
            uploadTag = "dll";
            if (pdbBytes != null && pdbBytes.Length > 0)
            {
                data.Add(pdbBytes);
                uploadTag = uploadTag + "|pdb";
            }

            if (xmlDocBytes != null && xmlDocBytes.Length > 0)
            {
                data.Add(xmlDocBytes);
                uploadTag = uploadTag + "|xml";
            }
            return upload(data);
        }
        
        /// <summary>
        /// Returns every imported assembly in server order, with the numeric status cast to
        /// AssemblyStatus and modified converted from epoch time.
        /// </summary>
        internal List<ProjectReference> GetImportedAssemblies()
        {
            Request request = getRequest("GetImportedAssemblies");
            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("assemblies") as ElementList;
            List<ProjectReference> importedAssemblies = new List<ProjectReference>();
            foreach (Element elem in el)
            {
                var id = Convert.ToInt64(elem.GetProperty("id"));
                var name = Convert.ToString(elem.GetProperty("name"));
                var displayName = Convert.ToString(elem.GetProperty("displayName"));
                var fileName = Convert.ToString(elem.GetProperty("fileName"));
                var description = Convert.ToString(elem.GetProperty("description"));
                var runtime = Convert.ToString(elem.GetProperty("runtime"));
                var modified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(elem.GetProperty("modified")));
                AssemblyStatus status = (AssemblyStatus)Convert.ToInt64(elem.GetProperty("status"));

                ProjectReference byRef = ProjectReference.FromImportedAssembly(id, name,
                    displayName, description, fileName, modified, runtime, status);

                importedAssemblies.Add(byRef);
            }
            return importedAssemblies;
        }

        /// <summary>
        /// Calls the same GetImportedAssemblies method but adds a status filter sent as a long.
        /// Each entry keeps only its ID, names, description and modified time.
        /// </summary>
        internal List<ReplaceableAssembly> GetImportedAssembliesForReplacement(AssemblyStatus assemblyStatus)
        {
            Request request = getRequest("GetImportedAssemblies");
            request.AddParameter("status", (long)assemblyStatus);
            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("assemblies") as ElementList;
            List<ReplaceableAssembly> importedAssemblies = new List<ReplaceableAssembly>();
            foreach (Element elem in el)
            {
                long id = Convert.ToInt64(elem.GetProperty("id"));
                string name = Convert.ToString(elem.GetProperty("name"));
                string displayName = Convert.ToString(elem.GetProperty("displayName"));
                string description = Convert.ToString(elem.GetProperty("description"));
                DateTime modified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(elem.GetProperty("modified")));
                ReplaceableAssembly ra = new ReplaceableAssembly(id, displayName, name, modified, description);
                importedAssemblies.Add(ra);
            }
            return importedAssemblies;
        }

        /// <summary>
        /// Imports a compiled assembly and, optionally, replaces assemblyToReplaceID and updates
        /// dependent projects in the same call. The parameters are added first, then the dependent
        /// lists are built, then references are added and the assembly is uploaded by
        /// addAssemblyToRequest; only after that is the request executed. compilerErrors is
        /// whatever results list the server sends, and the as cast gives null if there is none.
        /// </summary>
        internal long ImportAssembly(CompiledAssembly assembly, AssemblyType type, string displayName, string description, List<ProjectReference> references, long assemblyToReplaceID, IEnumerable<DependentAssembly> dependentsToUpdate, string updateComments, string dependentComment, bool allowInPlaceOverwrite, out ElementList compilerErrors)
        {
            Request request = getRequest("ImportAssembly");
            request.AddParameter("displayName", displayName);
            request.AddParameter("type", type);
            request.AddParameter("fileName", assembly.FileName);
            request.AddParameter("description", description);
            request.AddParameter("oldID", assemblyToReplaceID);
            request.AddParameter("patch", allowInPlaceOverwrite);

            // When dependentsToUpdate is null, none of libraries, scripts or updateComment is
            // sent.
            if (dependentsToUpdate != null)
            {
                Dictionary<long, Element> scriptsToUpdate;
                // getDependentLibraries must run before getDependentScripts. It fills
                // scriptsToUpdate with the child scripts of updated libraries, and
                // getDependentScripts then merges those with the directly selected scripts.
                request.AddParameter("libraries", getDependentLibraries(dependentsToUpdate, out scriptsToUpdate));
                request.AddParameter("scripts", getDependentScripts(dependentsToUpdate, scriptsToUpdate));
                // dependentComment is a format string whose {0} receives the display name; for
                // example, Rebuilt for {0} with displayName Tools gives Rebuilt for Tools. A brace
                // that is not a valid placeholder makes string.Format throw FormatException.
                request.AddParameter("updateComment", string.Format(dependentComment, displayName));
            }

            addReferencesToRequest(request, references);
            addAssemblyToRequest(request, assembly);
            Response response = executeRequest(request);
            compilerErrors = response.Parameters.AccessList("results") as ElementList;
            return Convert.ToInt64(response.Parameters.Values["id"]);
        }

        /// <summary>
        /// Walks the selected library dependents and returns their IDs as one comma-joined string,
        /// while collecting script elements for the selected child scripts of those libraries.
        /// Because libraries starts empty and each step formats {0},{1}, the string begins with a
        /// comma: libraries 5 and 9 give ,5,9. Libraries whose Update is false, and all non-library
        /// entries, are skipped.
        /// </summary>
        private string getDependentLibraries(IEnumerable<DependentAssembly> dependentsToUpdate, out Dictionary<long, Element> scriptsToUpdate)
        {
            string libraries = string.Empty;
            scriptsToUpdate = new Dictionary<long, Element>();
            foreach (var p in dependentsToUpdate)
            {
                if (p.ProjectType == ProjectType.Library)
                {
                    if (p.Update)
                    {
                        libraries = string.Format("{0},{1}", libraries, p.ID);
                        if (p.ChildScripts.Count > 0)
                        {
                            foreach (var script in p.ChildScripts)
                            {
                                if (script.Update)
                                {
                                    Element scriptElem;
                                    // A script reached through several libraries gets one element
                                    // whose libraries property grows: script 12 under library 5
                                    // and then library 9 ends with libraries 5,9. The first visit
                                    // sets update to false, and getDependentScripts later sets it
                                    // to true if the script itself is selected.
                                    if (scriptsToUpdate.TryGetValue(script.ID, out scriptElem))
                                    {
                                        string libs = (scriptElem.GetProperty("libraries")).ToString() + "," + p.ID.ToString();
                                        scriptElem.SetProperty("libraries", libs);
                                    }
                                    else
                                    {
                                        scriptElem = new Element("script");
                                        scriptElem.Properties.Add("ID", script.ID);
                                        scriptElem.Properties.Add("update", false);
                                        scriptElem.Properties.Add("libraries", p.ID.ToString());
                                        scriptsToUpdate.Add(script.ID, scriptElem);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return libraries;
        }

        /// <summary>
        /// Adds the selected script dependents to the elements from getDependentLibraries and
        /// returns all of them as one list. A script found in both places keeps its libraries
        /// property and has update set to true. A script selected only directly gets an element
        /// with update true and no libraries property. The output order is the dictionary's
        /// enumeration order, not the input order.
        /// </summary>
        private ElementList getDependentScripts(IEnumerable<DependentAssembly> dependentsToUpdate, Dictionary<long, Element> scriptsToUpdate)
        {
            var scripts = new ElementList("scripts");
            foreach (var a in dependentsToUpdate)
            {
                if (a.ProjectType == ProjectType.Script && a.Update)
                {
                    Element scriptElem;
                    if (scriptsToUpdate.TryGetValue(a.ID, out scriptElem))
                    {
                        scriptElem.SetProperty("update", true);
                    }
                    else
                    {
                        scriptElem = new Element("script");
                        scriptElem.Properties.Add("ID", a.ID);
                        scriptElem.Properties.Add("update", true);
                        scriptsToUpdate.Add(a.ID, scriptElem);
                    }
                }
            }
            foreach (var item in scriptsToUpdate.Values)
            {
                scripts.Add(item);
            }
            return scripts;
        }

        /// <summary>
        /// Imports an assembly with no replacement and no dependent updates: oldID and patch are
        /// not sent, and the compilation results in the response are not read.
        /// </summary>
        internal long ImportAssembly(
            CompiledAssembly assembly,
            AssemblyType type,
            string displayName,
            string description,
            List<ProjectReference> references)
        {
            Request request = getRequest("ImportAssembly");
            request.AddParameter("displayName", displayName);
            request.AddParameter("type", type);
            request.AddParameter("fileName", assembly.FileName);
            request.AddParameter("description", description);

            addReferencesToRequest(request, references);
            addAssemblyToRequest(request, assembly);

            Response response = executeRequest(request);

            return Convert.ToInt64(response.Parameters.Values["id"]);
        }

        internal List<CodeProject> GetEditableProjects()
        {
            return getProjects(ProjectSecurityFlags.canWrite);
        }

        internal List<CodeProject> GetViewableProjects()
        {
            return getProjects(ProjectSecurityFlags.canRead);
        }

        /// <summary>
        /// GetEditableProjects and GetViewableProjects both land here and differ only in the
        /// permission flag sent with GetProjects. Elements that parse to no project are dropped by
        /// getProjectListFromElementList.
        /// </summary>
        private List<CodeProject> getProjects(ProjectSecurityFlags security)
        {
            Request request = getRequest("GetProjects");
            request.AddParameter("permission", security);
            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("projects") as ElementList;

            return getProjectListFromElementList(el);
        }

        /// <summary>
        /// Returns the projects from one GetViewableAndEditableProjects call as a single list.
        /// </summary>
        internal List<CodeProject> GetViewableAndEditableProjects()
        {
            Request request = getRequest("GetViewableAndEditableProjects");
            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("projects") as ElementList;

            return getProjectListFromElementList(el);
        }

        /// <summary>
        /// Like GetViewableAndEditableProjects, but each project element also carries an Interfaces
        /// list, whose InterfaceName values become the set paired with that project.
        /// </summary>
        internal Dictionary<CodeProject, HashSet<string>> GetViewableAndEditableProjectsWithInterfaceName()
        {
            Request request = getRequest("GetViewableAndEditableProjectsWithInterfaceName");
            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("projects") as ElementList;

            return getProjectListAndInterfaceNamesFromElementList(el);
        }

        /// <summary>
        /// Returns the projects viewable and editable.
        /// More efficient for fetching a large amount of projects.
        /// </summary>
        /// <param name="viewableScripts">List of viewable projects</param>
        /// <param name="editableScripts">List of editable projects</param>
        internal void GetViewableAndEditableProjects(out List<CodeProject> viewableScripts, out List<CodeProject> editableScripts)
        {
            // Both GetProjects requests go out in one RequestList, so a single Execute call
            // returns both responses, and each response is found again by its request's Guid.
            // These responses are read directly from the returned ResponseList.
            RequestList allRequests = new RequestList();
            Request viewableRequest = getRequest("GetProjects");
            viewableRequest.AddParameter("permission", ProjectSecurityFlags.canRead);
            allRequests.Add(viewableRequest);

            Request editableRequest = getRequest("GetProjects");
            editableRequest.AddParameter("permission", ProjectSecurityFlags.canWrite);
            allRequests.Add(editableRequest);

            ResponseList responses = _unityServiceClient.Execute(allRequests);
            var viewableResponse = responses.GetResponse(viewableRequest.Guid) as Response;
            ElementList el = viewableResponse.Parameters.AccessList("projects") as ElementList;

            viewableScripts = getProjectListFromElementList(el);

            var editableResponse = responses.GetResponse(editableRequest.Guid) as Response;
            el = editableResponse.Parameters.AccessList("projects") as ElementList;
            editableScripts = getProjectListFromElementList(el);
        }

        /// <summary>
        /// Builds each project inline rather than through getProjectFromElement. It reads ID, Name,
        /// Version, Description, modified, an optional taskid, a nested Owner and an Interfaces
        /// list, and pairs each project with the set of its interface names.
        /// </summary>
        internal Dictionary<CodeProject, HashSet<string>> GetProjectsAllowedToManage()
        {
            Request request = getRequest("GetProjectsAllowedToManage");
            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("projects") as ElementList;

            var projectsAllowedToManage = new Dictionary<CodeProject, HashSet<string>>();

            foreach (Element e in el)
            {
                int projectLanguage = (int)Convert.ToInt64(e.GetProperty("Language"));
                ProjectType projectType = (ProjectType)Convert.ToInt64(e.GetProperty("Type"));
                var codeProject = new CodeProject((ScriptLanguage)projectLanguage, projectType);
                codeProject.ID = Convert.ToInt64(e.GetProperty("ID"));
                codeProject.Name = Convert.ToString(e.GetProperty("Name"));
                codeProject.Version = Convert.ToInt64(e.GetProperty("Version"));
                // A version of -1 marks the project as deleted, the same value DeleteProject
                // assigns locally.
                if (codeProject.Version == -1)
                {
                    codeProject.Status = ProjectVersionStatus.DeletedVersion;
                }
                codeProject.Description = Convert.ToString(e.GetProperty("Description"));
                codeProject.LastModified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(e.GetProperty("modified")));
                // taskid is optional; without it, TaskID keeps whatever value CodeProject starts
                // with.
                if (e.ContainsProperty("taskid"))
                {
                    codeProject.TaskID = Convert.ToInt64(e.GetProperty("taskid"));
                }

                // Owner is a nested element that must be present; its ID and DisplayName become
                // the project's UserInfo.
                Element ownerElem = e.GetProperty("Owner") as Element;
                long ownerID = Convert.ToInt64(ownerElem.GetProperty("ID"));
                string ownerName = Convert.ToString(ownerElem.GetProperty("DisplayName"));
                codeProject.Owner = new UserInfo(ownerID, ownerName);
                var interfaceNames = new HashSet<string>();
                ElementList interfaceList = (ElementList)e["Interfaces"];
                foreach (Element elem in interfaceList)
                {
                    interfaceNames.Add(elem["InterfaceName"].ToString());
                }
                // Add throws ArgumentException when two projects are equal as dictionary keys.
                projectsAllowedToManage.Add(codeProject, interfaceNames);
            }

            return projectsAllowedToManage;
        }

        /// <summary>
        /// Returns the newest version of the project, or null when the response has no project
        /// element or the element has no properties.
        /// </summary>
        internal CodeProject GetProjectLatestVersion(long projectID)
        {
            Request request = getRequest("GetProjectLatestVersion");
            request.AddParameter("id", projectID);

            Response response = executeRequest(request);

            Element elem = response.Parameters.AccessElement("project") as Element;
            if (elem != null)
            {
                return getProjectFromElement(elem);
            }
            return null;
        }

        /// <summary>
        /// Reads the deleted flag for the project ID; the local CodeProject is not changed.
        /// </summary>
        internal bool IsProjectDeleted(long projectID)
        {
            Request request = getRequest("IsProjectDeleted");
            request.AddParameter("id", projectID);

            Response response = executeRequest(request);

            return Convert.ToBoolean(response.Parameters.Values["deleted"]);
        }

        /// <summary>
        /// Asks for one specific version. getProjectFromElement turns a null element, or one
        /// without properties, into null, so such a response gives null rather than an error.
        /// </summary>
        internal CodeProject GetProjectVersion(long projectID, long projectVersion)
        {
            Request request = getRequest("GetProjectVersion");
            request.AddParameter("id", projectID);
            request.AddParameter("version", projectVersion);

            Response response = executeRequest(request);

            Element elem = response.Parameters.AccessElement("project") as Element;
            return getProjectFromElement(elem);
        }

        internal CodeProject GetActiveProjectVersion(CodeProject project)
        {
            return this.GetActiveProjectVersion(project.ID);
        }

        /// <summary>
        /// Returns the active version of a project, or null when there is none: no element, an
        /// element without properties, or a version of 0 or below all give null.
        /// </summary>
        internal CodeProject GetActiveProjectVersion(long projectID)
        {
            Request request = getRequest("GetActiveProjectVersion");
            request.AddParameter("id", projectID);

            Response response = executeRequest(request);

            Element elem = response.Parameters.AccessElement("project") as Element;
            if (elem != null)
            {
                CodeProject project = getProjectFromElement(elem);
                if (project != null && project.Version > 0)
                {
                    return project;
                }
            }
            return null;
        }

        /// <summary>
        /// Batch form: one GetActiveProjectVersion request per project, all sent in a single
        /// Execute, with each result matched back by the Guid kept in requestDictionary. Every
        /// input project gets a key in the result, holding null when its response is missing or has
        /// no positive version. Passing the same project twice makes requestDictionary.Add throw
        /// before anything is sent.
        /// </summary>
        internal Dictionary<CodeProject, CodeProject> GetActiveProjectVersion(List<CodeProject> projects)
        {
            RequestList requestList = new RequestList();
            var requestDictionary = new Dictionary<CodeProject, Guid>();
            foreach (CodeProject p in projects)
            {
                Request request = getRequest("GetActiveProjectVersion");
                request.AddParameter("id", p.ID);
                requestList.Add(request);
                requestDictionary.Add(p, request.Guid);
            }

            ResponseList responseList = _unityServiceClient.Execute(requestList);

            var resultDictionary = new Dictionary<CodeProject, CodeProject>();
            foreach (var kvp in requestDictionary)
            {
                Response response = responseList.GetResponse(kvp.Value) as Response;
                CodeProject active = null;
                if (response != null)
                {
                    Element elem = response.Parameters.AccessElement("project") as Element;
                    active = getProjectFromElement(elem);
                    if (active != null && active.Version > 0)
                    {
                        // Only this batch form reads AssemblyID again after getProjectFromElement;
                        // the single-project overload returns the project exactly as parsed.
                        active.AssemblyID = Convert.ToInt64(elem.GetProperty("AssemblyID"));
                    }
                    else
                    {
                        active = null;
                    }
                }
                resultDictionary.Add(kvp.Key, active);
            }
            return resultDictionary;
        }

        /// <summary>
        /// Finds project versions that use the given library version. Both the library's ID and its
        /// Version are sent, so another version of the same library can give a different result.
        /// </summary>
        internal List<CodeProject> GetProjectsReferencingLibrary(CodeProject library)
        {
            Request request = getRequest("GetProjVersionsUsingLibrary");
            request.AddParameter("libraryID", library.ID);
            request.AddParameter("libraryVersion", library.Version);

            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("projects") as ElementList;

            return getProjectListFromElementList(el);
        }

        /// <summary>
        /// Returns each project version that uses the assembly as a DependentAssembly and adds any
        /// Parent list on an entry to its ChildScripts. Those child scripts are what
        /// getDependentLibraries walks when a library is updated during ImportAssembly.
        /// </summary>
        internal List<DependentAssembly> GetProjectsReferencingAssembly(ReplaceableAssembly assembly)
        {
            Request request = getRequest("GetProjVersionsUsingAssembly");
            request.AddParameter("assemblyID", assembly.AssemblyID);

            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("projects") as ElementList;
            List<DependentAssembly> dependents = new List<DependentAssembly>();
            foreach (Element elem in el)
            {
                DependentAssembly asm = getAssemblyDependentFromElement(elem);
                var parents = elem.GetProperty("Parent") as ElementList;
                if (parents != null)
                {
                    foreach (Element parentElem in parents)
                    {
                        asm.ChildScripts.Add(getAssemblyDependentFromElement(parentElem));
                    }
                }
                dependents.Add(asm);
            }
            return dependents;
        }

        /// <summary>
        /// Converts one dependent entry. VersionComments uses ToString, which throws on a null
        /// value, while the other strings use Convert.ToString, which gives an empty string.
        /// </summary>
        private DependentAssembly getAssemblyDependentFromElement(Element assemblyDependentElement)
        {
            return new DependentAssembly(
                Convert.ToInt64(assemblyDependentElement.GetProperty("id")),
                Convert.ToString(assemblyDependentElement.GetProperty("name")),
                Convert.ToString(assemblyDependentElement.GetProperty("Description")),
                Convert.ToInt64(assemblyDependentElement.GetProperty("version")),
                assemblyDependentElement.GetProperty("VersionComments").ToString(),
                (ProjectType)(Convert.ToInt64(assemblyDependentElement.GetProperty("Type"))),
                Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(assemblyDependentElement.GetProperty("modified"))));
        }

        /// <summary>
        /// Lists every version of a project. ID, Name, Language, Type and the CanModify and CanView
        /// flags are copied from the project passed in. For each version only the number, the
        /// comments (stored as Description), the modified time, the creator, the assembly ID and
        /// the status come from the server.
        /// </summary>
        internal List<CodeProject> GetAllVersions(CodeProject project)
        {
            Request request = getRequest("GetAllProjectVersions");
            request.AddParameter("projectID", project.ID);

            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("versions") as ElementList;

            List<CodeProject> versions = new List<CodeProject>();
            foreach (Element elem in el)
            {
                //assume project is the original (first) version - we can retrieve latest properties from there
                var version = new CodeProject(project.Language, project.Type);
                version.ID = project.ID;
                version.Version = Convert.ToInt64(elem.GetProperty("Version"));
                version.Name = project.Name;
                version.Description = Convert.ToString(elem.GetProperty("Comments"));
                version.LastModified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(elem.GetProperty("modified")));
                version.CreatedBy = Convert.ToString(elem.GetProperty("User"));
                version.AssemblyID = Convert.ToInt64(elem.GetProperty("AssemblyID"));
                version.Status = (ProjectVersionStatus)Convert.ToInt32(elem.GetProperty("Status"));
                version.CanModify = project.CanModify;
                version.CanView = project.CanView;
                versions.Add(version);
            }
            return versions;
        }

        /// <summary>
        /// Loads a project version's code, references, owner, assembly ID and modified time into
        /// the given CodeProject. Code files are downloaded one stream at a time and added to
        /// project.Files, and references are appended to project.AllReferences. Neither collection
        /// is cleared here, so entries are added to whatever the collections already hold.
        /// </summary>
        internal void GetProjectData(CodeProject project, bool continueOnReferenceError, out string referenceErrors)
        {
            Request request = getRequest("GetProjectData");

            request.AddParameter("id", project.ID);
            request.AddParameter("version", project.Version);

            Response response = executeRequest(request);

            getCodeFilesFromElementList(response, project.Files, null);

            ElementList el = response.Parameters.AccessList("references") as ElementList;
            StringBuilder errBldr = new StringBuilder();
            // With continueOnReferenceError false, the exception filter is false, so the first
            // failing reference propagates and leaves the project with its files loaded but its
            // other fields not yet set. With it true, the error message is collected, and a GAC
            // entry is still added as an error-loaded reference while other types are skipped.
            foreach (Element elem in el)
            {
                try
                {
                    ProjectReference reference = GetReferenceFromElement(elem);
                    project.AllReferences.Add(reference);
                }
                catch (Exception ex) when (continueOnReferenceError)
                {
                    // NOTE: A special case is in place for "Error Loaded" GAC references.
                    ProjectReference reference = TryGetErrorLoadedGacReferenceFromElement(elem, ex.Message);
                    if (reference != null)
                    {
                        project.AllReferences.Add(reference);
                    }
                    errBldr.AppendLine(ex.Message);
                }
            }
            // Holds one line per failed reference; an empty string means every reference loaded.
            referenceErrors = errBldr.ToString();

            Element owner = response.Parameters.AccessElement("owner") as Element;
            long ownerID = Convert.ToInt64(owner.GetProperty("ID"));
            string ownerName = Convert.ToString(owner.GetProperty("DisplayName"));
            project.Owner = new UserInfo(ownerID, ownerName);
            // assemblyid and modified are read from the top level of the response, not from a
            // project element.
            project.AssemblyID = Convert.ToInt64(response["assemblyid"]);
            project.LastModified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(response["modified"]));
        }


        /// <summary>
        /// Returns published libraries as references built by ProjectReference.FromLibrary, each
        /// tied to a project ID, version and assembly ID.
        /// </summary>
        internal List<ProjectReference> GetReferenceableLibraries()
        {
            Request request = getRequest("GetReferenceableLibraries");
            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("projects") as ElementList;

            var references = new List<ProjectReference>();
            foreach (Element elem in el)
            {
                var projectID = Convert.ToInt64(elem.GetProperty("ProjectID"));
                var projectVersion = Convert.ToInt64(elem.GetProperty("ProjectVersion"));
                var assemblyID = Convert.ToInt64(elem.GetProperty("AssemblyID"));
                var name = Convert.ToString(elem.GetProperty("Name"));
                var description = Convert.ToString(elem.GetProperty("Description"));
                var modified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(elem.GetProperty("modified")));
                var byRef = ProjectReference.FromLibrary(assemblyID, name, description, projectID, projectVersion, modified);

                references.Add(byRef);
            }

            return references;
        }

        /// <summary>
        /// Returns every published version of the library that projRef refers to, each as its own
        /// reference. Project ID and full name come from projRef; the server supplies the version,
        /// assembly ID, comments (used as the description) and modified time.
        /// </summary>
        internal List<ProjectReference> GetReferenceableLibraryVersions(ProjectReference projRef)
        {
            Request request = getRequest("GetPublishedVersions");
            request.AddParameter("projectID", projRef.ScriptID);
            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("versions") as ElementList;

            var references = new List<ProjectReference>();
            foreach (Element elem in el)
            {
                var projectID = projRef.ScriptID;
                var projectVersion = Convert.ToInt64(elem.GetProperty("Version"));
                var assemblyID = Convert.ToInt64(elem.GetProperty("AssemblyID"));
                var name = projRef.FullName;
                var description = Convert.ToString(elem.GetProperty("Comments"));
                var modified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(elem.GetProperty("modified")));
                var byRef = ProjectReference.FromLibrary(assemblyID, name, description, projectID, projectVersion, modified);

                references.Add(byRef);
            }

            return references;
        }

        /// <summary>
        /// Returns the handler recorded for a project version, with its interface names, or null
        /// when the handler element's ID is 0 or below. The handler element must be present,
        /// because its Categories are read before the ID check.
        /// </summary>
        internal UnityHandler GetHandlerByProjectVersion(long id, long version)
        {
            Request request = getRequest("GetHandlerByProjectVersion");
            request.AddParameter("id", id);
            request.AddParameter("version", version);
            Response response = executeRequest(request);
            var handlerElem = response.Parameters.AccessElement("handler") as Element;
            var handlerElementList = handlerElem.GetProperty("Categories") as ElementList;

            if (Convert.ToInt64(handlerElem.GetProperty("ID")) > 0)
            {
                UnityHandler handler = new UnityHandler(Convert.ToString(handlerElem.GetProperty("QualifiedClassName")));
                foreach (Element elem in handlerElementList)
                {
                    handler.Interfaces.Add(Convert.ToString(
                        elem.GetProperty("InterfaceName")));
                }
                return handler;
            }
            return null;
        }

        /// <summary>
        /// Converts rights into an ElementList and leaves out every entry whose SecurityFlags is 0,
        /// so only groups with some right are sent. For example, group 4 with flags 3 and group 8
        /// with flags 0 give a single element, for group 4.
        /// </summary>
        private ElementList getElementList(List<CodeRights> codeRights)
        {
            var list = new ElementList("rights");

            foreach (CodeRights cr in codeRights)
            {
                if (cr.SecurityFlags != 0)
                {
                    var e = new Element("rights");
                    e.SetProperty("userGroupID", cr.UserGroupID);
                    e.SetProperty("rights", cr.SecurityFlags);
                    list.Add(e);
                }
            }

            return list;
        }

        /// <summary>
        /// Creates a new project on the server from newProjectInfo and hands the saved CodeProject
        /// back through newProjectInfo.CodeProject. The request carries the project fields, the
        /// file metadata, the code of modified files as uploaded streams, references, rights and
        /// optional task settings. Afterwards the ID, version, status, modified time and each
        /// file's ID and version come from the response, and AssemblyID is reset to 0.
        /// </summary>
        internal void StoreProject(NewProjectInfo newProjectInfo, string versionComments)
        {
            CodeProject codeProject = new CodeProject(newProjectInfo);
            Request request = getRequest("StoreNewProject");
            request.AddParameter("id", codeProject.ID);
            request.AddParameter("name", codeProject.Name);
            request.AddParameter("description", codeProject.Description);
            request.AddParameter("comments", versionComments);
            request.AddParameter("language", (long)codeProject.Language);
            request.AddParameter("type", (long)codeProject.Type);

            ElementList files = new ElementList("file");
            foreach (CodeFile codeFile in codeProject.Files)
            {
                Element elem = new Element("file");
                elem.SetProperty("id", codeFile.ID);
                elem.SetProperty("version", codeFile.Version);
                elem.SetProperty("name", codeFile.Name);
                elem.SetProperty("modified", codeFile.Modified);
                files.Add(elem);
            }

            request.AddParameter("codefiles", files);
            // uploadCode sends only the modified files, while codefiles above lists every file
            // with its modified flag. Both walk the same collection, so their orders agree.
            StreamedFileList streamFiles = uploadCode(codeProject.Files);
            request.AddParameter("streamedcode", streamFiles);

            addReferencesToRequest(request, codeProject.AllReferences);

            request.AddParameter("rights", getElementList(newProjectInfo.CodeRights));

            // Task settings are optional. When TaskInfo exists but has no UserGroups, taskauth is
            // left out.
            if (newProjectInfo.TaskInfo != null)
            {
                TaskInfo taskInfo = newProjectInfo.TaskInfo;
                request.AddParameter("taskname", taskInfo.DisplayName);
                request.AddParameter("help", taskInfo.HelpText);
                request.AddParameter("icon", taskInfo.LargeIconID);
                request.AddParameter("smicon", taskInfo.SmallIconID);
                if (taskInfo.UserGroups != null)
                {
                    request.AddParameter("taskauth", getUserGroupIDs(taskInfo.UserGroups));
                }
            }

            Response response = executeRequest(request);

            codeProject.ID = Convert.ToInt64(response.Parameters.Values["id"]);
            codeProject.Version = Convert.ToInt64(response.Parameters.Values["version"]);
            codeProject.AssemblyID = 0L;
            codeProject.Status = (ProjectVersionStatus)Convert.ToInt32(response["status"]);
            codeProject.LastModified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(response["modified"]));
            ElementList el = response.Parameters.AccessList("codefiles") as ElementList;
            foreach (Element elem in el)
            {
                string name = Convert.ToString(elem.GetProperty("name"));
                long id = Convert.ToInt64(elem.GetProperty("id"));
                long version = Convert.ToInt64(elem.GetProperty("version"));
                // The server's file name selects the local CodeFile, so it must match a name in
                // the collection.
                codeProject.Files[name].UpdateAfterSave(id, version);
            }
            // Assigned last, so newProjectInfo.CodeProject receives the saved project only if
            // every earlier step succeeded; SaveUnityWorkViewProjectInfo reads the project ID from
            // here.
            newProjectInfo.CodeProject = codeProject;
        }

        /// <summary>
        /// Saves a new version of an existing project. Code is uploaded while the request is built,
        /// before the server decides whether the save succeeds. When the response's success is
        /// false, saveSuccess reports it and the project is left as it was.
        /// </summary>
        internal void StoreProject(CodeProject project, string versionComments, out bool saveSuccess)
        {
            Request request = getRequest("StoreProject");
            addProjectToRequest(request, project, versionComments);
            addCodeFilesToRequest(request, project.Files);
            addReferencesToRequest(request, project.AllReferences);

            Response response = executeRequest(request);
            saveSuccess = Convert.ToBoolean(response["success"]);

            if (saveSuccess)
            {
                refreshCodeProjectFromResponse(response, project);
                project.Status = (ProjectVersionStatus)Convert.ToInt32(response["status"]);
                project.LastModified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(response["modified"]));
            }
        }

        /// <summary>
        /// Publishes a saved version by uploading the compiled assembly and its first handler, then
        /// records the new assembly ID and status on the project.
        /// </summary>
        internal void PublishProject(CodeProject project, CompiledAssembly assembly)
        {
            Request request = getRequest("PublishProject");
            request.AddParameter("id", project.ID);
            request.AddParameter("version", project.Version);
            addCompiledAssemblyToRequest(request, assembly);
            addReferencesToRequest(request, project.AllReferences);
            Response response = executeRequest(request);
            project.AssemblyID = Convert.ToInt64(response.Parameters.Values["assemblyid"]);
            project.Status = (ProjectVersionStatus)Convert.ToInt32(response.Parameters.Values["status"]);
        }

        /// <summary>
        /// Saves and publishes in one request. The result is true only when the save succeeded and
        /// the response's assemblyid is above 0. A save that succeeds with assemblyid 0 returns
        /// false but still fills results with the output and any compiler messages. When the save
        /// fails, results is null and the project is unchanged.
        /// </summary>
        internal bool SaveAndPublish(CodeProject project, CompiledAssembly assembly, string versionComments, out CompilationResults results, out bool saveSuccess)
        {
            Request request = getRequest("SaveAndPublish");
            addProjectToRequest(request, project, versionComments);
            addCodeFilesToRequest(request, project.Files);
            addReferencesToRequest(request, project.AllReferences);

            CompilerErrorCollection errors = null;
            Response response = executeRequest(request);
            saveSuccess = Convert.ToBoolean(response["success"]);
            // errors stays null when the response carries no results, and CompilationResults then
            // receives that null.
            if (response["results"] != null)
            {
                ElementList compRes = response.Parameters.AccessList("results") as ElementList;
                errors = new CompilerErrorCollection();
                foreach (Element elem in compRes)
                {
                    var compErr = new CompilerError("fileName",
                        Convert.ToInt32(elem["Line"]),
                        Convert.ToInt32(elem["Column"]),
                        Convert.ToString(elem["Code"]),
                        Convert.ToString(elem["Text"])
                    );
                    // Severity 1 marks a warning; every other value, including a null one that
                    // converts to 0, marks an error.
                    compErr.IsWarning = Convert.ToInt64(elem["severity"]) == 1;

                    errors.Add(compErr);
                }
            }

            if (!saveSuccess)
            {
                results = null;
                return false;
            }
            refreshCodeProjectFromResponse(response, project);

            results = new CompilationResults(Convert.ToString(response["Output"]), errors, null);
            project.AssemblyID = Convert.ToInt64(response.Parameters.Values["assemblyid"]);
            project.Status = (ProjectVersionStatus)Convert.ToInt32(response["status"]);
            project.LastModified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(response["modified"]));
            return project.AssemblyID > 0;
        }

        /// <summary>
        /// Writes the project fields that StoreProject and SaveAndPublish share. modified is sent
        /// as epoch time taken from project.LastModified, which the previous save or load set.
        /// </summary>
        private void addProjectToRequest(Request request, CodeProject project, string versionComments)
        {
            request.AddParameter("id", project.ID);
            request.AddParameter("name", project.Name);
            request.AddParameter("description", project.Description);
            request.AddParameter("comments", versionComments);
            request.AddParameter("language", (long)project.Language);
            request.AddParameter("type", (long)project.Type);
            request.AddParameter("modified", Meldanix.Public.Utility.DateTimeToEpoch(project.LastModified));
        }

        /// <summary>
        /// Lists every file's ID, version, name and modified flag, then uploads only the modified
        /// files' code through uploadCode; both lists come from the same collection in the same
        /// order.
        /// </summary>
        private void addCodeFilesToRequest(Request request, CodeFileCollection files)
        {
            ElementList filesElems = new ElementList("file");

            foreach (CodeFile codeFile in files)
            {
                Element elem = new Element("file");
                elem.SetProperty("id", codeFile.ID);
                elem.SetProperty("version", codeFile.Version);
                elem.SetProperty("name", codeFile.Name);
                elem.SetProperty("modified", codeFile.Modified);
                filesElems.Add(elem);
            }

            request.AddParameter("codefiles", filesElems);
            StreamedFileList streamFiles = uploadCode(files);
            request.AddParameter("streamedcode", streamFiles);
        }

        /// <summary>
        /// Applies the ID, the version and each file's ID and version from a save response.
        /// AssemblyID is reset to 0 here, and SaveAndPublish sets it again from the response
        /// afterwards.
        /// </summary>
        private void refreshCodeProjectFromResponse(Response response, CodeProject codeProject)
        {
            codeProject.ID = Convert.ToInt64(response.Parameters.Values["id"]);
            codeProject.Version = Convert.ToInt64(response.Parameters.Values["version"]);
            codeProject.AssemblyID = 0L;

            ElementList el = response.Parameters.AccessList("codefiles") as ElementList;
            foreach (Element elem in el)
            {
                string name = Convert.ToString(elem.GetProperty("name"));
                long id = Convert.ToInt64(elem.GetProperty("id"));
                long version = Convert.ToInt64(elem.GetProperty("version"));
                codeProject.Files[name].UpdateAfterSave(id, version);
            }
        }

        /// <summary>
        /// Changes the owner of the specified project, if newOwner differs from the project's owner.
        /// </summary>
        internal bool SetProjectOwner(CodeProject project, UserInfo newOwner)
        {
            if (project == null)
                throw new ArgumentNullException("project");
            if (newOwner == null)
                throw new ArgumentNullException("newOwner");

            // The old owner ID is read from project.Owner, which must already be set, for example
            // by GetProjectData. The local Owner is not updated, and the result is true when the
            // response has no Error.
            Request request = getRequest("SetProjectOwner");
            request.AddParameter("projectID", project.ID);
            request.AddParameter("newOwnerID", newOwner.ID);
            request.AddParameter("oldOwnerID", project.Owner.ID);

            Response response = executeRequest(request);

            return response.Error == null;
        }

        /// <summary>
        /// Sets the latest project version to that passed in
        /// </summary>
        /// <param name="project">project and version to set as latest</param>
        internal void SetProjectCurrentVersion(CodeProject project)
        {
            // Only the status is refreshed from the response; project.Version already holds the
            // version that became current.
            Request request = getRequest("SetCurrentProjectVersion");
            request.AddParameter("id", project.ID);
            request.AddParameter("version", project.Version);

            Response response = executeRequest(request);
            project.Status = (ProjectVersionStatus)Convert.ToInt32(response["status"]);
        }

        /// <summary>
        /// Determines if the name of a project and the names of its code files are already in use
        /// </summary>
        internal bool IsNameInUse(string name)
        {
            // Null, empty and whitespace-only names are rejected before any request is sent.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Name must have a value.");
            }

            Request request = getRequest("IsProjectNameInUse");
            request.AddParameter("name", name);

            Response response = executeRequest(request);
            return Convert.ToBoolean(response.Parameters.Values["IsNameInUse"]);
        }

        /// <summary>
        /// Returns true only when the response reports success and carries no Error. message is
        /// filled either way, and project.Name is not changed locally.
        /// </summary>
        internal bool RenameProject(CodeProject project, string newName, out string message)
        {
            Request request = getRequest("RenameProject");
            request.AddParameter("id", project.ID);
            request.AddParameter("name", newName);

            Response response = executeRequest(request);
            bool success = Convert.ToBoolean(response.Parameters.Values["success"]);
            message = Convert.ToString(response.Parameters.Values["message"]);
            return success && response.Error == null;
        }

        /// <summary>
        /// project.Description is not updated here.
        /// </summary>
        internal void UpdateProjectDescription(CodeProject project, string newDescription)
        {
            Request request = getRequest("UpdateProjectDescription");
            request.AddParameter("id", project.ID);
            request.AddParameter("description", newDescription);

            executeRequest(request);
        }

        /// <summary>
        /// The level arrives as text and is parsed with Enum.Parse, which accepts a member name or
        /// a number; any other text throws ArgumentException.
        /// </summary>
        internal DefaultDiagnosticLevel GetDefaultDiagnosticLevel(CodeProject project)
        {
            Request request = getRequest("GetDefaultDiagnosticLevel");
            request.AddParameter("id", project.ID);

            Response response = executeRequest(request);
            var level = Convert.ToString(response.Parameters.Values["diagnosticlevel"]);
            return (DefaultDiagnosticLevel)Enum.Parse(typeof(DefaultDiagnosticLevel), level);
        }

        internal void UpdateDefaultDiagnosticLevel(CodeProject project, DefaultDiagnosticLevel level)
        {
            Request request = getRequest("UpdateDefaultDiagnosticLevel");
            request.AddParameter("id", project.ID);
            request.AddParameter("diagnosticlevel", level);
            // Result is meaningless. If the call succeeded, the operation was successful.
            this.executeRequest(request);
        }

        /// <summary>
        /// After the server deletes the project, the returned status is applied and Version is set
        /// to -1, the same marker GetProjectsAllowedToManage uses for deleted projects.
        /// </summary>
        internal void DeleteProject(CodeProject project)
        {
            Request request = getRequest("DeleteProject");
            request.AddParameter("id", project.ID);

            Response response = executeRequest(request);
            project.Status = (ProjectVersionStatus)Convert.ToInt32(response["status"]);
            project.Version = -1;
        }

        /// <summary>
        /// project.Version is taken from the response, not from selectedVersion.
        /// </summary>
        internal void RecoverDeletedProject(CodeProject project, long selectedVersion)
        {
            Request request = getRequest("RecoverDeletedProject");
            request.AddParameter("id", project.ID);
            request.AddParameter("version", selectedVersion);

            Response response = executeRequest(request);
            project.Status = (ProjectVersionStatus)Convert.ToInt32(response.Parameters.Values["status"]);
            project.Version = Convert.ToInt64(response.Parameters.Values["version"]);
        }

        /// <summary>
        /// Reads the task for project.TaskID. taskname and help must be present, and the icon IDs
        /// are read only when present and non-null. taskauth is split on commas with empty entries
        /// removed, so the trailing comma that getUserGroupIDs writes is ignored: 3,7, gives groups
        /// 3 and 7, with empty names.
        /// </summary>
        internal TaskInfo GetTaskInfoForUpdate(CodeProject project)
        {
            TaskInfo taskInfo = new TaskInfo();

            Request request = getRequest("GetClientScriptForUpdate");
            request.AddParameter("taskid", project.TaskID);

            Response response = executeRequest(request);
            taskInfo.DisplayName = response["taskname"].ToString();
            taskInfo.HelpText = response["help"].ToString();

            if (response.Parameters.Values.ContainsKey("icon"))
            {
                object icon = response.Parameters.Values["icon"];
                if (icon != null)
                    taskInfo.LargeIconID = Convert.ToInt64(icon);
            }

            if (response.Parameters.Values.ContainsKey("smicon"))
            {
                object smIcon = response.Parameters.Values["smicon"];
                if (smIcon != null)
                    taskInfo.SmallIconID = Convert.ToInt64(smIcon);
            }

            if (response.Parameters.Values.ContainsKey("taskauth"))
            {
                string[] userGroupIDs = response.Parameters.Values["taskauth"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string userGroupID in userGroupIDs)
                {
                    if (!string.IsNullOrEmpty(userGroupID))
                    {
                        taskInfo.UserGroups.Add(new UserGroup(Convert.ToInt64(userGroupID), string.Empty));
                    }
                }
            }

            return taskInfo;
        }

        /// <summary>
        /// Sends every task field. UserGroups must not be null here, since getUserGroupIDs iterates
        /// it directly.
        /// </summary>
        internal void SaveTaskInfo(TaskInfo taskInfo)
        {
            Request request = getRequest("SaveClientScript");

            request.AddParameter("taskid", taskInfo.ID);
            request.AddParameter("taskname", taskInfo.DisplayName);
            request.AddParameter("help", taskInfo.HelpText);
            request.AddParameter("icon", taskInfo.LargeIconID);
            request.AddParameter("smicon", taskInfo.SmallIconID);
            request.AddParameter("taskauth", getUserGroupIDs(taskInfo.UserGroups));

            executeRequest(request);
        }

        /// <summary>
        /// Puts a comma after each group ID, so the string ends in a comma: groups 3 and 7 give
        /// 3,7, and an empty list gives an empty string.
        /// </summary>
        private string getUserGroupIDs(List<UserGroup> userGroups)
        {
            StringBuilder strBldr = new StringBuilder();

            foreach (UserGroup userGroup in userGroups)
            {
                strBldr.Append(userGroup.ID);
                strBldr.Append(",");
            }

            return strBldr.ToString();
        }
		#endregion //Code Projects

        #region Upload Files
        /// <summary>
        /// Encodes each modified file as UTF-16 (Encoding.Unicode), the same encoding
        /// getCodeFilesFromElementList uses when reading code back, so the text round-trips.
        /// Unmodified files are not uploaded at all.
        /// </summary>
        private StreamedFileList uploadCode(CodeFileCollection codeFiles)
        {
            List<byte[]> data = new List<byte[]>();

            foreach (CodeFile codeFile in codeFiles)
            {
                if (codeFile.Modified)
                {
                    data.Add(Encoding.Unicode.GetBytes(codeFile.Code));
                }
            }

            return upload(data);
        }

		/// <summary>
		/// Uploads each byte array in the data list to the server as a defined StreamedFile object.
		/// The streams are prepared on the server in one call, then each byte array is uploaded
		/// with its own call.
		/// </summary>
		/// <param name="data">The list of objects to write to the server. Cannot be null. If the 
		/// list is empty, the StreamedFileList returned is also empty.</param>
		/// <returns>A StreamedFileList with length equal to data.Count. May be empty if data is empty.</returns>
		private StreamedFileList upload(List<byte[]> data)
		{
			// One upload slot is created per array, in the same order, so serverData[i] receives
			// data[i].
			StreamedFileList serverData = new StreamedFileList();

			int iCount = data.Count;
			for (int i = 0; i < iCount; ++i)
			{
				StreamedFile serverFile = new StreamedFile(StreamingType.Upload);
				serverData.Add(serverFile);
			}

			// PrepareStreams registers the slots before any bytes are sent, since each
			// FileUploadProcess addresses its slot by Id. It is sent even when data is empty.
			Request prepStreamsReq = getRequest("Configuration", "PrepareStreams");
			prepStreamsReq.AddParameter("StreamedFileList", serverData);

			// We're not going to do anything with the response. Just execute the request.
			this.executeRequest(prepStreamsReq);

			for (int i = 0; i < iCount; ++i)
			{
				// A null entry in data makes the MemoryStream constructor throw
				// ArgumentNullException here, after the earlier entries have already been
				// uploaded.
				IStreamedFile serverFile = serverData[i];

				using (MemoryStream memStream = new MemoryStream(data[i]))
				{
					var processCommand = new FileUploadProcess(serverFile.Id, memStream, new byte[BUFFER_SIZE], false);
					_unityServiceClient.Execute(processCommand);
				}
			}

			return serverData;
		}
        #endregion
        #region Scripted Operations
        /// <summary>
        /// Lists all scripted operations as ID, handler ID, name, interface name and type, with the
        /// type cast from a number to ScriptedOperationType.
        /// </summary>
        internal ScriptedOperationCollection GetAllScriptedOperations()
        {
            Request request = getRequest("GetAllScriptedOperations");
            Response response = executeRequest(request);
            ElementList el = response.Parameters.AccessList("scriptedOperations") as ElementList;
            ScriptedOperationCollection soc = new ScriptedOperationCollection();
            foreach (Element elem in el)
            {
                long id = Convert.ToInt64(elem.GetProperty("ID"));
                long handlerID = Convert.ToInt64(elem.GetProperty("HandlerID"));
                string name = Convert.ToString(elem.GetProperty("Name"));
                string interfaceName = Convert.ToString(elem.GetProperty("InterfaceName"));
                ScriptedOperationType type = (ScriptedOperationType)Convert.ToInt64(elem.GetProperty("Type"));
                var scriptedOperation = new ScriptedOperation(id, handlerID, name, interfaceName, type);
                soc.Add(scriptedOperation);
            }
            return soc;
        }
        #endregion
        #region Template
        /// <summary>
        /// Downloads a template's UTF-16 text using the stream ID in templateInfo, and builds the
        /// template only when the returned id equals templateId; otherwise the downloaded text is
        /// discarded and null is returned. The templateInfo element must be present.
        /// </summary>
        internal CodeTemplate GetTemplate(long templateId)
        {
            Request request = getRequest("GetTemplate");
            request.AddParameter("id", templateId);
            Response response = executeRequest(request);
            CodeTemplate codeTemplate = null;

            Element elem = response.Parameters.AccessElement("templateInfo") as Element;
            long id = Convert.ToInt64(elem.GetProperty("id"));
            string name = Convert.ToString(elem.GetProperty("name"));
            DateTime lastMod = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(elem.GetProperty("lastMod")));
            string streamId = Convert.ToString(elem.GetProperty("streamID"));
            using (MemoryStream memStream = new MemoryStream())
            {
                var process = new FileDownloadProcess(new Guid(streamId), memStream, new byte[BUFFER_SIZE], false);
                _unityServiceClient.Execute(process);
                string data = Encoding.Unicode.GetString(memStream.ToArray());
                if(templateId == id)
                {
                    codeTemplate = new CodeTemplate(id, name, lastMod, data);
                }
            }
            return codeTemplate;
        }

        /// <summary>
        /// Sends the template's metadata and uploads its text as one stream. templateByteLength is
        /// the UTF-16 byte count, so abc gives 6, which matches the bytes uploadTemplate sends;
        /// lastMod goes as epoch time.
        /// </summary>
        internal void SetTemplate(CodeTemplate template)
        {
            Request request = getRequest("SetTemplate");
            Element elem = new Element("Template");
            elem.SetProperty("id", template.Id);
            elem.SetProperty("name", template.Name);
            elem.SetProperty("lastMod", Meldanix.Public.Utility.DateTimeToEpoch(template.LastModification));
            elem.SetProperty("templateByteLength", Encoding.Unicode.GetByteCount(template.Data));
            request.AddParameter("templateInfo", elem);

            StreamedFileList streamFiles = uploadTemplate(template.Data);
            request.AddParameter("templateData", streamFiles);

            executeRequest(request);
        }

        /// <summary>
        /// Wraps the one encoded string in a single-item list for upload.
        /// </summary>
        private StreamedFileList uploadTemplate(string data)
        {
            List<byte[]> files = new List<byte[]>();
            files.Add(Encoding.Unicode.GetBytes(data));
            return upload(files);
        }
        #endregion

		#region Import/Export
		/// <summary>
		/// Returns the raw operation element for export without converting it.
		/// </summary>
		internal Element GetOperationWithAssembly(long operationID)
		{
			Request request = getRequest("ExportProcess", "GetOperationWithAssembly");
			request.AddParameter("operationID", operationID);
			Response response = executeRequest(request);
			return response.Parameters.AccessElement("operation") as Element;
		}

		/// <summary>
		/// Sends the assembly IDs as a list of Assembly elements and returns three raw lists from
		/// one response: operations, handlers and handler categories. Because the input is a
		/// HashSet, each ID is sent once.
		/// </summary>
		internal void getOperationsAndHandlersForAssemblies(HashSet<long> assemblyIDs, out ElementList operations, out ElementList handlers, out ElementList categories)
		{
			Request request = getRequest("ExportProcess", "getOperationsAndHandlersForAssemblies");
			var assemblies = new ElementList("Assembly");
			foreach (var item in assemblyIDs)
			{
				var assembly = new Element("Assembly");
				assembly.SetProperty("AssemblyID", item);
				assemblies.Add(assembly);
			}
			request.AddParameter("assemblyIDs", assemblies);
			Response response = executeRequest(request);
			operations = response.Parameters.AccessList("operations") as ElementList;
			handlers = response.Parameters.AccessList("handlers") as ElementList;
			categories = response.Parameters.AccessList("handlerCategories") as ElementList;
		}

		/// <summary>
		/// Maps an assembly back to the project ID and version the server reports for it.
		/// </summary>
		internal void GetProjectDataForAssembly(long assemblyID, out long projectID, out long projectVersion)
		{
			Request request = getRequest("ExportProcess", "GetProjectDataForAssembly");
			request.AddParameter("assemblyID", assemblyID);
			Response response = executeRequest(request);
			projectID = Convert.ToInt64(response["projectID"]);
			projectVersion = Convert.ToInt64(response["projectVersion"]);
		}

		/// <summary>
		/// Returns the project's info element, its code files downloaded into the new codeFiles
		/// list, and its versions list. When requestedProjectVersions is null or empty, no
		/// projectVersions parameter is sent.
		/// </summary>
		internal Element GetProjectDetails(long projectID, List<long> requestedProjectVersions, out List<CodeFile> codeFiles, out ElementList projectVersions)
		{
			Request request = getRequest("ExportProcess", "GetProjectDetails");
			request.AddParameter("projectID", projectID);
			if (requestedProjectVersions != null && requestedProjectVersions.Count > 0)
			{
				var versions = new ElementList("ProjectVersion");
				foreach (var vers in requestedProjectVersions)
				{
					var elem = new Element("ProjectVersion");
					elem.SetProperty("VersionNumber", vers);
					versions.Add(elem);
				}
				request.AddParameter("projectVersions", versions);
			}
			Response response = executeRequest(request);
			Element projInfo = response.Parameters.AccessElement("projectInfo") as Element;
			codeFiles = new List<CodeFile>();
			// Passing null for the CodeFileCollection makes getCodeFilesFromElementList add each
			// file only to codeFiles.
			getCodeFilesFromElementList(response, null, codeFiles);
			projectVersions = response.Parameters.AccessList("versions") as ElementList;
			return projInfo;
		}

		/// <summary>
		/// Converts each returned entry with GetReferenceFromElement; the result list is presized
		/// to the number of returned entries.
		/// </summary>
		internal List<ProjectReference> GetAssemblyInfoList(List<long> assemblyIDs)
		{
			Request request = getRequest("ExportProcess", "GetAssemblyInfoList");
			var el = new ElementList("Assembly");
			foreach (var id in assemblyIDs)
			{
				var elem = new Element("Assembly");
				elem.SetProperty("AssemblyID", id);
				el.Add(elem);
			}
			request.AddParameter("assemblyIDList", el);
			Response response = executeRequest(request);
			ElementList list = response.Parameters.AccessList("assemblyInfoList") as ElementList;
			var references = new List<ProjectReference>(list.Count);
			foreach (Element elem in list)
			{
				references.Add(GetReferenceFromElement(elem));
			}
			return references;
		}

		internal void GetHandlersForAssemblies(List<long> assemblyIDs)
		{
			Request request = getRequest("ExportProcess", "GetAssemblyInfoList");
			var el = new ElementList("Assembly");
			foreach (var id in assemblyIDs)
			{
				var elem = new Element("Assembly");
				elem.SetProperty("AssemblyID", id);
				el.Add(elem);
			}
			request.AddParameter("assemblyIDList", el);
			executeRequest(request);
		}
		#endregion

		#region Import
		/// <summary>
		/// Returns the names the server reports as already used, for the import process.
		/// </summary>
		internal HashSet<string> GetUsedNames()
		{
			Request request = getRequest("ImportProcess", "GetUsedNames");
			Response response = executeRequest(request);
			ElementList el = response.Parameters.AccessList("names") as ElementList;
			// Case-insensitive compare since eventually we will be searching the client file system in a case insensitive manner
			var ret = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
			foreach (var elem in el)
			{
				ret.Add(Convert.ToString(elem["Name"]));
			}
			return ret;
		}

		/// <summary>
		/// Maps each project's GUID text to its raw element. The default string comparer is used,
		/// so GUID strings that differ only in case are distinct keys, and a repeated GUID makes
		/// Add throw.
		/// </summary>
		internal Dictionary<string, Element> GetExistingProjectsWithGUIDs()
		{
			Request request = getRequest("ImportProcess", "GetExistingProjectsWithGUIDs");
			var response = executeRequest(request);
			ElementList list = response.Parameters.AccessList("projectList") as ElementList;
			var dict = new Dictionary<string, Element>();
			foreach (Element item in list)
			{
				string guid = Convert.ToString(item["GUID"]);
				dict.Add(guid, item);
			}
			return dict;
		}

		/// <summary>
		/// Returns the raw versions list for one project.
		/// </summary>
		internal ElementList GetProjectVersions(long projectID)
		{
			Request request = getRequest("ImportProcess", "GetProjectVersions");
			request.AddParameter("projectID", projectID);
			Response response = executeRequest(request);
			return response.Parameters.AccessList("versions") as ElementList;
		}

		/// <summary>
		/// Returns the operation ID linked to the project and, through hash, the assembly hash
		/// reported with it.
		/// </summary>
		internal long GetOperationIDForProject(long projectID, out string hash)
		{
			Request request = getRequest("ImportProcess", "GetOperationIDForProject");
			request.AddParameter("projectID", projectID);
			Response response = executeRequest(request);
			hash = Convert.ToString(response["assemblyHash"]);
			return Convert.ToInt64(response["operationID"]);
		}

		/// <summary>
		/// Item1 is the project ID and Item2 the version number for the scripted operation. The
		/// Configuration class is named explicitly, which gives the same request name the
		/// one-argument getRequest would build.
		/// </summary>
		internal Tuple<long, long> GetProjectVersionForOperationID(long scriptedOperationID)
		{
			Request request = getRequest("Configuration", "GetProjectVersionByScriptedOperation");
            request.AddParameter("operationID", scriptedOperationID);
			Response response = executeRequest(request);
			return new Tuple<long, long>(Convert.ToInt64(response["projectID"]), Convert.ToInt64(response["versionNum"]));
		}

		/// <summary>
		/// Uploads the exported assembly's files first, producing the stream list and its upload
		/// tag, then sends them with the assembly element, its references and the first element of
		/// handlerAndCategories, which must hold at least one element.
		/// </summary>
		internal long ImportExportedAssembly(Element assemblyElem, byte[] dllBytes, byte[] pdbBytes, byte[] xmlDocBytes, ElementList references, ElementList handlerAndCategories)
		{
			string uploadTag;
			StreamedFileList serverData = uploadAssembly(dllBytes, pdbBytes, xmlDocBytes, out uploadTag);
			Request request = getRequest("ImportProcess", "ImportAssembly");
			request.AddParameter("assembly", assemblyElem);
			request.AddParameter("references", references);
			request.AddParameter("handler", handlerAndCategories[0]);
			request.AddParameter("streamedData", serverData);
			request.AddParameter("uploadTag", uploadTag);
			Response response = executeRequest(request);
			return Convert.ToInt64(response["assemblyID"]);
		}

		internal long ImportProject(Element projElem)
		{
			Request request = getRequest("ImportProcess", "ImportProject");
			request.AddParameter("project", projElem);
			Response response = executeRequest(request);
			return Convert.ToInt64(response["projectID"]);
		}

		/// <summary>
		/// Uploads all code versions first, then sends the version elements in ascending key order
		/// of fileVersions. fileVersCodeBytes is uploaded in its own list order, so the two line up
		/// by position only when that list follows the same key order.
		/// </summary>
		internal long ImportProjectFile(SortedList<long, Element> fileVersions, List<byte[]> fileVersCodeBytes)
		{
			StreamedFileList fileStreams = upload(fileVersCodeBytes);
			var list = new ElementList("CodeFile");
			foreach (var item in fileVersions)
			{
				list.Add(item.Value);
			}
			Request request = getRequest("ImportProcess", "ImportProjectFile");
			request.AddParameter("fileVersions", list);
			request.AddParameter("streamedData", fileStreams);
			Response response = executeRequest(request);
			return Convert.ToInt64(response["fileID"]);
		}

		/// <summary>
		/// Asks about an operation with this name, assembly hash, class and interface, and returns
		/// the operation ID the server reports.
		/// </summary>
		internal long CheckOperationExists(string operationName, string assemblyHash, string className, string interfaceName)
		{
			Request request = getRequest("ImportProcess", "CheckOperationExists");
			request.AddParameter("operationName", operationName);
			request.AddParameter("assemblyHash", assemblyHash);
			request.AddParameter("className", className);
			request.AddParameter("interfaceName", interfaceName);
			Response response = executeRequest(request);
			return Convert.ToInt64(response["operationID"]);
		}

		/// <summary>
		/// Creates the operation against the target assembly and returns its new ID.
		/// </summary>
		internal long ImportOperation(string name, long operImportType, long targetAssemblyID, string className, string interfaceName)
		{
			Request request = getRequest("ImportProcess", "ImportOperation");
			request.AddParameter("operationName", name);
			request.AddParameter("operationImportType", operImportType);
			request.AddParameter("assemblyID", targetAssemblyID);
            request.AddParameter("className", className);
            request.AddParameter("interfaceName", interfaceName);
			Response response = executeRequest(request);
			return Convert.ToInt64(response["operationID"]);
        }
        #endregion


        #region WorkView
        #region Getting Information
        /// <summary>
        /// Returns WorkView applications keyed by ID, using the Workview provider. Entries with an
        /// empty name or an ID of 0 or below are skipped, and a repeated ID makes Add throw.
        /// </summary>
        internal Dictionary<long, string> GetApplications()
        {
            var appInfo = new Dictionary<long, string>();
            Request request = getRequestWithAuthToken("Workview", "UnityConfigurationWorkViewService\\GetApplications");
            Response response = executeRequest(request);

            ElementList appElemList = response.Parameters.AccessList("ApplicationList") as ElementList;

            foreach (Element appElem in appElemList)
            {
                long id = 0;
                id = Convert.ToInt64(appElem.GetProperty("ID"));
                string name = Convert.ToString(appElem.GetProperty("Name"));


                if (!string.IsNullOrEmpty(name) && id > 0)
                    appInfo.Add(id, name);
            }

            return appInfo;
        }

        /// <summary>
        /// Returns the classes of one application, skipping entries with an empty name; unlike
        /// GetApplications, IDs are not checked.
        /// </summary>
        internal List<WorkViewObjectInfo> GetApplicationClasses(long appID)
        {
            Request request = getRequestWithAuthToken("Workview", "UnityConfigurationWorkViewService\\GetApplicationClasses");
            request.AddParameter("ApplicationID", appID);
            Response response = executeRequest(request);

            ElementList classListElem = response.Parameters.AccessList("ClassList") as ElementList;

            List<WorkViewObjectInfo> classInfo = new List<WorkViewObjectInfo>();
            foreach (Element classElem in classListElem)
            {
                string name = Convert.ToString(classElem.GetProperty("Name"));
                long id = Convert.ToInt64(classElem.GetProperty("ID"));

                if (!string.IsNullOrEmpty(name))
                    classInfo.Add(new WorkViewObjectInfo(id, name, SelectedWorkViewObjectType.Class));
            }

            return classInfo;
        }

        /// <summary>
        /// Returns the WorkView actions keyed by ID with no filtering, so an empty name is kept and
        /// a repeated ID makes Add throw.
        /// </summary>
        internal Dictionary<long, string> GetActions()
        {
            var actionInfo = new Dictionary<long, string>();
            Request request = getRequestWithAuthToken("Workview", "UnityConfigurationWorkViewService\\GetUnityActions");
            Response response = executeRequest(request);

            ElementList actionListElem = response.Parameters.AccessList("ActionList") as ElementList;

            foreach (Element actionElem in actionListElem)
            {
                long id = Convert.ToInt64(actionElem.GetProperty("ID"));
                string name = Convert.ToString(actionElem.GetProperty("Name"));

                actionInfo.Add(id, name);
            }

            return actionInfo;
        }

        /// <summary>
        /// Same shape as GetApplicationClasses, but the entries are filters and are tagged
        /// SelectedWorkViewObjectType.Filter.
        /// </summary>
        internal List<WorkViewObjectInfo> GetApplicationFilters(long appID)
        {
            Request request = getRequestWithAuthToken("Workview", "UnityConfigurationWorkViewService\\GetFiltersForApplication");
            request.AddParameter("ApplicationID", appID);
            Response response = executeRequest(request);

            ElementList filterListElem = response.Parameters.AccessList("FilterList") as ElementList;

            List<WorkViewObjectInfo> filterInfo = new List<WorkViewObjectInfo>();
            foreach (Element filterElem in filterListElem)
            {
                string name = Convert.ToString(filterElem.GetProperty("Name"));
                long id = Convert.ToInt64(filterElem.GetProperty("ID"));

                if (!string.IsNullOrEmpty(name))
                    filterInfo.Add(new WorkViewObjectInfo(id, name, SelectedWorkViewObjectType.Filter));
            }

            return filterInfo;
        }
        #endregion

        #region Setting Information 
        /// <summary>
        /// Reads newProjectInfo.CodeProject.ID, which StoreProject(NewProjectInfo) sets to the
        /// saved project, so that store comes first when the server-assigned ID is wanted.
        /// </summary>
        internal void SaveUnityWorkViewProjectInfo(NewProjectInfo newProjectInfo)
        {
            SaveUnityWorkViewProjectInfo(
                (long)newProjectInfo.WorkViewObjectType,
                newProjectInfo.SelectedWorkViewInterface.SelectedID,
                (long)newProjectInfo.SelectedWorkViewInterface.Type,
                newProjectInfo.CodeProject.ID);
        }

        /// <summary>
        /// Links the project to the selected WorkView object: ScriptType gets the interface type,
        /// ObjectKey the selected ID and SelectedObjectType the object type. The response is
        /// validated but not read.
        /// </summary>
        internal void SaveUnityWorkViewProjectInfo(long objectType, long selectedID, long selectedInterfaceType, long projectID)
        {
            Request request = getRequestWithAuthToken("Workview", "UnityConfigurationWorkViewService\\SaveUnityWorkViewProjectInfo");
            request.AddParameter("ScriptType", selectedInterfaceType);
            request.AddParameter("ObjectKey", selectedID);
            request.AddParameter("SelectedObjectType", objectType);
            request.AddParameter("ProjectID", projectID);
            Response response = executeRequest(request);
        }
        #endregion

        #region Querying
        /// <summary>
        /// Uses the same ScriptType, ObjectKey and SelectedObjectType keys as
        /// SaveUnityWorkViewProjectInfo, with UseCache always true.
        /// </summary>
        internal bool CheckIfUnityScriptExists(long objectType, long id, long selectedInterfaceType)
        {
            Request request = getRequestWithAuthToken("Workview", "UnityConfigurationWorkViewService\\CheckIfUnityScriptExists");
            request.AddParameter("ScriptType", selectedInterfaceType);
            request.AddParameter("ObjectKey", id);
            request.AddParameter("UseCache", true);
            request.AddParameter("SelectedObjectType", objectType);
            Response response = executeRequest(request);

            return Convert.ToBoolean(response.Parameters.Values["Exists"]);
        }
        #endregion
        #endregion

        #region Project Consumers/Dependencies
        /// <summary>
        /// Returns the IDs of script actions in Item1 and of script rules in Item2; both lists must
        /// be present in the response.
        /// </summary>
        internal Tuple<List<long>, List<long>> GetUnityScriptActionsAndRules(long projectID)
        {
            Request request = getRequest("GetUnityScriptActionsAndRules");
            request.AddParameter("ProjectID", projectID);

            Response response = executeRequest(request);

            var results = new Tuple<List<long>, List<long>>(new List<long>(), new List<long>());

            var scriptActions = (ElementList)response.Parameters.AccessList("ScriptActions");
            foreach (Element action in scriptActions)
                results.Item1.Add(Convert.ToInt64(action.GetProperty("ID")));

            var scriptRules = (ElementList)response.Parameters.AccessList("ScriptRules");
            foreach (Element rule in scriptRules)
                results.Item2.Add(Convert.ToInt64(rule.GetProperty("ID")));

            return results;
        }

        /// <summary>
        /// An iterator: nothing is sent until the caller starts enumerating, exceptions from the
        /// request surface at that point, and each new enumeration sends the request again.
        /// </summary>
        internal IEnumerable<ScriptLocation> QueryUnityScriptConsumers(long projectID)
        {
            Request request = getRequest("QueryUnityScriptConsumers");
            request.AddParameter("ProjectID", projectID);

            Response response = executeRequest(request);

            ElementList scriptLocations = (ElementList)response.Parameters.AccessList("ScriptLocations");

            foreach (Element item in scriptLocations)
                yield return ScriptLocation.FromElement(item);

        }

        /// <summary>
        /// Deferred in the same way as QueryUnityScriptConsumers, for consumers of the library
        /// project.
        /// </summary>
        internal IEnumerable<ScriptLocation> QueryLibraryConsumers(long projectID)
        {
            Request request = getRequest("QueryLibraryConsumers");
            request.AddParameter("ProjectID", projectID);

            Response response = executeRequest(request);

            ElementList scriptLocations = (ElementList)response.Parameters.AccessList("ScriptLocations");

            foreach (Element item in scriptLocations)
                yield return ScriptLocation.FromElement(item);

        }

        /// <summary>
        /// Deferred like the other consumer queries, but keyed by assembly ID instead of project
        /// ID.
        /// </summary>
        internal IEnumerable<ScriptLocation> QueryImportedAssemblyConsumers(long assemblyID)
        {
            Request request = getRequest("QueryImportedAssemblyConsumers");
            request.AddParameter("AssemblyID", assemblyID);

            Response response = executeRequest(request);

            ElementList scriptLocations = (ElementList)response.Parameters.AccessList("ScriptLocations");

            foreach (Element item in scriptLocations)
                yield return ScriptLocation.FromElement(item);
        }
        #endregion

        #region Project Stats
        /// <summary>
        /// Returns the stats for one project version, or an empty ScriptMetrics for the project
        /// when the response has no ProjectStats.
        /// </summary>
        internal ScriptMetrics GetMetricsForProjectVersion(CodeProject project)
        {
            Request request = getRequest("GetStatsForProjectVersion");
            request.AddParameter("id", project.ID);
            request.AddParameter("version", project.Version);
            Response response = executeRequest(request);

            if (response["ProjectStats"] != null)
            {
                Element metricsElement = (Element)response.Parameters.AccessElement("ProjectStats");
                return getScriptMetricsFromElement(project, metricsElement);
            }
            else
            {
                return new ScriptMetrics(project);
            }
        }

        /// <summary>
        /// Same as GetMetricsForProjectVersion, except that the request names only the project ID
        /// and calls GetStatsForAllProjectVersions.
        /// </summary>
        internal ScriptMetrics GetMetricsForAllProjectVersions(CodeProject project)
        {
            Request request = getRequest("GetStatsForAllProjectVersions");
            request.AddParameter("id", project.ID);
            Response response = executeRequest(request);

            if (response["ProjectStats"] != null)
                return getScriptMetricsFromElement(project, (Element)response.Parameters.AccessElement("ProjectStats"));
            else
                return new ScriptMetrics(project);
        }

        /// <summary>
        /// Clears the stored statistics for the project; nothing changes locally.
        /// </summary>
        internal void ClearStats(CodeProject project)
        {
            Request request = getRequest("ClearStats");
            request.AddParameter("id", project.ID);
            this.executeRequest(request);
        }
        #endregion Project Stats

        #region Helper Methods
        /// <summary>
        /// The single-request path most methods use, so every response is validated before its
        /// values are read. Batched requests and stream transfers call the client's Execute
        /// directly.
        /// </summary>
        private Response executeRequest(Request request)
        {
            Response response = _unityServiceClient.Execute(request);
            response.Validate();
            return response;
        }

        /// <summary>
        /// Returns a standard service request for a method in the UnityConfiguration service.
        /// </summary>
        /// <param name="serviceMethod">The function we will execute on the server side.</param>
        /// <returns>A request object for the UnityConfiguration service provider.</returns>
        private Request getRequest(string serviceMethod)
        {
            // For serviceMethod GetIcons this gives provider UnityConfiguration and name
            // Configuration\GetIcons.
            string serviceClassAndMethod = "Configuration" + @"\" + serviceMethod;
            return getRequestWithAuthToken("UnityConfiguration", serviceClassAndMethod);
        }
        
        private Request getRequest(string serviceClass, string serviceMethod)
        {
            // For example, ImportProcess and GetUsedNames give ImportProcess\GetUsedNames under
            // the UnityConfiguration provider.
            string serviceClassAndMethod = serviceClass + @"\" + serviceMethod;
            return getRequestWithAuthToken("UnityConfiguration", serviceClassAndMethod);
        }

        /// <summary>
        /// Only sets the provider and the method name on a new Request; the WorkView methods call
        /// it directly to use the Workview provider.
        /// </summary>
        private Request getRequestWithAuthToken(string serviceProvider, string method)
        {
            Request request = new Request();
            request.ServiceProvider = serviceProvider;
            request.Name = method;
            return request;
        }

        /// <summary>
        /// GAC references are identified by name, hash and runtime, and all other types by
        /// assemblyID alone. The references parameter is always added, and is empty when the list
        /// is empty.
        /// </summary>
        private void addReferencesToRequest(Request request, List<ProjectReference> references)
        {
            ElementList refs = new ElementList("Reference");

            foreach (ProjectReference pr in references)
            {
                Element e = new Element("Reference");

                if (pr.Type == AssemblyType.Gac)
                {
					e.SetProperty("name", pr.FullName);
                    e.SetProperty("hash", pr.Hash);
                    e.SetProperty("runtime", pr.RuntimeVersion);
                }
                else
                {
                    e.SetProperty("assemblyID", pr.AssemblyID);
                }

                refs.Add(e);
            }

            request.AddParameter("references", refs);
        }

        /// <summary>
        /// Builds the operations list; a null input gives an empty list, and each operation type is
        /// sent as a long.
        /// </summary>
        private void addScriptedOperationsToRequest(Request request, List<ScriptedOperation> scriptedOperations)
        {
            ElementList scriptOps = new ElementList("ScriptedOperations");

            if (scriptedOperations != null)
            {
                foreach (ScriptedOperation op in scriptedOperations)
                {
                    Element e = new Element("ScriptedOperation");

                    e.SetProperty("id", op.ID);
                    e.SetProperty("name", op.Name);
                    e.SetProperty("className", op.HandlerClassName);
                    e.SetProperty("interfaceName", op.InterfaceName);
                    e.SetProperty("type", (long)op.Type);

                    scriptOps.Add(e);
                }
            }

            request.AddParameter("operations", scriptOps);
        }

        /// <summary>
        /// Uploads the assembly before the request is executed, then adds the stream list, the
        /// upload tag, the full name, the DLL hash and the runtime version.
        /// </summary>
        private void addAssemblyToRequest(Request request, CompiledAssembly assembly)
        {
            string uploadTag;
            StreamedFileList streamFiles = uploadAssembly(assembly, out uploadTag);
            request.AddParameter("streamedData", streamFiles);
            request.AddParameter("uploadTag", uploadTag);

            request.AddParameter("name", assembly.FullName);
            request.AddParameter("hash", assembly.GetDllHash());
            request.AddParameter("runtime", assembly.RuntimeVersion);
        }

        /// <summary>
        /// Adds a compiled script to an existing project, it is never created as new.
        /// This is to handle updating of unity streams when a script is published.
        /// </summary>
        /// <param name="request">the request to add the assembly to</param>
        /// <param name="assembly">the compiled assembly to add to the request</param>
        private void addCompiledAssemblyToRequest(Request request, CompiledAssembly assembly)
        {
            string uploadTag;
            StreamedFileList streamFiles = uploadAssembly(assembly, out uploadTag);
            request.AddParameter("streamedData", streamFiles);
            request.AddParameter("uploadTag", uploadTag);

            request.AddParameter("name", assembly.FullName);
            request.AddParameter("hash", assembly.GetDllHash());
            request.AddParameter("runtime", assembly.RuntimeVersion);

            // Only the first handler is sent, with its class and interface names; with no
            // handlers, the handler parameter is left out.
            if (assembly.Handlers != null && assembly.Handlers.Count > 0)
            {
                Element handlerElem = new Element("handler");
                UnityHandler handler = assembly.Handlers[0];
                handlerElem.SetProperty("Class", handler.Class);
                var interfaces = new ElementList("Interface");
                foreach (string interfaceName in handler.Interfaces)
                {
                    var interfaceElem = new Element("Interface");
                    interfaceElem.SetProperty("Name", interfaceName);
                    interfaces.Add(interfaceElem);
                }
                handlerElem.SetProperty("Interfaces", interfaces);
                request.AddParameter("handler", handlerElem);
            }
        }

        /// <summary>
        /// Drops entries for which getProjectFromElement returns null, so empty elements do not
        /// appear as projects.
        /// </summary>
        private List<CodeProject> getProjectListFromElementList(ElementList elemList)
        {
            List<CodeProject> projectList = new List<CodeProject>();

            foreach (Element elem in elemList)
            {
                CodeProject project = getProjectFromElement(elem);
                if (project != null)
                {
                    projectList.Add(project);
                }
            }

            return projectList;
        }

        /// <summary>
        /// Each kept project must have an Interfaces list, since a missing one leaves the as cast
        /// null and the loop throws; a repeated project makes Add throw.
        /// </summary>
        private Dictionary<CodeProject, HashSet<string>> getProjectListAndInterfaceNamesFromElementList(ElementList el)
        {
            var dictionary = new Dictionary<CodeProject, HashSet<string>>();
            foreach (Element elem in el)
            {
                CodeProject project = getProjectFromElement(elem);
                if (project != null)
                {
                    var interfaceNames = new HashSet<string>();
                    ElementList interfaceList = elem["Interfaces"] as ElementList;
                    foreach (Element interfaceElem in interfaceList)
                    {
                        interfaceNames.Add(interfaceElem["InterfaceName"].ToString());
                    }

                    dictionary.Add(project, interfaceNames);
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Returns null for a null element or one with no properties, which is how empty project
        /// results appear in single-project and list lookups. Language and Type are numbers cast to
        /// the enums, and modified is converted from epoch time.
        /// </summary>
        private CodeProject getProjectFromElement(Element elem)
        {
            if (elem == null)
                return null;

            if (elem.Properties.Count == 0)
            {
                return null;
            }

            int projectLanguage = (int)Convert.ToInt64(elem.GetProperty("Language"));
            ProjectType projectType = (ProjectType)Convert.ToInt64(elem.GetProperty("Type"));

            return new CodeProject((ScriptLanguage)projectLanguage, projectType)
            {
                ID = Convert.ToInt64(elem.GetProperty("id")),
                Version = Convert.ToInt64(elem.GetProperty("version")),
                Name = Convert.ToString(elem.GetProperty("name")),
                Description = Convert.ToString(elem.GetProperty("Description")),
                CanModify = Convert.ToBoolean(elem.GetProperty("CanModify")),
                CanView = Convert.ToBoolean(elem.GetProperty("CanView")),
                LastModified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(elem.GetProperty("modified"))),
                AssemblyID = Convert.ToInt64(elem.GetProperty("assemblyid")),
                Status = (ProjectVersionStatus)Convert.ToInt32(elem.GetProperty("Status")),
            };
        }

        /// <summary>
        /// Reads the codeFiles list and downloads each file's text with its own
        /// FileDownloadProcess, decoding it as UTF-16. Each CodeFile goes into whichever of the two
        /// targets is non-null, or into both; with both null, the files are downloaded and dropped.
        /// </summary>
        private void getCodeFilesFromElementList(Response response, CodeFileCollection codeFileList, List<CodeFile> codeFileList2)
        {
            ElementList el = response.Parameters.AccessList("codeFiles") as ElementList;
            foreach (Element elem in el)
            {
                long id = Convert.ToInt64(elem.GetProperty("ID"));
                long version = Convert.ToInt64(elem.GetProperty("Version"));
                string name = Convert.ToString(elem.GetProperty("Name"));
                string streamID = Convert.ToString(elem.GetProperty("streamID"));
                string code;
                using (MemoryStream memStream = new MemoryStream())
                {
                    var process = new FileDownloadProcess(new Guid(streamID), memStream, new byte[BUFFER_SIZE], false);
                    _unityServiceClient.Execute(process);
                    code = Encoding.Unicode.GetString(memStream.ToArray());
                }

                CodeFile codeFile = new CodeFile(id, version, name, code);
                if (codeFileList != null)
                {
                    codeFileList.Add(codeFile);
                }
                if (codeFileList2 != null)
                {
                    codeFileList2.Add(codeFile);
                }
            }
        }

		/// <summary>
		/// Builds a reference from every field of the element, including the library ID and version
		/// and the status. Any conversion failure propagates, and GetProjectData catches it when
		/// told to continue.
		/// </summary>
		internal ProjectReference GetReferenceFromElement(Element elem)
		{
			long id = Convert.ToInt64(elem.GetProperty("id"));
			string name = Convert.ToString(elem.GetProperty("name"));
			string displayName = Convert.ToString(elem.GetProperty("displayName"));
			string description = Convert.ToString(elem.GetProperty("description"));
			AssemblyType type = (AssemblyType)Convert.ToInt64(elem.GetProperty("type"));
			string hash = Convert.ToString(elem.GetProperty("hash"));
			string runtime = Convert.ToString(elem.GetProperty("runtime"));
			string fileName = Convert.ToString(elem.GetProperty("fileName"));
			DateTime modified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(elem.GetProperty("modified")));
			long libraryID = Convert.ToInt64(elem.GetProperty("LibraryID"));
			long libraryVersion = Convert.ToInt64(elem.GetProperty("LibraryVersion"));
			AssemblyStatus statusValue = (AssemblyStatus)Convert.ToInt64(elem.GetProperty("status"));
			return new ProjectReference(id, name, displayName, description, type, hash, runtime, fileName, modified, libraryID, libraryVersion) { Status = statusValue };
		}

		/// <summary>
		/// Retry path used by GetProjectData after GetReferenceFromElement has failed: only GAC
		/// entries are rebuilt, as error-loaded references that carry the load error text. Any
		/// exception here, including one while reading the type, gives null, and the caller then
		/// only records the message.
		/// </summary>
		private ProjectReference TryGetErrorLoadedGacReferenceFromElement(Element elem, string loadError)
		{
			try
			{
				AssemblyType type = (AssemblyType)Convert.ToInt64(elem.GetProperty("type"));
				if (type != AssemblyType.Gac)
				{
					return null; // Only GAC references may be "Error Loaded" in this way.
				}

				long id = Convert.ToInt64(elem.GetProperty("id"));
				string name = Convert.ToString(elem.GetProperty("name"));
				string displayName = Convert.ToString(elem.GetProperty("displayName"));
				string description = Convert.ToString(elem.GetProperty("description"));
				string hash = Convert.ToString(elem.GetProperty("hash"));
				string runtime = Convert.ToString(elem.GetProperty("runtime"));
				string fileName = Convert.ToString(elem.GetProperty("fileName"));
				DateTime modified = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(elem.GetProperty("modified")));
				long libraryID = Convert.ToInt64(elem.GetProperty("LibraryID"));
				long libraryVersion = Convert.ToInt64(elem.GetProperty("LibraryVersion"));
				AssemblyStatus statusValue = (AssemblyStatus)Convert.ToInt64(elem.GetProperty("status"));

				// Note that this is a special GAC reference, with a set *LoadError* property that is used in the UI.
				var reference = ProjectReference.FromErrorLoadedReference(id, name, displayName, description, type, hash, runtime, fileName, modified, libraryID, libraryVersion, loadError);
				reference.Status = statusValue;
				return reference;
			}
			catch
			{
				return null;
			}
		}

        /// <summary>
        /// Converts rights elements into CodeRights, keeping each group's ID and name and the flags
        /// read from rights; the list must be present.
        /// </summary>
        private List<CodeRights> getCodeRightsFromElementList(ElementList elemList)
        {
			List<CodeRights> fullList = new List<CodeRights>(elemList.Count);

            foreach (Element elem in elemList)
            {
                long userGroupID = Convert.ToInt64(elem.GetProperty("userGroupID"));
                string userGroupName = Convert.ToString(elem.GetProperty("userGroupName"));
                long securityFlags = Convert.ToInt64(elem.GetProperty("rights"));
                fullList.Add(new CodeRights(userGroupID, userGroupName, securityFlags));
            }

            return fullList;
        }

        /// <summary>
        /// UpdateTime is epoch time that is marked as UTC and converted to the local time zone; the
        /// counts and the average execution time are passed through unchanged.
        /// </summary>
        private ScriptMetrics getScriptMetricsFromElement(CodeProject project, Element eMetrics)
        {
            long time = Convert.ToInt64(eMetrics["UpdateTime"]);
            long executionCount = Convert.ToInt64(eMetrics["ExecutionCount"]);
            long exceptionCount = Convert.ToInt64(eMetrics["ExceptionCount"]);
            long averageExecutionTime = Convert.ToInt64(eMetrics["AverageExecutionTime"]);

            DateTime serverTime = DateTime.SpecifyKind(Meldanix.Public.Utility.EpochToDateTime(time), DateTimeKind.Utc);
            DateTime localTime = serverTime.ToLocalTime();

			return new ScriptMetrics(project, localTime, executionCount, exceptionCount, averageExecutionTime);
        }

        #endregion
        #region IDisposable
		/// <summary>
		/// Releases the client once, and the disposed flag turns later calls into no-ops. Only the
		/// public Dispose calls this, and it always passes true.
		/// </summary>
		private void Dispose(Boolean disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					if (_unityServiceClient != null)
					{
						_unityServiceClient.Dispose();
					}
				}
				disposed = true;
			}
		}

		private bool disposed;

		/// <summary>
		/// Releases the service client.
		/// </summary>
		public void Dispose()
		{
			// There is no finalizer, so the client is released only when Dispose is called.
			Dispose(true);
		}
		#endregion
    }
	#endregion ServiceAccess
}
