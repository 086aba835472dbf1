/*
 * Sends notification requests to the server for publishing, template download, version listing,
 * locking, unlocking and test sends, mostly through the server methods object's ExecuteRequest.
 * Publish and test sends catch any exception, log it and return false, so false covers both a
 * server refusal and a failed call. The template download is a start, data and end sequence in
 * which the start request yields a handle. That handle is parsed as a Guid and used with the
 * connection's service client and session to stream the bytes into memory. Locking turns a
 * missing-item service error into RepositoryItemNotFoundException and rethrows every other error.
 */
using Meldanix.Common.Core.Notifications;
using Meldanix.Configuration.Repository.Server;
using Meldanix.Logging;
using Meldanix.Services.Client;
using Meldanix.Types;
using System;
using System.IO;

namespace Meldanix.Configuration.Repository.ServerMethods.SOAImpl {
    public class NotificationsServerMethodsImpl : INotificationsServerMethods {
        #region Private fields

        /// <summary>
        /// Supplies the service client and session ID for the template byte download, while
        /// requests go through _serverMethods.
        /// </summary>
        private AppServerConnection _connection = null;
        private ServerMethodsImpl _serverMethods = null;

        #endregion Private fields

        #region Constructors

        internal NotificationsServerMethodsImpl(AppServerConnection connection, ServerMethodsImpl serverMethods) {
            _connection = connection;
            _serverMethods = serverMethods;
        }

        #endregion Constructors

        #region INotificationsServerMethods methods

        /// <summary>
        /// Returns the server's success flag, or false after logging when the call throws.
        /// </summary>
        public bool PublishNotification(long notificationID, string publishComments) {
            return PublishNotificationToServer(notificationID, publishComments);
        }

        private bool PublishNotificationToServer(long notificationID, string publishComments) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "Notifications\\PublishNotification";
            request.AddParameter("nid", notificationID);
            request.AddParameter("comments", publishComments);
            try {
                Response response = _serverMethods.ExecuteRequest(request);
                return Convert.ToBoolean(response["success"]);
            }
            catch (Exception exc) {
                DiagnosticsLogger.WriteError(exc);
                return false;
            }
        }

        /// <summary>
        /// Returns null when the start request fails or yields an empty handle, and also when
        /// reading the bytes fails. The end step runs only when data was read, and the stream
        /// returned is the MemoryStream the download wrote into.
        /// </summary>
        public Stream DownloadNotificationTemplate(long notificationID, long version) {
            string handleID = String.Empty;
            if (DownloadNotificationTemplateStart(notificationID, version, out handleID)) {
                var templateData = DownloadNotificationTemplateData(handleID);
                if (templateData != null) {
                    DownloadNotificationTemplateEnd(handleID);
                }
                return templateData;
            }
            return null;
        }

        /// <summary>
        /// The handle is the response's fid parameter. Any exception, including one from the
        /// request itself, is logged with a fixed message and gives false with handleID left empty.
        /// A call that succeeds still gives false when fid is null or empty.
        /// </summary>
        private bool DownloadNotificationTemplateStart(long notificationID, long version, out string handleID) {
            handleID = string.Empty;
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "Notifications\\DownloadNotificationTemplate";
            request.AddParameter("nid", notificationID);
            request.AddParameter("vid", version);
            Response response = null;
            try {
                response = _serverMethods.ExecuteRequest(request);
                handleID = Convert.ToString(response["fid"]);
            }
            catch {
                DiagnosticsLogger.WriteErrorMessage("Could not generate GUID to download the notification");
                return false;
            }

            return StringUtils.IsNotNullOrEmpty(handleID);
        }

