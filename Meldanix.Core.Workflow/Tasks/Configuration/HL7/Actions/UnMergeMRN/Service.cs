/*
 * Registers the UnMergeMRN action for document and folder queues as an obsolete task type in the
 * property category, and gives it a localized not-supported message.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using System;
using System.Text;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Workflow;
using Meldanix.Localization;

#nullable enable

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnMergeMRN
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [TaskTypePropertyCategory]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "17811FEB-979E-447D-85E8-9D11474502F2";
        public static string ActionName = Strings.GetString("STR_WF_UNLINK_MRN");

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        /// <summary>
        /// Always true, so this action is flagged obsolete regardless of its configuration.
        /// </summary>
        public override bool IsObsolete
        {
            get { return true; }
        }

        public override string IsObsoleteMessage
        {
            get { return Strings.GetString("STR_OS_UNLINKMRN_LEGACY_NOT_SUPPORTED_MSG"); }
        }

        /// <summary>
        /// Only the configuration service is overridden here; every other service comes from the
        /// base class.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        public override long HelpTopicID
        {
            get { return 10057; }
        }

    }
}
