using System;
using System.IO;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Disconnected.Core.Sync.Actions;

namespace Meldanix.Disconnected.Core.Sync.Managers
{
    /// <summary>
    /// Represents the manager class responsible for processing down sync operations.
    /// </summary>
    internal abstract class DownSyncManager : BaseSyncManager
    { 
        /// <summary>
        /// Constructs a new instance from the necessary information.
        /// </summary>
        /// <param name="sc">The <see cref="ServiceConnection" /> to the service to use for the synchronization.</param>
        protected DownSyncManager(ServiceConnection sc)
        {
            // Every request this manager sends, including the file and terminate requests, uses
            // this connection.
            ServiceConnection = sc;
        }

        /// <summary>
        /// Stores the <paramref name="disconnectedObject"/> to the OnBase data.
        /// </summary>
        protected abstract void StoreDisconnectedObject(DisconnectedObject disconnectedObject);

        /// <summary>
        /// The <see cref="ServiceConnection"/> to the Disconnected OnBase service.
        /// </summary>
        protected ServiceConnection ServiceConnection { get; private set; }

        /// <summary>
        /// The object to track items that need to update their local IDs.
        /// </summary>
        internal readonly SyncObjectSaver SyncObjectSaver = new SyncObjectSaver();

        /// <summary>
        /// Performs the marshaling of metadata and binary file data down to
        /// the disconnected client's OnBase database.
        /// </summary>
        /// <param name="queryToken">The query token returned from the server-side query.</param>
        /// <param name="fileToken">The file token returned from the server-side query.</param>
        /// <remarks>
        /// This class assumes that the service in which this Disconnected is connected to will
        /// respect the requested <see cref="SyncOptions"/> it was asked for at the time of the query.
        /// </remarks>
        protected void PerformDownload(string queryToken, string fileToken)
        {
            // Process metadata, which first requests data from the server
            DownloadMetadata(queryToken, fileToken);

            // Terminate the file stream on the server
            ClearFileData(fileToken);

            // Terminate the sync manager
            EndSync(queryToken);
        }

        /// <summary>
        /// Downloads the <see cref="DisconnectedObject" /> metadata from the supplied query token and
        /// calls the subsequent methods to process this data.
        /// </summary>
        /// <param name="queryToken">The query token of the pending down sync operation.</param>
        /// <param name="fileToken">The file token of the pending down sync operation.</param>
        private void DownloadMetadata(string queryToken, string fileToken)
        {
            // Paging flag: stays false until a response reports no more data.
            bool isFinished = false;

            // Clear query data contexts down to base folder query contexts
            OnBaseDataContext.ClearCache();

            // Each RequestData call with the same query token returns the next batch of objects.
            // The loop stops once "isMore" is false.
            while (!isFinished)
            {
                // Request the data
                Request req = SyncUtility.CreateRequest(ServiceConnection, "SYNCHRONIZATION", "DownSync", "RequestData");
                req.AddParameter("queryToken", queryToken);

                Response resp = SyncUtility.Execute(ServiceConnection, req);

                // Process the data
                ElementList disconnectedList = resp.Parameters.AccessList("objects") as ElementList;

                // A response without an object list ends paging without reading "isMore".
                // PerformDownload then still clears the file data and ends the sync.
                if (disconnectedList == null)
                    return;

                // Process each DisconnectedObject metadata
                foreach (Element e in disconnectedList)
                    ProcessMetaDataItem(e, fileToken);
                
                // Indicate if we are done or not
                isFinished = !Convert.ToBoolean(resp["isMore"]);
            }
        }

        /// <summary>
        /// Processes a DisconnectedObject's metadata from the supplied <paramref name="disconnectedObjectMetadataElement"/> and processes the binary data.
        /// </summary>
        protected void ProcessMetaDataItem(Element disconnectedObjectMetadataElement, string fileToken)
        {
            // Stays zero for objects with no binary data, and zero is what
            // ProcessDisconnectedObject then receives as the file ID.
            long localFileID = 0;

            // An empty Guid means the object has no stream, so no file request is made for it.
            Guid fileId = TransmissionUtility.GetStreamId(disconnectedObjectMetadataElement);

            // Download the data if there is any to download
            if (fileId != Guid.Empty)
                localFileID = DownloadFileData(fileId, fileToken);

            // The file is stored first so its local ID is known when the object is built.
            ProcessDisconnectedObject(disconnectedObjectMetadataElement, localFileID);
        }

        /// <summary>
        /// Downloads a file's raw byte[] data from the server using the supplied
        /// <paramref name="streamId"/> and <paramref name="filetoken"/>.
        /// </summary>
        private long DownloadFileData(Guid streamId, string filetoken)
        {
            // Request the file data
            Request fileReq = SyncUtility.CreateRequest(ServiceConnection, "SYNCHRONIZATION", "DownSync", "RequestFile");
            fileReq.AddParameter("fileToken", filetoken);
            // The stream is identified by its Guid within the file token's session.
            fileReq.AddParameter("Id", streamId.ToString());
            Response fileResp = SyncUtility.Execute(ServiceConnection, fileReq);

            // Download the file
            StreamedFile download = fileResp.Parameters.Access<StreamedFile>("streamedFile");

            long fileId;
            // StorageProvider supplies both the target stream and the local file ID. That ID is
            // returned so the object can refer to the stored file.
            Stream storeStream = StorageProvider.GetStoreFileStream(out fileId);
            FileDownloadProcess fileDownload = new FileDownloadProcess(streamId, storeStream, new byte[BUFFER_SIZE], true);
            // The total length is captured once so every progress report measures against the same
            // size.
            long streamLength = download.Length;
            FileDownloadProcess.FileDownloadProcessProgressHandler streamDownloadHandler = (DownloadProgressArgs args) => { OnFileDownloadProgress(args, streamLength); };
            fileDownload.FileDownloadProgress += streamDownloadHandler;
            DisconnectedUtility.Execute(ServiceConnection, fileDownload);
            // The handler is attached only for this one transfer, so later transfers do not report
            // through it.
            fileDownload.FileDownloadProgress -= streamDownloadHandler;

            return fileId;
        }

