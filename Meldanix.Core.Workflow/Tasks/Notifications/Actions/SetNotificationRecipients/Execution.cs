/*
 * Fills a property-bag property with the email addresses of recipients of one or more distribution
 * requests, filtered by delivery status. The request IDs come either from a long array in the
 * property bag or from keyword values on the work item, chosen by the UsePropertyName setting.
 * Each ID is passed to EmailRequest to fetch all, successful or unsuccessful recipients, and the
 * addresses are written to the property named by RecipPropName. A missing setting or an empty ID
 * list writes a workflow trace message and ends with False, and only a completed write returns
 * True.
 */
namespace Meldanix.Core.Workflow.Tasks.Notifications.Actions.SetNotificationRecipients
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Core.Distribution;
    using Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SetNotificationRecipients;
    using Meldanix.Logging;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;

    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The downcast is needed because EmailRequest and the keyword helper take the concrete
            // Session, so any other ISession implementation throws InvalidCastException here.
            Session session = (Session)sessionIn;

            List<Meldanix.Core.Distribution.EmailRecipientStatusInformation> recipients = new List<Meldanix.Core.Distribution.EmailRecipientStatusInformation>();

            // The bag is resolved from args.Session rather than the cast session, and it is
            // fetched before any setting is checked. The same instance is later both read for IDs
            // and written with recipients.
            var PropBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

            List<long> requestIds = new List<long>();

            // Without a UsePropertyName setting neither source can be chosen, so the run goes
            // straight to the final trace and False.
            if (configuration.TaskConfiguration.TryGetValue("UsePropertyName", out bool usePropertyName))
            {
                if (usePropertyName)
                {
                    if (configuration.TaskConfiguration.TryGetValue("PropertyNameKey", out string propertyNameKey) && !String.IsNullOrWhiteSpace(propertyNameKey))
                    {
                        // When no long array is obtained under the key, requestIds stays empty and
                        // the no-IDs trace below is written.
                        if (PropBag.TryGetValue(propertyNameKey, out long[] requestIdsValue))
                        {
                            requestIds.AddRange(requestIdsValue);
                        }
                    }
                    else
                    {
                        args.WorkflowTrace.Write("The source Property was not configured for {0}", args.TaskName);
                    }
                }
                else
                {
                    // A missing KeywordTypeID gives no trace of its own, and the empty list is
                    // reported by the no-IDs branch instead. The cast below throws if the work
                    // item does not carry keywords.
                    if (configuration.TaskConfiguration.TryGetValue("KeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID keywordTypeId))
                    {
                        List<object> requestIdsFromKeyword = ExecutionUtils.GetWorkItemKeywordValues(session, _taskExecutionUtils, (IWorkItemWithKeywords)item, keywordTypeId.DatabaseID);

                        if (requestIdsFromKeyword != null)
                        {
                            foreach (var value in requestIdsFromKeyword)
                            {
                                // Each keyword value is converted on its own, so a bad value such
                                // as "abc" is traced and skipped while "42" still becomes request
                                // 42.
                                try
                                {
                                    requestIds.Add(Convert.ToInt64(value));
                                }
                                catch (Exception)
                                {
                                    args.WorkflowTrace.Write("Failed to convert {0} to a Distribution Request ID", value);
                                }
                            }
                        }
                    }
                }

                // This branch is reached from both sources. Duplicate IDs are kept, so a request
                // listed twice contributes its recipients twice.
                if (requestIds.HasItems())
                {
                    if (configuration.TaskConfiguration.TryGetValue("RecipProp", out long recipProp))
                    {
                        // RecipProp is stored as a number and cast to the configuration enum. A
                        // value that matches none of the three cases leaves recipients empty, and
                        // the run still goes on to the save step.
                        switch ((Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SetNotificationRecipients.EmailRecipientStatusInformation)recipProp)
                        {
                            case Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SetNotificationRecipients.EmailRecipientStatusInformation.All:
                                foreach (long requestId in requestIds)
                                {
                                    recipients.AddRange(EmailRequest.GetRecipients(session, requestId));
                                }
                                break;
                            case Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SetNotificationRecipients.EmailRecipientStatusInformation.Successful:
                                foreach (long requestId in requestIds)
                                {
                                    recipients.AddRange(EmailRequest.GetSuccessfulRecipients(session, requestId));
                                }
                                break;
                            case Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SetNotificationRecipients.EmailRecipientStatusInformation.Unsuccessful:
                                foreach (long requestId in requestIds)
                                {
                                    recipients.AddRange(EmailRequest.GetUnsuccessfulRecipients(session, requestId));
                                }
                                break;
                        }
                        // Recipients are looked up before this setting is checked, so a missing
                        // RecipPropName throws away the fetched list and the run returns False.
                        if (configuration.TaskConfiguration.TryGetValue("RecipPropName", out string recipPropName) && !String.IsNullOrWhiteSpace(recipPropName))
                        {
                            // Only the addresses are stored, in fetch order and with repeats kept.
                            // For example, requests 7 and 9 sharing one recipient yield that
                            // address twice, and an empty list stores an empty array.
                            PropBag.Set(recipPropName, recipients.Select(x => x.EmailAddress).ToArray());

                            return ExecutionResult.True;
                        }
                        else
                        {
                            args.WorkflowTrace.Write("Property Name used to save recipients was not configured for {0}", args.TaskName);
                        }
                    }
                    else
                    {
                        args.WorkflowTrace.Write("Recipient Status Type was not configured for {0}", args.TaskName);
                    }
                }
                else
                {
                    args.WorkflowTrace.Write("No Distribution Request IDs were found for {0}", args.TaskName);
                }
            }
            else
            {
                args.WorkflowTrace.Write("{0} was not configured correctly and returned no Distribution Request IDs.", args.TaskName);
            }


            return ExecutionResult.False;
        }
    }
}
