/*
 * Copies one field of the work item's entity into a named workflow property. Execute reads
 * SourceType, PropertyName and EntityFieldName from the task configuration, fetches the property
 * bag of the configured type for the item, and writes the field value through the property bag
 * service. Subclasses fix the configuration type; a missing property or field name throws a
 * configuration error before the bag is fetched.
 */
using Meldanix.Common;
using Meldanix.Entity;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using PropertySourceType = Meldanix.Workflow.Tasks.SetPropertySourceType;

namespace Meldanix.Core.Workflow.Tasks.Entity.Actions.SetPropertyValue
{
    /// <summary>
    /// Action copying an entity field value into a workflow property.
    /// </summary>
    internal abstract class Execution<Tconfig> : EntityExecutionBase<Tconfig, IWorkItem>
       where Tconfig : Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetPropertyValue.Configuration
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Both services are kept for Execute; the base class also receives taskExecutionUtils for
        /// GetEntityItem.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
           : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        public override ExecutionResult Execute(
           ISession sessionIn, IWorkItem itemIn, IQueue queue, Tconfig configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // The cast needs a concrete Session; any other ISession implementation throws
            // InvalidCastException here.
            Session session = (Session)sessionIn;
            // A missing SourceType defaults to the entity value, the only source handled below.
            if (!configuration.TaskConfiguration.TryGetValue("SourceType", out long sourceType))
            {
                sourceType = (long)PropertySourceType.EntityValue;
            }

            // PropertyName and EntityFieldName have no defaults, unlike SourceType, so either one
            // missing stops the task with a configuration error.
            if (!configuration.TaskConfiguration.TryGetValue("PropertyName", out string propName))
            {
                throw new TaskTypeConfigurationException("No target property was configured");
            }

            if (!configuration.TaskConfiguration.TryGetValue("EntityFieldName", out string fieldName))
            {
                throw new TaskTypeConfigurationException("No source field was configured");
            }

            // The bag is fetched before the source type is validated, so an invalid type still
            // triggers that lookup.
            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
               args.Session, configuration.PropertyBagType, itemIn, args);

            // Only EntityValue has a case; any other configured number reaches the default branch
            // and throws.
            switch (sourceType)
            {
                case (long)PropertySourceType.EntityValue:
                    // An unknown field name is passed straight to the indexer; whatever it
                    // returns, including null, is stored.
                    object value = GetEntityItem(itemIn)[fieldName];
                    // The field value is handed over as an object with no conversion in this
                    // method.
                    _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, propName, value);
                    break;
                default:
                    throw new TaskTypeConfigurationException(
                       "Invalid property source type: {0}",
                       sourceType);
            }

            // True is returned only after the property is set; every failure path above throws
            // instead of returning.
            return ExecutionResult.True;
        }
    }
}
