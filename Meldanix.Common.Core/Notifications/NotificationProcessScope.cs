/*
 * Process scopes of a notification, numbered from 0 in declaration order up to FTP (20); the last
 * two members add no values and share the numbers of DocumentTracking and ClientNotification.
 */
namespace Meldanix.Common.Core.Notifications
{
    public enum NotificationProcessScope
    {
        ClientNotification,
        DocumentTransferInbountComplete,
        DocumentTransferOutboundComplete,
        nfProcessScopeCloud,
        Email,
        CapturePlugins,
        DocumentTracking,
        ECSubmit,
        WorkflowReminder,
        WorkflowNotification,
        WorkflowEscalationReminder,
        WorkflowEscalationNotification,
        WorkflowEscalation,
        Workflow,
        XmlForms,
        ClientServerMessage,
        Processor,
        /// <summary>
        /// DocTrack is its own value (17), not another name for DocumentTracking (6).
        /// </summary>
        DocTrack,
        RecDoc,
        None,
        FTP,
        // The names the configuration repository's notification handler (017) reads the scope under.
        DocumentTrackingResult = DocumentTracking,
        ClientOnly = ClientNotification,
    }
}
