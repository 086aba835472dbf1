/*
 * Sets the response on a message work item's container and then writes response header and status
 * code properties for the active message item. Execute resolves a property bag and calls
 * setContainerResponse, which takes the response from expanded text, from the active message
 * item's blob, or from a named container item's blob. Only when that call returns a positive value
 * does Execute build the header properties (setUpHeaders) and the optional status code
 * (setupStatusCode). It then writes them all against the message item in a single call. Header and
 * status values are either hard-coded strings or property bag entries read through
 * getPropertyValue. Each value becomes one property marked for writing.
 */
using Meldanix.Common;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Integrations.Messaging;
using Meldanix.Integrations.MessageBroker;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
    using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse;

    /// <summary>
    /// Implementation of the execution for the Workflow Task; given a configuration and a session execute what should happen when the task is used in a workflow
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>        // Your task's configuration type, and the task-specific work item type
    {
        /// <summary>
        /// Supplies the property bag lookup used in Execute.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Creates the text formatter that setContainerResponse uses to expand the configured
        /// message text.
        /// </summary>
        private readonly ITextFormatterProvider _textFormatterProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution"/> class.
        /// </summary>
        /// <param name="taskExecutionUtils">The task execution utilities</param>
        /// <param name="textFormatterProvider">The text formatter provider</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils, ITextFormatterProvider textFormatterProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(textFormatterProvider, nameof(textFormatterProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _textFormatterProvider = textFormatterProvider;
        }

        /// <inheritdoc />
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var session = (Session)sessionIn;
            // Status starts as Fail. It becomes Success only after the properties are written.
            args.LastExecutionStatus = LastExecutionStatus.Fail;

            // The queue may be null. In that case lifeCycle is null too, and both are passed on as
            // nullable values to the text formatter.
            var lifeCycle = queue?.LifeCycle;

            var messageItemWorkItem = itemIn as MessageItemWorkItem;
            MessageBrokerUtility.VerifyArgumentNotNull(messageItemWorkItem, nameof(MessageItemWorkItem));

            var messageItem = messageItemWorkItem.MessageItem;
            MessageBrokerUtility.VerifyArgumentNotNull(messageItem, nameof(EISMessageItem));

            var propertyBagType = configuration.PropertyBagType;
            // One bag, chosen by the configured type, serves both the response text expansion and
            // the header and status lookups, so all of them read the same values.
            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType, itemIn, args);

            var containerMessageSetResponse = setContainerResponse(
                configuration,
                session,
                messageItemWorkItem,
                lifeCycle,
                queue,
                propertyBag,
                args.WorkflowTrace);

            // The value is whatever SetResponse returned, or 0 when the named container item was
            // not found. With 0 or less, no properties are written and the task returns with Fail.
            if (containerMessageSetResponse > 0)
            {
                try
                {
                    // Header properties are built first. The status code property is then appended
                    // to the same list, so a single write covers both kinds.
                    var messageProperties = setUpHeaders(configuration.HeaderInfoCollection, session, propertyBag, args.WorkflowTrace);
                    var messageStatusProperty = setupStatusCode(configuration.HeaderInfoCollection, session, propertyBag, args.WorkflowTrace);

                    if (messageStatusProperty != null)
                    {
                        messageProperties.Add(messageStatusProperty);
                    }

                    // The combined list is written keyed by the session's data source name and the
                    // message item's ID, only after every value has been built.
                    messageProperties.DeleteAndOverwritePreviousProperties(session.DataSourceName, messageItem.ID);
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
                catch (Exception ex)
                {
                    throw new TaskTypeConfigurationException(ex.Message, ex);
                }
            }

            return ExecutionResult.None;
        }

        /// <summary>
        /// Sets the container's response from the configured source and returns SetResponse's
        /// result. For a container item name that does not resolve, it returns 0.
        /// </summary>
        private long setContainerResponse(
            Configuration taskConfiguration,
            Session session,
            MessageItemWorkItem workItem,
            ILifeCycle? lifeCycle,
            IQueue? queue,
            IPropertyBag props,
            IWorkflowTrace trace)
        {
            switch (taskConfiguration.MessageResponseType)
            {
                case var messageText when messageText == MessageItemResponseType.MessageText:
                    // Blank text throws before any formatter is created.
                    if (string.IsNullOrWhiteSpace(taskConfiguration.MessageText))
                    {
                        throw new TaskTypeConfigurationException(
                            "Please provide a valid message text for the response.");
                    }
                    var textFormatter = _textFormatterProvider.Create(session, workItem, lifeCycle, queue, props);
                    var responseText = textFormatter.ExpandText(taskConfiguration.MessageText);

                    // The trace records the response cut by SubstringOfByteSize with a limit of
                    // 50, not the full expanded text.
                    trace.Write(
                        "Response Message is set as '{0}'",
                        Meldanix.StringUtils.SubstringOfByteSize(responseText, 50));

                    return workItem.Container.SetResponse(session, responseText);

                case var messageItem when messageItem == MessageItemResponseType.MessageItem:
                    var activeMessageId = workItem.MessageItem.ID;

                    trace.Write("Response Message is set as active message item '{0}'", activeMessageId);

                    // The active message item's own blob becomes the response.
                    return workItem.Container.SetResponse(session, workItem.MessageItem.GetMessageBlob(session));

                case var containerItemType when containerItemType == MessageItemResponseType.ContainerMessageItem:
                    // The configured name is passed as it is, without a blank check. A null result
                    // skips the trace and falls through to return 0.
                    var containerMessageItem = workItem.Container.GetMessageItemByName(session, taskConfiguration.ContainerItemName);

                    if (containerMessageItem != null)
                    {
                        trace.Write(
                            "Response Message is set as message item '{0}' with container item name '{1}'",
                            containerMessageItem.ID, taskConfiguration.ContainerItemName);

                        return workItem.Container.SetResponse(session, containerMessageItem.GetMessageBlob(session));
                    }

                    break;

                default:
                    throw new TaskTypeConfigurationException(
                        "Message Item response type set to invalid value");
            }

            return 0;
        }

        /// <summary>
        /// Selects entries by HeaderType alone and builds properties for each of them. Each value
        /// from a property bag entry becomes its own property with the header's name.
        /// </summary>
        private EisMessageItemProperties setUpHeaders(
            HeaderInfoCollection headerInfoCollection,
            Session session,
            IPropertyBag propertyBag,
            IWorkflowTrace trace)
        {
            var messageProperties = new EisMessageItemProperties();

            foreach (var header in headerInfoCollection.Headers
                .Where(p => p.HeaderType == MessageItemResponseHeaderType.Header))
            {
                // A bag entry can supply several values. For example, an array {"a","b"} under
                // header X produces two X header properties.
                IEnumerable<string> headerPropertyValueList;

                switch (header.ValueType)
                {
                    case var propertyBagWrite when propertyBagWrite == MessageItemResponseValueType.PropertyBag:
                        headerPropertyValueList = getPropertyValue(propertyBag, header.HeaderValue);
                        break;

                    case var hardCodedValueWrite when hardCodedValueWrite == MessageItemResponseValueType.HardCodedValue:
                        headerPropertyValueList = Meldanix.EnumerableUtils.AsEnumerable(header.HeaderValue);
                        break;

                    // An unrecognised value type skips only this header, with an error trace. The
                    // remaining headers are still processed.
                    default:

                        var failMessage = $"Property with name: [{header.HeaderName}] could not be processed " +
                            $"with response value type: [{header.ValueType}] configured.";

                        trace.Write(
                            WorkflowTraceLevel.Error,
                            $"Could not execute Workflow action.{failMessage}");

                        continue;
                }

                var messageProperty = setupMessageItemProperty(
                    header.HeaderName,
                    headerPropertyValueList,
                    EisMessageItemProperty.MessageItemPropertyType.Header);

                messageProperties.AddRange(messageProperty);
            }

            return messageProperties;
        }

        /// <summary>
        /// Uses the first enabled StatusCode entry and ignores any later ones. It returns null when
        /// there is none, and Execute then writes headers only.
        /// </summary>
        private EisMessageItemProperty? setupStatusCode(
            HeaderInfoCollection headerInfoCollection,
            Session session,
            IPropertyBag propertyBag,
            IWorkflowTrace trace)
        {
            var statusCodeHeader = headerInfoCollection.Headers
                .Where(p => p.HeaderType == MessageItemResponseHeaderType.StatusCode && p.Enabled)
                .FirstOrDefault();

            if (statusCodeHeader == null)
            {
                return null;
            }

            string? statusValue = null;

            switch (statusCodeHeader.ValueType)
            {
                case var propertyBagWrite when propertyBagWrite == MessageItemResponseValueType.PropertyBag:
                    var propertyValueList = getPropertyValue(propertyBag, statusCodeHeader.HeaderValue);

                    // More than one bag value is rejected. A missing bag value arrives as one
                    // empty string, so it passes this check and becomes an empty status value.
                    if (propertyValueList.Count() > 1)
                    {
                        throw new TaskTypeConfigurationException(
                            $"Property with name: [{statusCodeHeader.HeaderName}] has multiple values configured.");
                    }

                    statusValue = propertyValueList.FirstOrDefault();
                    break;

                case var hardCodedValueWrite when hardCodedValueWrite == MessageItemResponseValueType.HardCodedValue:
                    statusValue = statusCodeHeader.HeaderValue;
                    break;

                default:

                    var failMessage = $"Property with name: [{statusCodeHeader.HeaderName}] could not be processed " +
                            $"with response value type: [{statusCodeHeader.ValueType}] configured.";

                    trace.Write(
                        WorkflowTraceLevel.Error,
                        $"Could not execute Workflow action.{failMessage}");

                    // An unrecognised value type produces no status property, with an error trace,
                    // and execution continues.
                    return null;
            }

            return setupMessageItemProperty(
                statusCodeHeader.HeaderName,
                statusValue,
                EisMessageItemProperty.MessageItemPropertyType.StatusCode);
        }

        /// <summary>
        /// A missing or null entry yields a single empty string, so a header is still written with
        /// an empty value. Arrays are returned through an `as string[]` cast. Any other value goes
        /// through ToString; for example, the int 200 becomes "200".
        /// </summary>
        private IEnumerable<string> getPropertyValue(IPropertyBag propertyBag, string propertyName)
        {
            if (!propertyBag.TryGetValue(propertyName, out object? propertyValue) ||
                propertyValue == null)
            {
                return Meldanix.EnumerableUtils.AsEnumerable(string.Empty);
            }

            if (propertyValue.GetType().IsArray)
            {
                return propertyValue as string[];
            }

            return Meldanix.EnumerableUtils.AsEnumerable(propertyValue.ToString()!);
        }

        /// <summary>
        /// Creates one property per value, in the order given, all sharing the same name and type.
        /// No values means an empty list.
        /// </summary>
        private List<EisMessageItemProperty> setupMessageItemProperty(
            string name,
            IEnumerable<string?> values,
            EisMessageItemProperty.MessageItemPropertyType type)
        {
            var messageItemProperties = new List<EisMessageItemProperty>();

            foreach (var value in values)
            {
                messageItemProperties.Add(setupMessageItemProperty(name, value, type));
            }

            return messageItemProperties;
        }

        /// <summary>
        /// Every property built here is marked with Writing usage.
        /// </summary>
        private EisMessageItemProperty setupMessageItemProperty(string name, string? value, EisMessageItemProperty.MessageItemPropertyType type)
         => new EisMessageItemProperty
         {
             PropertyName = name,
             PropertyValue = value,
             PropertyType = type,
             PropertyUsage = EisMessageItemProperty.MessageItemPropertyUsage.Writing
         };
    }
}
