/*
 * Registers the "is user in group or role" rule type as a system rule that applies to any work
 * item content type. It gives the base class the type ID, localized name and help topic. It also
 * hands out new configuration, validation, report and dependency service objects when the base
 * class asks for them.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.IsUserInUserGroupOrRole;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsUserInUserGroupOrRole
{
   [TaskTypeSystemCategory]
   [SupportsWorkItemContentType( WorkflowUtils.ANY_WORK_ITEM_TYPE )]
   [TaskTypeOwner( TaskTypeOwner.System )]
   internal class Service : ServiceBase
   {
      /// <summary>
      /// RuleTypeID and RuleName are static, and static initializers run before the first instance
      /// is made, so both already hold their values when this base call reads them.
      /// </summary>
      public Service( ConfigurationModule module )
         : base( module, RuleTypeID, RuleName, TaskType.Rule )
      {
      }

      public const string RuleTypeID = "A1662401-E66F-4ED6-A056-15666F407B1C";

      /// <summary>
      /// Holds the localized name from when the type was first initialized. The constructor passes
      /// this stored string, so it does not look up the string again for each instance.
      /// </summary>
      public static string RuleName = Strings.GetString( "STR_OS_IS_USER_IN_GROUP_OR_ROLE" );

      public override long HelpTopicID
      {
         get
         {
            return 5044;
         }
      }

      /// <summary>
      /// Each factory call builds a new service. The configuration and report services get this
      /// instance as their ITaskTypeService.
      /// </summary>
      protected override ITaskTypeConfigurationService2 GetConfigurationService()
      {
         return new ConfigurationService( this.Module, this );
      }
      protected override ITaskTypeValidationService GetValidationService()
      {
         return new ValidationService( this.Module );
      }
      protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
      {
         return new ConfigurationReportService( this.Module, this );
      }
      protected override ITaskTypeDependencyService GetDependencyService()
      {
         return new DependencyService( this.Module );
      }
   }
}
