/*
 * Registers the resume bundle action under a fixed action type ID, a localized name and a help
 * topic. It also builds the five services the designer uses from the shared module. The
 * configuration and report services also receive this service as their task type service.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.ResumeContentComposerBundle
{
    /// <summary>
    /// Unlike the other actions, this one accepts document, text and XHTML work items.
    /// </summary>
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Text)]
    [SupportsWorkItemContentType(WorkItemType.XHTML)]
    [TaskTypeOwner(TaskTypeOwner.Xpedite)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Stored as a literal GUID string and passed straight to the base constructor, not looked
        /// up from an action type enumeration.
        /// </summary>
        public const string ActionTypeID = "B985173D-0CEF-49C6-AE2B-90B8FAA6E2CD";
        public Service( ConfigurationModule module ) : base( module, ActionTypeID, ActionName, TaskType.Action ) {}
        /// <summary>
        /// Help topic identifier shown for this action in the designer.
        /// </summary>
        public override long HelpTopicID => 1150;  

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService( Module, this );
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService( Module );
        protected override ITaskTypeLicenseService GetLicenseService() => new LicenseService( Module );
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService( Module, this );
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService( Module );

        /// <summary>
        /// Static initialization runs before the constructor first reads this field, so the name is
        /// resolved once, with whatever localization is active at that moment.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_OS_CCM_RESUME_COMPOSER_BUNDLE");
    }
}
