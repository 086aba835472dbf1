/*
 * Workflow rule that answers True only when every distribution request linked to the work item
 * reports completion. Request IDs come from an array property in the property bag or from the work
 * item's keyword values, selected by the UsePropertyName setting, and each is converted to a long
 * with failures logged as warnings. The collected IDs, possibly none, go to
 * EmailRequest.AreRequestsComplete, whose results decide the outcome. Problems are written to the
 * warning log rather than the workflow trace.
 */
namespace Meldanix.Core.Workflow.Tasks.Notifications.Rules.CheckNotificationCompleted
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Core.Distribution;
    using Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Rules.CheckNotificationCompleted;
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

            // The concrete Session is required by the keyword helper and by EmailRequest, so
            // another ISession type throws InvalidCastException here.
            Session session = (Session)sessionIn;

            if (configuration.TaskConfiguration.TryGetValue("UsePropertyName", out bool usePropertyName))
            {
                List<long> requestIds = new List<long>();

                if (usePropertyName)
                {
                    // A missing PropertyNameKey is not reported here, and the property bag is only
                    // fetched on this path.
                    if (configuration.TaskConfiguration.TryGetValue("PropertyNameKey", out string propertyNameKey))
                    {
                        Array requestIdsAsArray = ExecutionUtils.GetPropertyValueAsArray(_taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args), propertyNameKey);
                        if (requestIdsAsArray != null)
                        {
                            foreach (var requestId in requestIdsAsArray)
                            {
                                try
                                {
                                    // Convert.ToInt64 takes strings and numeric types alike, so
                                    // "15" and 15 both become request 15. A value that fails to
                                    // convert is logged and skipped, and the other IDs stay in the
                                    // list.
                                    requestIds.Add(Convert.ToInt64(requestId));
                                }
                                catch (Exception)
                                {
                                    WarningLogWriter.Write("Failed to convert {0} to a Distribution Request ID", requestId);
                                }
                            }
                        }

                        // The warning does not stop the run, and the empty list still reaches the
                        // completion check below.
                        if (!requestIds.HasItems())
                        {
                            WarningLogWriter.Write("The {0} property contains no valid Distribution Request IDs", propertyNameKey);
                        }
                    }
                }
                else
                {
                    if (configuration.TaskConfiguration.TryGetValue("KeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID keywordTypeId))
                    {
                        // This cast throws InvalidCastException if the work item does not
                        // implement IWorkItemWithKeywords.
                        List<object> requestIdsFromKeyword = ExecutionUtils.GetWorkItemKeywordValues(session, _taskExecutionUtils, (IWorkItemWithKeywords)item, keywordTypeId.DatabaseID);

                        if (requestIdsFromKeyword != null)
                        {
                            foreach (var value in requestIdsFromKeyword)
                            {
                                try
                                {
                                    requestIds.Add(Convert.ToInt64(value));
                                }
                                catch (Exception)
                                {
                                    WarningLogWriter.Write("Failed to convert {0} to a Distribution Request ID", value);
                                }
                            }
                        }

                        if (!requestIds.HasItems())
                        {
                            WarningLogWriter.Write("The {0} keyword type contains no valid Distribution Request IDs", keywordTypeId.ToString());
                        }
                    }
                }

                // The check is called even when requestIds is empty, and the outcome then depends
                // on what it returns for no IDs.
                IEnumerable<RequestCompletionResult> result = EmailRequest.AreRequestsComplete(session, requestIds);

                // HasItems is needed because All returns true on an empty sequence, so no results
                // counts as not complete. For example, results for requests 3 and 4 with only 3
                // complete give False.
                if (result != null && result.HasItems() && result.All(o => o.Complete))
                {
                    return ExecutionResult.True;
                }
                else
                {
                    return ExecutionResult.False;
                }
            }
            else
            {
                // Without UsePropertyName no ID source can be chosen, so the rule fails without
                // checking any request.
                WarningLogWriter.Write("{0} was not configured correctly and returned no Request IDs.", args.TaskName);
                return ExecutionResult.False;
            }
        }
    }
}
