/*
 * Registers the ShareBase document import action. A fixed type ID, a localized display name and
 * the action task type go to the base constructor. The base class gets its configuration,
 * validation, report and dependency services from the factory overrides below. Each override
 * returns a new instance over the same module, and the configuration and report services also
 * receive this service. The type is marked obsolete and declares no related configuration.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.ImportShareBaseDocument
{
    [TaskTypeShareBaseCategory]
    [SupportsWorkItemContentType(WorkItemType.Any)]
    internal class Service : ServiceBase
    {

        public const string ActionTypeID = "E4EC31AA-343E-469D-97AD-2190C9130587";

        public static readonly ItemID CurrentQueueID = new ItemID(RepositoryItemType.Queue, -1L);

        /// <summary>
        /// A static field initializer, so the name is resolved once, when the type is initialized,
        /// using the localization in effect at that moment.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WF_IMPORT_SHAREBASE_DOCUMENT");



        public Service(ConfigurationModule module)
                : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }


        public override bool IsObsolete => true;

        #region ServiceBase Implementation

        public override long HelpTopicID => 1153;

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get
            {
                return TaskTypeRelatedConfigurationInfo.None;
            }
        }
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        #endregion
    }
}
