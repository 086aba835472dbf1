/*
 * Registers the Launch Link Document Activities action type. It passes a fixed type ID, a
 * localized name and TaskType.Action to ServiceBase, and supplies the configuration, report,
 * validation, dependency and license services for it. Each factory method returns a new instance
 * built on the shared module.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    class Service : ServiceBase
    {
        public static Guid ActionTypeID = new Guid( "53690954-023F-470D-9061-ACC520A663E6" );
        /// <summary>
        /// Looked up once, when the static fields are first initialized, and then reused for every
        /// instance.
        /// </summary>
        public static string ActionName = Localization.Strings.GetString( "STR_WFACTION_EPIC_TAPESTRY_NAME" );
        
        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, ActionName, TaskType.Action )
        { }

        public override long HelpTopicID => 10137;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The configuration and report services also receive this service instance, unlike the
            // other three.
            return new ConfigurationService( this.Module, this );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( this.Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( this.Module );
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService( this.Module );
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService( this.Module );
        }
    }
}
