/*
 * Registers the "item has been in queue" rule as a system rule for any work item content type. Its
 * type ID comes from WorkflowUtils for RuleType.ItemHasBeenInQueue. It creates new validation,
 * configuration and report services on request, each built from this service's Module. It also
 * declares a related configuration mode and names DocHasBeenInQueue as its related rule type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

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
using Meldanix.Workflow.Tasks.Rules.ItemHasBeenInQueue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemHasBeenInQueue
{
   [TaskTypeSystemCategory]
   [SupportsWorkItemContentType( WorkflowUtils.ANY_WORK_ITEM_TYPE )]
   [TaskTypeOwner( TaskTypeOwner.System )]
   internal class Service : ServiceBase
   {
      public Service( ConfigurationModule module )
         : base( module, RuleTypeID, Strings.GetString( "STR_RC_WFRULE_DOC_HASBEEN_IN_Q" ), TaskType.Rule )
      {
      }

      /// <summary>
      /// Set once, at type initialization, from the RuleType value. The constructor passes it to
      /// the base class together with the localized rule name.
      /// </summary>
      public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID( RuleType.ItemHasBeenInQueue );

      public override long HelpTopicID
      {
         get
         {
            return 5021;
         }
      }

      /// <summary>
      /// Builds a new info object on every read. It pairs NegatableProxyForAny with the content
      /// types this service supports, which come from its SupportsWorkItemContentType attribute.
      /// </summary>
      public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
      {
         get
         {
            return TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.NegatableProxyForAny, this.SupportedWorkItemContentTypes );
         }
      }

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
      /// <summary>
      /// Returns only the ID of DocHasBeenInQueue, wrapped as a sequence, as this rule's related
      /// task type.
      /// </summary>
      protected override IEnumerable<Guid> GetRelatedTaskTypes()
      {
         return WorkflowUtils.GetRuleTypeID( RuleType.DocHasBeenInQueue ).AsEnumerable();
      }
   }
}
