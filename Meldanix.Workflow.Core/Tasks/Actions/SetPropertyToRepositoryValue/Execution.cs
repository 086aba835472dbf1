/*
 * Copies the stored value of one repository entry into a named property of a property bag chosen
 * by the configuration. Execute first marks the run as failed. It then checks the property name
 * and the repository value ID, and looks the entry up through the repository property provider
 * using the session's data source. The first problem found throws a configuration exception. Only
 * after that does it fetch the bag through the task execution utilities and write the value
 * through the property bag service, which also receives the workflow trace.
 */
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyToRepositoryValue;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetPropertyToRepositoryValue
{
    /// <summary>
    /// Sets a property to the stored value of a configured repository value.
    /// </summary>
    class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        private readonly Meldanix.Workflow.Providers.IRepositoryPropertyProvider _repPropProvider;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, Meldanix.Workflow.Providers.IRepositoryPropertyProvider repPropProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            Guard.VerifyArgumentNotNull(repPropProvider, nameof(repPropProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _repPropProvider = repPropProvider;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // The queue is not used here, so it may be null.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The status is set to failed first, so any exception thrown below leaves the
            // arguments reporting a failed run.
            args.LastExecutionStatus = LastExecutionStatus.FailedToExecute;
            var result = ExecutionResult.None;

            // A null, empty or whitespace-only name such as "  " is rejected before the repository
            // is queried.
            if (string.IsNullOrWhiteSpace(configuration.PropertyName))
            {
                throw new TaskTypeConfigurationException("Property was not configured");
            }

            // IDs of zero or less are treated as unconfigured before any lookup is made.
            if (configuration.RepositoryValueID <= 0)
            {
                throw new TaskTypeConfigurationException("Repository Value was not configured");
            }

            var workItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            
            var repositoryProperty = _repPropProvider.GetRepositoryProperty(session.DataSourceName, configuration.RepositoryValueID);

            // A lookup that finds nothing is a configuration error, so the null branch further
            // down is never reached.
            if (repositoryProperty == null)
            {
                throw new TaskTypeConfigurationException("Repository Value is invalid");
            }

            // The bag is fetched only after every configuration check has passed, so an invalid
            // setup leaves it untouched.
            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
            
            if (repositoryProperty != null)
            {
                // The entry's PropertyValue is passed as it is, with no conversion to the
                // property's earlier type.
                _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, configuration.PropertyName, repositoryProperty.PropertyValue);
            }
            else
            {
                _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, configuration.PropertyName, null);
            }

            // This is reached only when SetProperty returns without throwing, and the status used
            // is Executed rather than Succeeded.
            args.LastExecutionStatus = LastExecutionStatus.Executed;
            // The result is always None, because the action never changes the item's routing.
            return result;
        }
    }
}
