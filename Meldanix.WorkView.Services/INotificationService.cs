/*
 * Runs a notification against a WorkView object in three ways. Execute returns a bool, while the
 * other two return nothing and accept attachment and link options.
 */
using Meldanix.Common;
using Meldanix.Core.Distribution;
using Meldanix.Logging;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using System.Web;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of NotificationService that its callers use.
    /// </summary>
    public interface INotificationService
    {
        /// <summary>
        /// Here the bypass flag has no default, unlike in ExecuteNotification.
        /// </summary>
        bool Execute(ISession session, INotification notification, IObject wvObject, bool bypassLogicToDetermineIfTheNotificationShouldBeSent);
        /// <summary>
        /// Attachments can be limited to the given IDs, and maxAttachments defaults to
        /// long.MaxValue.
        /// </summary>
        void ExecuteNotification( ISession session, ISystemNotification notification, IObject wvObject, bool bypassLogicToDetermineIfTheNotificationShouldBeSent = false, List<long> attachmentIDs = null, long maxAttachments = long.MaxValue, bool sendAsUPopLinks = false);
        /// <summary>
        /// Unlike ExecuteNotification, this takes wvObject as a plain object and can take a
        /// filterQuery.
        /// </summary>
        void SendNotification( ISession session, ISystemNotification notification, object wvObject, IFilterQuery filterQuery = null, List<long> attachmentIDs = null, long maxAttachments = long.MaxValue, bool sendAsUPopLinks = false);
    }
}
