/*
 * Exposes Unity configuration work as service methods: connection strings, configuration items,
 * user-group security, imported assemblies, script projects and their versions, publishing,
 * client-script commands, templates and usage statistics. Every service method first requires a
 * session, then calls one of two private guards: administrator only, or administrator or
 * developer. Request values are read from SoaRequest, handed to data classes such as Project,
 * ProjectVersion, AssemblyInfo and UnityConnectionInfo, and written back as Elements on
 * SoaResponse. Binary payloads travel through the shared stream pool: a StreamedFileList is
 * registered, written by entry ID, then bound to streams from ConfigurationServiceModel before it
 * is added to the response. Most changes write audit entries once the change itself has gone
 * through.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Core.Audit;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Core.UserCommands;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;
using Meldanix.Unity;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.Compilation;
using Meldanix.Unity.Common.ScriptLookup;
using static Meldanix.Unity.Diagnostics;
using Meldanix.Common.Core;
using Microsoft.Extensions.Logging;


using static Meldanix.Public.Utility;

namespace Meldanix.Core.Unity.Services
{
    [ServiceClass(typeof(UnityConfigurationProvider), "Configuration")]
    internal class ConfigurationService : ServiceClassBase
    {
        /// <summary>
        /// Each call builds a new model bound to this service's current request and response.
        /// getAssemblyBytes, for example, uses one instance to write fragments and a second one to
        /// fetch the streams.
        /// </summary>
        private ConfigurationServiceModel getServiceModelInstance()
        {
            return new ConfigurationServiceModel(this, this.SoaRequest, this.SoaResponse);
        }

        /// <summary>
        /// Serializes the list with whatever element builder ElementBuilderFactory supplies for T,
        /// so the element shape is decided by that builder and not here.
        /// </summary>
        private static ElementList ToElementList<T>(IList<T> ItemList)
        {
            return ElementBuilderFactory.GetElementBuilder<T>().CreateElementList(ItemList);
        }

        /// <summary>
        /// Tells updateConfigurationItem whether any stored field differs from the request, so an
        /// unchanged item is never rewritten. Scope, value, description and mask are compared
        /// exactly; only the name gets special handling.
        /// </summary>
        private bool ItemChanged(UnityConfigurationItem configItem, long scopeId, string name, string value, string desc, bool isMasked)
        {
            // IsMasked is stored as a number, so the flag becomes 1 or 0 before it is compared.
            long maskedFlag = isMasked ? 1 : 0;

            if (configItem.ScopeId != scopeId)
                return true;
            // The requested name is trimmed and compared case-insensitively: a stored Timeout
            // against a requested " timeout " counts as unchanged. A change that only alters
            // casing or padding is therefore never saved. A null name stays null after ?.Trim()
            // and then matches only a null stored name.
            if (!string.Equals(configItem.Name, name?.Trim(), StringComparison.InvariantCultureIgnoreCase))
                return true;
            // Value and description use ordinary string equality, which is ordinal and
            // case-sensitive, so "On" against "on" counts as a change.
            if (configItem.Value != value)
                return true;
            if (configItem.Description != desc)
                return true;
            if (configItem.IsMasked != maskedFlag)
                return true;

            return false;
        }

        /// <summary>
        /// Managers and administrators pass outright. Anyone else needs the UnityAdmin client
        /// privilege, checked with overrides taken into account.
        /// </summary>
        private static bool CheckUnityAdminPrivileges(Session session)
        {
            return session.User.IsManagerOrAdministrator || User.AccessPermissionsWithOverrides(session, ClientPrivilege.UnityAdmin);
        }

        /// <summary>
        /// Checks only the group's own UnityAdmin permission. The manager or administrator shortcut
        /// of the session overload does not apply here.
        /// </summary>
        private static bool CheckUnityAdminPrivileges(UserGroup userGroup)
        {
            return UserGroup.AccessPermissions(userGroup, ClientPrivilege.UnityAdmin);
        }

        /// <summary>
        /// Same shape as the administrator check, but tests the UnityScripts privilege that the
        /// developer guards rely on.
        /// </summary>
        private static bool CheckUnityDeveloperPrivileges(Session session)
        {
            return session.User.IsManagerOrAdministrator || User.AccessPermissionsWithOverrides(session, ClientPrivilege.UnityScripts);
        }

        /// <summary>
        /// Group form of the developer check; getUserGroupMembershipInformation uses it to pick
        /// which groups to report.
        /// </summary>
        private static bool CheckUnityDeveloperPrivileges(UserGroup userGroup)
        {
            return UserGroup.AccessPermissions(userGroup, ClientPrivilege.UnityScripts);
        }

        /// <summary>
        /// Throws instead of returning false, so a service method stops before it reads any input.
        /// The message names the user by display name.
        /// </summary>
        private static void RequireUnityAdminPrivileges(Session session)
        {
            if (!CheckUnityAdminPrivileges(session))
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "{0} is not an authorized Unity Administrator.", session.User.DisplayName));
        }

        /// <summary>
        /// Either privilege is enough; only users with neither administrator nor developer rights
        /// are rejected.
        /// </summary>
        private static void RequireUnityAdminOrDeveloperPrivileges(Session session)
        {
            if (!CheckUnityAdminPrivileges(session) && !CheckUnityDeveloperPrivileges(session))
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "{0} is not an authorized Unity Administrator or Developer.", session.User.DisplayName));
        }

        /// <summary>
        /// Guards operations that change or publish a project. Callers such as setScriptOwner check
        /// for null first, so they can give their own not-found message.
        /// </summary>
        private static void VerifyProjectIsNotDeleted(Project project)
        {
            if (project.IsDeleted)
                throw new InvalidOperationException("Cannot perform operation on a deleted script.");
        }

        /// <summary>
        /// Returns the icon list for the session, serialized by IconUtility's own serializer.
        /// Administrators and developers may call it.
        /// </summary>
        [ServiceMethod("GetIcons")]
        [ServiceParameter("icons", true, ServiceParameterDirection.Out)]
        private void getIcons()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            this.SoaResponse.AddParameter("icons", IconUtility.IconSerializer.CreateElementList(IconUtility.GetIcons(this.Session)));
        }

        /// <summary>
        /// The begin meldanix unity download stream.  Returns the filestreams of the DLL and XML
        /// files to the client for download and execution.
        /// </summary>
        [ServiceMethod("BeginMeldanixUnityDownloadStream")]
        [ServiceParameter("streamedData", false, ServiceParameterDirection.In)]
        [ServiceParameter("name", false, ServiceParameterDirection.In)]
        [ServiceParameter("dll", true, ServiceParameterDirection.Out)]
        [ServiceParameter("dllLength", true, ServiceParameterDirection.Out)]
        [ServiceParameter("xmlDoc", false, ServiceParameterDirection.Out)]
        [ServiceParameter("xmlDocLength", false, "0", ServiceParameterDirection.Out)]
        private void beginMeldanixUnityDownloadStream()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            // Handles the optional automation assembly upload carried by the same request, before
            // the download below is built.
            SetUpAutomationDll();

            // Need to have a dummy Meldanix.Unity.Keyword object loaded prior to constructing the Uri or the LoadKeywordTypesPlugin.dll
            // will not be in the same directory.  We don't auto-update this dll, so we need to keyword object on the client.
            try
            {
                // The object is constructed only for the side effect the comment above describes.
                // Any exception from it is swallowed so the download still goes ahead.
                new Meldanix.Unity.Keyword(null);
            }
            catch
            {
            }

            // The file path comes from the CodeBase URI of the assembly that defines IUnityEvent;
            // LocalPath turns that file URI into a plain file system path.
            Uri uri = new Uri(typeof(Meldanix.Unity.IUnityEvent).Assembly.CodeBase);
            string path = uri.LocalPath;

            // A null result means the file could not be read and aborts the whole call. The XML
            // documentation file next to it is optional.
            byte[] dll = ConfigurationServiceUtility.TryReadPath(path);

            if (dll == null)
                throw new ApplicationException("Failed to read Meldanix.Unity.dll from " + path);

            // The DLL entry is added first, which matters because streams are matched back to list
            // entries by index further down.
            var dllStreamedFile = new StreamedFile(StreamingType.FastBinary);
            var streamedFileList = new StreamedFileList();
            streamedFileList.Add(dllStreamedFile);
    
            // The documentation file is found by swapping the extension, so a path ending in .dll
            // becomes the same path ending in .xml. A missing or zero-length file is left out of
            // both the list and the response.
            byte[] xmlDoc = ConfigurationServiceUtility.TryReadPath(Path.ChangeExtension(path, ".xml"));
            StreamedFile xmlStreamedFile = null;
            if (xmlDoc != null && xmlDoc.Length > 0)
            {
                xmlStreamedFile = new StreamedFile(StreamingType.FastBinary);
                streamedFileList.Add(xmlStreamedFile);
            }

            // The list has to be in the pool before GetStreamFromPool can find each entry by its
            // ID string.
            Meldanix.Services.StreamService.AddStreamedFileListToPool(streamedFileList);

            Stream dllStream = Meldanix.Services.StreamService.GetStreamFromPool(dllStreamedFile.Id.ToString(), Meldanix.Services.StreamService.StreamingMode.Write);
            // The bytes go into the pooled write streams here. GetStreams afterwards supplies the
            // streams the response will read from.
            dllStream.Write(dll, 0, dll.Length);

            if (xmlStreamedFile != null)
            {
                Stream xmlStream = Meldanix.Services.StreamService.GetStreamFromPool(xmlStreamedFile.Id.ToString(), Meldanix.Services.StreamService.StreamingMode.Write);
                xmlStream.Write(xmlDoc, 0, xmlDoc.Length);
            }

            // GetStreams returns one stream per list entry, in list order, so index i pairs stream
            // i with entry i. The list holds one entry without documentation and two with it.
            List<Stream> streams = this.getServiceModelInstance().GetStreams(streamedFileList);

            for (int i = 0; i < streamedFileList.Count; i++)
                (streamedFileList[i] as StreamedFile).Stream = streams[i];

            this.SoaResponse.AddParameter("dll", dllStreamedFile);
            // Lengths are sent as separate long values so the client knows how many bytes to take
            // from each stream.
            this.SoaResponse.AddParameter("dllLength", dll.LongLength);

            // Without a documentation file neither xmlDoc nor xmlDocLength is added; the
            // xmlDocLength attribute declares a default of "0".
            if (xmlStreamedFile != null)
            {
                this.SoaResponse.AddParameter("xmlDoc", xmlStreamedFile);
                this.SoaResponse.AddParameter("xmlDocLength", xmlDoc.LongLength);
            }
        }

        /// <summary>
        /// Stores an uploaded automation assembly under the requested name. This happens only when
        /// the name is not blank and AssemblyReplacement holds no assembly under that name yet;
        /// otherwise the streamed data in the request is ignored.
        /// </summary>
        private void SetUpAutomationDll()
        {
            string name = base.GetRequestProperty("name", string.Empty);

            if (!string.IsNullOrWhiteSpace(name) &&
                !AssemblyReplacement.AutomationAssemblyExists(name))
            {
                List<Stream> streamList;
                StreamedFileList streamedFileList;
                // The upload arrives in the streamedData parameter. The model resolves that
                // parameter to its streams and to the pooled list that owns them.
                getServiceModelInstance().GetStreams("streamedData", out streamList, out streamedFileList);

                byte[] bytes = null;
                // Only the first stream is used. A null stream leaves bytes null, and null is
                // still passed to AddAutomationAssembly.
                Stream stream = streamList[0];
                if (stream != null)
                {
                    // The buffer is sized from stream.Length and filled with one Read call, after
                    // which the stream is closed.
                    bytes = new byte[stream.Length];
                    stream.Read(bytes, 0, bytes.Length);
                    stream.Close();
                }

                // StreamedFileList are grouped in the StreamPool object using the
                // string representation of its GUID...We can remove the pooled
                // StreamedFileList for the DLL after we've updated it's containing bytes.
                Meldanix.Services.StreamService.RemoveStreamedFileListFromPool(streamedFileList);


                // Send the bytes of the uploaded assembly to the
                // AssemblyReplacement helper class.
                AssemblyReplacement.AddAutomationAssembly(name, bytes);
            }
        }


        /// <summary>
        /// The get settings.
        /// </summary>
        [ServiceMethod("GetSettings")]
        [ServiceParameter("fileName", true, ServiceParameterDirection.Out)]
        [ServiceParameter("projVerComments", true, ServiceParameterDirection.Out)]
        [ServiceParameter("projName", true, ServiceParameterDirection.Out)]
        [ServiceParameter("projDescription", true, ServiceParameterDirection.Out)]
        [ServiceParameter("operationName", true, ServiceParameterDirection.Out)]
        [ServiceParameter("connStrName", true, ServiceParameterDirection.Out)]
        [ServiceParameter("connStrValue", true, ServiceParameterDirection.Out)]
        [ServiceParameter("connStrDesc", true, ServiceParameterDirection.Out)]
        [ServiceParameter("configItemName", true, ServiceParameterDirection.Out)]
        [ServiceParameter("configItemValue", true, ServiceParameterDirection.Out)]
        [ServiceParameter("configItemDesc", true, ServiceParameterDirection.Out)]
        [ServiceParameter("clientDisplayName", true, ServiceParameterDirection.Out)]
        [ServiceParameter("clientDisplayHelpText", true, ServiceParameterDirection.Out)]
        [ServiceParameter("isUnityAdmin", true, ServiceParameterDirection.Out)]
        [ServiceParameter("userId", true, ServiceParameterDirection.Out)]
        private void getSettings()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);
            // Reads every text field length in one call and returns each under its own output
            // name, together with the caller's administrator flag and user ID. The output names
            // differ from the local names in places: configNameLength goes out as configItemName,
            // for example.
            DataUtility.GetTextFieldLengths(
                                out long fileNameLength,
                                out long projVerCommentsLength,
                                out long projNameLength,
                                out long projDescriptionLength,
                                out long operationNameLength,
                                out long connStrNameLength,
                                out long connStrValueLength,
                                out long connStrDescLength,
                                out long configNameLength,
                                out long configValueLength,
                                out long configDescLength,
                                out long clientDisplayName,
                                out long clientDisplayHelpText);

            base.SoaResponse.AddParameter("fileName", fileNameLength);
            base.SoaResponse.AddParameter("projVerComments", projVerCommentsLength);
            base.SoaResponse.AddParameter("projName", projNameLength);
            base.SoaResponse.AddParameter("projDescription", projDescriptionLength);
            base.SoaResponse.AddParameter("operationName", operationNameLength);
            // isUnityAdmin reflects the administrator check alone. A developer-only user gets
            // false here, even though this call let them in.
            base.SoaResponse.AddParameter("isUnityAdmin", CheckUnityAdminPrivileges(Session));
            base.SoaResponse.AddParameter("userId", Session.User.ID);
            base.SoaResponse.AddParameter("connStrName", connStrNameLength);
            base.SoaResponse.AddParameter("connStrValue", connStrValueLength);
            base.SoaResponse.AddParameter("connStrDesc", connStrDescLength);
            base.SoaResponse.AddParameter("configItemName", configNameLength);
            base.SoaResponse.AddParameter("configItemValue", configValueLength);
            base.SoaResponse.AddParameter("configItemDesc", configDescLength);
            base.SoaResponse.AddParameter("clientDisplayName", clientDisplayName);
            base.SoaResponse.AddParameter("clientDisplayHelpText", clientDisplayHelpText);
        }

        #region Connection info
        /// <summary>
        /// The get all connection infos.
        /// </summary>
        [ServiceMethod("GetAllConnectionInfos")]
        [ServiceParameter("connectionInfos", true, ServiceParameterDirection.Out)]
        private void getAllConnectionInfos()
        {
            ServiceUtility.RequireSession(this.Session);
            // Connection strings are administrator-only throughout this region: listing, scopes,
            // create, read, update, delete and test all require UnityAdmin.
            RequireUnityAdminPrivileges(this.Session);

            var connectionInfos = UnityConnectionInfo.ReadAll(this.Session);
            // The element shape comes from the builder registered for UnityConnectionInfo.
            ElementList connectionInfoElements = ElementBuilderFactory.GetElementBuilder<UnityConnectionInfo>().CreateElementList(connectionInfos);
            base.SoaResponse.AddParameter("connectionInfos", connectionInfoElements);
        }

        /// <summary>
        /// The get editable connection string scopes.
        /// </summary>
        [ServiceMethod("GetEditableConnectionStringScopes")]
        [ServiceParameter("scopes", true, ServiceParameterDirection.Out)]
        private void getEditableConnectionStringScopes()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            // Returns the scopes this session may edit, for choosing where a new connection string
            // is stored.
            var scopes = UnityConnectionInfo.GetEditableItemScopes(this.Session);
            base.SoaResponse.AddParameter("scopes", ToElementList<ItemScope>(scopes));
        }

        /// <summary>
        /// The create connection info.
        /// </summary>
        [ServiceMethod("CreateConnectionInfo")]
        [ServiceParameter("connectionType", true, ServiceParameterDirection.In)]
        [ServiceParameter("connectionName", true, ServiceParameterDirection.In)]
        [ServiceParameter("connectionString", true, ServiceParameterDirection.In)]
        [ServiceParameter("connectionDescription", true, ServiceParameterDirection.In)]
        [ServiceParameter("scopeId", true, ServiceParameterDirection.In)]
        [ServiceParameter("id", true, ServiceParameterDirection.Out)]
        private void createConnectionInfo()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            // The type arrives as a number, is converted to Int32 and cast to the enum. A cast
            // does not check that the value is a defined member, so an undefined number passes
            // through as is.
            var connType = (UnityConnectionInfo.ConnectionTypeEnum)Meldanix.Common.OnBaseUtility.ConvertToInt32(this.SoaRequest.Parameters.Values["connectionType"]);
            var connName = Convert.ToString(this.SoaRequest.Parameters.Values["connectionName"]);
            var connString = Convert.ToString(this.SoaRequest.Parameters.Values["connectionString"]);
            var description = Convert.ToString(this.SoaRequest.Parameters.Values["connectionDescription"]);
            // Convert.ToInt64 and Convert.ToString turn a missing (null) value into 0 or an empty
            // string rather than throwing.
            var scopeId = Convert.ToInt64(this.SoaRequest.Parameters.Values["scopeId"]);

            // A non-positive ID from Store counts as failure. The throw comes before any audit
            // entry, so a failed create leaves no log.
            var newId = UnityConnectionInfo.Store(this.Session, connType, connName, connString, description, scopeId);
            if (newId <= 0)
                throw new InvalidOperationException("Failed to create the connection string.");

            // Each connection-string change writes two entries, one to the configuration log and
            // one to the security log, both carrying the name and the new ID.
            var configLogEntry = AuditEntry.NewEntry<ConnectionStrings.LogConfigItem.Created>(this.Session);
            configLogEntry.Name = connName;
            configLogEntry.ItemId = newId;
            configLogEntry.Save();

            var securityLogEntry = AuditEntry.NewEntry<ConnectionStrings.LogSecurityItem.Created>(this.Session);
            securityLogEntry.Name = connName;
            securityLogEntry.ItemId = newId;
            securityLogEntry.Save();

            this.SoaResponse.AddParameter("id", newId);
        }

        [ServiceMethod("DeleteConnectionInfo")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        private void deleteConnectionInfo()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);

            // The record is loaded before it is deleted, so its name and ID are still available
            // for the audit entries afterwards. An unknown ID throws and nothing is deleted.
            var connInfo = UnityConnectionInfo.GetConnectionInfo(this.Session, id);
            if (connInfo == null)
                throw new InvalidOperationException(string.Format("Unable to find connection string #{0}.", id));

            UnityConnectionInfo.Delete(this.Session, id);

            var configLogEntry = AuditEntry.NewEntry<ConnectionStrings.LogConfigItem.Deleted>(this.Session);
            configLogEntry.Name = connInfo.Name;
            configLogEntry.ItemId = connInfo.Id;
            configLogEntry.Save();

            var securityLogEntry = AuditEntry.NewEntry<ConnectionStrings.LogSecurityItem.Deleted>(this.Session);
            securityLogEntry.Name = connInfo.Name;
            securityLogEntry.ItemId = connInfo.Id;
            securityLogEntry.Save();
        }

        [ServiceMethod("TestConnectionInfo")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("result", true, ServiceParameterDirection.Out)]
        private void testConnectionInfo()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            // success starts false and turns true only after Open returns. A missing record, an
            // unrecognised type and any exception therefore all report false.
            bool success = false;

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);

            var connInfo = UnityConnectionInfo.GetConnectionInfo(this.Session, id);
            if (connInfo == null)
            {
                // An unknown ID is only logged as a warning and still answers with result false,
                // unlike delete and update, which throw.
                Logger.ILogger.LogTraceProfile(LogLevel.Warning, "Unable to locate connection with id " + id);
            }
            else
            {
                try
                {
                    System.Data.Common.DbConnection conn;
                    // Each stored connection type maps to its provider's connection class, and the
                    // stored connection string is passed in unchanged.
                    switch (connInfo.ConnectionType)
                    {
                        case UnityConnectionInfo.ConnectionTypeEnum.ODBC:
#pragma warning disable CC0022, S3971
                            conn = new System.Data.Odbc.OdbcConnection(connInfo.ConnectionString);
                            break;

                        case UnityConnectionInfo.ConnectionTypeEnum.Sql:
                            conn = new System.Data.SqlClient.SqlConnection(connInfo.ConnectionString);
                            break;

                        case UnityConnectionInfo.ConnectionTypeEnum.OleDb:
                            conn = new System.Data.OleDb.OleDbConnection(connInfo.ConnectionString);
                            break;
#pragma warning restore CC0022, S3971

                        // A type outside the three known providers leaves conn null, so no
                        // connection is attempted and the result stays false.
                        default:
                            Logger.ILogger.LogTraceProfile(LogLevel.Warning, "Unrecognized connection type: " + connInfo.ConnectionType);
                            conn = null;
                            break;
                    }

                    if (conn != null)
                    {
                        // The using block disposes the connection whether Open succeeds or throws.
                        using (conn)
                        {
                            conn.Open();
                            success = true;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // The full exception text goes only to the log; the client sees just the false
                    // result.
                    Logger.ILogger.LogTraceProfile(LogLevel.Warning, exc.ToString());
                    success = false;
                }
            }

            this.SoaResponse.AddParameter("result", success);
        }

        [ServiceMethod("UpdateConnectionInfo")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("connectionName", true, ServiceParameterDirection.In)]
        [ServiceParameter("connectionType", true, ServiceParameterDirection.In)]
        [ServiceParameter("connectionString", true, ServiceParameterDirection.In)]
        [ServiceParameter("connectionDescription", true, ServiceParameterDirection.In)]
        [ServiceParameter("scopeId", true, ServiceParameterDirection.In)]
        private void updateConnectionInfo()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            UnityConnectionInfo.ConnectionTypeEnum connType = (UnityConnectionInfo.ConnectionTypeEnum)Meldanix.Common.OnBaseUtility.ConvertToInt32(this.SoaRequest.Parameters.Values["connectionType"]);
            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var scopeId = Convert.ToInt64(this.SoaRequest.Parameters.Values["scopeId"]);
            var connName = Convert.ToString(this.SoaRequest.Parameters.Values["connectionName"]);
            var connString = Convert.ToString(this.SoaRequest.Parameters.Values["connectionString"]);
            var description = Convert.ToString(this.SoaRequest.Parameters.Values["connectionDescription"]);

            // The record is read before the update, so the audit entries carry the name it had
            // before this change, not the new name from the request.
            var connInfo = UnityConnectionInfo.GetConnectionInfo(this.Session, id);
            if (connInfo == null)
                throw new InvalidOperationException(string.Format("Unable to find connection string #{0}.", id));

            // Update takes the name before the type, unlike Store, which takes the type first.
            UnityConnectionInfo.Update(this.Session, id, connName, connType, connString, description, scopeId);

            var configLogEntry = AuditEntry.NewEntry<ConnectionStrings.LogConfigItem.Changed>(this.Session);
            configLogEntry.Name = connInfo.Name;
            configLogEntry.ItemId = connInfo.Id;
            configLogEntry.Save();

            var securityLogEntry = AuditEntry.NewEntry<ConnectionStrings.LogSecurityItem.Changed>(this.Session);
            securityLogEntry.Name = connInfo.Name;
            securityLogEntry.ItemId = connInfo.Id;
            securityLogEntry.Save();
        }

        [ServiceMethod("ReadConnectionInfo")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("connectionName", true, ServiceParameterDirection.Out)]
        [ServiceParameter("connectionType", true, ServiceParameterDirection.Out)]
        [ServiceParameter("connectionString", true, ServiceParameterDirection.Out)]
        [ServiceParameter("connectionDescription", true, ServiceParameterDirection.Out)]
        [ServiceParameter("scopeId", true, ServiceParameterDirection.Out)]
        [ServiceParameter("scopeName", true, ServiceParameterDirection.Out)]
        private void readConnectionInfo()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);

            // Returns every stored field, including the raw connection string and the resolved
            // scope name.
            var connInfo = UnityConnectionInfo.GetConnectionInfo(this.Session, id);

            this.SoaResponse.AddParameter("connectionName", connInfo.Name);
            this.SoaResponse.AddParameter("connectionType", connInfo.ConnectionType);
            this.SoaResponse.AddParameter("connectionString", connInfo.ConnectionString);
            this.SoaResponse.AddParameter("connectionDescription", connInfo.Description);
            this.SoaResponse.AddParameter("scopeId", connInfo.ScopeId);
            this.SoaResponse.AddParameter("scopeName", connInfo.ScopeName);
        }
        #endregion

        #region Configuration Items
        [ServiceMethod("GetAllConfigurationItems")]
        [ServiceParameter("configItems", true, ServiceParameterDirection.Out)]
        private void getAllConfigurationItems()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session); // Developers need to be able to view config items

            // Only items this session may view are returned, each with its scope name attached.
            var items = UnityConfigurationItem.GetAllViewableItemsWithScopeName(this.Session);
            this.SoaResponse.AddParameter("configItems", ToElementList(items));
        }

        [ServiceMethod("GetEditableConfigurationItemScopes")]
        [ServiceParameter("scopes", true, ServiceParameterDirection.Out)]
        private void getEditableConfigurationItemScopes()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session); // Developers need to be able to modify config items

            // Returns the scopes this session may create or move configuration items into.
            var scopes = UnityConfigurationItem.GetEditableItemScopes(this.Session);
            this.SoaResponse.AddParameter("scopes", ToElementList(scopes));
        }

        [ServiceMethod("CreateConfigurationItem")]
        [ServiceParameter("scopeId", true, ServiceParameterDirection.In)]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("value", true, ServiceParameterDirection.In)]
        [ServiceParameter("desc", true, ServiceParameterDirection.In)]
        [ServiceParameter("isMasked", false, ServiceParameterDirection.In)]
        [ServiceParameter("id", true, ServiceParameterDirection.Out)]
        private void createConfigurationItem()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var scopeId = Convert.ToInt64(this.SoaRequest.Parameters.Values["scopeId"]);
            var name = Convert.ToString(this.SoaRequest.Parameters.Values["name"]);
            var value = Convert.ToString(this.SoaRequest.Parameters.Values["value"]);
            var desc = Convert.ToString(this.SoaRequest.Parameters.Values["desc"]);
            // isMasked is optional and defaults to false when it is absent.
            bool isMasked = SoaRequest.GetParameter<bool>("isMasked", false);

            // Create hands back the new item, and its ID is returned to the client.
            var newItem = UnityConfigurationItem.Create(this.Session, scopeId, name, value, desc, isMasked);

            this.SoaResponse.AddParameter("id", newItem.ID);
        }

        [ServiceMethod("DeleteConfigurationItem")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        private void deleteConfigurationItem()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);

            // The lookup runs with the session. A null result throws before any delete is
            // attempted.
            var item = UnityConfigurationItem.GetItem(this.Session, id);
            if (item == null)
                throw new InvalidOperationException(string.Format("The configuration item #{0} does not exist or the current user has no rights to it.", id));

            UnityConfigurationItem.Delete(this.Session, item);
        }

        [ServiceMethod("UpdateConfigurationItem")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("scopeId", true, ServiceParameterDirection.In)]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("value", true, ServiceParameterDirection.In)]
        [ServiceParameter("desc", true, ServiceParameterDirection.In)]
        [ServiceParameter("isMasked", false, ServiceParameterDirection.In)]
        private void updateConfigurationItem()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var scopeId = Convert.ToInt64(this.SoaRequest.Parameters.Values["scopeId"]);
            var name = Convert.ToString(this.SoaRequest.Parameters.Values["name"]);
            var value = Convert.ToString(this.SoaRequest.Parameters.Values["value"]);
            var desc = Convert.ToString(this.SoaRequest.Parameters.Values["desc"]);

            var item = UnityConfigurationItem.GetItem(this.Session, id);
            if (item == null)
                throw new InvalidOperationException(string.Format("The configuration item #{0} does not exist or the current user has no rights to it.", id));


            // isMasked is read raw here, unlike in create, so that a missing value can be told
            // apart from an explicit false.
            object isMaskedRequestValue = this.SoaRequest.Parameters.Values["isMasked"];
            bool isMasked;
            if (isMaskedRequestValue != null)
            {
                // bool.TryParse accepts true or false in any casing and sets isMasked to false for
                // any other text, so an unparseable value clears the mask.
                bool.TryParse(isMaskedRequestValue.ToString(), out isMasked);
            }
            else
            {
                // the logic actually wants it to be hashed, so if it doesn't say explicitly, we need to not remove it
                // if it was masked already
                isMasked = (item.IsMasked != 0);
            }


            // Only Update the item if it has been changed
            if (ItemChanged(item, scopeId, name, value, desc, isMasked))
                UnityConfigurationItem.Update(this.Session, item, scopeId, name, value, desc, isMasked);
        }
        #endregion

        #region Security Info
        /// <summary>
        /// The get user group list for administrators.
        /// </summary>
        [ServiceMethod("GetUserGroupListForAdmin")]
        [ServiceParameter("usergroups", true, ServiceParameterDirection.Out)]
        private void getUserGroupListForAdmin()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            // Lists every user group in the data source, unlike GetUserGroupList, which goes
            // through ConfigurationServiceUtility.GetUserGroups and is open to developers as well.
            var units = UserGroup.GetUserGroups(this.Session.DataSourceName);
            ElementList groups = ElementBuilderFactory.GetElementBuilder<UserGroup>().CreateElementList(units);
            this.SoaResponse.AddParameter("usergroups", groups);
        }

        /// <summary>
        /// The get user group list.
        /// </summary>
        [ServiceMethod("GetUserGroupList")]
        [ServiceParameter("usergroups", true, ServiceParameterDirection.Out)]
        private void getUserGroupList()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            // The group set comes from ConfigurationServiceUtility.GetUserGroups;
            // GetProjectSecurity uses the same set to decide which rights are visible.
            var units = ConfigurationServiceUtility.GetUserGroups(this.Session);
            ElementList groups = ElementBuilderFactory.GetElementBuilder<UserGroup>().CreateElementList(units);
            this.SoaResponse.AddParameter("usergroups", groups);
        }

        /// <summary>
        /// The get User List.
        /// </summary>
        [ServiceMethod("GetUserList")]
        [ServiceParameter("users", true, ServiceParameterDirection.Out)]
        private void getUserList()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            // Each user becomes a User element that carries only its ID and display name.
            var userList = User.GetUsers(this.Session.DataSourceName);
            var users = new ElementList("Users");
            foreach (var user in userList)
            {
                var userListInfo          = new Element("User");
                userListInfo.SetProperty("ID", user.ID);
                userListInfo.SetProperty("DisplayName", user.DisplayName);
                users.Add(userListInfo);
            }
            this.SoaResponse.AddParameter("users", users);
        }

        /// <summary>
        /// The get user group membership list.
        /// </summary>
        [ServiceMethod("GetUserGroupMembershipList")]
        [ServiceParameter("memberships", true, ServiceParameterDirection.Out)]
        private void getUserGroupMembershipList()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            // Emits one Membership element for each user and group pair. A user in three groups
            // yields three elements, and a user in no group yields none.
            var users = User.GetUsers(this.Session.DataSourceName);
            var memberships = new ElementList("MembershipInfo");
            foreach (var user in users)
            {
                foreach (var userGroup in user.GetUserGroups())
                {
                    var e = new Element("Membership");
                    e.SetProperty("UserID", user.ID);
                    e.SetProperty("GroupID", userGroup.ID);
                    memberships.Add(e);
                }
            }

            this.SoaResponse.AddParameter("memberships", memberships);
        }

        /// <summary>
        /// The get user group membership info
        /// </summary>
        [ServiceMethod("GetUserGroupMembershipInformation")]
        [ServiceParameter("users", true, ServiceParameterDirection.Out)]
        [ServiceParameter("usergroups", true, ServiceParameterDirection.Out)]
        [ServiceParameter("memberships", true, ServiceParameterDirection.Out)]
        private void getUserGroupMembershipInformation()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            // Only groups that themselves hold the UnityAdmin or UnityScripts permission are
            // reported, checked through the group overloads rather than through any session.
            var units = new UserGroupList();
            units.AddRange(
                UserGroup
                    .GetUserGroups(Session.DataSourceName)
                    .FindAll(
                        userGroup => 
                            CheckUnityAdminPrivileges(userGroup) || CheckUnityDeveloperPrivileges(userGroup)
                    )
            );

            ElementList groups = ElementBuilderFactory.GetElementBuilder<UserGroup>().CreateElementList(units);
            this.SoaResponse.AddParameter("usergroups", groups);

            var memberships = new ElementList("MembershipInfo");
            var users = new ElementList("Users");
            HashSet<long> userIDs = new HashSet<long>();

            // The session is copied to a local before the parallel loop, and the lambda reads that
            // local.
            Session session = Session;
            object membershipsLock = new object();
            object usersLock = new object();

            // Groups are processed in parallel, so the order of memberships and users in the
            // response is not fixed from one call to the next.
            Parallel.ForEach(
                units,
                group => {
                    foreach (User user in group.GetUsers(session))
                    {
                        Element e = new Element("Membership");
                        e.SetProperty("UserID", user.ID);
                        e.SetProperty("GroupID", group.ID);

                        lock (membershipsLock)
                        {
                            // Lock used since multiple threads will add to this at one time
                            memberships.AddFast(e);
                        }

                        // A user in several qualifying groups gets one membership per group but
                        // only one User element. The ID set, guarded by its own lock, keeps the
                        // first one seen.
                        lock(usersLock)
                        {
                            if (!userIDs.Contains(user.ID))
                            {
                                Element userListInfo = new Element("User");
                                userListInfo.SetProperty("ID", user.ID);
                                userListInfo.SetProperty("DisplayName", user.DisplayName);
                                users.AddFast(userListInfo);
                                userIDs.Add(user.ID);
                            }
                        }
                    }
                }
            );

            this.SoaResponse.AddParameter("users", users);
            this.SoaResponse.AddParameter("memberships", memberships);
        }

        /// <summary>
        /// The get project security.
        /// </summary>
        [ServiceMethod("GetProjectSecurity")]
        [ServiceParameter("projectID", true, ServiceParameterDirection.In)]
        [ServiceParameter("rights", true, ServiceParameterDirection.Out)]
        [ServiceParameter("hiddenRights", true, ServiceParameterDirection.Out)]
        private void getProjectSecurity()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            // A missing projectID defaults to 0.
            var projectID = this.GetRequestProperty("projectID", 0L);
            var perms = Project.FromID(this.Session, projectID).GetSecurity();
            var rights = new ElementList("ProjectRights");
            var hiddenRights = new ElementList("ProjectRights");

            // Make a copy of the usergroups' list and keep looping control until you're sure the usergroup doesn't exist anymore
            var usergroups = new Dictionary<long, UserGroup>();
            // The dictionary holds the groups this caller is shown. Each group matched below is
            // removed from it, so the final loop adds only groups that have no stored rights.
            foreach (var ug in ConfigurationServiceUtility.GetUserGroups(this.Session))
            {
                usergroups.Add(ug.ID, ug);
            }

            // Setup the project rights
            foreach (var projectSecurity in perms)
            {
                var ele = new Element("ProjectRights");
                var group = projectSecurity.UserGroup;
                ele.SetProperty("userGroupID", group.ID);
                ele.SetProperty("userGroupName", group.Name);
                ele.SetProperty("rights", projectSecurity.SecurityFlags);

                if (usergroups.ContainsKey(projectSecurity.UserGroup.ID))
                {
                    rights.Add(ele);
                    usergroups.Remove(projectSecurity.UserGroup.ID);
                }
                else
                {
                    hiddenRights.Add(ele);
                }
            }

            // Add in missing user groups to the list after determining who has security
            // This will allow the user to assign their rights before saving
            foreach (var ug in usergroups.Values)
            {
                // Every leftover group is listed with rights 0, so the client sees the whole shown
                // set. For example, shown groups A, B and C with stored rights only for B give B
                // with its flags, and A and C with 0.
                var ele = new Element("ProjectRights");
                ele.SetProperty("userGroupID", ug.ID);
                ele.SetProperty("userGroupName", ug.Name);
                ele.SetProperty("rights", 0L);
                rights.Add(ele);
            }

            this.SoaResponse.AddParameter("rights", rights);
            this.SoaResponse.AddParameter("hiddenRights", hiddenRights);
        }

        /// <summary>
        /// The save project security.
        /// </summary>
        [ServiceMethod("SaveProjectSecurity")]
        [ServiceParameter("projectID", true, ServiceParameterDirection.In)]
        [ServiceParameter("rights", true, ServiceParameterDirection.In)]
        private void saveProjectSecurity()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var projectID = this.GetRequestProperty("projectID", 0L);
            var project = Project.FromID(this.Session, projectID);
            // The current rights are copied with ToList before SetSecurity replaces them, so the
            // log step can compare old against new.
            var oldSecurities = project.GetSecurity().ToList();
            var newSecurities = getProjectSecurityFromRequest(project.ID).ToList();
            project.SetSecurity(newSecurities);

            // Changes are logged per group only after the new rights have been stored.
            if (project != null && newSecurities != null && oldSecurities != null)
                LogDeveloperSecurityChanged(project, oldSecurities, newSecurities);
        }

        /// <summary>
        /// The get project security from request.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        private IEnumerable<ProjectSecurity> getProjectSecurityFromRequest(long projectID)
        {
            // Turns the rights list in the request into ProjectSecurity objects for one project;
            // saveProjectSecurity and storeProjectAndTask both hand the result to SetSecurity.
            var perms = new List<ProjectSecurity>();

            var rights = this.GetRequestElementList("rights");
            // Groups are read through GetUserGroupsNoCache, and only IDs found in that list are
            // kept.
            var userGroupList = UserGroup.GetUserGroupsNoCache(this.Session.DataSourceName);
            foreach (Element e in rights)
            {
                var userGroupID = Convert.ToInt64(e.GetProperty("userGroupID"));
                var securityFlags = Convert.ToInt64(e.GetProperty("rights"));

                // Entries with flags 0 are dropped rather than stored, and so are IDs of unknown
                // groups. For example, rights {5: 3, 6: 0, 99: 1} with group 99 unknown keep only
                // group 5 with flags 3.
                if (securityFlags != 0 &&
                    userGroupList.ContainsID(userGroupID))
                {
                    var ps = new ProjectSecurity(Session.DataSourceName);
                    ps.ProjectID = projectID;
                    ps.UserGroup = userGroupList.Find(userGroupID);
                    ps.SecurityFlags = securityFlags;
                    perms.Add(ps);
                }
            }

            return perms;
        }
        #endregion

        #region Assembly Manager
        [ServiceMethod("GetAssemblyID")]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("hash", true, ServiceParameterDirection.In)]
        [ServiceParameter("id", true, ServiceParameterDirection.Out)]
        [ServiceParameter("type", false, ServiceParameterDirection.Out)]
        private void getAssemblyID()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var assemName = Convert.ToString(this.SoaRequest.Parameters.Values["name"]);
            var hashValue = Convert.ToString(this.SoaRequest.Parameters.Values["hash"]);

            // Matches on both hash and full name. When nothing matches, id is -1 and type is left
            // out of the response.
            var assemInfo = AssemblyInfo.FromFullNameAndHash(this.Session, hashValue, assemName);
            if (assemInfo != null)
            {
                base.SoaResponse.AddParameter("id", assemInfo.ID);
                base.SoaResponse.AddParameter("type", (long)assemInfo.AssemblyType);
                return;
            }
            base.SoaResponse.AddParameter("id", -1L);
        }

        [ServiceMethod("GetAssemblyInfo")]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("id", true, ServiceParameterDirection.Out)]
        [ServiceParameter("displayName", false, ServiceParameterDirection.Out)]
        [ServiceParameter("hash", false, ServiceParameterDirection.Out)]
        [ServiceParameter("type", false, ServiceParameterDirection.Out)]
        [ServiceParameter("description", false, ServiceParameterDirection.Out)]
        [ServiceParameter("modified", false, ServiceParameterDirection.Out)]
        private void getAssemblyInfoFromFullName()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var assemName = Convert.ToString(this.SoaRequest.Parameters.Values["name"]);

            // Matches on full name alone. modified is sent as epoch time through DateTimeToEpoch,
            // and id is -1 when nothing is found.
            var assemInfo = AssemblyInfo.FromFullName(this.Session, assemName);
            if (assemInfo != null)
            {
                base.SoaResponse.AddParameter("id", assemInfo.ID);
                base.SoaResponse.AddParameter("displayName", assemInfo.DisplayName);
                base.SoaResponse.AddParameter("hash", assemInfo.HashCode);
                base.SoaResponse.AddParameter("type", (long)assemInfo.AssemblyType);
                base.SoaResponse.AddParameter("description", assemInfo.Description);
                base.SoaResponse.AddParameter("modified", DateTimeToEpoch(assemInfo.LastModified));
                return;
            }
            base.SoaResponse.AddParameter("id", -1L);
        }

        [ServiceMethod("GetAssemblyBytes")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("dll", true, ServiceParameterDirection.Out)]
        [ServiceParameter("dllLength", true, ServiceParameterDirection.Out)]
        [ServiceParameter("pdb", true, ServiceParameterDirection.Out)]
        [ServiceParameter("pdbLength", true, ServiceParameterDirection.Out)]
        [ServiceParameter("xmlDoc", true, ServiceParameterDirection.Out)]
        [ServiceParameter("xmlDocLength", true, ServiceParameterDirection.Out)]
        [ServiceParameter("references", true, ServiceParameterDirection.Out)]
        private void getAssemblyBytes()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            ConfigurationServiceModel model = this.getServiceModelInstance();

            List<byte[]> dllFragments, pdbFragments, xmlFragments;

            long assemblyID = base.GetRequestProperty("id", 0L);
            AssemblyInfo assemblyInfo = AssemblyInfo.FromID(this.Session, assemblyID);
            // The DLL, PDB and documentation arrive as lists of byte fragments; each announced
            // length is the sum of its list's fragment lengths.
            assemblyInfo.GetDataBytes(this.Session, out dllFragments, out pdbFragments, out xmlFragments);

            long dllSize = ConfigurationServiceUtility.GetAggregateLength(dllFragments);
            long pdbSize = ConfigurationServiceUtility.GetAggregateLength(pdbFragments);
            long xmlSize = ConfigurationServiceUtility.GetAggregateLength(xmlFragments);

            var dll = new StreamedFile(StreamingType.FastBinary);
            var pdb = new StreamedFile(StreamingType.FastBinary);
            var xml = new StreamedFile(StreamingType.FastBinary);

            // Three entries are always streamed, in the order DLL, PDB, documentation, matching
            // the three length outputs.
            var streamList = new StreamedFileList();
            streamList.Add(dll);
            streamList.Add(pdb);
            streamList.Add(xml);

            // Registration has to come before WriteFragmentsToStream, which finds each entry by
            // its ID string.
            Meldanix.Services.StreamService.AddStreamedFileListToPool(streamList);

            model.WriteFragmentsToStream(dllFragments, dll.Id.ToString());
            model.WriteFragmentsToStream(pdbFragments, pdb.Id.ToString());
            model.WriteFragmentsToStream(xmlFragments, xml.Id.ToString());

            // A second model instance supplies the read streams, and they are matched to entries
            // by index, as in the download stream.
            List<Stream> streams = this.getServiceModelInstance().GetStreams(streamList);
            for (int i = 0; i < streamList.Count; i++)
                (streamList[i] as StreamedFile).Stream = streams[i];

            this.SoaResponse.AddParameter("dll", dll);
            this.SoaResponse.AddParameter("dllLength", dllSize);
            this.SoaResponse.AddParameter("pdb", pdb);
            this.SoaResponse.AddParameter("pdbLength", pdbSize);
            this.SoaResponse.AddParameter("xmlDoc", xml);
            this.SoaResponse.AddParameter("xmlDocLength", xmlSize);

            // The assembly's references are added to the response by the model.
            model.AddReferencesToResponse(assemblyInfo.GetReferences(this.Session));
        }

        [ServiceMethod("GetImportedAssemblies")]
        [ServiceParameter("status", false, ServiceParameterDirection.In)]
        [ServiceParameter("assemblies", true, ServiceParameterDirection.Out)]
        private void getImportedAssemblies()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var resultAssemblies = new ElementList("assemblies");
            // status is optional. -1 means no filter; any other value is cast to AssemblyStatus
            // and used as a filter.
            var statusFilterValue = (long)this.SoaRequest.GetParameter<long>("status", -1);

            IEnumerable<AssemblyInfo> importedAssemblies;

            if (statusFilterValue == -1)
                importedAssemblies = AssemblyInfo.GetImportedAssemblies(this.Session);
            else
                importedAssemblies = AssemblyInfo.GetImportedAssemblies(this.Session, (AssemblyStatus) statusFilterValue);

            foreach (var assembly in importedAssemblies)
            {
                var element = new Element("assembly");
                element.SetProperty("id", assembly.ID);
                element.SetProperty("name", assembly.AssemblyName);
                element.SetProperty("displayName", assembly.DisplayName);
                element.SetProperty("fileName", assembly.FileName);
                element.SetProperty("description", assembly.Description);
                element.SetProperty("modified", DateTimeToEpoch(assembly.LastModified));
                element.SetProperty("runtime", assembly.RuntimeVersion);
                // The status is cast through int to long, so the client receives the enum's
                // numeric value.
                element.SetProperty("status", (long)(int)assembly.AssemblyStatus);

                resultAssemblies.Add(element);
            }

            this.SoaResponse.AddParameter("assemblies", resultAssemblies);
        }

        [ServiceMethod("ImportAssembly")]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("type", true, ServiceParameterDirection.In)]
        [ServiceParameter("displayName", true, ServiceParameterDirection.In)]
        [ServiceParameter("fileName", true, ServiceParameterDirection.In)]
        [ServiceParameter("description", true, ServiceParameterDirection.In)]
        [ServiceParameter("references", true, ServiceParameterDirection.In)]
        [ServiceParameter("streamedData", true, ServiceParameterDirection.In)]
        [ServiceParameter("uploadTag", true, ServiceParameterDirection.In)]
        [ServiceParameter("hash", true, ServiceParameterDirection.In)]
        [ServiceParameter("runtime", true, ServiceParameterDirection.In)]
        [ServiceParameter("oldID", false, ServiceParameterDirection.In)]
        [ServiceParameter("libraries", false, ServiceParameterDirection.In)]
        [ServiceParameter("scripts", false, ServiceParameterDirection.In)]
        [ServiceParameter("updateComment", false, ServiceParameterDirection.In)]
        [ServiceParameter("patch", false, ServiceParameterDirection.In)]
        [ServiceParameter("id", true, ServiceParameterDirection.Out)]
        [ServiceParameter("results", false, ServiceParameterDirection.Out)]
        private void importAssembly()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var model = this.getServiceModelInstance();
            // The assembly is stored and audited first; replaceAssembly then puts it in place of
            // oldID when the request names one.
            AssemblyInfo importedAssembly = storeImportedAssembly(model);

            Dictionary<long, CompilationResults> results = replaceAssembly(importedAssembly);
            // results is present only when a replacement actually ran.
            if (results != null)
            {
                this.SoaResponse.AddParameter("results", model.GetResultsAsElementList(results));
            }

            this.SoaResponse.AddParameter("id", importedAssembly.ID);
        }

        private AssemblyInfo storeImportedAssembly(ConfigurationServiceModel model)
        {
            // A missing type defaults to -1 and is cast to AssemblyType as it stands.
            var importType = (AssemblyType)this.SoaRequest.GetParameter<long>("type", -1);
            var assemblyName = this.SoaRequest.GetParameter<string>("name", string.Empty);

            // Names matching the pattern used for script assemblies are rejected before anything
            // is stored. An empty or malformed name makes the AssemblyName constructor throw at
            // this point.
            if (Meldanix.Unity.Common.Utility.AssemblyNameMatchesScriptPattern(new System.Reflection.AssemblyName(assemblyName)))
            {
                throw new InvalidOperationException($"Imported assemblies cannot follow the same naming pattern as unity script assemblies: '{assemblyName}'");
            }

            AssemblyInfo info;

            // An assembly with the same full name blocks the import unless one of the two cases
            // below applies.
            var assemblyExists = AssemblyInfo.FromFullName(this.Session, assemblyName) as AssemblyInfo;
            if (assemblyExists != null)
            {
                // Case one: re-importing an Imported assembly as a Snippet with the same hash
                // updates the stored record in place, without storing new bytes. The hash is
                // compared as the request's raw value turned into a string.
                if (importType == AssemblyType.Snippet &&
                    assemblyExists.AssemblyType == AssemblyType.Imported &&
                    assemblyExists.HashCode == this.SoaRequest["hash"].ToString())
                {
                    // This is a snippet and the hash hasn't changed, so let it be updated.
                    info = AssemblyInfo.FromID(this.Session, assemblyExists.ID);
                    info.AssemblyType = importType;
                    // The display name falls back to the stored one when the request supplies
                    // none.
                    info.DisplayName = this.SoaRequest.GetParameter<string>("displayName", info.DisplayName);
                    // The fallback handed to GetParameter prefixes the existing description with a
                    // Project Description: line.
                    info.Description =
                        this.SoaRequest.GetParameter<string>("description",
                            $"Project Description:{Environment.NewLine}{info.Description}");
                    AssemblyInfo.Update(this.Session, info);
                }
                else if (assemblyExists.AssemblyType == AssemblyType.Snippet &&
                         importType == AssemblyType.Snippet &&
                         this.SoaRequest.GetParameter<bool>("patch", false))
                {
                    // This is a patch to a snippet, so let it be stored
                    info = storeAssemblyFromRequest(model);
                }
                else
                {
                    // Case two, handled just above, stores a new record when both the existing and
                    // the incoming assembly are snippets and patch is true. Anything else throws,
                    // for example importing under the full name of an existing project assembly.
                    throw new ApplicationException("An assembly of the same full name already exists. Operation canceled.");
                }
            }
            else
            {
                info = storeAssemblyFromRequest(model);
            }

            // One Created audit entry is written for every successful path, the in-place update
            // included.
            var logEntry = AuditEntry.NewEntry<ImportedAssemblies.LogConfigItem.Created>(this.Session);
            logEntry.AssemblyID = info.ID;
            logEntry.AssemblyName = info.DisplayName;
            logEntry.FullName = info.AssemblyName;
            logEntry.Save();

            return info;
        }

        /// <summary>
        /// The model parses the request into source, symbols, documentation, references and
        /// handler, and fills model.AssemblyInfo; that info is then stored together with them.
        /// </summary>
        private AssemblyInfo storeAssemblyFromRequest(ConfigurationServiceModel model)
        {
            string compressedSource, compressedSymbols, documentationString;
            Handler handlers;
            IEnumerable<AssemblyInfo> references;
            model.GetAssemblyData(this.Session, out compressedSource, out compressedSymbols, out documentationString, out references, out handlers);
            AssemblyInfo info = model.AssemblyInfo;
            // The description is rebuilt through GetAssemblyDescription with an empty comment.
            info.Description = ConfigurationServiceUtility.GetAssemblyDescription(Session, info.Description, string.Empty);
            AssemblyInfo.Store(Session, info, compressedSource, compressedSymbols, documentationString, references, handlers);
            return info;
        }

        /// <summary>
        /// oldID defaults to -1, which means no replacement and a null result. Otherwise a
        /// replacement manager is built from the old ID, the new assembly, the libraries string,
        /// the scripts list and the update comment, and its compilation results by ID are returned.
        /// </summary>
        private Dictionary<long, CompilationResults> replaceAssembly(AssemblyInfo importedAssembly)
        {
            var oldAssemblyID = this.SoaRequest.GetParameter<long>("oldID", -1);
            if (oldAssemblyID != -1)
            {
                AssemblyReplacementManager replacementManager = new AssemblyReplacementManager(
                    Session,
                    oldAssemblyID,
                    importedAssembly,
                    SoaRequest.GetParameter<string>("libraries", string.Empty), 
                    this.SoaRequest.Parameters.AccessList("scripts"),
                    SoaRequest.GetParameter<string>("updateComment", string.Empty));

                Dictionary<long, CompilationResults> results = replacementManager.ReplaceAssembly();

                return results;
            }

            return null;
        }
        #endregion

        #region Project Manager
        [ServiceMethod("GetProjects")]
        [ServiceParameter("permission", true, ServiceParameterDirection.In)]
        [ServiceParameter("projects", true, ServiceParameterDirection.Out)]
        private void getProjects()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            ConfigurationServiceModel model = this.getServiceModelInstance();

            // permission must be a defined ProjectSecurityFlags value, or the list stays empty.
            // ViewRights and ModifyRights each pick a query, and any other defined value also
            // yields an empty list.
            var permission = Convert.ToInt64(this.SoaRequest.Parameters.Values["permission"]);
            var projects = new ElementList("Project");
            if (Enum.IsDefined(typeof(ProjectSecurityFlags), permission))
            {
                IEnumerable<Project> result;

                switch ((ProjectSecurityFlags) permission)
                {
                    case ProjectSecurityFlags.ViewRights:
                        result = Project.GetProjectsForView(this.Session);
                        break;

                    case ProjectSecurityFlags.ModifyRights:
                        result = Project.GetProjectsForEdit(this.Session);
                        break;

                    default:
                        result = new List<Project>();
                        break;
                }

                // Deleted projects and projects with no latest version are skipped. Each one left
                // is described at its latest version with that version's assembly ID.
                foreach (Project project in result)
                {
                    if (project.IsDeleted)
                    {
                        continue;
                    }

                    ProjectVersion projectVersion = project.GetLatestVersion();
                    if (projectVersion != null)
                    {
                        Element projectElement = model.GetProjectAndVersionElement(project, projectVersion.Version, projectVersion.AssemblyID);
                        projects.Add(projectElement);
                    }
                }
            }
            this.SoaResponse.AddParameter("projects", projects);
        }

        [ServiceMethod("GetProjectsAllowedToManage")]
        [ServiceParameter("projects", true, ServiceParameterDirection.Out)]
        private void getProjectsAllowedToManage()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var projects = Project.GetProjectsAllowedToManage(this.Session);

            var projectElementList = new ElementList("Project");

            object projectElementListLock = new object();
            object ownerLock = new object();

            // Projects are serialized in parallel, so the order of the result list is not fixed.
            Parallel.ForEach(
                projects,
                project => {
                    Element projectElement = new Element("Project");
                    projectElement.SetProperty("ID", project.ID);
                    projectElement.SetProperty("Name", project.Name);
                    // Version is the project's current version number, not its latest.
                    projectElement.SetProperty("Version", project.CurrentVersionNumber);
                    projectElement.SetProperty("Description", project.Description);
                    projectElement.SetProperty("Language", (long)project.Language);
                    projectElement.SetProperty("Type", (long)project.Type);
                    projectElement.SetProperty("modified", DateTimeToEpoch(project.LastModified));
                    // taskid is added only when the project has a nonzero TaskID.
                    if (project.TaskID != 0)
                        projectElement.SetProperty("taskid", project.TaskID);

                    // The owner falls back to ID -1 and an empty display name when the project has
                    // none.
                    Element ownerElement = new Element("Owner");
                    lock (ownerLock)
                    {
                        // Won't always satisfy the lock of DataObjectBase.Session that fires CacheUserInfo, so wrap this in a lock
                        ownerElement.SetProperty("ID", project.Owner?.ID ?? -1);
                        ownerElement.SetProperty("DisplayName", project.Owner?.DisplayName ?? string.Empty);
                    }
                    
                    projectElement.SetProperty("Owner", ownerElement);

                    ElementList interfacesElements = new ElementList();
                    // Each interface the project implements becomes one InterfaceName element in
                    // the Interfaces list.
                    foreach (string interfaceName in ConfigurationServiceUtility.GetInterfacesImplementedByProject(project))
                    {
                        Element interfaceElement = new Element();
                        interfaceElement["InterfaceName"] = interfaceName;
                        interfacesElements.AddFast(interfaceElement);
                    }

                    projectElement["Interfaces"] = interfacesElements;

                    lock (projectElementListLock)
                    {
                        // Lock is used to synchronize adding the project element to the element list as
                        // multiple projects are being manipulated, and possibly added simultaneously
                        projectElementList.AddFast(projectElement);
                    }
                }
            );

            this.SoaResponse.AddParameter("projects", projectElementList);
        }

        /// <summary>
        /// Gets the latest version of a project.
        /// </summary>
        [ServiceMethod("GetProjectLatestVersion")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("project", true, ServiceParameterDirection.Out)]
        private void getProjectLatestVersion()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);
            ConfigurationServiceModel model = this.getServiceModelInstance();

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var project = Project.FromID(this.Session, id);
            // A missing project, or one with no version, yields an empty Project element rather
            // than an error. The latest version is described, which may differ from the current
            // one.
            var projVersion = project?.GetLatestVersion();

            Element scriptElement;
            if (projVersion != null)
            {
                scriptElement = model.GetProjectAndVersionElement(project, projVersion.Version, projVersion.AssemblyID);
                // CanModify and CanView are added only when a version was found.
                scriptElement.SetProperty("CanModify", project.CanModify);
                scriptElement.SetProperty("CanView", project.CanView);
            }
            else
            {
                scriptElement = new Element("Project");
            }

            this.SoaResponse.AddParameter("project", scriptElement);
        }

        /// <summary>
        /// The get active project version.
        /// </summary>
        [ServiceMethod("GetActiveProjectVersion")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("project", true, ServiceParameterDirection.Out)]
        private void getActiveProjectVersion()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);
            ConfigurationServiceModel model = this.getServiceModelInstance();

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var project = Project.FromID(this.Session, id);

            Element scriptElement = null;

            // Deleted projects are treated like missing ones and come back as an empty element.
            if (project != null && !project.IsDeleted)
            {
                // A current version number of 0 means no current version, so assembly ID 0 is sent
                // and no version record is read.
                if (project.CurrentVersionNumber > 0)
                {
                    var projVersion = project.GetCurrentVersion();
                    scriptElement = model.GetProjectAndVersionElement(project, project.CurrentVersionNumber, projVersion.AssemblyID);
                }
                else
                {
                    scriptElement = model.GetProjectAndVersionElement(project, project.CurrentVersionNumber, 0);
                }

                scriptElement.SetProperty("CanModify", project.CanModify);
                scriptElement.SetProperty("CanView", project.CanView);
            }
            else
            {
                scriptElement = new Element("Project");
            }
            this.SoaResponse.AddParameter("project", scriptElement);
        }

        [ServiceMethod("IsProjectDeleted")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("deleted", true, ServiceParameterDirection.Out)]
        private void isProjectDeleted()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var project = Project.FromID(this.Session, id);
            this.SoaResponse.AddParameter("deleted", project.IsDeleted);
        }

        [ServiceMethod("GetProjectVersion")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("version", true, ServiceParameterDirection.In)]
        [ServiceParameter("project", true, ServiceParameterDirection.Out)]
        private void getProjectVersion()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);
            ConfigurationServiceModel model = this.getServiceModelInstance();

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var version = Convert.ToInt64(this.SoaRequest.Parameters.Values["version"]);

            var project = Project.FromID(this.Session, id);

            Element scriptElement;
            if (project != null)
            {
                // A version that does not exist falls back to the current version number with
                // assembly ID 0 instead of failing: asking for version 9 of a project at version 4
                // describes version 4. Deleted projects are not filtered here.
                var projVersion = ProjectVersion.GetProjectVersion(this.Session, id, version);
                if (projVersion != null)
                {
                    scriptElement = model.GetProjectAndVersionElement(project, projVersion.Version, projVersion.AssemblyID);
                }
                else
                {
                    scriptElement = model.GetProjectAndVersionElement(project, project.CurrentVersionNumber, 0);
                }

                scriptElement.SetProperty("CanModify", project.CanModify);
                scriptElement.SetProperty("CanView", project.CanView);
            }
            else
            {
                scriptElement = new Element("Project");
            }

            this.SoaResponse.AddParameter("project", scriptElement);
        }

        [ServiceMethod("GetProjVersionsUsingLibrary")]
        [ServiceParameter("libraryID", true, ServiceParameterDirection.In)]
        [ServiceParameter("libraryVersion", true, ServiceParameterDirection.In)]
        [ServiceParameter("projects", true, ServiceParameterDirection.Out)]
        private void getProjectVersionsUsingLibrary()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);
            ConfigurationServiceModel model = this.getServiceModelInstance();

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["libraryID"]);
            var version = Convert.ToInt64(this.SoaRequest.Parameters.Values["libraryVersion"]);

            // libraryID and libraryVersion select the library's own version; an unknown version
            // returns an empty list.
            var projVersion = ProjectVersion.GetProjectVersion(this.Session, id, version);

            var projects = new ElementList("Project");
            if (projVersion != null)
            {
                foreach (Project project in Project.GetProjectsUsingLibrary(this.Session, projVersion))
                {
                    if (project.IsDeleted)
                    {
                        continue;
                    }
                    // Each consuming project is described at its current version with assembly ID
                    // 0, not at the version that references the library.
                    Element projectElement = model.GetProjectAndVersionElement(project, project.CurrentVersionNumber, 0);
                    projects.Add(projectElement);
                }
            }

            this.SoaResponse.AddParameter("projects", projects);
        }

        /// <summary>
        /// Gets all projects using Assembly, and the versions that use it
        /// </summary>
        [ServiceMethod("GetProjVersionsUsingAssembly")]
        [ServiceParameter("assemblyID", true, ServiceParameterDirection.In)]
        [ServiceParameter("projects", true, ServiceParameterDirection.Out)]
        private void getProjectVersionsUsingAssembly()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["assemblyID"]);

            ElementList queryResultElements = new ElementList("ProjectVersions");

            IEnumerable<ProjectVersionDetails> projectParents = null;
            Element queryResultElement = null;

            // Each row names a project version that uses the assembly. A row whose project cannot
            // be loaded aborts the whole call, while deleted projects are skipped.
            foreach (ProjectVersionDetails projectVersionDetails in Project.GetProjectVersionDetailsUsingAssemblyID(this.Session, id))
            {
                Project project = Project.FromID(this.Session, projectVersionDetails.ID);
                if (project == null)
                {
                    throw new InvalidOperationException(string.Format("Project could not be found for assembly ID {0}.", id));
                }

                if (project.IsDeleted)
                {
                    continue;
                }

                queryResultElement = this.getProjectVersionDetailsElement(projectVersionDetails);
                // Library rows get a Parent list of the versions that use the library's own
                // assembly ID. The same query runs only one level deep, so parents of parents are
                // not followed.
                if (projectVersionDetails.ProjectType == ProjectType.Library)
                {
                    projectParents = Project.GetProjectVersionDetailsUsingAssemblyID(this.Session, projectVersionDetails.AssemblyID);
                    if (projectParents != null)
                    {
                        ElementList parentElementList = new ElementList("Parent");
                        foreach (ProjectVersionDetails projectParentDetails in projectParents)
                        {
                            parentElementList.Add(this.getProjectVersionDetailsElement(projectParentDetails));
                        }
                        queryResultElement.Properties.Add("Parent", parentElementList);
                    }
                }

                queryResultElements.Add(queryResultElement);
            }
            
            this.SoaResponse.AddParameter("projects", queryResultElements);
        }
   
        /// <summary>
        /// Builds the element for one row. The key casing is mixed (id, name and version, but Type,
        /// VersionComments and Description), and clients read these exact keys.
        /// </summary>
        private Element getProjectVersionDetailsElement(ProjectVersionDetails projectVersionDetails)
        {
            Element projectElement = new Element("project");
            projectElement.SetProperty("id", projectVersionDetails.ID);
            projectElement.SetProperty("name", projectVersionDetails.ProjectName);
            projectElement.SetProperty("version", projectVersionDetails.Version);
            projectElement.SetProperty("Type", (long)projectVersionDetails.ProjectType);
            projectElement.SetProperty("VersionComments", projectVersionDetails.VersionComments);
            projectElement.SetProperty("Description", projectVersionDetails.ProjectDescription);
            projectElement.SetProperty("modified", (long) DateTimeToEpoch(projectVersionDetails.LastModified));
            projectElement.SetProperty("assemblyid", projectVersionDetails.AssemblyID);
            return projectElement;
        }

        [ServiceMethod("GetViewableAndEditableProjects")]
        [ServiceParameter("projects", true, ServiceParameterDirection.Out)]
        private void getViewableAndEditableProjects()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);
            ConfigurationServiceModel model = this.getServiceModelInstance();
            
            var projects = Project.GetProjectsForViewOrEdit(this.Session);

            var retProjects = new ElementList("Project");

            // Deleted projects are skipped. The rest are described at their current version with
            // assembly ID 0, plus the caller's CanModify and CanView.
            foreach (Project project in projects)
            {
                if (project.IsDeleted)
                {
                    continue;
                }
                Element projectElement = model.GetProjectAndVersionElement(project, project.CurrentVersionNumber, 0);
                projectElement.SetProperty("CanModify", project.CanModify);
                projectElement.SetProperty("CanView", project.CanView);
                retProjects.Add(projectElement);
            }

            this.SoaResponse.AddParameter("projects", retProjects);
        }

        /// <summary>
        /// Returns the viewable and editable projects with the interfaces they implement.
        /// </summary>
        [ServiceMethod("GetViewableAndEditableProjectsWithInterfaceName")]
        [ServiceParameter("projects", true, ServiceParameterDirection.Out)]
        private void getViewableAndEditableProjectsWithInterfaceName()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);
            var model = this.getServiceModelInstance();

            var projects = Project.GetProjectsForViewOrEdit(this.Session);

            var retProjects = new ElementList("Project");
            object retProjectsLock = new object(); // Lock used when adding project element to retProjects

            // Same per-project shape as GetViewableAndEditableProjects plus an Interfaces list,
            // built in parallel, so the result order is not fixed.
            Parallel.ForEach(
                projects,
                project => {
                    if (!project.IsDeleted)
                    {
                        Element projectElement = model.GetProjectAndVersionElement(project, project.CurrentVersionNumber, 0);
                        projectElement.SetProperty("CanModify", project.CanModify);
                        projectElement.SetProperty("CanView", project.CanView);

                        ElementList interfacesElements = new ElementList("Interfaces");
                        foreach (string interfaceName in ConfigurationServiceUtility.GetInterfacesImplementedByProject(project))
                        {
                            Element interfaceElement = new Element();
                            interfaceElement["InterfaceName"] = interfaceName;
                            interfacesElements.AddFast(interfaceElement);
                        }
                        projectElement["Interfaces"] = interfacesElements;
                        lock (retProjectsLock)
                        {
                            retProjects.AddFast(projectElement);
                        }
                    }
                }
            );

            this.SoaResponse.AddParameter("projects", retProjects);
        }

        /// <summary>
        /// The get script versions.
        /// </summary>
        [ServiceMethod("GetPublishedVersions")]
        [ServiceParameter("projectID", true, ServiceParameterDirection.In)]
        [ServiceParameter("versions", true, ServiceParameterDirection.Out)]
        private void getPublishedVersions()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var projectId = Convert.ToInt64(this.SoaRequest["projectID"]);
            var project = Project.FromID(this.Session, projectId);
            var retProjects = new ElementList("ProjectVersion");
            // A deleted project returns an empty list rather than its versions.
            if (!project.IsDeleted)
            {
                foreach (var projVersion in project.GetPublishedVersions())
                {
                    var versionElement = new Element("ProjectVersion");
                    versionElement.SetProperty("Version", projVersion.Version);
                    var comments = projVersion.Comments;
                    // if the comments are longer than 250 characters, just take the first 250 characters and then add an ellipsis
                    if (comments.Length > 250)
                    {
                        // The cut leaves 253 characters: a 300-character comment becomes its first
                        // 250 characters plus three dots.
                        comments = comments.Substring(0, 250) + "...";
                    }
                    versionElement.SetProperty("Comments", comments);
                    versionElement.SetProperty("modified", DateTimeToEpoch(projVersion.LastModified));
                    // ModifiedBy may be null, and User is then an empty string.
                    versionElement.SetProperty("User", projVersion.ModifiedBy?.DisplayName ?? string.Empty);
                    versionElement.SetProperty("AssemblyID", projVersion.AssemblyID);
                    // Status is derived from the project's current version number together with
                    // this version's number and assembly ID.
                    versionElement.SetProperty("Status", (long)ConfigurationServiceUtility.GetProjectVersionStatus(project.CurrentVersionNumber, projVersion.Version, projVersion.AssemblyID));
                    retProjects.Add(versionElement);
                }
            }

            this.SoaResponse.AddParameter("versions", retProjects);
        }

        /// <summary>
        /// The get script versions.
        /// </summary>
        [ServiceMethod("GetAllProjectVersions")]
        [ServiceParameter("projectID", true, ServiceParameterDirection.In)]
        [ServiceParameter("versions", true, ServiceParameterDirection.Out)]
        private void getAllVersions()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var projectId = Convert.ToInt64(this.SoaRequest["projectID"]);
            var project = Project.FromID(this.Session, projectId);
            var retProjects = new ElementList("ProjectVersion");
            // Unlike GetPublishedVersions, every version is listed and deleted projects are not
            // filtered out.
            foreach (var projVersion in project.GetAllVersions())
            {
                var versionElement = new Element("ProjectVersion");
                versionElement.SetProperty("Version", projVersion.Version);
                var comments = projVersion.Comments;
                // if the comments are longer than 250 characters, just take the first 250 characters and then add an ellipsis
                if (comments.Length > 250)
                {
                    comments = comments.Substring(0, 250) + "...";
                }

                versionElement.SetProperty("Comments", comments);
                versionElement.SetProperty("modified", DateTimeToEpoch(projVersion.LastModified));
                versionElement.SetProperty("User", projVersion.ModifiedBy?.DisplayName ?? string.Empty);
                versionElement.SetProperty("AssemblyID", projVersion.AssemblyID);
                versionElement.SetProperty("Status", (long)ConfigurationServiceUtility.GetProjectVersionStatus(project.CurrentVersionNumber, projVersion.Version, projVersion.AssemblyID));
                retProjects.Add(versionElement);
            }

            this.SoaResponse.AddParameter("versions", retProjects);
        }

        [ServiceMethod("GetProjectVersionByScriptedOperation")]
        [ServiceParameter("operationID", true, ServiceParameterDirection.In)]
        [ServiceParameter("projectID", true, ServiceParameterDirection.Out)]
        [ServiceParameter("versionNum", true, ServiceParameterDirection.Out)]
        private void getProjectVersionByScriptedOperation()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            // operationID defaults to 0. The version's ID is returned as projectID, the same way
            // this class uses ProjectVersion.ID as the project ID elsewhere.
            var projVersion = Project.GetProjectVersionByOperationID(this.Session, this.SoaRequest.GetParameter<long>("operationID", 0));

            this.SoaResponse.AddParameter("projectID", projVersion.ID);
            this.SoaResponse.AddParameter("versionNum", projVersion.Version);
        }

        /// <summary>
        /// Gets the data for a project version
        /// (sources files, language, refrences, etc)
        /// </summary>
        [ServiceMethod("GetProjectData")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("version", true, ServiceParameterDirection.In)]
        [ServiceParameter("codeFiles", true, ServiceParameterDirection.Out)]
        [ServiceParameter("streamedCode", true, ServiceParameterDirection.Out)]
        [ServiceParameter("references", true, ServiceParameterDirection.Out)]
        [ServiceParameter("owner", true, ServiceParameterDirection.Out)]
        [ServiceParameter("assemblyid", true, ServiceParameterDirection.Out)]
        [ServiceParameter("modified", true, ServiceParameterDirection.Out)]
        private void getProjectData()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);
            ConfigurationServiceModel model = this.getServiceModelInstance();

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var version = Convert.ToInt64(this.SoaRequest.Parameters.Values["version"]);
            // The version is picked by project ID and version number; its assembly ID and
            // modification time come back as plain outputs.
            ProjectVersion projVersion = ProjectVersion.GetProjectVersion(this.Session, id, version);

            base.SoaResponse.AddParameter("assemblyid", projVersion.AssemblyID);
            base.SoaResponse.AddParameter("modified", DateTimeToEpoch(projVersion.LastModified));

            // The model adds the version's code to the response.
            model.AddCodeToResponse(this.Session, projVersion);

            IEnumerable<AssemblyInfo> refs = projVersion.GetReferences();

            model.AddReferencesToResponse(refs);

            Project project = Project.FromID(this.Session, id);

            var ownerElement = new Element("Owner");
            // The owner falls back to ID -1 and an empty name when the project has none.
            ownerElement.Properties.Add("ID", project.Owner?.ID ?? -1);
            ownerElement.Properties.Add("DisplayName", project.Owner?.DisplayName ?? string.Empty);

            this.SoaResponse.AddParameter("owner", ownerElement);
        }

        /// <summary>
        /// Gets the names and IDs of all valid libraries for scripts to reference.
        /// </summary>
        [ServiceMethod("GetReferenceableLibraries")]
        [ServiceParameter("projects", true, ServiceParameterDirection.Out)]
        private void getReferenceableLibraries()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var retProjects = new ElementList("Project");

            foreach (Project project in Project.GetReferenceableLibraries(this.Session))
            {
                if (project.IsDeleted)
                {
                    continue;
                }
                var projectElement = new Element("Project");
                projectElement.SetProperty("ProjectID", project.ID);
                projectElement.SetProperty("Name", project.Name);
                var description = project.Description;
                // if the description is longer than 250 characters, just take the first 250 characters and then add an ellipsis
                if (description.Length > 250)
                {
                    description = description.Substring(0, 250) + "...";
                }

                projectElement.SetProperty("Description", description);
                // Each library is described by its current version: the version number,
                // modification time and assembly ID.
                var projectVersion = project.GetCurrentVersion();
                projectElement.SetProperty("ProjectVersion", projectVersion.Version);
                projectElement.SetProperty("modified", DateTimeToEpoch(projectVersion.LastModified));
                projectElement.SetProperty("AssemblyID", projectVersion.AssemblyID);
                retProjects.Add(projectElement);
            }

            this.SoaResponse.AddParameter("projects", retProjects);
        }

        /// <summary>
        /// Returns the Handler and Categories of a specified project version.
        /// </summary>
        [ServiceMethod("GetHandlerByProjectVersion")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("version", true, ServiceParameterDirection.In)]
        [ServiceParameter("handler", true, ServiceParameterDirection.Out)]
        private void getHandlerByProjectVersion()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var version = Convert.ToInt64(this.SoaRequest.Parameters.Values["version"]);

            var handlers = new HandlerDataAccess(this.Session);
            var projVersion = ProjectVersion.GetProjectVersion(this.Session, id, version);
            var handler = handlers.GetHandlerForProjectVersion(projVersion);

            var returnValue = new Element("handler");
            var categories = new ElementList("Category");
            // With no handler the element still carries an empty Categories list, so clients can
            // read it without a check.
            if (handler != null)
            {
                returnValue.SetProperty("ID", handler.ID);
                returnValue.SetProperty("AssemblyID", handler.AssemblyID);
                returnValue.SetProperty("QualifiedClassName", handler.QualifiedClassName);
                foreach (var category in handler.HandlerCategories)
                {
                    var categoryElement = new Element("Category");
                    categoryElement.SetProperty("HandlerID", category.HandlerID);
                    categoryElement.SetProperty("InterfaceName", category.InterfaceName);
                    categories.Add(categoryElement);
                }
            }

            returnValue.SetProperty("Categories", categories);
            this.SoaResponse.AddParameter("handler", returnValue);
        }

        /// <summary>
        /// A convenience method for handling all the possible parameters for storing a project.
        /// Uses the project's ID to determine which code path to use.
        /// </summary>
        private ProjectVersion storeProjectVersion(long id, string comments, DateTime lastModified, IEnumerable<SourceInfo> sourceFiles, IEnumerable<AssemblyInfo> references, out bool saveScript)
        {
            // With an ID that is not positive, the method returns null and saveScript stays true;
            // only an existing project takes the branch below.
            ProjectVersion projectVersion = null;
            saveScript = true;
            // Project exists, create a new version.

            if (id > 0L)
            {
                var project = Project.FromID(this.Session, id);
                projectVersion = project.GetLatestVersion();

                // Rejects the save when the stored version is at least one second newer than the
                // client's timestamp, unless the client sent the empty-time value. A stored time 5
                // s past the minute against a sent 3 s gives 2 seconds and no save, while a client
                // time later than the stored one gives a negative difference and passes.
                if ((projectVersion.LastModified - lastModified).TotalSeconds >= 1 && !BelviZaEmptyTime.IsBelviZaNull(lastModified))
                {
                    // If the last modified dates don't match within 1 second then reject this update
                    saveScript = false;
                }

                if (saveScript)
                {
                    // Even with matching timestamps, the project must be in the caller's editable
                    // list; otherwise nothing is stored and saveScript turns false.
                    IEnumerable<Project> projects = Project.GetProjectsForEdit(Session);

                    // If the Project exists in the editable list, save script.
                    if (projects.FirstOrDefault(p => p.ID.Equals(project.ID)) != null)
                    {
                        projectVersion = Project.Store(this.Session, project, comments, sourceFiles, references);
                    }
                    else
                    {
                        saveScript = false;
                    }
                }
            }
            // On rejection the latest existing version is returned, so callers still have a
            // version to report.
            return projectVersion;
        }

        /// <summary>
        /// A convenience method for handling all the possible parameters for storing a project.
        /// </summary>
        private ProjectVersion storeProjectVersion(string name, string description, string comments, ScriptLanguage language, ProjectType projectType, IEnumerable<SourceInfo> sourceFiles, IEnumerable<AssemblyInfo> references)
        {
            // Creates a brand-new project and its first version in one call.
            return Project.Store(Session, name, description, comments, language, projectType, sourceFiles, references);
        }

        /// <summary>
        /// StoreObjects the specified script.  If script.id > 0 a new version is created.
        /// </summary>
        [ServiceMethod("StoreProject")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("description", true, ServiceParameterDirection.In)]
        [ServiceParameter("comments", true, ServiceParameterDirection.In)]
        [ServiceParameter("language", true, ServiceParameterDirection.In)]
        [ServiceParameter("type", true, ServiceParameterDirection.In)]
        [ServiceParameter("modified", true, ServiceParameterDirection.In)]
        [ServiceParameter("codefiles", true, ServiceParameterDirection.In)]
        [ServiceParameter("streamedcode", true, ServiceParameterDirection.In)]
        [ServiceParameter("references", true, ServiceParameterDirection.In)]
        [ServiceParameter("id", true, ServiceParameterDirection.Out)]
        [ServiceParameter("version", true, ServiceParameterDirection.Out)]
        [ServiceParameter("codefiles", true, ServiceParameterDirection.Out)]
        [ServiceParameter("status", true, ServiceParameterDirection.Out)]
        [ServiceParameter("modified", true, ServiceParameterDirection.Out)]
        [ServiceParameter("success", true, ServiceParameterDirection.Out)]
        private void storeProject()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);
            ConfigurationServiceModel model = this.getServiceModelInstance();

            // Source files are read from the request once and used both to store the version and
            // to echo file IDs back.
            IEnumerable<SourceInfo> sourceFiles = model.GetSourceFiles(this.Session);

            bool saved = false;
            ProjectVersion projectVersion = this.storeProjectFromRequest(model, sourceFiles, out saved);
            this.addStoreProjectResponseParameters(projectVersion, sourceFiles);
            // Status here is computed with 0 as the current version number.
            SoaResponse.AddParameter("status", (long)ConfigurationServiceUtility.GetProjectVersionStatus(0, projectVersion.Version, projectVersion.AssemblyID));
            // success is false when the timestamp check or the editable check refused the save.
            SoaResponse.AddParameter("success", saved);
        }

        private ProjectVersion storeProjectFromRequest(ConfigurationServiceModel model, IEnumerable<SourceInfo> sourceFiles, out bool saveSuccess)
        {
            saveSuccess = true;
            IEnumerable<AssemblyInfo> references = model.GetReferences(this.Session);
            ProjectVersion projectVersion = null;
            // An existing project ID stores a new version. Otherwise a new project is created and
            // a Created audit entry is written. saveSuccess can only turn false on the
            // existing-project path.
            if (model.ProjectID > 0L)
            {
                projectVersion = this.storeProjectVersion(model.ProjectID, model.ProjectComments, model.ProjectLastModified, sourceFiles, references, out saveSuccess);
            }
            else
            {
                projectVersion = this.storeProjectVersion(model.ProjectName, model.ProjectDescription, model.ProjectComments, model.ProjectLanguage, model.ProjectType, sourceFiles, references);

                var configLogEntry = AuditEntry.NewEntry<Projects.LogConfigItem.Created>(this.Session);
                configLogEntry.ProjectID = projectVersion.ID;
                configLogEntry.ProjectName = model.ProjectName;
                configLogEntry.Save();
            }
            return projectVersion;
        }

        private void addStoreProjectResponseParameters(ProjectVersion projectVersion, IEnumerable<SourceInfo> sourceFiles)
        {
            SoaResponse.AddParameter("id", projectVersion.ID);
            SoaResponse.AddParameter("version", projectVersion.Version);
            SoaResponse.AddParameter("modified", DateTimeToEpoch(projectVersion.LastModified));

            // Each source file is echoed with its ID, version and display name.
            var codeElements = new ElementList("file");
            foreach (SourceInfo source in sourceFiles)
            {
                var sourceInfo = new Element("file");
                sourceInfo.SetProperty("id", source.ID);
                sourceInfo.SetProperty("version", source.Version);
                sourceInfo.SetProperty("name", source.DisplayName);
                codeElements.Add(sourceInfo);
            }

            SoaResponse.AddParameter("codefiles", codeElements);
        }

        [ServiceMethod("StoreNewProject")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("description", true, ServiceParameterDirection.In)]
        [ServiceParameter("comments", true, ServiceParameterDirection.In)]
        [ServiceParameter("language", true, ServiceParameterDirection.In)]
        [ServiceParameter("type", true, ServiceParameterDirection.In)]
        [ServiceParameter("codefiles", true, ServiceParameterDirection.In)]
        [ServiceParameter("streamedcode", true, ServiceParameterDirection.In)]
        [ServiceParameter("references", true, ServiceParameterDirection.In)]
        [ServiceParameter("rights", true, ServiceParameterDirection.In)]
        [ServiceParameter("taskname", false, ServiceParameterDirection.In)]
        [ServiceParameter("help", false, ServiceParameterDirection.In)]
        [ServiceParameter("icon", false, ServiceParameterDirection.In)]
        [ServiceParameter("smicon", false, ServiceParameterDirection.In)]
        [ServiceParameter("taskauth", false, ServiceParameterDirection.In)]
        [ServiceParameter("id", true, ServiceParameterDirection.Out)]
        [ServiceParameter("version", true, ServiceParameterDirection.Out)]
        [ServiceParameter("codefiles", true, ServiceParameterDirection.Out)]
        [ServiceParameter("status", true, ServiceParameterDirection.Out)]
        [ServiceParameter("modified", true, ServiceParameterDirection.Out)]
        private void storeProjectAndTask()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);
            ConfigurationServiceModel model = this.getServiceModelInstance();

            IEnumerable<SourceInfo> sourceFiles = model.GetSourceFiles(this.Session);

            bool saved = true;
            ProjectVersion projectVersion = this.storeProjectFromRequest(model, sourceFiles, out saved);
            // The project is reloaded by the stored version's ID, which identifies the project
            // here.
            var project = Project.FromID(this.Session, projectVersion.ID);

            // Old rights are copied before SetSecurity so the per-group changes can be logged.
            var oldSecurities = project.GetSecurity().ToList();
            var newSecurities = getProjectSecurityFromRequest(project.ID).ToList();
            project.SetSecurity(newSecurities);

            if (project != null && newSecurities != null && oldSecurities != null)
                LogDeveloperSecurityChanged(project, oldSecurities, newSecurities);

            // Command display info and its security are saved only when the request carries task
            // fields; see getClientScriptDisplayInfoFromRequest.
            this.saveClientScript(project);
            this.addStoreProjectResponseParameters(projectVersion, sourceFiles);
            SoaResponse.AddParameter("status", (long)ConfigurationServiceUtility.GetProjectVersionStatus(project.CurrentVersionNumber, projectVersion.Version, projectVersion.AssemblyID));
        }

        private void saveClientScript(Project project)
        {
            // A request without any task fields saves and logs nothing.
            UserCommandDisplayInfo displayInfo = this.getClientScriptDisplayInfoFromRequest();
            if (displayInfo == null)
                return;

            // The old display info and security are read before saving, so the changes can be
            // logged against them.
            UserCommandDisplayInfo oldInfo = Project.GetClientScriptDisplayInfoForUpdate(this.Session, displayInfo.ID);
            var oldSecurity = Project.GetClientScriptUserSecurityForUpdate(this.Session, displayInfo.ID);

            // Save the display Info before saving the xref reference
            displayInfo.Save();
            // The cross reference to the project is written only when a project is given;
            // SaveClientScript passes null.
            if (project != null)
                project.SaveClientScriptXRef(displayInfo);

            // Built after displayInfo.Save, so each entry takes the ID the display info holds at
            // that point.
            UserCommandSecurityList security = this.getClientScriptSecurityFromRequest(displayInfo);
            displayInfo.SaveSecurity(security);

            if (oldInfo != null)
            {
                // A CommandSettingsChanged entry is written only for an existing command whose
                // name, help text or either icon changed. Name and help are compared with
                // current-culture rules.
                if (!string.Equals(oldInfo.DisplayName, displayInfo.DisplayName, StringComparison.CurrentCulture) ||
                    !string.Equals(oldInfo.HelpText, displayInfo.HelpText, StringComparison.CurrentCulture) ||
                    oldInfo.SmallIconID != displayInfo.SmallIconID ||
                    oldInfo.LargeIconID != displayInfo.LargeIconID)
                {
                    var configLogEntry = AuditEntry.NewEntry<Projects.LogConfigItem.CommandSettingsChanged>(this.Session);
                    configLogEntry.CommandName = displayInfo.DisplayName;
                    configLogEntry.Save();
                }
            }

            if (security != null && oldSecurity != null)
                LogClientScriptSecurityChanged(displayInfo, oldSecurity, security);
        }

        private UserCommandDisplayInfo getClientScriptDisplayInfoFromRequest()
        {
            var id            = this.GetRequestProperty("taskid", -1L);
            var taskname      = this.GetRequestProperty("taskname", string.Empty);
            var help          = this.GetRequestProperty("help", string.Empty);
            var icon          = this.GetRequestProperty("icon", -1L);
            var smiconid      = this.GetRequestProperty("smicon", -1L);

            // Any one of name, help, large icon or small icon is enough to build display info; a
            // request with only an icon still yields a command. A taskid other than -1 marks it as
            // an existing record with that ID.
            if (!string.IsNullOrWhiteSpace(taskname) ||
                !string.IsNullOrWhiteSpace(help) ||
                icon != -1 ||
                smiconid != -1)
            {
                var info = new UserCommandDisplayInfo(Session, taskname, icon, smiconid, help);
                if (id != -1)
                {
                    info.ID = id;
                    info.IsNew = false;
                }
                return info;
            }
            return null;
        }

        private UserCommandSecurityList getClientScriptSecurityFromRequest(UserCommandDisplayInfo userCommandDisplayInfo)
        {
            var security = new UserCommandSecurityList();

            var auth = this.GetRequestProperty("taskauth", string.Empty);
            if (!string.IsNullOrWhiteSpace(auth))
            {
                // taskauth is a comma-separated list of group IDs, and empty pieces are dropped,
                // so 3,7, (the form GetClientScriptForUpdate sends) yields groups 3 and 7. A
                // non-numeric piece makes Convert.ToInt64 throw.
                foreach (var id in auth.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var item = new UserCommandSecurity();
                    item.TaskID = userCommandDisplayInfo.ID;
                    item.UserGroupID = Convert.ToInt64(id);
                    security.Add(item);
                }
            }
            return security;
        }

        private void LogDeveloperSecurityChanged(Project project, IList<ProjectSecurity> oldSecurities, IList<ProjectSecurity> newSecurities)
        {
            // Log the UserGroups whose permissions were changed.
            List<UserGroup> affectedGroups = new List<UserGroup>(newSecurities.Count);
            // Groups present in both lists count as affected only when ViewRights or ModifyRights
            // differ; group matching relies on UserGroup equality.
            foreach (ProjectSecurity newSecurity in newSecurities)
            {
                ProjectSecurity oldSecurity =
                    oldSecurities.FirstOrDefault(security => security.UserGroup.Equals(newSecurity.UserGroup));
                if (oldSecurity != null)
                {
                    if (newSecurity.ViewRights != oldSecurity.ViewRights ||
                        newSecurity.ModifyRights != oldSecurity.ModifyRights)
                        affectedGroups.Add(newSecurity.UserGroup);
                }
            }

            List<UserGroup> oldUserGroups = oldSecurities.Select(security => security.UserGroup).ToList();
            List<UserGroup> newUserGroups = newSecurities.Select(security => security.UserGroup).ToList();

            // Removing the common groups leaves oldUserGroups holding groups that lost all rights
            // and newUserGroups holding groups that gained some. Old {A, B} against new {B, C},
            // with B unchanged, logs A and C.
            foreach (UserGroup userGroup in oldUserGroups.Intersect(newUserGroups).ToList())
            {
                oldUserGroups.Remove(userGroup);
                newUserGroups.Remove(userGroup);
            }

            affectedGroups.AddRange(oldUserGroups);
            affectedGroups.AddRange(newUserGroups);

            // One DeveloperPermissionChanged entry is written per affected group, with the
            // project's ID and name.
            foreach (UserGroup userGroup in affectedGroups)
            {
                var configLogEntry = AuditEntry.NewEntry<Projects.LogConfigItem.DeveloperPermissionChanged>(this.Session);
                configLogEntry.ProjectID = project.ID;
                configLogEntry.ProjectName = project.Name;
                configLogEntry.UserGroupName = userGroup.Name;
                configLogEntry.Save();
            }
        }

        private void LogClientScriptSecurityChanged(UserCommandDisplayInfo displayInfo, IList<UserCommandSecurity> oldSecurity, UserCommandSecurityList newSecurity)
        {
            // Works on group IDs alone: old {1, 2} against new {2, 3} logs group 3 as added and
            // group 1 as removed. Groups whose membership stayed the same are not logged.
            var oldUserGroups = oldSecurity.Select(security => security.UserGroupID).ToList();
            var newUserGroups = newSecurity.Select(security => security.UserGroupID).ToList();

            foreach (var userGroup in oldUserGroups.Intersect(newUserGroups).ToList())
            {
                oldUserGroups.Remove(userGroup);
                newUserGroups.Remove(userGroup);
            }

            foreach (var addedGroupID in newUserGroups)
            {
                // A group ID that no longer resolves is still logged, with a null group name.
                var userGroup = UserGroup.FromID(Session.DataSourceName, addedGroupID);
                var configLogEntry = AuditEntry.NewEntry<Projects.LogConfigItem.CommandUserPermissionAdded>(this.Session);
                configLogEntry.CommandName = displayInfo.DisplayName;
                configLogEntry.UserGroupName = userGroup?.Name;
                configLogEntry.Save();
            }

            foreach (long removedGroupID in oldUserGroups)
            {
                var userGroup = UserGroup.FromID(Session.DataSourceName, removedGroupID);
                var configLogEntry = AuditEntry.NewEntry<Projects.LogConfigItem.CommandUserPermissionRemoved>(this.Session);
                configLogEntry.CommandName = displayInfo.DisplayName;
                configLogEntry.UserGroupName = userGroup?.Name;
                configLogEntry.Save();
            }
        }

        [ServiceMethod("GetClientScriptForUpdate")]
        [ServiceParameter("taskid", true, ServiceParameterDirection.In)]
        [ServiceParameter("taskname", true, ServiceParameterDirection.Out)]
        [ServiceParameter("smicon", false, ServiceParameterDirection.Out)]
        [ServiceParameter("icon", false, ServiceParameterDirection.Out)]
        [ServiceParameter("help", true, ServiceParameterDirection.Out)]
        [ServiceParameter("taskauth", false, ServiceParameterDirection.Out)]
        private void getClientScriptForUpdate()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            // Without a taskid nothing is returned, not even the required outputs.
            var id = this.GetRequestProperty("taskid", -1L);
            if (id != -1)
            {
                UserCommandDisplayInfo displayInfo = Project.GetClientScriptDisplayInfoForUpdate(this.Session, id);
                var chambers = Project.GetClientScriptUserSecurityForUpdate(this.Session, id);
                this.SoaResponse.AddParameter("taskname", displayInfo.DisplayName);
                this.SoaResponse.AddParameter("help", displayInfo.HelpText);

                // Icon IDs of 0 are treated as unset and left out of the response.
                if (displayInfo.LargeIconID != 0)
                    this.SoaResponse.AddParameter("icon", displayInfo.LargeIconID);
                if (displayInfo.SmallIconID != 0)
                    this.SoaResponse.AddParameter("smicon", displayInfo.SmallIconID);

                // Group IDs are joined with a trailing comma, such as 3,7,, which the parser in
                // getClientScriptSecurityFromRequest accepts.
                StringBuilder sb = new StringBuilder();
                foreach (var chamber in chambers)
                {
                    sb.Append(chamber.UserGroupID);
                    sb.Append(",");
                }
                if (sb.Length > 0)
                    this.SoaResponse.AddParameter("taskauth", sb.ToString());
            }
        }

        [ServiceMethod("SaveClientScript")]
        [ServiceParameter("taskid", true, ServiceParameterDirection.In)]
        [ServiceParameter("taskname", true, ServiceParameterDirection.In)]
        [ServiceParameter("smicon", false, ServiceParameterDirection.In)]
        [ServiceParameter("icon", false, ServiceParameterDirection.In)]
        [ServiceParameter("help", true, ServiceParameterDirection.In)]
        [ServiceParameter("taskauth", false, ServiceParameterDirection.In)]
        private void saveClientScript()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            // Saves only the command's display info and security, with no project cross reference.
            this.saveClientScript(null);
        }
        #endregion

        #region Publish
        [ServiceMethod("PublishProject")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("version", true, ServiceParameterDirection.In)]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("streamedData", true, ServiceParameterDirection.In)]
        [ServiceParameter("uploadTag", true, ServiceParameterDirection.In)]
        [ServiceParameter("hash", true, ServiceParameterDirection.In)]
        [ServiceParameter("runtime", true, ServiceParameterDirection.In)]
        [ServiceParameter("handler", false, ServiceParameterDirection.In)]
        [ServiceParameter("references", true, ServiceParameterDirection.In)]
        [ServiceParameter("assemblyid", true, ServiceParameterDirection.Out)]
        [ServiceParameter("status", true, ServiceParameterDirection.Out)]
        private void publishScript()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var model = this.getServiceModelInstance();
            // The project and version come from the model. A deleted project is refused before any
            // assembly data is read.
            var project = Project.FromID(this.Session, model.ProjectID);
            VerifyProjectIsNotDeleted(project);

            string compressedSource, compressedSymbols, documentationString;
            Handler handlers;
            IEnumerable<AssemblyInfo> references;
            model.GetAssemblyData(this.Session, out compressedSource, out compressedSymbols, out documentationString, out references, out handlers);

            var projectVersion = ProjectVersion.GetProjectVersion(this.Session, model.ProjectID, model.ProjectVersionID);
            // A missing version throws before anything is stored.
            if (projectVersion == null)
            {
                throw new ApplicationException(string.Format("Could not find version {1} of project {0}.", model.ProjectID, model.ProjectVersionID));
            }
            var assemblyInfo = model.AssemblyInfo;
            // The already-built assembly from the request is stored and attached to the version.
            this.publishProject(project, projectVersion, assemblyInfo, compressedSource, compressedSymbols, documentationString, handlers);
            // assemblyInfo.ID is read after publishProject has stored the assembly.
            base.SoaResponse.AddParameter("assemblyid", assemblyInfo.ID);
            SoaResponse.AddParameter("status", (long)ConfigurationServiceUtility.GetProjectVersionStatus(project.CurrentVersionNumber, projectVersion.Version, projectVersion.AssemblyID));
        }

        [ServiceMethod("SaveAndPublish")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("description", true, ServiceParameterDirection.In)]
        [ServiceParameter("comments", true, ServiceParameterDirection.In)]
        [ServiceParameter("language", true, ServiceParameterDirection.In)]
        [ServiceParameter("type", true, ServiceParameterDirection.In)]
        [ServiceParameter("modified", true, ServiceParameterDirection.In)]
        [ServiceParameter("codefiles", true, ServiceParameterDirection.In)]
        [ServiceParameter("streamedcode", true, ServiceParameterDirection.In)]
        [ServiceParameter("references", true, ServiceParameterDirection.In)]
        [ServiceParameter("id", true, ServiceParameterDirection.Out)]
        [ServiceParameter("version", true, ServiceParameterDirection.Out)]
        [ServiceParameter("codefiles", true, ServiceParameterDirection.Out)]
        [ServiceParameter("assemblyid", true, ServiceParameterDirection.Out)]
        [ServiceParameter("Output", false, ServiceParameterDirection.Out)]
        [ServiceParameter("results", false, ServiceParameterDirection.Out)]
        [ServiceParameter("status", true, ServiceParameterDirection.Out)]
        [ServiceParameter("modified", true, ServiceParameterDirection.Out)]
        [ServiceParameter("success", true, ServiceParameterDirection.Out)]
        private void saveAndPublishProject()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);
            ConfigurationServiceModel model = this.getServiceModelInstance();

            var project = Project.FromID(this.Session, model.ProjectID);
            VerifyProjectIsNotDeleted(project);

            IEnumerable<SourceInfo> updatedCode = model.GetSourceFiles(this.Session);

            bool saved;
            ProjectVersion projectVersion = this.storeProjectFromRequest(model, updatedCode, out saved);

            // The response lists the source files stored with the version rather than the ones
            // sent in the request.
            var sourceFiles = projectVersion.GetSourceFiles();
            this.addStoreProjectResponseParameters(projectVersion, sourceFiles);
            SoaResponse.AddParameter("success", saved);

            // If the save fails we don't want to compile the script
            project = Project.FromID(this.Session, model.ProjectID);
            // A rejected save reports assembly ID 0 and stops before compiling. The project was
            // reloaded just above, so the status reflects its state after the store attempt.
            if (!saved)
            {
                base.SoaResponse.AddParameter("assemblyid", 0L);
                base.SoaResponse.AddParameter("status", (long)ConfigurationServiceUtility.GetProjectVersionStatus(project.CurrentVersionNumber, projectVersion.Version, projectVersion.AssemblyID));
                return;
            }

            // Compilation runs on the stored version and the source files stored with it.
            ProjectCompilationDetails details = new ProjectCompilationDetails(this.Session, project, projectVersion, sourceFiles.ToList());

            CompiledAssembly assembly = null;

            // The compiler is disposed on every exit from the block, the failure return included.
            using (Compiler compiler = new Compiler(this.Session, details))
            {
                bool successful = compiler.Execute();

                // Compiler output is always returned; error results are added only when the model
                // builds a non-null list.
                base.SoaResponse.AddParameter("Output", compiler.Results.Output);

                var resultsElement = model.GetProjectErrorsAsElementList(model.ProjectID, compiler.Results);
                if (resultsElement != null)
                {
                    base.SoaResponse.AddParameter("results", resultsElement);
                }

                // A failed compile reports assembly ID 0 and publishes nothing, though the new
                // version stays saved.
                if (!successful)
                {
                    SoaResponse.AddParameter("status", (long)ConfigurationServiceUtility.GetProjectVersionStatus(project.CurrentVersionNumber, projectVersion.Version, projectVersion.AssemblyID));
                    base.SoaResponse.AddParameter("assemblyid", 0L);
                    return;
                }

                assembly = compiler.Results.Assembly;

                Handler handler = null;

                UnityHandler unityHandler;
                // Only the first handler is used: its class name and each interface it implements
                // become the Handler and its categories. Without handlers, publishing goes ahead
                // with a null handler.
                if (assembly.Handlers != null && assembly.Handlers.TryGetFirstItem(out unityHandler))
                {
                    handler = new Handler();
                    handler.QualifiedClassName = unityHandler.Class;
                    foreach (string iface in unityHandler.Interfaces)
                    {
                        HandlerCategory category = new HandlerCategory();
                        category.InterfaceName = iface;
                        handler.HandlerCategories.Add(category);
                    }
                }

                // A new AssemblyInfo gets the compiled full name, DLL hash and runtime;
                // publishProject fills in the display name, description and type.
                AssemblyInfo assemblyInfo = new AssemblyInfo();
                assemblyInfo.AssemblyName = assembly.FullName;
                assemblyInfo.HashCode = assembly.GetDllHash();
                assemblyInfo.RuntimeVersion = assembly.RuntimeVersion;

                // The DLL, PDB and documentation bytes are Base64-encoded before they are stored.
                this.publishProject(project, projectVersion, assemblyInfo, Convert.ToBase64String(assembly.GetDllBytes()), Convert.ToBase64String(assembly.GetPdbBytes()), Convert.ToBase64String(assembly.GetXmlDocBytes()), handler);
                SoaResponse.AddParameter("assemblyid", assemblyInfo.ID);
                SoaResponse.AddParameter("status", (long)ConfigurationServiceUtility.GetProjectVersionStatus(project.CurrentVersionNumber, projectVersion.Version, projectVersion.AssemblyID));
            }
        }

        private void publishProject(Project project, ProjectVersion projectVersion, AssemblyInfo assemblyInfo, string base64Dll, string base64Pdb, string base64XmlDoc, Handler handler)
        {
            // Names the assembly after the project, builds its description from the project
            // description and version comments, and marks it as a Project assembly.
            assemblyInfo.DisplayName = project.Name;
            assemblyInfo.Description = ConfigurationServiceUtility.GetAssemblyDescription(Session, project.Description, projectVersion.Comments);
            assemblyInfo.AssemblyType = AssemblyType.Project;
            AssemblyInfo.Store(Session, assemblyInfo, base64Dll, base64Pdb, base64XmlDoc, projectVersion.GetReferences(), handler);
            // Store runs before Publish, so the version is linked to an assembly that has already
            // been stored. The Published audit entry is written last.
            projectVersion.Publish(assemblyInfo);

            var configLogEntry = AuditEntry.NewEntry<Projects.LogConfigItem.Published>(this.Session);
            configLogEntry.ProjectID = projectVersion.ID;
            configLogEntry.ProjectName = project.Name;
            configLogEntry.ProjectVersion = projectVersion.Version;
            configLogEntry.Save();
        }

        [ServiceMethod("SetCurrentProjectVersion")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("version", true, ServiceParameterDirection.In)]
        [ServiceParameter("status", true, ServiceParameterDirection.Out)]
        private void setCurrentProjectVersion()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var scriptId = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var versionNum = Convert.ToInt64(this.SoaRequest.Parameters.Values["version"]);
            // The version must exist, or the call throws and nothing changes.
            var projVersion = ProjectVersion.GetProjectVersion(this.Session, scriptId, versionNum);
            if (projVersion == null)
            {
                throw new ApplicationException(string.Format("Could not find version {1} of script {0}.", scriptId, versionNum));
            }
            var project = Project.FromID(this.Session, scriptId);
            project.SetCurrentVersion(projVersion);

            // Activating a version writes an Activated audit entry with the version number.
            var configLogEntry = AuditEntry.NewEntry<Projects.LogConfigItem.Activated>(this.Session);
            configLogEntry.ProjectID = projVersion.ID;
            configLogEntry.ProjectName = project.Name;
            configLogEntry.ProjectVersion = projVersion.Version;
            configLogEntry.Save();

            SoaResponse.AddParameter("status", (long)ConfigurationServiceUtility.GetProjectVersionStatus(project.CurrentVersionNumber, projVersion.Version, projVersion.AssemblyID));
        }
        #endregion

        /// <summary>
        /// Deletes a project by ID.
        /// </summary>
        [ServiceMethod("DeleteProject")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("status", true, ServiceParameterDirection.Out)]
        private void deleteProject()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var projectId = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var project = Project.FromID(this.Session, projectId);

            if (project == null)
            {
                throw new InvalidOperationException(string.Format("Cannot find project with ID {0}", projectId));
            }

            // Only client-script projects are checked, and only through the handler of version 1.
            if (project.Type == ProjectType.ClientScript)
            {
                HandlerDataAccess handlerDataAccess = new HandlerDataAccess(Session);
                Handler scriptHandler = handlerDataAccess.GetHandlerForProjectVersion(projectId, 1);
                if (scriptHandler != null)
                {
                    // Only the first handler category is checked. Both names are tested because
                    // IGlobalClientScript does not contain the text IClientScript.
                    if (scriptHandler.HandlerCategories[0].InterfaceName.Contains("IClientScript") ||
                        scriptHandler.HandlerCategories[0].InterfaceName.Contains("IGlobalClientScript"))
                    {
                        throw new InvalidOperationException("Cannot delete an IClientScript or IGlobalClientScript");
                    }
                }
            }

            // Deletion is followed by a Deleted audit entry, and the status is computed with
            // version and assembly ID 0.
            project.DeleteProject();

            var configLogEntry = AuditEntry.NewEntry<Projects.LogConfigItem.Deleted>(this.Session);
            configLogEntry.ProjectID = project.ID;
            configLogEntry.ProjectName = project.Name;
            configLogEntry.Save();

            SoaResponse.AddParameter("status", (long)ConfigurationServiceUtility.GetProjectVersionStatus(project.CurrentVersionNumber, 0, 0));
        }

        [ServiceMethod("RecoverDeletedProject")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("version", true, ServiceParameterDirection.In)]
        [ServiceParameter("version", true, ServiceParameterDirection.Out)]
        [ServiceParameter("status", true, ServiceParameterDirection.Out)]
        private void recoverDeletedProject()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var projectId = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var projectToRecover = Project.FromID(this.Session, projectId);

            if (projectToRecover == null)
            {
                throw new InvalidOperationException(string.Format("Cannot find project with ID {0}", projectId));
            }

            // Only a deleted project can be recovered.
            if (projectToRecover.IsDeleted == false)
            {
                throw new InvalidOperationException(string.Format("Cannot recover a project that has not been deleted.  ID: {0}", projectId));
            }

            long versionToActivate = Convert.ToInt64(this.SoaRequest.Parameters.Values["version"]);
            // Negative version numbers are refused before any lookup.
            if (versionToActivate < 0)
            {
                throw new InvalidOperationException(string.Format("Invalid project version requested: {0}", versionToActivate));
            }

            ProjectVersion version = ProjectVersion.GetProjectVersion(this.Session, projectToRecover.ID, versionToActivate);
            // Version 0 is allowed even though no record exists for it, while any positive version
            // must exist: 0 passes with version null, and 3 passes only if version 3 is found.
            if (version == null && versionToActivate > 0)
            {
                throw new InvalidOperationException(string.Format("Invalid project version requested: {0}", versionToActivate));
            }

            // The value returned by the recovery feeds the status calculation together with the
            // requested version; the version output is the project's current version after
            // recovery.
            var activeVersionNumber = projectToRecover.RecoverDeletedProject(version, versionToActivate);

            var configLogEntry = AuditEntry.NewEntry<Projects.LogConfigItem.Recovered>(this.Session);
            configLogEntry.ProjectID = projectToRecover.ID;
            configLogEntry.ProjectName = projectToRecover.Name;
            configLogEntry.Save();

            SoaResponse.AddParameter("version", projectToRecover.CurrentVersionNumber);
            SoaResponse.AddParameter("status", (long)ConfigurationServiceUtility.GetProjectVersionStatus(projectToRecover.CurrentVersionNumber, versionToActivate, activeVersionNumber));
        }

        /// <summary>
        /// Sets a new owner for a Project.
        /// </summary>
        [ServiceMethod("SetProjectOwner")]
        [ServiceParameter("projectID", true, ServiceParameterDirection.In)]
        [ServiceParameter("oldOwnerID", true, ServiceParameterDirection.In)]
        [ServiceParameter("newOwnerID", true, ServiceParameterDirection.In)]
        private void setScriptOwner()
        {
            ServiceUtility.RequireSession(this.Session);
            // Changing an owner is administrator-only.
            RequireUnityAdminPrivileges(this.Session);

            var projectId = Convert.ToInt64(this.SoaRequest.Parameters.Values["projectID"]);
            var oldOwnerId = Convert.ToInt64(this.SoaRequest.Parameters.Values["oldOwnerID"]);
            var newOwnerId = Convert.ToInt64(this.SoaRequest.Parameters.Values["newOwnerID"]);

            var project = Project.FromID(this.Session, projectId);
            if (project == null)
                throw new InvalidOperationException("No Project Found");

            VerifyProjectIsNotDeleted(project);

            // oldOwnerID must equal the current owner's ID, or -1 when the project has no owner;
            // otherwise the call throws before any change.
            if (oldOwnerId != (project.Owner?.ID ?? -1))
                throw new InvalidOperationException("oldOwnerID does not match the Current Project Owner");

            // Passing the same ID as old and new owner changes nothing and writes no audit entry.
            if (oldOwnerId == newOwnerId)
                return;

            // Capture old user name before we update the project owner
            var oldUser = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(oldOwnerId);

            // The new owner must be a known cached user, or the call throws.
            var newOwner = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(newOwnerId);
            if (newOwner == null)
                throw new InvalidOperationException("No User Found");
            else
                project.Owner = newOwner;

            var model = new ProjectDataAccess(Session);
            // The data access receives the project with its new owner already set, together with
            // the old user.
            model.UpdateProjectOwner(project, oldUser);

            var configLogEntry = AuditEntry.NewEntry<Projects.LogConfigItem.OwnerChanged>(this.Session);
            configLogEntry.ProjectID = project.ID;
            configLogEntry.ProjectName = project.Name;
            configLogEntry.OldOwnerName = oldUser?.Name;
            configLogEntry.OwnerName = newOwner.Name;
            configLogEntry.Save();
        }

        /// <summary>
        /// Determines if a given name is already in use by another project.
        /// </summary>
        [ServiceMethod("IsProjectNameInUse")]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("IsNameInUse", true, ServiceParameterDirection.Out)]
        private void isProjectNameInUse()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var newName = Convert.ToString(this.SoaRequest.Parameters.Values["name"]);
            var model = new ProjectDataAccess(Session);
            // Asks the data access whether any project already uses the name.
            var isNameInUse = model.IsNameInUse(newName);
            this.SoaResponse.AddParameter("IsNameInUse", isNameInUse);
        }

        /// <summary>
        /// The rename script.
        /// </summary>
        [ServiceMethod("RenameProject")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("name", true, ServiceParameterDirection.In)]
        [ServiceParameter("success", true, ServiceParameterDirection.Out)]
        [ServiceParameter("message", true, ServiceParameterDirection.Out)]
        private void renameProject()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            // WARNING: method can throw own exception for better messages
            var projectId = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);

            // Deleted projects cannot be renamed.
            VerifyProjectIsNotDeleted(Project.FromID(this.Session, projectId));

            var newName = Convert.ToString(this.SoaRequest.Parameters.Values["name"]);
            // A blank name throws. Otherwise the data access decides, and its result and message
            // are returned instead of thrown.
            if (string.IsNullOrWhiteSpace(newName))
            {
                throw new InvalidOperationException("Could not rename project with ID " + (projectId != -1 ? projectId.ToString() : "[Not Specified]") + ", no new name was entered.");
            }
            var errMsg = string.Empty;

            var model = new ProjectDataAccess(Session);
            var result = model.RenameProject(projectId, newName, out errMsg);

            SoaResponse.AddParameter("success", result);
            SoaResponse.AddParameter("message", errMsg);
        }

        [ServiceMethod("UpdateProjectDescription")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("description", true, ServiceParameterDirection.In)]
        private void updateProjectDescription()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);


            long projectID = this.GetRequestProperty("id", -1L);
            // A missing description defaults to null.
            string updatedDescription = this.GetRequestProperty("description", (string)null);

            // The project is searched only among those the caller may manage, so an existing
            // project outside that set reports not found.
            var projects = Project.GetProjectsAllowedToManage(this.Session);

            var project = projects.FirstOrDefault(p => p.ID.Equals(projectID));

            if (project == null)
            {
                throw new InvalidOperationException(string.Format("Could not find a project with ID {0}.", projectID != -1 ? projectID.ToString() : "[Not Specified]"));
            }

            // WARNING: method can throw own exception for better messages
            VerifyProjectIsNotDeleted(project);

            // Writes only when the text differs under current-culture comparison; a null
            // description is passed through unchanged.
            if (!String.Equals(project.Description, updatedDescription, StringComparison.CurrentCulture))
            {
                var model = new ProjectDataAccess(Session);
                model.SetProjectDescription(project, updatedDescription);
            }
        }

        [ServiceMethod("GetDefaultDiagnosticLevel")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("diagnosticlevel", true, ServiceParameterDirection.Out)]
        private void getDefaultDiagnosticLevel()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            long projectId = this.GetRequestProperty("id", -1L);

            // The project is searched only among those the caller may manage, as in
            // updateProjectDescription.
            var projects = Project.GetProjectsAllowedToManage(this.Session);

            var project = projects.FirstOrDefault(p => p.ID.Equals(projectId));

            if (project == null)
            {
                throw new InvalidOperationException(string.Format("Could not find a project with ID {0}.", projectId != -1 ? projectId.ToString() : "[Not Specified]"));
            }

            // WARNING: method can throw own exception for better messages
            VerifyProjectIsNotDeleted(project);

            this.SoaResponse.AddParameter("diagnosticlevel", project.GetDefaultDiagnosticLevel());
        }

        [ServiceMethod("UpdateDefaultDiagnosticLevel")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("diagnosticlevel", true, ServiceParameterDirection.In)]
        private void updateDefaultDiagnosticLevel()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);


            long projectId = this.GetRequestProperty("id", -1L);
            // The level arrives as text and is parsed by Enum.Parse, which accepts a member name
            // or a number. An empty string or an unrecognised name throws before any project
            // lookup.
            DefaultDiagnosticLevel level = (DefaultDiagnosticLevel)Enum.Parse(typeof(DefaultDiagnosticLevel), this.GetRequestProperty("diagnosticlevel", ""));

            var projects = Project.GetProjectsAllowedToManage(this.Session);

            var project = projects.FirstOrDefault(p => p.ID.Equals(projectId));

            if (project == null)
            {
                throw new InvalidOperationException(string.Format("Could not find a project with ID {0}.", projectId != -1 ? projectId.ToString() : "[Not Specified]"));
            }

            // WARNING: method can throw own exception for better messages
            VerifyProjectIsNotDeleted(project);

            // The project must be manageable by the caller and not deleted before the level is
            // changed.
            project.UpdateDefaultDiagnosticLevel(level);
        }

        /// <summary>
        /// The prepare streams.
        /// </summary>
        [ServiceMethod("PrepareStreams")]
        [ServiceParameter("StreamedFileList", true, ServiceParameterDirection.In)]
        private void prepareStreams()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            // Create the stream and register it. The service model will
            //  handle writing to it (potentially) and supplying data from
            //  it when it's time to do that.
            Meldanix.Services.StreamService.AddStreamedFileListToPool(StreamedFileList.FromRequest(this.SoaRequest, "StreamedFileList"));
        }

        [ServiceMethod("GetAllScriptedOperations")]
        [ServiceParameter("scriptedOperations", true, ServiceParameterDirection.Out)]
        private void getAllScriptedOperations()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var operations = ScriptedOperation.GetAllScriptedOperations(this.Session);

            // Every scripted operation in the session is serialized with the builder registered
            // for ScriptedOperation.
            var elements = ElementBuilderFactory.GetElementBuilder<ScriptedOperation>().CreateElementList(operations.ToArray());

            base.SoaResponse.AddParameter("scriptedOperations", elements);
        }

        /// <summary>
        /// Returns a template and its code.
        /// </summary>
        [ServiceMethod("GetTemplate")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("templateInfo", true, ServiceParameterDirection.Out)]
        [ServiceParameter("templateData", true, ServiceParameterDirection.Out)]
        private void getTemplate()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var id = Convert.ToInt64(this.SoaRequest.Parameters.Values["id"]);
            var data = new TemplateDataAccess(this.Session);
            var template = data.GetTemplate(id);

            // An unknown ID returns a placeholder with ID -1, an empty name and code, and the
            // current local time.
            if (template == null)
            {
                template = new TemplateInfo();
                template.ID = -1;
                template.Name = string.Empty;
                template.LastMod = DateTime.Now;
                template.Code = string.Empty;
            }

            var model = this.getServiceModelInstance();

            var streams = new StreamedFileList();
            var template_element = new Element("Template");
            template_element.SetProperty("id", template.ID);
            template_element.SetProperty("name", template.Name);
            template_element.SetProperty("lastMod", DateTimeToEpoch(template.LastMod));
            // The byte length is that of the UTF-16 encoding, two bytes per char here, so the code
            // abc gives 6.
            template_element.SetProperty("templateByteLength", Encoding.Unicode.GetByteCount(template.Code));
            var streamFile = new StreamedFile(StreamingType.FastBinary);
            streams.Add(streamFile);
            // The stream ID goes into the element so the client can pair it with templateData.
            template_element.SetProperty("streamID", streamFile.Id.ToString());
            this.SoaResponse.AddParameter("templateInfo", template_element);
            // The list is pooled before the code bytes are written to it by ID.
            Meldanix.Services.StreamService.AddStreamedFileListToPool(streams);
            var fragments = new List<byte[]> { Encoding.Unicode.GetBytes(template.Code) };
            model.WriteFragmentsToStream(fragments, streamFile.Id.ToString());
            List<Stream> streamList = model.GetStreams(streams);
            streamFile.Stream = streamList[0];
            this.SoaResponse.AddParameter("templateData", streams);
        }

        /// <summary>
        /// Stores a template and its code.
        /// </summary>
        [ServiceMethod("SetTemplate")]
        [ServiceParameter("templateInfo", true, ServiceParameterDirection.In)]
        [ServiceParameter("templateData", true, ServiceParameterDirection.In)]
        private void setTemplate()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var template_element = this.SoaRequest.Parameters.AccessElement("templateInfo") as Element;

            var template = new TemplateInfo();
            template.ID = Convert.ToInt64(template_element.GetProperty("id"));
            template.Name = Convert.ToString(template_element.GetProperty("name"));
            // lastMod arrives as epoch time and is turned back into a DateTime.
            template.LastMod = EpochToDateTime(Convert.ToInt64(template_element.GetProperty("lastMod")));

            List<Stream> streamList;
            StreamedFileList streamedFileList;
            this.getServiceModelInstance().GetStreams("templateData", out streamList, out streamedFileList);

            // Code is read only when exactly one stream arrived; otherwise it stays unset on the
            // template.
            if (streamList.Count == 1)
            {
                var stream = streamList[0];
                var bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                // Decodes UTF-16, the same encoding GetTemplate uses to send.
                var str = Encoding.Unicode.GetString(bytes);
                template.Code = str;
            }

            // The pooled list is removed after reading, whether or not code was read.
            Meldanix.Services.StreamService.RemoveStreamedFileListFromPool(streamedFileList);

            var data = new TemplateDataAccess(this.Session);
            data.SetTemplate(template);
        }

        /// <summary>
        /// The get UNITY script actions and rules.
        /// </summary>
        [ServiceMethod("GetUnityScriptActionsAndRules")]
        [ServiceParameter("ProjectID", true, ServiceParameterDirection.In)]
        [ServiceParameter("ScriptActions", true, ServiceParameterDirection.Out)]
        [ServiceParameter("ScriptRules", true, ServiceParameterDirection.Out)]
        private void getUnityScriptActionsAndRules()
        {
            ServiceUtility.RequireSession(this.Session);
            // Administrator-only, like the other usage queries below.
            RequireUnityAdminPrivileges(this.Session);

            var projectId = this.GetRequestProperty("ProjectID", -1L);

            var project = Project.FromID(this.Session, projectId);
            if (project == null)
            {
                throw new InvalidOperationException(string.Format("Cannot find project with ID {0}", projectId));
            }

            // Prepare return value
            string actionsKey = "ScriptActions";
            string rulesKey = "ScriptRules";
            var scriptActions = new ElementList(actionsKey);
            var scriptRules = new ElementList(rulesKey);
            // Usage is looked up for the current version only. With no current version, or no
            // scripted operation for it, both lists come back empty.
            var version = project.GetCurrentVersion();
            if (version != null)
            {
                var lookupDataAccess = new Meldanix.Core.Unity.Data.ScriptLookupDataAccess(Session.DataSourceName);
                var scriptDataAccess = new ScriptedOperationDataAccess(Session);
                var scriptOperation = scriptDataAccess.GetScriptedOperationByProjectVersion(version.ID, version.Version);
                if (scriptOperation != null)
                {
                    // Write out result
                    scriptActions = UnitySerializer.SerializeIds(lookupDataAccess.GetWorkflowActionsUsingScript(scriptOperation.ID), actionsKey, "ScriptAction");
                    scriptRules = UnitySerializer.SerializeIds(lookupDataAccess.GetWorkflowRulesUsingScript(scriptOperation.ID), rulesKey, "ScriptRule");
                }
            }

            this.SoaResponse[actionsKey] = scriptActions;
            this.SoaResponse[rulesKey] = scriptRules;
        }

        /// <summary>
        /// The query unity script consumers.
        /// </summary>
        [ServiceMethod("QueryUnityScriptConsumers")]
        [ServiceParameter("ProjectID", true, ServiceParameterDirection.In)]
        [ServiceParameter("ScriptLocations", true, ServiceParameterDirection.Out)]
        private void queryUnityScriptConsumers()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            var projectId = this.GetRequestProperty("ProjectID", -1L);

            var project = Project.FromID(this.Session, projectId);
            if (project == null)
            {
                throw new InvalidOperationException(string.Format("Cannot find project with ID {0}", projectId));
            }

            // Enumerate all usages and pack into element list
            var element = new ElementList("ScriptLocations");
            var version = project.GetCurrentVersion();
            if (version != null)
            {
                var scriptDataAccess = new ScriptedOperationDataAccess(Session);
                var scriptOperation = scriptDataAccess.GetScriptedOperationByProjectVersion(version.ID, version.Version);
                if (scriptOperation != null)
                {
                    var scriptLookup = new Meldanix.Core.Unity.Configuration.ScriptLookup.ScriptLookup(this.Session);
                    // Locations are gathered for each interface the current version's handler
                    // implements, all for the same scripted operation; a location found under two
                    // interfaces appears twice.
                    foreach (HandlerCategory item in version.GetHandler().HandlerCategories)
                    {
                        foreach (ScriptLocation location in scriptLookup.GetScriptLocations(item.InterfaceName, scriptOperation.ID))
                        {
                            element.AddFast(UnitySerializer.Serialize(location));
                        }
                    }
                }
            }

            this.SoaResponse["ScriptLocations"] = element;
        }

        /// <summary>
        /// The query library consumers.
        /// </summary>
        [ServiceMethod("QueryLibraryConsumers")]
        [ServiceParameter("ProjectID", true, ServiceParameterDirection.In)]
        [ServiceParameter("ScriptLocations", true, ServiceParameterDirection.Out)]
        private void queryLibraryConsumers()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            var projectId = this.GetRequestProperty("ProjectID", -1L);

            // Enumerate all usages and pack into element list
            var scriptLookup = new Meldanix.Core.Unity.Configuration.ScriptLookup.ScriptLookup(this.Session);
            // Looks locations up by the project ID directly, without loading the project first.
            var element = UnitySerializer.Serialize(scriptLookup.GetLibraryLocations(projectId));

            this.SoaResponse["ScriptLocations"] = element;
        }

        /// <summary>
        /// The query imported assembly consumers.
        /// </summary>
        [ServiceMethod("QueryImportedAssemblyConsumers")]
        [ServiceParameter("AssemblyID", true, ServiceParameterDirection.In)]
        [ServiceParameter("ScriptLocations", true, ServiceParameterDirection.Out)]
        private void queryImportedAssemblyConsumers()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session);

            var assemblyID = Convert.ToInt64(this.SoaRequest.Parameters.Values["assemblyID"]);

            var scriptLookup = new Meldanix.Core.Unity.Configuration.ScriptLookup.ScriptLookup(this.Session);
            // Locations are looked up by assembly ID and serialized as one element.
            var element = UnitySerializer.Serialize(scriptLookup.GetImportedAssemblyLocations(assemblyID));

            this.SoaResponse["ScriptLocations"] = element;
        }

        /// <summary>
        /// Get the metrics data for a specific project version.
        /// </summary>
        [ServiceMethod("GetStatsForProjectVersion")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("version", true, ServiceParameterDirection.In)]
        [ServiceParameter("ProjectStats", false, ServiceParameterDirection.Out)]
        private void getStatsForProject()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var projectId = this.GetRequestProperty("id", -1L);
            var version = this.GetRequestProperty("version", -2L); // -2 is a sentinel version, valid versions are 0 and up

            // A version that cannot be found throws, so a request without a version fails here.
            var projectVersion = ProjectVersion.GetProjectVersion(Session, projectId, version);
            if (projectVersion == null)
            {
                throw new InvalidOperationException(string.Format("Cannot find project with ID {0} and Version {1}.", projectId, version));
            }

            var stats = Meldanix.Core.Unity.Metrics.ProjectStats.GetStatsForProjectVersion(Session, projectVersion);
            // When there are no stats, ProjectStats is left out of the response.
            if (stats != null)
            {
                this.SoaResponse["ProjectStats"] = UnitySerializer.Serialize(stats);
            }
        }

        /// <summary>
        /// Get the metrics data for a specific project - aggregated from all versions of that project.
        /// </summary>
        [ServiceMethod("GetStatsForAllProjectVersions")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        [ServiceParameter("ProjectStats", false, ServiceParameterDirection.Out)]
        private void getStatsForAllProjectVersions()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminOrDeveloperPrivileges(this.Session);

            var projectId = this.GetRequestProperty("id", -1L);

            var project = Project.FromID(this.Session, projectId);
            if (project == null)
            {
                throw new InvalidOperationException(string.Format("Cannot find project with ID {0}.", projectId));
            }

            // The stats are aggregated over all versions of the project; when there are none,
            // ProjectStats is left out.
            var aggregateStats = Meldanix.Core.Unity.Metrics.ProjectStats.GetAggregateStatsForProject(Session, project);
            if (aggregateStats != null)
            {
                this.SoaResponse["ProjectStats"] = UnitySerializer.Serialize(aggregateStats);
            }
        }

        /// <summary>
        /// Clears any metrics data for a given project (all versions).
        /// </summary>
        [ServiceMethod("ClearStats")]
        [ServiceParameter("id", true, ServiceParameterDirection.In)]
        private void clearStats()
        {
            ServiceUtility.RequireSession(this.Session);
            RequireUnityAdminPrivileges(this.Session); // Basic developers can't do this

            var projectId = this.GetRequestProperty("id", -1L);

            var project = Project.FromID(this.Session, projectId);
            if (project == null)
            {
                throw new InvalidOperationException(string.Format("Cannot find project with ID {0}.", projectId));
            }

            // Removes the stats for every version of the project.
            Meldanix.Core.Unity.Metrics.ProjectStats.DeleteStatsForProject(this.Session, project);
        }
    }
}
