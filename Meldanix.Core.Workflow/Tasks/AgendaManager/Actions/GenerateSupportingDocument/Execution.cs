/*
 * Generates a supporting document for the agenda item behind a workflow item, and can store the
 * new document's handle in a property bag. Execute first checks the configuration. It then reads
 * the agenda item number from the routed entity and asks the agenda module to generate and attach
 * the document. Success is reported only when that call returns a positive id. The property bag is
 * written only in that case.
 */
using Meldanix.Common;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Core.Workflow.Tasks.Entity;
using Meldanix.Data;
using Meldanix.Entity;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.AgendaManager.Actions.GenerateSupportingDocument
{
    using Module = Meldanix.Core.Applications.AgendaMinutes.Services.Module;
    using Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.GenerateSupportingDocument;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Workflow action whose configuration supplies the document type, the attachment position and
    /// the optional property that receives the handle.
    /// </summary>
    internal class Execution
        : EntityExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Creates a new instance of the <see cref="Execution"/> type.
        /// </summary>
        /// <param name="taskExecutionUtils">The <see cref="ITaskExecutionUtils"/> instance to use.</param>
        /// <param name="propertyBagService">The <see cref="IPropertyBagService"/> instance to use.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService) : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull<ITaskExecutionUtils>(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull<IPropertyBagService>(propertyBagService, "propertyBagService");

            this._taskExecutionUtils = taskExecutionUtils;
            this._propertyBagService = propertyBagService;
        }

        public override ExecutionResult Execute(
            ISession sessionIn,
            IWorkItem itemIn,
            IQueue queue,
            Configuration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull<ISession>(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull<IWorkItem>(itemIn, nameof(itemIn));
            Guard.VerifyArgumentNotNull<Configuration>(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull<ITaskExecutionArgs>(args, nameof(args));
            // The agenda Module needs the concrete Session, so any other ISession implementation
            // fails here with an InvalidCastException.
            Session session = (Session)sessionIn;

            ExecutionResult executionResult = ExecutionResult.None;
            // Status starts as Error so that a configuration exception or a non-positive id leaves
            // Error recorded; only the success branch overwrites it.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            // Validate the configuration
            if (configuration.SupportingDocumentTypeId <= 0)
            {
                throw new TaskTypeConfigurationException(
                    "Supporting Document Type has not been configured");
            }

            // This check runs before any document is generated, so a task that asks to save the
            // handle without naming a property never creates a document.
            if (configuration.SaveDocHandleToProperty && StringUtils
                    .IsNullOrEmpty(configuration.SupportingDocHandleProp))
            {
                throw new TaskTypeConfigurationException(
                    "Supporting Document Handle Property has not been configured");
            }

            RoutableEntityItem routableEntity = this.GetEntityItem(itemIn);
            // The field is found by the agenda item number column's name, which comes from casting
            // the column to DatabaseColumn and then to string.
            EntityField field = routableEntity.EntityType.Fields.Find(
                (string)(DatabaseColumn)amagendaitem.Columns.AGENDAITEMNUM);

            // Convert.ToInt64 throws a FormatException if the field holds text that is not a
            // number.
            long agendaItemId = Convert.ToInt64(routableEntity[field]);

            var module = new Module(session, args.WorkflowTrace);

            long newSupportDocId = module.GenerateAndAttachSupportingDocument(
                agendaItemId,
                configuration.SupportingDocumentTypeId,
                configuration.MakeFirstAttachment);

            // A return of 0 or less leaves the result as ExecutionResult.None and the status as
            // Error. For example, 0 yields None, while 123 yields True.
            if (newSupportDocId > 0)
            {
                if (configuration.SaveDocHandleToProperty)
                {
                    // The bag is resolved from args.Session and the configured bag type for this
                    // work item.
                    var propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(
                        args.Session,
                        configuration.PropertyBagType,
                        itemIn,
                        args);

                    // The numeric document id itself is stored under the configured property name.
                    this._propertyBagService.SetProperty(
                        propertyBag,
                        args.WorkflowTrace,
                        configuration.SupportingDocHandleProp,
                        newSupportDocId);
                }

                args.LastExecutionStatus = LastExecutionStatus.Success;
                executionResult = ExecutionResult.True;
            }

            return executionResult;
        }
    }
}
