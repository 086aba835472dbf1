using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using Meldanix;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Unity.Configuration;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using Meldanix.Workflow.Tasks.Utilities;
using Meldanix.Logging;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Expressions;
using Microsoft.Extensions.Logging;

#region SetPriorityOnItem
namespace Meldanix.Workflow.Core.Tasks.Actions.SetPriorityOnItem
{
    using Meldanix.Workflow.Tasks.Actions.SetPriorityOnItem;
    using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

    /// <summary>
    /// Sets a priority on the item, or on each related item, through a life cycle. The value comes
    /// from a fixed setting, a property or a keyword, and must lie between 0 and 999999999
    /// inclusive.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Constructor
        /// <summary>
        /// Provides property bags and work-item helpers, including related-item enumeration and
        /// viewing an item as a keyword-capable item.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        /// <summary>
        /// Resolves a life cycle by data source and ID when the configuration names one explicitly.
        /// </summary>
        private readonly Meldanix.Workflow.Providers.ILifeCycleProvider _lifeCycleProvider;
        /// <summary>
        /// Looks up the keyword type whose values supply the priority for the KeywordValue source.
        /// </summary>
        private readonly Meldanix.Providers.IKeywordTypeProvider _keywordTypeProvider;

		public Execution(
			ITaskExecutionUtils taskExecutionUtils,
			IPropertyBagService propertyBagService,
			Meldanix.Workflow.Providers.ILifeCycleProvider lifeCycleProvider, Meldanix.Providers.IKeywordTypeProvider keywordTypeProvider)
		{
			// All four collaborators are required, so a missing one fails at construction rather
			// than partway through Execute.
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
			Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
			Guard.VerifyArgumentNotNull(keywordTypeProvider, nameof(keywordTypeProvider));

			_taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
			_lifeCycleProvider = lifeCycleProvider;
			_keywordTypeProvider = keywordTypeProvider;
		}
        #endregion

        #region - ExecutionBase Overrides -
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue,
                                                TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // The queue may be null; it is only needed when LifeCycleID is 0.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Assume the worse...
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            // The priority is resolved and range-checked before the life cycle is looked up, so a
            // missing or invalid value ends the action with Failure before any life cycle lookup
            // can throw.
            long priority;
            if (!TryGetPriorityValue(session, item, args, configuration, out priority))
            {
                // A false return means the keyword source found no usable keyword. The reason is
                // already in the trace, and the status stays Failure.
                return ExecutionResult.None;
            }

            // The Specific and PropertyValue sources return values without a range test, so the
            // check is made here. For example, a configured value of -5 or 1000000000 is traced
            // and the action ends without a change.
            if (!IsValidPriorityValue(priority))
            {
                args.WorkflowTrace.Write($"Invalid priority value: {priority}");
                return ExecutionResult.None;
            }

