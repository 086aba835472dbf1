/*
 * Builds the configuration-report rows for the assigned-to-user rule: the life cycle and
 * load-balancing queue named by the "QueueID" setting, then the user, group or role the item must
 * be assigned to. The queue's load-balance member type decides which setting key holds that
 * assignee, so the queue is resolved before the assignee key is read. Shown names are the
 * repository items' display names, and every row label is a localized string.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.DocumentAssignedToUser
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {

        }

        /// <summary>
        /// Always returns three rows in a fixed order: life cycle, queue, assignee. A lookup that
        /// fails leaves that row's value empty instead of dropping the row.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
        {
            var result = new List<ConfigReportSetting>();

            // Empty defaults keep the first two rows present when the queue or its life cycle
            // can't be resolved.
            string lifeCycleName = string.Empty;
            string queueName = string.Empty;
            Meldanix.Configuration.Repository.Items.WFQueue queue = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.WFQueue>( args, "QueueID" );
            // If no queue resolves, memberType keeps this default value, and the switch below
            // takes whichever case, if any, that value matches.
            Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType memberType = default( Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType );

            if( queue != null )
            {
                queueName = await queue.GetDisplayNameAsync();
                memberType = queue.LoadBalanceMemberType;

                Meldanix.Configuration.Repository.Items.WFLifeCycle lifeCycle = await queue.GetLifeCycleAsync( CancellationToken.None );
                if( lifeCycle != null )
                {
                    lifeCycleName = await lifeCycle.GetDisplayNameAsync();
                }
            }

            result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNED_IN_LIFECYCLE" ), lifeCycleName ) );
            result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_LOADBALANCINGQUEUE" ), queueName ) );

            ItemID itemId = null;
            bool success = false;

            // User, group and role queues keep their assignee under different keys; a member type
            // with no case here leaves success false.
            switch( memberType )
            {
                case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User:
                    success = args.Configuration.TryGetValue( "UserID", out itemId );
                    break;
                case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.UserGroup:
                    success = args.Configuration.TryGetValue( "UserGroupID", out itemId );
                    break;
                case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.SecurityRole:
                    success = args.Configuration.TryGetValue( "RoleID", out itemId );
                    break;
            }

            // A missing key or a DatabaseID of 0 is shown as "any" assignee; the short-circuit
            // means itemId is read only after TryGetValue has succeeded.
            if( !success || itemId.DatabaseID == 0 )
            {
                result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_WF_ASSIGNED_USER_GROUP_OR_ROLE" ), Strings.GetString( "STR_RC_ANY" ) ) );
            }
            else if( success )
            {
                // A DatabaseID of -1 is shown as the current-user placeholder text instead of
                // being looked up.
                if( itemId.DatabaseID == -1 )
                {
                    result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_WF_ASSIGNED_USER_GROUP_OR_ROLE" ), Strings.GetString( "STR_RC_WF_CURRENT_USER_ANGLE_BRACKETS" ) ) );
                }
                else
                {
                    // Any other ID is resolved in the repository; if nothing is found the row
                    // shows an empty string rather than failing.
                    RepositoryItem item = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>( itemId );

                    result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_WF_ASSIGNED_USER_GROUP_OR_ROLE" ), item != null ? await item.GetDisplayNameAsync() : String.Empty ) );
                }
            }

            return result;
        }
    }
}
