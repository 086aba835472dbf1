/*
 * Registers the suppress-screen-action task type. It is a WorkView action for application content,
 * identified by a fixed GUID string and a localized name. It supplies the configuration,
 * validation, license, import/export XML, report and dependency services that the base class
 * requests. The configuration and report services receive this instance as their ITaskTypeService.
 */
using System;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction
{

    /// <summary>
    /// These attributes restrict the task to application work items and place it in the WorkView
    /// category, owned by WorkView.
    /// </summary>
    [SupportsWorkItemContentType(WorkItemType.Application)]
    [TaskTypeWorkViewCategoryAttribute]
    [TaskTypeOwner(TaskTypeOwner.WorkView)]
    class Service : ServiceBase
    {
        // The Constant ACTIONTYPEID represents the Task Type Identification 
        public const string ActionTypeID = "060049F0-DF72-45E4-881B-9CC658F811CE";

        /// <summary>
        /// The localized name is read once, when the static field is first initialized, and stays
        /// fixed after that.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WV_WFACTION_SUPPRESS_SCREEN_ACTION");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

       public 
       override long HelpTopicID {
           get { return 10025; }
        }

       public 
       override Meldanix.Workflow.Tasks.TaskTypeAvailableIn AvailableIn
       {
           get
           {
               // This limits where the action can be chosen to WorkView.
               return Meldanix.Workflow.Tasks.TaskTypeAvailableIn.WorkView;
           }
       }

       protected 
       override ITaskTypeConfigurationService2 GetConfigurationService()
       {
           return new ConfigurationService(Module, this);
       }

       protected
       override ITaskTypeValidationService GetValidationService()
       {
           return new ValidationService(Module);
       }

       protected
       override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
       {
           return new LicenseService(Module);
       }

        protected 
        override Meldanix.Common.Core.Workflow.Tasks.Services.ITaskTypeImportExportXmlService GetImportExportXmlService()
        {
            return new ImportExportXmlService(Module);
        }

        protected 
        override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected
        override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }
    }
}
