/*
 * Downloads the configuration data of one field application. The constructor does the first server
 * round trip. It sends an UpdateUserInformation request and a ConfigurationSyncQuery request in a
 * single Execute call. It saves the returned user info and field-application user mappings into
 * the global data context. It keeps the query token, the file token and the server configuration
 * GUID from the configuration response. Download can only run after that, because it hands the
 * stored tokens to PerformDownload. StoreDisconnectedObject overrides the base storage step: it
 * logs each object's debug string, then saves it through SyncObjectSaver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.Sync.Conflict;
using Meldanix.Services.Client;
using Meldanix.Types;


namespace Meldanix.Disconnected.Core.Sync.Managers
{
    internal class ConfigurationDownSyncManager : DownSyncManager
    {
        /// <summary>
        /// Import types belonging to this field application ID are purged locally before each
        /// configuration query. DownSyncStages uses the same value to skip reporting existing
        /// documents.
        /// </summary>
        private const long PurgeFieldApplicationId = 4;

        private readonly long _fieldApplicationID;
        private readonly string _queryToken;
        private readonly string _fileToken;

        public ConfigurationDownSyncManager(ServiceConnection sc, long fieldApplicationID, IEnumerable<SyncQuery> additionalConfigQueries)
            : base(sc)
        {
            // Must be assigned before InitializeQuery runs, because that method reads
            // _fieldApplicationID for both requests and for the purge check.
            _fieldApplicationID = fieldApplicationID;
            SyncQuery query = new SyncQuery(WrappedObjectType.FieldApplication, _fieldApplicationID);
            var response = InitializeQuery(query, additionalConfigQueries);
            // Convert.ToString turns a null value into an empty string, so these fields never end
            // up null.
            _queryToken = Convert.ToString(response["queryToken"]);
            _fileToken = Convert.ToString(response["fileToken"]);
            _serverConfigurationHashCode = Convert.ToString(response["serverConfigurationGUID"]);
        }

        private readonly string _serverConfigurationHashCode;

        /// <summary>
        /// Builds two requests, runs them together, persists the user information from the first
        /// and returns the second's response, which holds the tokens.
        /// </summary>
        private Response InitializeQuery(SyncQuery syncQueries, IEnumerable<SyncQuery> additionalQueries)
        {
            Request updateRequest = SyncUtility.CreateRequest(ServiceConnection, "SYNCHRONIZATION", "DownSync", "UpdateUserInformation");

            updateRequest.AddParameter("localInstanceId", OnBaseGlobalDataContext.GetOfflineDatabaseId());
            updateRequest.AddParameter("fieldApplicationID", _fieldApplicationID);

            // Clean up import types prior to receiving the updated set.
            if (_fieldApplicationID == PurgeFieldApplicationId)
            {
                // Only import types whose FieldAppID matches the purge ID are deleted, so other
                // applications' rows stay untouched.
                foreach (var fait in OnBaseDataContext.Current.FieldApplicationImportTypes.Where(fait => fait.FieldAppID == PurgeFieldApplicationId))
                {
                    OnBaseDataContext.Current.DeleteUnchanged(fait);
                }
                
                // Submitting here commits the deletions before the server is contacted, so the new
                // set is written over an empty table.
                OnBaseDataContext.Current.SubmitChanges();
            }
            
            Request configurationRequest = SyncUtility.CreateRequest(ServiceConnection, "SYNCHRONIZATION", "DownSync", "ConfigurationSyncQuery");
            configurationRequest.AddParameter("localInstanceId", OnBaseGlobalDataContext.GetOfflineDatabaseId());
            configurationRequest.AddParameter("fieldApplicationID", _fieldApplicationID);
            configurationRequest.AddParameter("clientConfigurationHashCode", (long)FieldApplicationSetting.GetConfigurationHashCode(_fieldApplicationID));

            // When additionalQueries is null the parameter is left out entirely; an empty sequence
            // still sends an empty SyncQueries list.
            if (additionalQueries != null)
            {
                var elementList = new ElementList();
                elementList.CollectionType = "SyncQueries";
                foreach (var syncQuery in additionalQueries)
                {
                    elementList.Add(syncQuery);
                }

                configurationRequest.AddParameter("additionalConfigQueries",
                    elementList);
            }

            // One element per local KeySetSync row, each carrying its ID and last sync time in
            // epoch form. The list is sent even when it is empty.
            ElementList keysetList = new ElementList("keysetSyncTimes");
            foreach (KeySetSync keyset in OnBaseDataContext.Current.KeySetSync.Select(ks => ks))
            {
                Element keysetElement = new Element("keysetSyncTime");
                keysetElement.SetProperty("id", keyset.KeySetID);
                keysetElement.SetProperty("time", keyset.LastSyncDateEpoch);
                keysetList.Add(keysetElement);
            }
            configurationRequest.AddParameter("keysetSyncTimes", keysetList);

            // Both requests travel in one call, and each response is then looked up by its own
            // request's Guid.
            ResponseList responses = SyncUtility.Execute(ServiceConnection, updateRequest, configurationRequest);
            var response = responses.GetResponse(configurationRequest.Guid) as Response;
            var userInformationResponse = responses.GetResponse(updateRequest.Guid) as Response;
            IEnumerable<FieldApplicationUserMapping> userMappings = FieldApplicationUserMapping.GenericDeserializer.CreateFromElementList(
                userInformationResponse.Parameters.AccessList("fieldappusermappinglist") as ElementList);

            UserInfoDataObject userInfo = UserInfoDataObject.GenericDeserializer.CreateFromElement(userInformationResponse.Parameters.AccessElement("userInfo") as Element);

            // The user info and every mapping are persisted in a single context and committed with
            // one SubmitChanges before the context is disposed.
            using (OnBaseGlobalDataContext globalContext = OnBaseGlobalDataContext.CreateContext())
            {
                globalContext.Persist(userInfo);
                foreach (var userMapping in userMappings)
                {
                    globalContext.Persist(userMapping);
                }
                globalContext.SubmitChanges();
            }

            return response;
        }

        /// <summary>
        /// Brings a user's local group links in line with the server's list. Existing groups are
        /// keyed by UserGroupID, and every incoming group is persisted as Unchanged and removed
        /// from the dictionary. Whatever is left is deleted. For example, local groups {1, 2, 3}
        /// against server groups {2, 3, 5} persist 2, 3 and 5 and delete 1. Two local rows with the
        /// same group ID would make Add throw. No SubmitChanges is called here.
        /// </summary>
        private static void UpdateUserGroupAssociations(ElementList userGroupsElementList, UserInfoDataObject userInfo)
        {
            Dictionary<long, UserInfoUserGroup> dictionary = new Dictionary<Int64, UserInfoUserGroup>();
            foreach (var group in OnBaseDataContext.Current.UserInfoUserGroups.Where(ug => ug.UserID == userInfo.LocalID))
            {
                dictionary.Add(group.UserGroupID, group);
            }

            foreach (var ug in UserInfoUserGroup.GenericDeserializer.CreateFromElementList(userGroupsElementList))
            {
                OnBaseDataContext.Current.Persist(ug, RecordStatus.Unchanged);
                dictionary.Remove(ug.UserGroupID);
            }

            OnBaseDataContext.Current.DeleteAll(dictionary.Values);
        }

        public void Download()
        {
            // Relies on the tokens that the constructor obtained.
            this.PerformDownload(_queryToken, _fileToken);
        }

        protected override void StoreDisconnectedObject(DisconnectedObject disconnectedObject)
        {
            _logger.Write(disconnectedObject.ToDebugString());
            this.SyncObjectSaver.Store(disconnectedObject);
        }
    }
}
