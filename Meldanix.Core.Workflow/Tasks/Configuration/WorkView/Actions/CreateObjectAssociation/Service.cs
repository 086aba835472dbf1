/*
 * Registers the create-object-association task type: a client-owned WorkView action for document
 * work items, identified by a fixed GUID and a localized display name. The base class gets its
 * helper services through the factory methods here, and each call creates a new instance. Every
 * factory passes the shared module, and the configuration and report services also receive this
 * service as their task type service.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateObjectAssociation
{
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document)]
    [TaskTypeWorkViewCategory]
    [TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.Client)]
    internal class Service : ServiceBase
    {
        #region Constants
        /// <summary>
        /// Passed to the base class as the identifier of this action type.
        /// </summary>
        public const string ActionTypeID = "1FF19BB7-8422-477B-9F23-6EEE1FDCD4F8";

        /// <summary>
        /// This is a static field and not a constant because the name is looked up through
        /// localization when the type is first initialized.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WV_WFRULE_CREATE_OBJECT_ASSOCIATION");
        #endregion //Constants

        #region Constructors

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
        {

        }
        #endregion //Constructors

        #region Properties
        public override long HelpTopicID
        {
            get
            {
                return 10032;
            }
        }
        #endregion //Properties

        #region Methods

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Receives this service as its task type service as well as the module.
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeImportExportService GetImportExportService()
        {
            return new ImportExportService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        #endregion //Methods
    }
}
