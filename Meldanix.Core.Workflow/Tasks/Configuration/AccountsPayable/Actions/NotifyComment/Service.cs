/*
 * Registers the comment notification as an action task type in the accounts payable category,
 * following the same pattern as the approve/reject service. The constructor passes its fixed type
 * ID, localized name and TaskType.Action to ServiceBase. The overrides create the configuration,
 * validation and configuration-report services on request.
 */
using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyComment
{
    /// <summary>
    /// Notifies the Accounts Payable service of a comment.
    /// </summary>
    [SupportsWorkItemContentType(WorkItemType.Standard)]
    [TaskTypeAccountsPayableCategory]
    [TaskTypeDontLoad]
    internal class Service : ServiceBase
    {
        #region Action constants

        /// <summary>
        /// Static rather than const because it is looked up in the localized string table when the
        /// type is initialized.
        /// </summary>
        public static string ActionName = Strings.GetString(FrameworkStringKeys.RC_AP_NOTIFY_COMMENT);
        public const string ActionTypeID = "5933A449-2401-4851-9384-8A8B93C58E44";       

        #endregion

        #region Constructors

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        #endregion

        #region ServiceBase overrides

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, taskTypeService: this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            // Builds the ValidationService of this namespace, which requires five of the six
            // settings to be non-blank.
            return new ValidationService(Module);
        }

        public override long HelpTopicID => 10135;

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(module: Module, taskTypeService: this);
        }

        #endregion
    }
}