        /// <summary>
        /// Handles reporting the transfer rate to UI.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="totalStreamLength"></param>
        private void OnFileDownloadProgress(DownloadProgressArgs args, long totalStreamLength)
        {
            // Bytes per unit of TotalRequestTime. For example, 1,048,576 bytes over 2,048 units
            // gives 512. A zero time yields Infinity or NaN rather than an exception, because this
            // is double division.
            double rate = (double)args.TotalBytes / (double)args.TotalRequestTime;
            OnFileTransferProgressChanged(args.Guid, args.TotalBytes, rate, totalStreamLength);
        }

        /// <summary>
        /// Asynchronously clears the file data for the given file token.
        /// </summary>
        /// <param name="fileToken">The file token whose file data will be asynchronously terminated.</param>
        private void ClearFileData(string fileToken)
        {
            // Request the file data
            Request fileReq = SyncUtility.CreateRequest(ServiceConnection, "SYNCHRONIZATION", "DownSync", "RequestFile");
            fileReq.AddParameter("fileToken", fileToken);
            // The Id is a fresh random Guid, not one of the streams downloaded in this session.
            // The request serves only to end the file token's data on the server.
            fileReq.AddParameter("Id", Guid.NewGuid().ToString());

            // The result is never awaited, so EndSync proceeds without waiting for this request.
            SyncUtility.BeginExecute(ServiceConnection, fileReq, null, null);
        }

        /// <summary>
        /// Processes a down sync of a single <see cref="Element"/> representing a DisconnectedObject by
        /// deserializing the <paramref name="disconnectedObjectElement"/> back to its object form,
        /// displaying it in the Disconnected application's UI, and either executing it as a sync action
        /// or storing it.
        /// </summary>
        /// <param name="disconnectedObjectElement">The <see cref="Element"/> to deserialize and persist.</param>
        /// <param name="fileID">
        /// The ID of the file in the Server-Light's file system, which is obtained after downloading any binary data from the server for the sync.
        /// </param>
        protected void ProcessDisconnectedObject(Element disconnectedObjectElement, long fileID)
        {
            // Elements carrying a remote ID have it resolved to a local ID before deserialization.
            IWithRemoteID withRemote = disconnectedObjectElement as IWithRemoteID;
            if (withRemote != null)
                withRemote.ResolveLocalID();

            // The deserializer is chosen by the element's disconnected type. The file ID is passed
            // to the builder and also assigned below for IWithFileID objects.
            DisconnectedObject disconnectedObject = (DisconnectedObject)Common.Disconnected.Sync.Deserializers.Get(disconnectedObjectElement.GetDisconnectedType())
                                                                                                              .ElementBuilder.CreateFromElement(disconnectedObjectElement, fileID);

            IWithFileID withFileId = disconnectedObject as IWithFileID;
            if (withFileId != null)
                withFileId.FileID = fileID;

            DisplayDisconnectedObject(disconnectedObject);

            // Certain sync actions (DocumentDataDeactivate for example) need to immediately be executed
            SynchronizationAction action = disconnectedObject as SynchronizationAction;
            // Sync actions are executed immediately and are never passed to
            // StoreDisconnectedObject.
            if (action != null)
                action.Execute();
            else
                StoreDisconnectedObject(disconnectedObject);
        }

        /// <summary>
        /// Displays the supplied <paramref name="disconnectedObject"/> within the UI.
        /// </summary>
        private void DisplayDisconnectedObject(DisconnectedObject disconnectedObject)
        {
            // The check order matters. An object implementing both IWithRemoteID and
            // IWithDocumentID is shown by its remote ID.
            if (disconnectedObject is IWithRemoteID)
                OnProcessingItem(disconnectedObject.ElementName + " - ID: " + ((IWithRemoteID)disconnectedObject).RemoteID);
            else if (disconnectedObject is IWithDocumentID)
                OnProcessingItem(disconnectedObject.ElementName + " on Synchronized Document: " + ((IWithDocumentID)disconnectedObject).RemoteDocumentID);
            else
                OnProcessingItem(disconnectedObject.ElementName + " (Not indexed)");
        }

        /// <summary>
        /// Ends the sync session.
        /// </summary>
        /// <param name="queryToken">The query token of the session being stopped.</param>
        private void EndSync(string queryToken)
        {
            // The server is told to terminate before any local changes are submitted.
            SendTerminateToServer(queryToken);

            // Submits everything stored during the download. The key merge and the deferred saves
            // below run only after this.
            OnBaseDataContext.Current.SubmitChanges();

            // Merge ID Tables
            MaxKeyTable.Update();

            // Finally, save received objects that need to be updated after max keys
            SyncObjectSaver.Save();
        }

        /// <summary>
        /// Sends a request to the server indicating that the client is finished with the sync, and
        /// the server DB should close any active readers and finished the query token's context.
        /// </summary>
        private void SendTerminateToServer(string queryToken)
        {
            Request req = SyncUtility.CreateRequest(ServiceConnection, "SYNCHRONIZATION", "DownSync", "Terminate");

            req.AddParameter("queryToken", queryToken);

            // Runs synchronously, unlike the fire-and-forget request in ClearFileData.
            SyncUtility.Execute(ServiceConnection, req);
        }
    }
}
