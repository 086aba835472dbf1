using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Services.Client;
using Meldanix.Types;
using System;
using System.Collections.Generic;

namespace Meldanix.Disconnected.Core.Sync.Managers
{
    /// <summary>
    /// Represents a class that handles a "stand-alone down sync", or a down sync that is performed outside of
    /// an active sync operation with a field application.
    /// </summary>
    internal sealed class DefaultDownSyncManager : DownSyncManager
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DefaultDownSyncManager"/> class.
        /// </summary>
        /// <param name="sc">The <see cref="ServiceConnection"/> to perform the sync with.</param>
        public DefaultDownSyncManager(ServiceConnection sc)
            : base(sc)
        { }

        /// <summary>
        /// Performs a server-light query operation, marshaling data down
        /// to the OnBase database.
        /// </summary>
        /// <param name="syncQueries">The <see cref="SyncQuery"/>s to execute.</param>
        /// <param name="options">The <see cref="SyncOptions"/> to request from the server.</param>
        public void Download(IEnumerable<SyncQuery> syncQueries, SyncOptions options)
        {
            // The list is tagged with the "SyncQueries" collection type before items are added. An
            // empty sequence still sends an empty list.
            ElementList syncQueriesList = new ElementList();
            syncQueriesList.CollectionType = "SyncQueries";
            foreach (SyncQuery syncQuery in syncQueries)
                syncQueriesList.Add(syncQuery);

            // Item1 is the query token and Item2 the file token, the order PerformDownload
            // expects.
            var queryResult = InitializeQuery(syncQueriesList, options);
            PerformDownload(queryResult.Item1, queryResult.Item2);
        }

        /// <summary>
        /// Initializes the server-side query for the specified sync queries against
        /// this manager's <see cref="ServiceConnection"/>, and returns the query token
        /// for use in the <see cref="DownSyncManager.PerformDownload(string, string)"/> operation.
        /// </summary>
        /// <param name="syncQueries">A list of <see cref="SyncQuery"/>s that equate to a "const-light foundation" required for the object sync.</param>
        /// <param name="options">The <see cref="SyncOptions"/> to request from the server.</param>
        /// <returns>
        ///     The query token and the file token for the initialization request.
        /// </returns>
        private Tuple<string, string> InitializeQuery(ElementList syncQueries, SyncOptions options)
        {
            Request req = SyncUtility.CreateRequest(ServiceConnection, "SYNCHRONIZATION", "DownSync", "StandAloneDownSyncQuery");
            req.AddParameter("syncQueries", syncQueries);
            // The SyncOptions flags are sent as their numeric long value.
            req.AddParameter("syncOptions", (long)options);
            req.AddParameter("localInstanceId", OnBaseGlobalDataContext.GetOfflineDatabaseId());

            Response response = SyncUtility.Execute(ServiceConnection, req);
            // Consume the InstallInfo object from the response to ensure all needed
            // metadata related to additional sync needs for standalone down sync are updated.
            GenericDisconnectedObject<Installation>.GenericDeserializer
                .CreateFromElement(
                    response.Parameters.AccessElement(
                        "installInfo") as Element);
            // The install info, user info and field-app mappings are all consumed from the
            // response before the tokens are read and the download begins.
            GenericDisconnectedObject<UserInfoDataObject>.GenericDeserializer
                .CreateFromElement(
                    response.Parameters.AccessElement(
                        "userInfo") as Element);
            GenericDisconnectedObject<FieldApplicationUserMapping>.GenericDeserializer
                .CreateFromElementList(
                    response.Parameters.AccessList(
                        "fieldappusermappinglist") as ElementList);

            using (OnBaseGlobalDataContext.CreateContext())
            {
            }

            string queryToken = Convert.ToString(response["queryToken"]);
            string fileToken = Convert.ToString(response["fileToken"]);
            return new Tuple<string, string>(queryToken, fileToken);
        }

        /// <summary>
        /// Writes the object's debug text to the log, then hands the object to SyncObjectSaver
        /// rather than persisting it directly.
        /// </summary>
        protected override void StoreDisconnectedObject(DisconnectedObject disconnectedObject)
        {
            _logger.Write(disconnectedObject.ToDebugString());
            SyncObjectSaver.Store(disconnectedObject);
        }

        /// <summary>
        /// Checks that the current user's database is licensed for the specified field application.
        /// </summary>
        /// <param name="fieldAppId">The ID of the field application.</param>
        /// <returns>
        ///     True if the installation has been licensed for the field application; False if it has not.
        /// </returns>
        internal bool CheckLicense(long fieldAppId)
        {
            Request getAppReq = SyncUtility.CreateRequest(ServiceConnection, "SYNCHRONIZATION", "DownSync", "CheckLicense");
            getAppReq.AddParameter("fieldAppID", fieldAppId);

            // EndExecute is called right after BeginExecute, so this call blocks until the reply
            // arrives. Only the first result is read as the response.
            IAsyncResult asyncResult = SyncUtility.BeginExecute(ServiceConnection, getAppReq, null, null);
            Response response = ServiceConnection
                .EndExecute(asyncResult)[0] as Response;
            // The license answer comes back in the "islicensed" response value.
            return Convert.ToBoolean(response["islicensed"]);
        }
    }
}
