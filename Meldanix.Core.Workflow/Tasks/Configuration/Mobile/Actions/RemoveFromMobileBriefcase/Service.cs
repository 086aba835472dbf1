/*
 * Registers the remove-from-mobile-briefcase action as a document-owned system task type and
 * supplies its helper services. Every factory override returns a new instance. The configuration
 * and report services get the module plus this task type service, while the validation, dependency
 * and license services get the module alone. The type is marked obsolete and carries a localized
 * deprecation message.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Mobile.Actions.RemoveFromMobileBriefcase
{
    using System.Reflection;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
    using Meldanix.Localization;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;

    [TaskTypeSystemCategory()]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.Document)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// This is passed to the base constructor along with ActionName. ActionName is localized a
        /// single time, during static field initialization.
        /// </summary>
        public const string ActionTypeID = "50291716-850A-4344-9EED-04E540EA4F7B";
        public static string ActionName = Strings.GetString("STR_OS_REMOVE_FROM_MOBILE_BRIEFCASE");
        public Service(ConfigurationModule module) : 
                base(
                    module,
                    ActionTypeID,
                    ActionName,
                    TaskType.Action)
        {
        }
        
        public override long HelpTopicID
        {
            get
            {
                return 10068;
            }
        }
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(
                       this.Module,
                       this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(
                       this.Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(
                       this.Module,
                       this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(
                       this.Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // This resolves to the Mobile LicenseService in the enclosing namespace, which depends
            // on a single product.
            return new LicenseService(
                       this.Module);
        }

        /// <summary>
        /// The obsolete flag is constant. The expression-bodied message is looked up through
        /// Strings again on each read.
        /// </summary>
        public override bool IsObsolete => true;

        public override string IsObsoleteMessage =>
                Strings.GetString(
                    "STR_OS_ACTIONTYPE_DEPRECATED");
    }
}
