/*
 * Describes a notifier that collects a sender and recipients, either known users or plain email
 * addresses, for one workflow notification and can add an Outlook header when one is required.
 */
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;

namespace Meldanix.Workflow.Notifications
{
    /// <summary>
    /// Set Sender and the recipients before the notification is built.
    /// </summary>
    public interface IWorkflowNotifier
    {
        string Sender { get; set; }
        bool IsFormattedNotification { get; set; }

        void AddInternalRecipient(IUserInfo user);
        /// <summary>
        /// Recipients outside the user directory are given by email address alone.
        /// </summary>
        void AddExternalRecipient(string email);
        void CreateOutlookHeaderIfRequired();
    }
}