            ILifeCycle lifeCycle = null;
            // A LifeCycleID of 0 means the life cycle of the queue the item is being processed in.
            // Any other value is looked up explicitly in the session's data source.
            if (configuration.LifeCycleID == 0)
            {
                // Without a queue there is no current life cycle, so this configuration cannot be
                // honoured and is reported as a configuration error.
                if (queue == null)
                {
                    throw new TaskTypeConfigurationException(
                        "Action is configured to use the current life cycle, but there is no current life cycle in the current context");
                }

                lifeCycle = queue.LifeCycle;
            }
            else
            {
				lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, configuration.LifeCycleID);
                if (lifeCycle == null)
                {
                    throw new TaskTypeConfigurationException($"Unknown life cycle ID: {configuration.LifeCycleID}");
                }
            }

            if (configuration.RelatedConfiguration == null) // Same item only
            {
                InternalExecute(session, item, lifeCycle, args, priority);
            }
            else // Set this on any related items
            {
                // Related items are enumerated from the configured relation, and the enumerator is
                // disposed when the loop finishes or throws. The same priority and life cycle are
                // applied to each item in turn. If there are no related items, nothing is changed
                // and the status stays Failure.
                using (var relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args,
                                                                                        configuration.RelatedConfiguration))
                {
                    while (relatedItems.MoveNext())
                    {
                        InternalExecute(session, relatedItems.Current, lifeCycle, args, priority);
                    }
                }
            }
            return ExecutionResult.None;
        }
        #endregion

        #region - Internal Execute -

        /// <summary>
        /// Applies the priority to one item. The status becomes Success as soon as any
        /// SetPriorityForWorkItem call returns true and is never set back to Failure, so when
        /// related items are processed, one success is enough for the whole action.
        /// </summary>
        private void InternalExecute(ISession session, IWorkItem workItem, ILifeCycle lifeCycle,
                                    ITaskExecutionArgs args, long priority)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            // Execute only calls this after IsValidPriorityValue has passed, so this non-negative
            // check holds on every call from Execute.
            Guard.VerifyArgumentGreaterThanEqualZero(priority, nameof(priority));

            if (lifeCycle.SetPriorityForWorkItem(session.DataSourceName, workItem, priority))
            {
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
        }

        /// <summary>
        /// Resolves the priority from the configured source. It returns true with the value in
        /// priority, and returns false only when the keyword source finds no keyword holding a
        /// valid priority. Configuration errors and property values that cannot be parsed throw
        /// instead.
        /// </summary>
        private bool TryGetPriorityValue(ISession session, IWorkItem workItem, ITaskExecutionArgs args,
                                         TaskConfiguration configuration, out long priority)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // An out parameter must be assigned on every path. A value of 0 remains if a source
            // leaves it unset.
            priority = 0;

            switch (configuration.PrioritySource)
            {
                case TaskConfiguration.PrioritySourceEnum.Specific:
                    // A fixed value from the configuration; Execute range-checks it after this
                    // method returns.
                    priority = configuration.SpecificPriorityValue;
                    break;

                case TaskConfiguration.PrioritySourceEnum.PropertyValue:
                    var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session,
                                                                                      configuration.PropertyBagType,
                                                                                      workItem, args);
                    // A property that is absent from the bag is a configuration error, handled in
                    // the else branch below.
                    if (propertyBag.ContainsKey(configuration.PropertyName))
                    {
                        string strPriority;
                        if (_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace,
                                                               configuration.PropertyName, out strPriority))
                        {
                            // The text must parse as a whole 64-bit integer. For example, "12"
                            // gives 12, while "12.5" or "high" fails; the message is then written
                            // through ErrorViewerWriter and to the trace before it is thrown.
                            if (!long.TryParse(strPriority, out priority))
                            {
                                string message = "The value " + strPriority + " of property " + configuration.PropertyName + " is not a valid priority";

                                ErrorViewerWriter.Write(0, message, LogLevel.Error);
                                args.WorkflowTrace.Write(message);
                                throw new TaskTypeConfigurationException(message);
                            }
                        }
                    }
                    else
                    {
                        string message = "The property " + configuration.PropertyName + " was not set";

                        ErrorViewerWriter.Write(0, message, LogLevel.Error);
                        args.WorkflowTrace.Write(message);
                        throw new TaskTypeConfigurationException(message);
                    }
                    break;

                case TaskConfiguration.PrioritySourceEnum.KeywordValue:
                    // A keyword type ID of 0 means no keyword type was configured.
                    if (configuration.KeywordTypeID == 0)
                    {
                        string message = "No keyword type configured";

                        ErrorViewerWriter.Write(0, message, LogLevel.Error);
                        args.WorkflowTrace.Write(message);
                        throw new TaskTypeConfigurationException(message);
                    }

                    // The item is viewed as a keyword-capable item so that its keywords of the
                    // configured type can be enumerated.
                    var documentWithKeywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(workItem);

                    var keywordType = _keywordTypeProvider.GetKeywordType(session.DataSourceName, configuration.KeywordTypeID);
                    if (keywordType == null)
                    {
                        throw new TaskTypeConfigurationException(
                            $"Invalid keyword type ID: {configuration.KeywordTypeID}");
                    }

                    var foundValidPriority = false;
                    // Keywords are tried in enumeration order, and the first one whose text parses
                    // and is in range wins. For example, values "abc", "-3" and "40" give 40. A
                    // failed parse resets priority to 0, so the flag, not the value, decides the
                    // outcome.
                    foreach (var keyword in documentWithKeywords.GetKeywordsOfType(keywordType))
                    {
                        if (long.TryParse(keyword.GetLocalizedString(Meldanix.Keywords.ForceSecurityMask.None), out priority) &&
                            IsValidPriorityValue(priority))
                        {
                            foundValidPriority = true;
                            break;
                        }
                    }

                    // If there are no keywords of this type, or none holds a usable value, the
                    // method returns false without an exception, and Execute ends with the status
                    // still Failure.
                    if (!foundValidPriority)
                    {
                        args.WorkflowTrace.Write($"Item does not contain a keyword (ID: {configuration.KeywordTypeID}) with a valid priority value");
                        return false;
                    }
                    break;

                default:
                    // Rejects any priority source not handled by the cases above.
                    throw new TaskTypeConfigurationException("Unknown priority source");
            }

            return true;
        }

        /// <summary>
        /// Accepts 0 through 999999999 inclusive. For example, 999999999 passes, while 1000000000
        /// and -1 fail.
        /// </summary>
        private static bool IsValidPriorityValue(long priority)
        {
            Guard.DoNotVerify(priority);
            if (priority < 0 || priority > 999999999)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
#endregion

#region SetPortfolioAndTemplate
namespace Meldanix.Workflow.Core.Tasks.Actions.SetPortfolioAndTemplate
{
    using Meldanix.Workflow.Tasks.Actions.SetPortfolioAndTemplate;

    /// <summary>
    /// Records in the session cache the queue, portfolio type and folder template to use when
    /// displaying the item's related items. When the client supports it, it also returns a
    /// suspended task so the client applies the same IDs, with or without a refresh.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Constructor

        private readonly Meldanix.Workflow.Providers.ILifeCycleProvider _lifeCycleProvider;
        /// <summary>
        /// Holds per-session display info for related items, which Execute changes in place.
        /// </summary>
        private readonly ISessionCache _sessionCache;
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(Meldanix.Workflow.Providers.ILifeCycleProvider lifeCycleProvider,
            ISessionCache sessionCache,
            ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
            Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _lifeCycleProvider = lifeCycleProvider;
            _sessionCache = sessionCache;
            _taskExecutionUtils = taskExecutionUtils;
        }
        #endregion

        #region - ExecutionBase Overrides -
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue,
                                                TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // The queue may be null; the Unity check below applies only when a queue is given.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

			#region validation
			// The action is rejected when a queue is present but its life cycle is not a Unity
			// life cycle. With no queue, the check is skipped. The message is built from localized
			// strings.
			if ((queue != null) && (!queue.IsUnityLifeCycle))
			{
				string localizedString = Meldanix.Localization.Strings.GetString("STR_RC_ACTION_ONLY_SUPPORTED_IN_UNITY_LC", new object[] { Meldanix.Localization.Strings.GetString("STR_RC_WFACTION_SYS_SET_PORTFOLIO_AND_TEMPLATE", new object[0]) });
				throw new TaskTypeConfigurationException(localizedString);
			}
			#endregion

			// Assume the worse...
			args.LastExecutionStatus = LastExecutionStatus.Failure;

            var result = ExecutionResult.None;

            long workItemQueueID, portfolioTypeID, folderTemplateID;
            // Collects the three IDs. Each is 0 when it is not available or when it is configured
            // as a negative number.
            GetRuntimeOptions(args, configuration, session, item, out workItemQueueID, out portfolioTypeID, out folderTemplateID);

            // The cached display info object is changed directly, so the new IDs take effect for
            // this session. SetFromAction marks the values as set by this action.
            var docInfo = _sessionCache.GetRelatedItemsDisplayInfo(session);
            // A queue ID of 0 is stored when the item was not found in a queue of the current life
            // cycle.
            docInfo.QueueID = workItemQueueID;
            if (portfolioTypeID > 0) // If 0, the normal RelatedItemsKeyID is restored.
            {
                docInfo.RelatedItemsKeyID = portfolioTypeID;
            }
            // The portfolio type is written only when positive, but the folder template ID is
            // always written, so a 0 replaces any earlier template.
            docInfo.FolderTemplateID = folderTemplateID;
            docInfo.SetFromAction = true;

            // The suspended task sent depends on SuppressRefresh and on which task types the
            // client reports it supports. If the client supports neither matching type, no task is
            // returned, and the action counts as a success with only the session cache changed.
            if (!configuration.SuppressRefresh && args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.SetFolderAndTemplate))
            {
                // The task carries the same portfolio type and folder template IDs that were just
                // written to the session cache.
                var t = new SetFolderAndTemplateSuspendedTask(item) {UsePortfolioType = true, PortfolioTypeID = portfolioTypeID, FolderTemplateID = folderTemplateID};
                result = new ExecutionResult(t);
            }
            else if (configuration.SuppressRefresh && args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.SetFolderAndTemplateNoRefresh))
            {
                var t = new SetFolderAndTemplateNoRefreshSuspendedTask(item) { UsePortfolioType = true, PortfolioTypeID = portfolioTypeID, FolderTemplateID = folderTemplateID };
                result = new ExecutionResult(t);
            }
            else
            {
                // no change
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            return result;
        }

        /// <summary>
        /// Called when the client completes the suspended task returned by Execute. Nothing on the
        /// resumed task is checked beyond it being non-null, and the action ends as a success.
        /// </summary>
        public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue,
                                               TaskConfiguration configuration, ITaskExecutionArgs args,
                                               ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // If the document display configuration was changed, we are done
            args.LastExecutionStatus = LastExecutionStatus.Success;

            return ExecutionResult.None;
        }

        /// <summary>
        /// Derives the runtime IDs. The queue ID comes from finding, in the life cycle of
        /// args.Queue, the queue that currently holds the item. It is 0 if args.Queue is null, the
        /// life cycle is not found, or no queue holds the item.
        /// </summary>
        private void GetRuntimeOptions(ITaskExecutionArgs args, TaskConfiguration configuration, ISession session,
                                       IWorkItem item, out long workItemQueueID, out long portfolioTypeID,
                                       out long folderTemplateID)
        {
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));

            IQueue queue = null;
            if (args.Queue != null)
            {
				var lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, args.Queue.LifeCycleID);
                if (lifeCycle != null)
                {
                    queue = lifeCycle.GetQueueContainingWorkItem(session.DataSourceName, item);
                }
            }
            workItemQueueID = queue != null ? queue.ID : 0;

            // Negative configured portfolio type IDs are clamped to 0, which Execute treats as
            // keeping the normal related-items key.
            portfolioTypeID = configuration.PortfolioTypeID;
            if (portfolioTypeID < 0)
            {
                portfolioTypeID = 0;
            }

            folderTemplateID = 0;
            // With FromKeyword set, each keyword's text of the configured type is passed to the
            // folder template list's Find, and the first keyword that yields a template supplies
            // the ID. If no keyword matches, or no keyword type is configured, the ID stays 0.
            if (configuration.FromKeyword)
            {
                if (configuration.KeywordTypeID > 0)
                {
                    // All folder templates of the data source are loaded once, before the keyword
                    // loop.
                    var templates = FolderTemplate.GetFolderTemplates(session.DataSourceName);
                    var keywordType = KeywordType.FromID(session.DataSourceName, configuration.KeywordTypeID);

                    var documentWithKeywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
                    foreach (var keyword in documentWithKeywords.GetKeywordsOfType(keywordType))
                    {
                        var template = templates.Find(keyword.GetLocalizedString(Meldanix.Keywords.ForceSecurityMask.None));
                        if (template != null)
                        {
                            folderTemplateID = template.ID;
                            break;
                        }
                    }
                }
            }
            else
            {
                folderTemplateID = configuration.FolderTemplateID;
            }

            // Clamps a negative configured template ID to 0, the same way the portfolio type is
            // clamped.
            if (folderTemplateID < 0)
            {
                folderTemplateID = 0;
            }
        }
        #endregion
    }
}
#endregion

