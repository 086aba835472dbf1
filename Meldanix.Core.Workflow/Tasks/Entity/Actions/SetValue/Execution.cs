/*
 * Sets one field of the routed entity item to a value taken from the task's configured source.
 * Execute first gets the value through getSingleSourceValue, which calls the base GetSourceValue
 * and reduces an array to its first element. It then requires the work item to be a
 * RoutableEntityItem, looks up the field named by "FieldToSet" on the entity's type, assigns the
 * value and saves. Configuration problems throw TaskTypeConfigurationException. Any exception
 * during assignment or save is written to the workflow trace and recorded in LastExecutionStatus
 * instead of being rethrown.
 */
using Meldanix.Common;
using Meldanix.Entity;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Tasks;
using System;

using Meldanix.Common.Core.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Entity.Actions.SetValue
{
    internal abstract class Execution<Tconfig> : EntityExecutionBase<Tconfig, IWorkItem>
       where Tconfig : Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetValue.Configuration
    {
        public Execution(ITaskExecutionUtils taskExecutionUtils)
           : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
        }

        public override ExecutionResult Execute(
           ISession sessionIn, IWorkItem itemIn, IQueue queue, Tconfig configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // The direct cast requires the concrete Session type; any other ISession
            // implementation throws InvalidCastException here.
            Session session = (Session)sessionIn;
            // The value is resolved before the item and field are checked, so a bad source setting
            // is reported before a bad field name.
            object value = getSingleSourceValue(session, args, configuration, itemIn);

            var entity = GetEntityItem(itemIn);

            if (!configuration.TaskConfiguration.TryGetValue("FieldToSet", out string field))
            {
                throw new TaskTypeConfigurationException(
                   "Entity Set Value action not correctly configured:  no field to set");
            }

            EntityField entityField = entity.EntityType.Fields.Find(field);
            // A field name that does not match the entity type is treated as a configuration
            // error, not as a runtime failure.
            if (entityField == null)
            {
                throw new TaskTypeConfigurationException("Invalid Entity field name '{0}'", field);
            }

            // Only the assignment and save are guarded. A rejected value or a failed save lets the
            // workflow continue, with the status set to ExceptionOccurred.
            try
            {
                entity[entityField] = value;
                entity.Save();
            }
            catch (Exception e)
            {
                // The trace records the field name, the item ID and the entity type ID, followed
                // by the exception message.
                args.WorkflowTrace.Write(
                   "Unable to update Entity field '{0}' value for item {1}, type {2}",
                   field,
                   entity.ID,
                   entity.EntityType.ID);
                args.WorkflowTrace.Write(e.Message);
                args.LastExecutionStatus = LastExecutionStatus.ExceptionOccurred;
            }

            // Every path that does not throw returns None, including the path where the update
            // failed.
            return ExecutionResult.None;
        }

        private object getSingleSourceValue(
           Session session,
           ITaskExecutionArgs args,
           Tconfig configuration,
           IWorkItem content)
        {
            ITaskConfiguration taskConfig = configuration.TaskConfiguration;
            PropertyBagType propertyBagType = WorkflowCommonUtils.GetWFPropertyBagType(taskConfig);

            // The property bag type comes from configuration.PropertyBagType.
            object value = GetSourceValue(
               session, args, configuration.TaskConfiguration, configuration.PropertyBagType, content);

            // An array source, such as a property bag value holding several entries, is reduced to
            // its first element; for example ["A","B"] yields "A". An empty array is returned
            // unchanged, and non-array values (strings included) pass through as they are.
            if (value is Array sourceValues && sourceValues.Length > 0)
            {
                value = sourceValues.GetValue(0);
            }

            return value;
        }
    }
}
