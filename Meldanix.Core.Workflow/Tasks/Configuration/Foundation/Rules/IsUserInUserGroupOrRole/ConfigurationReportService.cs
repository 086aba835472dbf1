/*
 * Builds the list of name/value rows that describes one configured "is user in group or role" rule
 * in a configuration report. GetSettingItemsAsync reads the stored settings from
 * args.Configuration. It first adds at most one row for the user: the current user, a property
 * name, or the display name of a repository item. It then adds at most one row for the group or
 * role in the same way. Repository lookups go through the base class helper
 * GetRepositoryItemFromConfigItemIDAsync, and each row label and value comes from
 * Strings.GetString.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.IsUserInUserGroupOrRole;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsUserInUserGroupOrRole
{
   internal class ConfigurationReportService : ConfigurationReportServiceBase
   {
      public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
         : base( module, taskTypeService )
      {
      }
      /// <summary>
      /// Returns a list in which the user row, when there is one, always comes before the group or
      /// role row, so the report shows them in that order.
      /// </summary>
      public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
      {
         List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

         long sourceUserNameType;
         args.Configuration.TryGetValue( "SourceUserNameType", out sourceUserNameType );
         // The stored long is cast straight to the enum. This switch has no default branch, so any
         // value other than CurrentUser or User adds no user row at all, and the method goes on to
         // the group or role part.
         switch( (TaskConfiguration.SourceUserNameEnum)sourceUserNameType )
         {
            case TaskConfiguration.SourceUserNameEnum.CurrentUser:
               settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_USERNAME" ), Strings.GetString( "STR_RC_CURRENTUSER" ) ) );
               break;
            case TaskConfiguration.SourceUserNameEnum.User:
               bool userNameFromProperty;
               args.Configuration.TryGetValue( "UserNameFromProperty", out userNameFromProperty );
               // When UserNameFromProperty is true, the user name is read from a property at run
               // time, so the report shows the property name instead of resolving a repository
               // item.
               if( userNameFromProperty )
               {
                  string userNameProp;
                  args.Configuration.TryGetValue( "UserNamePropName", out userNameProp );
                  settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_USERNAME" ), Strings.GetString( "STR_FROM_PROPERTY_PARAM", userNameProp ) ) );
               }
               else
               {
                  // A null result, meaning no item was found for UserID, yields an empty value
                  // rather than skipping the row, so the user label still appears.
                  Meldanix.Configuration.Repository.Items.RepositoryItem user = await GetRepositoryItemFromConfigItemIDAsync( args, "UserID" ).ConfigureAwait( false );
                  settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_USERNAME" ), user != null ? await user.GetDisplayNameAsync().ConfigureAwait( false ) : string.Empty ) );
               }
               break;
         }

         long groupOrRole;
         args.Configuration.TryGetValue( "GroupOrRole", out groupOrRole );
         bool groupTypeFromProperty;
         args.Configuration.TryGetValue( "GroupTypeFromProperty", out groupTypeFromProperty );
         // Starts as empty so the from-property rows below still get a string. It is read once
         // here and shared by both the Group and the Role branch.
         string groupTypeProp = string.Empty;
         if( groupTypeFromProperty )
         {
            args.Configuration.TryGetValue( "GroupTypePropName", out groupTypeProp );
         }
         
         // Like the user switch, this switch has no default, so a GroupOrRole value that is
         // neither Group nor Role adds no second row. For example, Role with GroupTypeFromProperty
         // true and GroupTypePropName "Dept" gives one row labeled STR_OS_ROLE whose value is
         // STR_FROM_PROPERTY_PARAM formatted with "Dept".
         switch( (TaskConfiguration.GroupOrRoleEnum)groupOrRole )
         {
            case TaskConfiguration.GroupOrRoleEnum.Group:
               if( groupTypeFromProperty )
               {
                  settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_USER_GROUP" ), Strings.GetString( "STR_FROM_PROPERTY_PARAM", groupTypeProp ) ) );
               }
               else
               {
                  // The Group branch resolves UserGroupID, while the Role branch below resolves
                  // RoleID. Both branches share the GroupTypeFromProperty flag and the property
                  // name read above.
                  Meldanix.Configuration.Repository.Items.RepositoryItem group = await GetRepositoryItemFromConfigItemIDAsync( args, "UserGroupID" ).ConfigureAwait( false );
                  settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_USER_GROUP" ), group != null ? await group.GetDisplayNameAsync().ConfigureAwait( false ) : string.Empty ) );
               }
               break;
            case TaskConfiguration.GroupOrRoleEnum.Role:
               if( groupTypeFromProperty )
               {
                  settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_OS_ROLE" ), Strings.GetString( "STR_FROM_PROPERTY_PARAM", groupTypeProp ) ) );
               }
               else
               {
                  Meldanix.Configuration.Repository.Items.RepositoryItem role = await GetRepositoryItemFromConfigItemIDAsync( args, "RoleID" ).ConfigureAwait( false );
                  settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_OS_ROLE" ), role != null ? await role.GetDisplayNameAsync().ConfigureAwait( false ) : string.Empty ) );
               }
               break;
         }
         return settings;
      }
   }
}