#region SetMultiplePropertyValues
namespace Meldanix.Workflow.Core.Tasks.Actions.SetMultiplePropertyValues
{
    using Meldanix.Workflow.Tasks.Actions.SetMultiplePropertyValues;

    /// <summary>
    /// Applies a list of property settings to a single property bag of the item.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Constructor

        private readonly Meldanix.Workflow.Tasks.Utilities.ITaskExecutionPropertyBagUtils _taskExecutionPropertyBagUtils;

        public Execution(Meldanix.Workflow.Tasks.Utilities.ITaskExecutionPropertyBagUtils taskExecutionPropertyBagUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionPropertyBagUtils, nameof(taskExecutionPropertyBagUtils));

            _taskExecutionPropertyBagUtils = taskExecutionPropertyBagUtils;
        }
        #endregion

        #region - ExecutionBase Overrides -
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue,
                                                TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Assume the worse...
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            // An empty list is not treated as an error. The action ends with status Failure, and
            // the property bag is never fetched.
            if (!configuration.PropertySettingConfigurations.Any())
            {
                return ExecutionResult.None;
            }

            // The bag is fetched once and passed to every setting, and the settings are handled in
            // list order.
            var propertyBag = _taskExecutionPropertyBagUtils.GetPropertyBag(session, configuration.PropertyBagType,
                                                                            item, args);

            foreach (var propSettingConfig in configuration.PropertySettingConfigurations)
            {
                // Each setting is validated just before it is applied. If validation throws, the
                // settings earlier in the list have already been handled.
                _taskExecutionPropertyBagUtils.ValidateSetPropertyValueConfiguration(propSettingConfig);
                // One successful setting is enough for overall success; a later failure does not
                // reset the status.
                if (_taskExecutionPropertyBagUtils.HandleSetProperty(session, item, queue, propertyBag, propSettingConfig,
                                                                     args))
                {
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
            }

            return ExecutionResult.None;
        }
        #endregion
    }
}
#endregion

