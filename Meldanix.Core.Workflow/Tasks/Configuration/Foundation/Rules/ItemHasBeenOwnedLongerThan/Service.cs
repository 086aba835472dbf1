/*
 * Registers the "item has been owned longer than" rule as a system-category rule for any work item
 * content type. It uses a literal type ID and a localized name held in static fields. The class
 * creates new validation, configuration and report services on request. It declares no dependency
 * service, related task types or related configuration info.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemHasBeenOwnedLongerThan
{
   [TaskTypeSystemCategory]
   [SupportsWorkItemContentType( WorkflowUtils.ANY_WORK_ITEM_TYPE )]
   internal class Service : ServiceBase
   {
      /// <summary>
      /// Reads the static RuleTypeID and RuleName in the base call. Static initializers run before
      /// the first instance exists, so both fields are set by then.
      /// </summary>
      public Service( ConfigurationModule module )
         : base( module, RuleTypeID, RuleName, TaskType.Rule )
      {
      }

      public const string RuleTypeID = "44A8A271-093C-4900-AEC4-2B445E3E2BEB";
      public static string RuleName = Strings.GetString( "STR_RULE_HAS_BEEN_OWNED_LONGER_THAN" );

      public override long HelpTopicID
      {
         get
         {
            return 5045;
         }
      }

      /// <summary>
      /// Each call returns a new service. The configuration and report services get this instance
      /// as their ITaskTypeService.
      /// </summary>
      protected override ITaskTypeValidationService GetValidationService()
      {
         return new ValidationService( this.Module );
      }
      protected override ITaskTypeConfigurationService2 GetConfigurationService()
      {
         return new ConfigurationService( this.Module, this );
      }
      protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
      {
         return new ConfigurationReportService( this.Module, this );
      }
   }
}