        private MemoryStream DownloadNotificationTemplateData(string handleID) {
            MemoryStream ms = new MemoryStream();
            try {
                // new Guid throws FormatException for a handle that is not a GUID string, and that
                // lands in the catch below like any download failure. Bytes are read through a
                // 50000-byte buffer.
                using (FileDownloadProcess process = new FileDownloadProcess(new Guid(handleID), ms, new Byte[50000], false)) {
                    process.Process(_connection.ServiceClient, _connection.SessionID);
                }
            }
            catch {
                DiagnosticsLogger.WriteErrorMessage("Unable to retrieve the bytes of the formatted notification");
                // Returning null instead of the stream makes DownloadNotificationTemplate skip the
                // end step and return null.
                ms = null;
            }

            return ms;

        }

        private void DownloadNotificationTemplateEnd(string handleID) {
            //Currently not doing anything
        }

        /// <summary>
        /// Deserializes the nvers XML node into a NotificationVersionList. Request errors are not
        /// caught here and reach the caller.
        /// </summary>
        public NotificationVersionList GetAllVersions(long notificationID) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "Notifications\\GetAllVersions";
            request.AddParameter("nid", notificationID);
            Response response = _serverMethods.ExecuteRequest(request);
            return Meldanix.Common.Utility.ClientUtility.Deserialize<NotificationVersionList>(response.GetXmlNode("nvers"));
        }

        /// <summary>
        /// Returns true when the server grants the lock, with lockedByUser empty and lockedTime set
        /// to DateTime.MinValue. Otherwise both outputs describe the existing holder, with lockedAt
        /// converted from an epoch value.
        /// </summary>
        public bool TryLockNotification(long notiID, out string lockedByUser, out DateTime lockedTime) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "Notifications\\LockNotification";
            request.AddParameter("notiID", notiID);
            Response response = null;
            
            try {
                response = _serverMethods.ExecuteRequest(request);
            }
            catch (Exception exc) {
                string serviceErrorCode = string.Empty;
                // Only the code REPOSITORY_ITEM_DOES_NOT_EXIST, compared ordinally, becomes
                // RepositoryItemNotFoundException with the original as inner exception. The bare
                // throw rethrows every other exception with its stack trace intact.
                if (RepositoryUtils.TryGetErrorCodeForServiceException(exc, out serviceErrorCode) && string.Equals(serviceErrorCode, "REPOSITORY_ITEM_DOES_NOT_EXIST", StringComparison.Ordinal)) {
                    throw new RepositoryItemNotFoundException(Common.Core.Repository.RepositoryItemType.Notification, notiID, exc);
                }
                throw;
            }

            bool sessionLockCreated = Convert.ToBoolean(response["lockAcquired"]);
            lockedByUser = sessionLockCreated ? string.Empty : Convert.ToString(response["lockedBy"]);
            lockedTime = sessionLockCreated ? DateTime.MinValue : Public.Utility.EpochToDateTime(Convert.ToInt64(response["lockedAt"]));
            return sessionLockCreated;
        }

        /// <summary>
        /// Sends the unlock request and ignores the response, so failures propagate to the caller.
        /// </summary>
        public void ReleaseNotificationLock(long notiID) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "Notifications\\UnlockNotification";
            request.AddParameter("notiID", notiID);
            _serverMethods.ExecuteRequest(request);
        }

        /// <summary>
        /// Reads result through Parameters.Values instead of the response indexer. Any exception is
        /// logged and gives false.
        /// </summary>
        public bool GenerateTestNotification(string destAddress, long notiID, long versionID, bool sendPublished) {
            Request request = new Request();
            request.ServiceProvider = "OnBase\\Studio";
            request.Name = "Notifications\\GenerateTestNotification";
            request.AddParameter("daddr", destAddress);
            request.AddParameter("notid", notiID);
            request.AddParameter("vid", versionID);
            request.AddParameter("spub", sendPublished);
            try {
                Response response = _serverMethods.ExecuteRequest(request);
                return Convert.ToBoolean(response.Parameters.Values["result"]);
            }
            catch (Exception exc) {
                DiagnosticsLogger.WriteError(exc);
                return false;
            }
        }

        #endregion INotificationsServerMethods methods
    }
}
