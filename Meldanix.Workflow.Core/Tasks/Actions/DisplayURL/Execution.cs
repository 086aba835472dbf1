/*
 * Builds a URL for a work item and hands it to the client as a suspended task to display. Execute
 * loads the configured property bag, calls BuildURL and rejects an empty result. It then picks the
 * suspended task type from the nullable DisplayCustomInterface flag. BuildURL takes the base
 * address from a property or from the configured URL, then adds query parameters filled from text,
 * properties or keywords. Resume only refreshes the item after a custom web interface.
 */
using System.Text;
using System.Web;
using Meldanix.Keywords;
using Meldanix.Providers;
using Meldanix.Server;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DisplayURL;
using Meldanix.Workflow.Shared.Tasks;

#pragma warning disable CS0618 // Until the KeywordType provider class provides for these, we have to continue to use the static classes

namespace Meldanix.Workflow.Core.Tasks.Actions.DisplayURL
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// All three services are required, and a null argument throws before any field is set.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, IKeywordTypeProvider keywordTypeProvider)
        {
            Guard.VerifyArgumentNotNull(keywordTypeProvider, nameof(keywordTypeProvider));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _keywordTypeProvider = keywordTypeProvider;
        }

        /// <summary>
        /// Returns the base address followed, when parameters are configured, by '?' and name=value
        /// pairs joined by '&amp;'. A value that cannot be resolved still writes its name with an
        /// empty value, for example id=&amp;mode=view. Execute treats an empty return as a
        /// configuration error.
        /// </summary>
        public string BuildURL(Meldanix.ISession session, IWorkItem item, TaskConfiguration configuration, ITaskExecutionArgs args, Meldanix.Workflow.PropertyBags.IPropertyBag props)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(props, nameof(props));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var sb = new StringBuilder(96);

            if (configuration.GetUrlFromProperty)
            {
                if (StringUtils.IsNullOrWhitespace(configuration.UrlPropertyName))
                {
                    throw new TaskTypeConfigurationException("Action does not have a URL property configured");
                }

                // An absent property appends nothing, so the URL may end up empty and Execute then
                // throws.
                if (_propertyBagService.TryGetProperty(props, args.WorkflowTrace, configuration.UrlPropertyName, out string urlPropVal))
                {
                    sb.Append(urlPropVal);
                }
            }
            else
            {
                if (configuration.URL.Length > 0)
                {
                    sb.Append(configuration.URL);
                }
            }

            if (configuration.Parameters.Count > 0)
            {
                // The '?' is added whenever parameters exist, whether or not a base address was
                // found.
                sb.Append("?");

                var concatenatedParams = new StringBuilder(64);
                foreach (TaskConfiguration.DisplayURLParameter param in configuration.Parameters)
                {
                    string safeParameterVal = null;
                    string parameterVal = null;

                    // Every pair after the first is preceded by '&'.
                    if (concatenatedParams.Length > 0)
                    {
                        concatenatedParams.Append("&");
                    }

                    // Text that decodes to itself is treated as raw and encoded. Text that changes
                    // on decoding is taken as already encoded and kept, so it is not encoded
                    // twice. For example, 'a b' becomes 'a+b', while 'a%20b' is left as it is.
                    if (HttpUtility.UrlDecode(param.Name) == param.Name)
                    {
                        safeParameterVal = HttpUtility.UrlEncode(param.Name);
                    }
                    else
                    {
                        safeParameterVal = param.Name;
                    }
                    concatenatedParams.AppendFormat(safeParameterVal + "=");

                    switch (param.MappingType)
                    {
                        case DisplayURLParameterMappingType.Keyword:
                            // Keyword text formatting relies on the static global environment, otherwise we get a
                            // "No RemoteSession object has been bound to the current thread" error.
                            Meldanix.Conversion.GlobalEnvironmentInitializer.Destroy();
                            // The environment is torn down and rebuilt for each keyword parameter,
                            // before its lookup.
                            Meldanix.Conversion.GlobalEnvironmentInitializer.Init();

                            // Here param.Value holds a keyword type ID. A non-numeric value, or an
                            // item with no keyword of that type, leaves the value null. Only the
                            // first keyword of the type is used.
                            if (long.TryParse(param.Value, out long keywordTypeID)
                                && _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item).TryGetFirstKeyword(_keywordTypeProvider.GetKeywordType(session.DataSourceName, keywordTypeID), out IKeyword keyword))
                            {
                                parameterVal = keyword.GetLocalizedString(ForceSecurityMask.ForceRead);
                            }
                            break;
                        case DisplayURLParameterMappingType.Property:
                            if (_propertyBagService.TryGetProperty(props, args.WorkflowTrace, param.Value, out string propertyValue))
                            {
                                parameterVal = propertyValue;
                            }
                            break;
                        case DisplayURLParameterMappingType.Text:
                            parameterVal = param.Value;
                            break;
                        // Unknown mapping types leave the value null, which gives an empty value.
                        default:
                            break;
                    }

                    // Reset so that a null value appends nothing, rather than the name's encoded
                    // text a second time.
                    safeParameterVal = null;
                    if (parameterVal != null)
                    {
                        // Same decode test as for the name.
                        if (HttpUtility.UrlDecode(parameterVal) == parameterVal)
                        {
                            safeParameterVal = HttpUtility.UrlEncode(parameterVal);
                        }
                        else
                        {
                            safeParameterVal = parameterVal;
                        }
                    }

                    concatenatedParams.Append(safeParameterVal ?? string.Empty);
                }

                sb.Append(concatenatedParams.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// DisplayCustomInterface must be set: false asks for a plain URL display and true asks for
        /// a custom web interface. If the client does not support the chosen suspended task type,
        /// None is returned and nothing is shown.
        /// </summary>
        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            if (configuration.DisplayCustomInterface == null)
            {
                throw new TaskTypeConfigurationException("Display custom interface property is missing for task '{0}'", args.TaskName);
            }

            var configurationPropertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
            var url = BuildURL(session, item, configuration, args, configurationPropertyBag);

            // Only a completely empty string is rejected; the form of the URL is not checked.
            if(url.Length == 0)
            {
                throw new TaskTypeConfigurationException("Action has an invalid URL configured");
            }

            var result = ExecutionResult.None;

            if (configuration.DisplayCustomInterface == false)
            {
                if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayURL2))
                {
                    result = new ExecutionResult(new DisplayURLSuspendedTask(item)
                    {
                        URL = url,
                    });
                }
            }
            else
            {
                if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayCustomWebInterface))
                {
                    result = new ExecutionResult(new DisplayCustomWebInterfaceSuspendedTask(item)
                    {
                        URL = url,
                    });
                }
            }

            return result;
        }

        public override ExecutionResult Resume(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask genResumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(genResumedTask, nameof(genResumedTask));

            // After a plain URL display, Resume does no work. After a custom web interface, the
            // item is reloaded with Refresh before None is returned. An unset flag throws, as in
            // Execute.
            if (configuration.DisplayCustomInterface == null)
            {
                throw new TaskTypeConfigurationException("Display custom interface property is missing for task '{0}'", args.TaskName);
            }
            else if (configuration.DisplayCustomInterface == true)
            {
                item.Refresh();
            }

            return ExecutionResult.None;
        }

        private readonly IPropertyBagService _propertyBagService;
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IKeywordTypeProvider _keywordTypeProvider;
    }
}