#region SetPropertyToExpression
namespace Meldanix.Workflow.Core.Tasks.Actions.SetPropertyToExpression
{
    using Meldanix.Workflow.Tasks.Actions.SetPropertyToExpression;

    /// <summary>
    /// Evaluates a configured expression against the item and stores the result in a named
    /// property, or removes that property when the result is null.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Constructor
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }
        #endregion

        #region - ExecutionBase Overrides -
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue,
                                                TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Without a queue, the expression is evaluated with a null life cycle.
            ILifeCycle lifeCycle = (queue != null) ? queue.LifeCycle : null;

            // Assume the worse...
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            // Names and expressions that are empty or only whitespace count as not configured.
            if (string.IsNullOrWhiteSpace(configuration.PropertyName))
                throw new TaskTypeConfigurationException("Property name has not been configured");

            if (string.IsNullOrWhiteSpace(configuration.Expression))
                throw new TaskTypeConfigurationException("Expression has not been configured");

			var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

            args.WorkflowTrace.Write($"Evaluating expression '{configuration.Expression}'...");
            object value;
            // If evaluation does not succeed, nothing in the bag changes and the status stays
            // Failure.
            if (_taskExecutionUtils.TryHandleEvaluateExpression(session, configuration.Expression, propertyBag, lifeCycle, item, args, out value))
            {
                if (value == null) // User intends to delete the property
                {
                    args.WorkflowTrace.Write($"Deleting property {configuration.PropertyName}");
                    propertyBag.Remove(configuration.PropertyName);
                }
                else // Normal path
                {
                    args.WorkflowTrace.Write(string.Format("Setting property {0} to '{1}'", configuration.PropertyName, value));
                    // Non-null values of any type are stored through the property bag service,
                    // with the change also written to the trace.
                    _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, configuration.PropertyName, value);
                }

                // Success is set both for deleting the property and for setting it.
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            return ExecutionResult.None;
        }
        #endregion
    }
}
#endregion

