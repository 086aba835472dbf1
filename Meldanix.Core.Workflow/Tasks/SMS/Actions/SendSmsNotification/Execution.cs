/*
 * Sends a configured SMS notification for a workflow item, but only when the data source is
 * licensed for ProductType.TextMessagingBroker. It loads the SMS profile and uses the profile's
 * server URL to initialize the shared SmsClient singleton. It then loads the notification, builds
 * a WorkflowNotifier from the item's property bag and the profile's account and sender number, and
 * hands both to NotificationDispatcher.TrySend. A failed send or a missing license throws, while
 * an ArgumentException from client initialization is logged and the task returns. Every path that
 * does not throw returns ExecutionResult.None.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.License;
using Meldanix.Core.Notifications;
using Meldanix.Core.SMS;
using Meldanix.Logging;
using Meldanix.SMS.SDK;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Core.Notifications;
using Meldanix.Keywords;
using MeldanixConfig = Meldanix.Core.Workflow.Tasks.Configuration.SMS.Actions.SendSmsNotification.Configuration;
#pragma warning disable 1591

namespace Meldanix.Core.Workflow.Tasks.SMS.Actions.SendSmsNotification
{
    class Execution : ExecutionBase<MeldanixConfig, IWorkItem>
    {
        /// <summary>
        /// Used only to resolve the property bag that the notifier reads item data from.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils utils)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(utils, "utils");
            _taskExecutionUtils = utils;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, MeldanixConfig configuration,
            ITaskExecutionArgs args)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, "args");

            // Set before any work so the status is Running even when the method returns early; it
            // becomes StoppedBySystemClient only after a successful send.
            args.LastExecutionStatus = LastExecutionStatus.Running;
            // Never reassigned below, so callers get ExecutionResult.None and must look at
            // args.LastExecutionStatus or exceptions to learn the outcome.
            ExecutionResult res = ExecutionResult.None;

            // The license is checked per data source, so one data source can be licensed while
            // another is not.
            if (LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.TextMessagingBroker))
            {
                // set up sms client with profile info
                var smsProfile = SmsProfile.FromID(session, configuration.SmsProfileId);
                try
                {
                    // Each run re-initializes the process-wide SmsClient.Instance with this
                    // profile's URL. If no profile is found, the null-conditional passes a null
                    // URL.
                    SmsClient.Instance.Init(smsProfile?.ServerUrl);
                }
                catch (ArgumentException)
                {
                    // An ArgumentException is treated as a bad base URI. It is logged and the task
                    // returns None without sending, and the status stays Running.
                    DiagnosticsLogger.WriteErrorMessage("The SMS Client failed to initialize during Workflow notification action. Please check the base URI.");
                    return res;
                }
                catch (Exception e)
                {
                    // Any other failure is logged with the inner exception's message when there is
                    // one. It is then rethrown, wrapping that inner exception or the original.
                    DiagnosticsLogger.WriteErrorMessage("SMS Client returned an unknown exception. {'0'}", (e.InnerException ?? e).Message);
                    throw new Exception("Uexpected SMS Client error.", e.InnerException ?? e);
                }

                // A notification ID that finds nothing skips sending entirely and falls through to
                // return None.
                var smsNotification = Notification.FromID(session.DataSourceName, configuration.NotificationId);

                if (smsNotification != null)
                {
                    var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session,
                        configuration.PropertyBagType, item, args);

                    // The notifier carries the SMS-specific account and sender number from the
                    // profile; StatusCallback is deliberately set to an empty string.
                    var notifier = new WorkflowNotifier(session, item, propertyBag, queue);
                    notifier.IsSmsNotification = true;
                    notifier.SmsAccountId = smsProfile.SmsAccount;
                    notifier.FromPhoneNumber = smsProfile.FromPhoneNumber;
                    notifier.StatusCallback = string.Empty;

                    // Only a true result from TrySend marks the task finished; false is turned
                    // into an exception that names the localized notification.
                    if (NotificationDispatcher.TrySend(session, smsNotification, notifier))
                    {
                        args.LastExecutionStatus = LastExecutionStatus.StoppedBySystemClient;
                    }
                    else
                    {
                        throw new Exception($"Failed to send Workflow SMS notification '{smsNotification.NameLocalized}'");
                    }
                }
            }
            else
            {
                // The missing license is written to the error viewer first, then thrown so the
                // workflow sees the failure with the configured NotificationId.
                ErrorViewerWriter.WriteMessage("SMS Notification attempted without Integration for Text Messaging Broker License {0}", ProductType.TextMessagingBroker);
                throw new Exception($"Text Messaging Broker Licensing error for notification '{configuration.NotificationId}'. Contact your system administrator.");
            }
            return res;
        }
    }
}
