/*
 * Declares the action that queues a document for OCR processing, identified by the ID that
 * WorkflowUtils gives ActionType.QueueDocumentForOCRProcessing rather than by a literal. Service
 * ties in configuration, validation, license and report services, names the
 * MarkDocumentForOCRProcessing action as a related task type, and sets the related configuration
 * mode to Prohibit for its supported work item content types. Its validation never reports an
 * issue.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Properties;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Capture.Actions.QueueDocumentForOCRProcessing;
using Meldanix.Common.Core.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Capture.Actions.QueueDocumentForOCRProcessing
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.ConfigurationProvider)]
    internal class Service : ServiceBase
    {
        public override long HelpTopicID => 1066L;
        /// <summary>
        /// Computed once at type initialization and held as a Guid, unlike the string IDs of
        /// actions declared with a literal.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.QueueDocumentForOCRProcessing);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_QUEUE_DOCUMENT_FOR_OCR"), TaskType.Action)
        {
        }
        
        /// <summary>
        /// Combines the Prohibit mode with this type's SupportedWorkItemContentTypes.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
            TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Prohibit, SupportedWorkItemContentTypes);

        protected override ITaskTypeConfigurationService2 GetConfigurationService() =>
            new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService()
            => new ValidationService(Module);

        /// <summary>
        /// Relates this action to the MarkDocumentForOCRProcessing action through that action's ID,
        /// which AsEnumerable turns into the sequence the override returns.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes() => WorkflowUtils.GetActionTypeID(ActionType.MarkDocumentForOCRProcessing).AsEnumerable();

        protected override ITaskTypeLicenseService GetLicenseService() => new LicenseService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
            => new ConfigurationReportService(Module, this);
    }

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Returns an empty result whatever the configuration holds, so saving this action never
        /// reports a validation issue.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            return Task.FromResult(Create<IValidationResult>());
        }
    }
}
