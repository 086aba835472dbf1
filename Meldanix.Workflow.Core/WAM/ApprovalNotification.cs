using System;
using Meldanix.Common;
using Meldanix.Common.Core.Notifications;
using Meldanix.Core;
using Meldanix.Core.Notifications;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Core.Notifications;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using Notification = Meldanix.Core.Notifications.Notification;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// Wraps one notification row of an approval process and sends it to a single user, loading the
    /// underlying Notification on first send.
    /// </summary>
    internal class ApprovalNotification
        : CoreDataObjectContainerDataSourceBased<approvalnotification1>, 
        IApprovalNotification, 
        ICoreObjectIndexedById
    {
        private readonly IApprovalProviderFacade _approvalProviderFacade;
        /// <summary>
        /// A separate flag lets a lookup that found nothing be cached as a null, so a missing
        /// notification is not looked up again.
        /// </summary>
        private bool _loadedNotification;
        private readonly object _lock = new object();
        private Notification _notification;

        internal ApprovalNotification(string dataSourceName, approvalnotification1 dbObject, IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dbObject, nameof(dbObject));
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));

            DataSourceName = dataSourceName;
            this.dataObject = dbObject;
            _approvalProviderFacade = approvalProviderFacade;
        }

        /// <summary>
        /// The ID of the approval process to which this notification belongs
        /// </summary>
        public long ApprovalProcessID => dataObject.approvalprocnum;

        /// <summary>
        /// The notification ID as configured with the Notification Designer
        /// </summary>
        public long ID => dataObject.notificationid;

        /// <summary>
        /// The number of days after which the <see cref="ApprovalNotification"/> is to be sent
        /// </summary>
        public long DaysInterval => dataObject.interval;

        /// <summary>
        /// The approval process notification sequence within other notifications for the same approval level
        /// </summary>
        public long Sequence => dataObject.seqnum;

        /// <summary>
        /// Specifies if the <see cref="ApprovalNotification"/> to be sent immediately at the work item arrival at the job queue.
        /// Otherwise, it is considered to be sent with the nightly maintenance job by default.
        /// </summary>
        public bool IsInitialNotification
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, ApprovalNotificationFlags.IsInitialNotification);
            }
        }

        /// <summary>
        /// Invokes the Core WorkflowNotifier to send a notification regarding a work item or approval queue
        /// </summary>
        /// <param name="content">Approval work item</param>
        /// <param name="approvalQueue">The Approval queue associated with the notification</param>
        /// <param name="userID">The user ID for the recipient</param>
        /// <param name="useSpecificAddress">Designates the use of a specific sender address as configured in the Notification Designer</param>
        /// <param name="useUserAddress">Designates the use of the user's email address from their user profile</param>
        /// <param name="senderAddress">A sender's email address to be used if specific address has been selected</param>
        public void SendNotification(ISession session, long userID, IWorkItem content, IQueue approvalQueue, bool useSpecificAddress, bool useUserAddress, string senderAddress)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(userID);
            Guard.DoNotVerify(senderAddress);
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.DoNotVerify(approvalQueue);

            EnsureNotificationLoaded();
            // Throws on each send once the lookup has come back empty.
            if (_notification == null)
            {
                throw new Exception(string.Format("Unable to find notification {0}", ID));
            }

            WorkflowNotifier notifier = new WorkflowNotifier(session, content, null, approvalQueue);
            // HTML notifications are marked as formatted; every other type is sent as plain text.
            notifier.IsFormattedNotification = (_notification.NotiType == NotificationType.Html);

            var user = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(userID);
            if (user == null)
            {
                throw new Exception(string.Format("Notification {0}: Unable to find user {1}", ID, userID));
            }
            // Deleted users still exist in the cached user info, so they must be rejected
            // explicitly.
            if (user.IsDeleted == true)
            {
                throw new Exception(string.Format("Notification {0}: User Id {1} is deleted", ID, userID));
            }
            // A user with no e-mail address gets an internal message; anyone else gets e-mail to
            // that address.
            if (string.IsNullOrWhiteSpace(user.EmailAddress))
            {
                notifier.AddInternalRecipient(user);
            }
            else
            {
                notifier.AddExternalRecipient(user.EmailAddress);
            }

            // A specific sender address takes precedence over the session user's address; with
            // neither flag set the sender is left empty.
            if (useSpecificAddress)
            {
                notifier.Sender = senderAddress;
            }
            else if (useUserAddress)
            {
                notifier.Sender = session.User.EmailAddress;
            }
            else
            {
                notifier.Sender = string.Empty;
            }
            if (_notification.HasOutlookHeader)
            {
                notifier.CreateOutlookHeaderIfRequired();
            }

            // A failed dispatch throws, so callers cannot treat a failed send as delivered.
            if (!NotificationDispatcher.TrySend(session, _notification, notifier))
            {
                throw new Exception("Failed to send notification '" + _notification.NameLocalized + "'");
            }
        }

        /// <summary>
        /// Makes sure the notification in this object is loaded
        /// </summary>
        private void EnsureNotificationLoaded()
        {
            if (!_loadedNotification)
            {
                lock (_lock)
                {
                    if (!_loadedNotification)
                    {
                        //load notification
                        _notification = Notification.FromID(DataSourceName, this.ID);
                        _loadedNotification = true;
                    }
                }
            }
        }

        /// <summary>
        /// Writes to the workflow trace under the WAM component; the shorter overload traces at
        /// Debug level.
        /// </summary>
        private void Trace(ISession session, WorkflowTraceLevel level, string message, params object[] args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(message, nameof(message));
            Guard.DoNotVerify(args);

            WorkflowTrace.GetWorkflowTrace(session)
                .Write(level, message, args);
        }

        private void Trace(ISession session, string message, params object[] args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(message, nameof(message));
            Guard.DoNotVerify(args);

            this.Trace(session, WorkflowTraceLevel.Debug, message, args);
        }

    }
}