#region SetKeywordValueFromAutoFillValue
namespace Meldanix.Workflow.Core.Tasks.Actions.SetKeywordValueFromAutoFillValue
{
    using Meldanix.Workflow.Tasks.Actions.SetKeywordValueFromAutoFillValue;

    /// <summary>
    /// Adds keywords derived from an auto-fill key set to the item, and stores the item when any
    /// keyword was processed.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration config, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(config, nameof(config));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            args.LastExecutionStatus = LastExecutionStatus.Failure;
            // The key set ID and the keyword type ID must both be positive; a zero or negative
            // value is a configuration error.
            if (config.KeySetID <= 0)
            {
                throw new TaskTypeConfigurationException("Failed to obtain KeySetNum from property");
            }

            if (config.KeywordTypeID <= 0)
            {
                throw new TaskTypeConfigurationException("No Keyword type configured");
            }

            bool anyKeywordChanges = false;
            bool result = true;
            // If the item's keywords are read-only, the action ends early with status Failure and
            // no change.
            if (_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                return ExecutionResult.None;
            }

            // Each keyword produced from the key set, the second keyword type and the keyword type
            // is added in turn. A failed add marks the result as partial, but the loop continues
            // with the remaining keywords.
            foreach (var keyword in _taskExecutionUtils.Keywords.GetKeywordsFromAutoFillValue(session, args.WorkflowTrace, item, config.KeySetID, config.SecondKeywordTypeID, config.KeywordTypeID))
            {
                if (!_taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, item, keyword))
                {
                    result = false;
                }

                // This is set even when the add failed, so the item is stored whenever at least
                // one keyword was attempted.
                anyKeywordChanges = true;
            }

            // If no keywords were produced, the item is not saved and the status stays Failure.
            if (anyKeywordChanges)
            {
                // The item is stored to the database, replacing its current version, and success
                // requires every add to have succeeded. For example, three keywords with one
                // failed add still store the item but leave the status at Failure.
                WorkflowServerUtils.StoreDocument(session, item, StorageType.Database, StorageOptions.ReplaceVersion, true);
                if (result)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
            }
            return ExecutionResult.None;
        }
    }
}
#endregion
