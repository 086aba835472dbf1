/*
 * Registers the create physician signature note action as a document category task type for
 * document work items, owned by WorkView. It is flagged obsolete with a localized message. Its
 * factory overrides supply the configuration, validation and license services, each built new per
 * call over the shared Module.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreatePhysicianSignatureNote
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.WorkView)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Resolved once from the action type enum and passed to the base constructor.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.CreatePhysicianSignatureNote);

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_MED_CREATE_PHYSICIAN_SIGNOTE"), TaskType.Action)
        { }

        public override long HelpTopicID => 1030;

        /// <summary>
        /// Goes with IsObsoleteMessage below, which reads the localized text each time the property
        /// is read.
        /// </summary>
        public override bool IsObsolete => true;

        public override string IsObsoleteMessage
            => Strings.GetString("STR_RC_CREATE_PHYS_NOTE_DEPRECATED");

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }
    }
}
