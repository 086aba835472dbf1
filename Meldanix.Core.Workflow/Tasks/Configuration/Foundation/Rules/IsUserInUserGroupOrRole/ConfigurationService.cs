/*
 * Supplies the editable configuration for the "is user in group or role" rule over
 * TaskConfiguration and declares that the rule can take values from property bags.
 * SetDefaultConfiguration seeds a new rule, so the report service first shows the current user and
 * then a group that it resolves through UserGroupID.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.IsUserInUserGroupOrRole;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsUserInUserGroupOrRole
{
   internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
   {
      public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
         : base( module, taskTypeService )
      {
      }
      public override bool SupportsPropertyBags
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Writes enum choices as long values, because the report service reads SourceUserNameType
      /// and GroupOrRole back as long and casts them. Both FromProperty flags start false, so no
      /// property names are used until someone sets them.
      /// </summary>
      public override void SetDefaultConfiguration( ConfigurationArgs args )
      {
         args.Configuration.Set( "SourceUserNameType", (long)TaskConfiguration.SourceUserNameEnum.CurrentUser );
         args.Configuration.Set( "GroupOrRole", (long)TaskConfiguration.GroupOrRoleEnum.Group );
         args.Configuration.Set( "UserNameFromProperty", false );
         args.Configuration.Set( "GroupTypeFromProperty", false );
      }
   }
}
