/*
 * Manages notification templates, which are stored as documents linked to notifications by item
 * number. NotificationDataAccess maps a notification, and optionally a version, to that item
 * number; versionID 0 means the current document. Publishing copies the current document's native
 * content into a new HTML document of the system notification template type, links that document
 * to the notification with sanitised comments, and records a change event. Downloading and test
 * emails read through the same item number lookup, and locking goes through Notification's lock
 * calls.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Notifications;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Notifications;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.Notifications;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using KeywordList = Meldanix.Common.Core.Keywords.KeywordList;

namespace Meldanix.Core.Configuration.Repository.ServerMethods
{
    internal class NotificationsServerMethodsImpl : INotificationsServerMethods
    {
        #region Methods and State
        /// <summary>
        /// The only state kept; the serverMethods constructor argument is not stored.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Only its extension, ".html", is used, to label uploaded template content.
        /// </summary>
        private const string NOTIFICATION_UPLOAD_NAME = "notification.html";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="session">session of caller</param>
        /// <param name="serverMethods">legacy server methods</param>
        public NotificationsServerMethodsImpl(Session session, IServerMethods serverMethods)
        {
            // serverMethods is accepted for a shared constructor shape but ignored.
            this._session = session;

        }

        public Stream DownloadNotificationTemplate(long notificationID, long versionID)
        {
            try
            {
                // Version 0 looks up the notification's current document; any other value looks up
                // that version's document.
                long itemNum = (versionID == 0) ? GetDocumentIDFromNotificationID(notificationID) : GetDocumentIDFromNotificationIDAndVersion(notificationID, versionID);
                if (itemNum > 0)
                {
                    PageData pageData = GetDocumentPageDataFromItemNum(itemNum);
                    // The PageData is not disposed here, so the returned stream stays open for the
                    // caller, who then owns it.
                    return pageData.Stream;
                }
                else
                {
                    // A missing document (item number 0 or less) and any exception both yield
                    // null, so callers cannot tell the two apart.
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        public bool PublishNotification(long notificationID, string publishComments)
        {
            long uploadedItemNum = 0;
            bool publishSuccessful = false;

            // Removes ?, :, \, /, *, <, >, |, =, #, " and “ from the comments, so "v2: fix #3"
            // becomes "v2 fix 3"; a null publishComments makes Regex.Replace throw.
            string comments = Regex.Replace(publishComments, @"[?:\\/*<>|=#""“]", String.Empty);

            // One data access object serves both the document lookup and the publish call.
            NotificationDataAccess dataAccess = new NotificationDataAccess(_session);
            long itemnum = GetDocumentIDFromNotificationID(dataAccess, notificationID);

            if (itemnum > 0)
            {
                // The current document is disposed only after the copy is stored and the publish
                // attempt has finished.
                using (PageData pageData = GetDocumentPageDataFromItemNum(itemnum))
                {
                     uploadedItemNum = UploadNotificationTemplate(pageData.Stream);
                    if (uploadedItemNum > 0)
                    {
                        // A change is recorded only when the data layer reports the publish
                        // succeeded; otherwise false is returned and the new document stays
                        // stored.
                        publishSuccessful = dataAccess.PublishNotification(notificationID, uploadedItemNum, comments);
                        if (publishSuccessful)
                        {
                            RecordPublish(notificationID);
                        }
                    }
                }
            }

            return publishSuccessful;
        }

        private void RecordPublish(long notificationID)
        {
            ChangeTrackingDataAccess dataAccess = new ChangeTrackingDataAccess(this._session.DataSourceName);
            // The notification's name is read by ID so the change event can show it.
            string notificationName = dataAccess.GetSingleValue<notificationlist>(notificationID, notificationlist.Columns.NOTILISTNAME);
            ChangeEventItem item = new ChangeEventItem(ChangeType.Update, notificationName, notificationlist.TableName,
                notificationID, MigrationItemType.Notification);
            // Logged as a client-side update stamped with the data source's clock, not the local
            // machine time.
            ChangeRecorder.PersistChanges(this._session.User, DataSource.GetDataSourceTime(this._session.DataSourceName), ChangeEventSource.Client, new DatabaseContext(this._session.DataSourceName), item);
        }

        public NotificationVersionList GetAllVersions(long notificationID)
        {
            NotificationDataAccess dataAccess = new NotificationDataAccess(_session);
            return dataAccess.GetAllVersions(notificationID);
        }

        public void ReleaseNotificationLock(long notiID)
        {
            Notification.Unlock(this._session, notiID);
        }

        public bool TryLockNotification(long notiID, out string lockedByUser, out DateTime lockedTime)
        {
            // A missing notification throws instead of returning false, so a false result always
            // means someone else holds the lock.
            if (!WFConfigurationUtils.DoesNotificationExist(_session.DataSourceName, notiID))
            {
                throw new RepositoryItemNotFoundException(RepositoryItemType.Notification, notiID);
            }

            Notification.LockStatus status;
            bool success = Notification.TryLock(_session, notiID, out status);
            if (!success)
            {
                // On failure the out values report the holder's display name and lock time.
                lockedByUser = status.UserWithLock.DisplayName;
                lockedTime = status.LockTime;
                return success;
            }

            // On success there is no holder, so an empty name and DateTime.MaxValue fill the out
            // values.
            lockedByUser = string.Empty;
            lockedTime = DateTime.MaxValue;
            return success;
        }

        /// <summary>
        /// Sends a test email to the desired address
        /// </summary>
        /// <param name="notiID">NotificationID</param>
        /// <param name="versionID">VersionID</param>
        /// <returns>status of email send.</returns>
        public bool GenerateTestNotification(string emailAddress, long notiID, long versionID, bool sendPublished)
        {
            long itemNum = 0;

            if(sendPublished)
            {
                // Test-sending the published copy reads the version before the one given, so
                // versionID 4 sends version 3's document.
                itemNum = GetDocumentIDFromNotificationIDAndVersion(notiID, versionID - 1);
            }
            else
            {
                // Otherwise the same rule as downloading applies: 0 means the current document.
                itemNum = (versionID == 0) ? GetDocumentIDFromNotificationID(notiID) : GetDocumentIDFromNotificationIDAndVersion(notiID, versionID);
            }

            if (itemNum > 0)
            {
                Notification iNotification = Notification.FromID(this._session.DataSourceName, notiID);

                // The message is built from the document and the notification; only the send
                // result is returned.
                return NotificationMessage.CreateMessage(this._session, ServiceUtility.GetDocument(this._session, itemNum), iNotification)
                .SendTestFormattedNotification(emailAddress);
            }

            // No matching document, so no mail is attempted.
            return false;
        }

        /// <summary>
        /// These overloads without a data access object create one per call; the others reuse the
        /// one passed in, as PublishNotification does.
        /// </summary>
        private long GetDocumentIDFromNotificationID(long notificationID)
        {
            NotificationDataAccess dataAccess = new NotificationDataAccess(_session);
            return GetDocumentIDFromNotificationID(dataAccess, notificationID);
        }

        private long GetDocumentIDFromNotificationID(NotificationDataAccess dataAccess, long notificationID)
        {
            return dataAccess.GetDocumentIDFromNotificationID(notificationID);
        }

        private long GetDocumentIDFromNotificationIDAndVersion(long notificationID, long versionID)
        {
            NotificationDataAccess dataAccess = new NotificationDataAccess(_session);
            return GetDocumentIDFromNotificationIDAndVersion(dataAccess, notificationID, versionID);
        }

        private long GetDocumentIDFromNotificationIDAndVersion(NotificationDataAccess dataAccess, long notificationID, long versionID)
        {
            return dataAccess.GetDocumentIDFromNotificationIDAndVersion(notificationID, versionID);
        }

        internal PageData GetDocumentPageDataFromItemNum(long itemnum)
        {
            // Both the document lookup and the content read take place inside this security
            // override scope, which ends when the read returns.
            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                Document doc = Document.FromID(_session, itemnum);
                // Always the default rendition of the latest revision, read as native content.
                Rendition rendition = doc.DefaultRenditionOfLatestRevision;
                ContentType ct = ContentType.Native;
                var docDataProvider = new DocumentDataProvider(_session);
                return docDataProvider.GetDocument(rendition, ct);
            }
        }

        internal long UploadNotificationTemplate(Stream stream)
        {
            long retVal = 0;
            // The incoming stream is wrapped with the ".html" extension and stored under the
            // system NotificationTemplate document type and the HTML file type.
            using (PageData pageData = new PageData(stream, Path.GetExtension(NOTIFICATION_UPLOAD_NAME)))
            {
                StorageProvider docStorageProvider = new StorageProvider(_session);
                // Creation runs under a Create privilege override, so storing does not depend on
                // the caller's rights to this document type.
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Create))
                {
                    //prepare document information
                    var properties = new DocumentStorageProperties();
                    DocumentType docType = DocumentType.GetSystemDocumentType(_session.DataSourceName, Meldanix.Common.Core.SystemDocumentTypes.NotificationTemplate);
                    properties.DocumentProperties.DocumentType = docType;
                    properties.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, FileTypes.HTML);
                    // Default keywords are applied, and a Description keyword of "Notification
                    // Template" is added to the explicit keyword list.
                    properties.KeywordProperties.ApplyDefaultKeywords = true;

                    KeywordType description = KeywordType.GetSystemKeywordType(_session.DataSourceName, Meldanix.Keywords.SystemKeywordTypes.Description);
                    Meldanix.Common.Guard.VerifyArgumentNotNull(description, "Description KeywordType");
                    Meldanix.Common.Core.Keywords.Keyword keyword = description.CreateKeyword(_session);
                    keyword.SetValue("Notification Template");
                    properties.KeywordProperties.Keywords = new KeywordList();
                    properties.KeywordProperties.Keywords.Add(keyword);

                    // The new document's ID becomes the return value, which PublishNotification
                    // then links to the notification.
                    retVal = docStorageProvider.StoreNewDocument(pageData, properties).ID;
                }
            }

            return retVal;
        }

        #endregion
    }
}
