/*
 * Runs the AppendToMessageText workflow action. It picks a text template, preferring a localized
 * default for the task over the configured one, and strips one pair of enclosing square brackets.
 * It then expands the template against the item's WorkView object and a chosen property bag
 * through a report processor, and appends the result to a message string kept in the session
 * property bag. Any failure inside the main body goes to the base class's exception handler
 * instead of escaping.
 */
using Meldanix.Common;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.AppendToMessageText
{
    using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.AppendToMessageText;
    internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IReportProcessorFactory _reportProcessorFactory;

        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IObjectProvider objectProvider,
            IAttributeProvider attributeProvider,
            IReportProcessorFactory reportProcessorFactory)
            : base(taskExecutionUtils, objectProvider, attributeProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
            Guard.VerifyArgumentNotNull(reportProcessorFactory, nameof(reportProcessorFactory));

            _taskExecutionUtils = taskExecutionUtils;
            _reportProcessorFactory = reportProcessorFactory;
        }

        public override ExecutionResult Execute(
            ISession sessionIn,
            IWorkItem ItemIn,
            IQueue queue,
            Configuration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(ItemIn, nameof(ItemIn));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The cast and the logging helper sit outside the try block, so a session that is not
            // a Session throws InvalidCastException to the caller rather than going through
            // HandleExecutionException.
            var session = (Session)sessionIn;

            var loggingHelper = GetLoggingHelper(session, "AppendToMessageText");

            try
            {
                var templateActual = configuration.Template;
                var localizedTemplateItem = LocalizedConfigItem.GetLocalizedDefaultText(
                    session.DataSourceName,
                    ConfigurationItemType.AppendToMessageTextConfiguration,
                    args.TaskID);
                // A localized default, when one exists for this task ID, replaces the configured
                // template entirely; the empty check below applies to whichever one won.
                if (localizedTemplateItem != null)
                {
                    templateActual = localizedTemplateItem.TranslatedValue;
                }
                if (templateActual.IsNullOrEmpty())
                {
                    throw new TaskTypeConfigurationException("No text template found - no text can be appended to the message list.");
                }

                // Only a template of three or more characters that both starts with '[' and ends
                // with ']' loses its outer brackets: "[Hi]" becomes "Hi", while "[]" and "[Hi" are
                // kept as they are.
                if ((templateActual != null) && (templateActual.Length > 2) && (templateActual[0] == '['))
                {
                    var p = templateActual.Length;

                    if (templateActual[p - 1] == ']')
                    {
                        templateActual = templateActual.Substring(1, p - 2);
                    }
                }

                var obj = GetWorkviewObject(session, ItemIn);

                var sessionBag = args.SessionPropertyBag;

                object existingMessage = null;
                var currentMessageText = "";

                // When ClearMessageTextFirst is set, the stored message is ignored and the Set
                // below overwrites it with only the new text; otherwise the new text is appended,
                // so a stored "Done. " plus a filtered "Next" gives "Done. Next".
                if (!configuration.ClearMessageTextFirst && ((IDictionary<string, object>)sessionBag).TryGetValue(MessagePropertyName, out existingMessage))
                {
                    currentMessageText = existingMessage.ToString();
                }

                var reportProcessor = _reportProcessorFactory.CreateReportProcessor(session);
                // The property bag selected by PropertyBagType is attached to the processor before
                // filtering, so it is in place when FilterString expands the template.
                reportProcessor.SourceWFPropertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                    args.Session,
                    configuration.PropertyBagType,
                    ItemIn,
                    args);
                currentMessageText += reportProcessor.FilterString(templateActual, obj);

                sessionBag.Set(MessagePropertyName, currentMessageText);

                return GetDefaultExecutionResultForAction(args);
            }
            catch (Exception ex)
            {
                return HandleExecutionException(
                    "AppendToMessageText execution failed",
                    queue,
                    args,
                    ex,
                    loggingHelper);
            }
        }
    }
}
