/*
 * Builds the report rows for the send-reminder-notifications action. The lifecycle and the
 * approval queue come first, each resolved through the repository, followed by one sender-address
 * row whose text depends on the Flags bit field. The three sender cases are exclusive, and the
 * UserSender bit is tested before DistUserSender. A configuration with both bits set therefore
 * reports the stored SenderAddress.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SendReminderNotifications
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
            ConfigurationArgs args )
        {
            var retVal = new List<ConfigReportSetting>();

            // A failed lookup is not checked here. The row is still added with whatever the out
            // variable holds, and the validation service is what reports the missing value.
            TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "LifeCycleID", out ItemID lifeCycleID );
            retVal.Add( await ConfigReportSettingNameValuePair.CreateAsync( 
                Strings.GetString( "STR_RC_LIFECYCLE" ),
                args.Repository,
                lifeCycleID ).ConfigureAwait( false ) );

            TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "QueueID", out ItemID queueId );
            retVal.Add( await ConfigReportSettingNameValuePair.CreateAsync(
                Strings.GetString( "STR_RC_APPROVAL_QUEUE" ),
                args.Repository,
                queueId ).ConfigureAwait( false ) );

            // If Flags is missing and the lookup leaves flags at 0, no bit is set, and the last
            // branch reports the distribution service default address.
            args.Configuration.TryGetValue( "Flags", out long flags );

            if( FlagUtility.IsFlagSet( flags, SendNotificationFlags.UserSender ) )
            {
                // The stored address is shown as it is, even if empty; an empty address is flagged
                // in validation, not here.
                args.Configuration.TryGetValue( "SenderAddress", out string senderAddress );

                retVal.Add( new ConfigReportSettingNameValuePair(
                    Strings.GetString( "STR_RC_SENDER_ADDRESS" ),
                    senderAddress ) );
            }
            else if( FlagUtility.IsFlagSet( flags, SendNotificationFlags.DistUserSender ) )
            {
                retVal.Add( new ConfigReportSettingNameValuePair(
                    Strings.GetString( "STR_RC_SENDER_ADDRESS" ),
                    Strings.GetString( "STR_RC_USE_THE_USERS_EMAIL_ADDRESS" ) ) );
            }
            else
            {
                // Reached only when neither sender bit is set.
                retVal.Add( new ConfigReportSettingNameValuePair(
                    Strings.GetString( "STR_RC_SENDER_ADDRESS" ),
                    Strings.GetString( "STR_RC_USE_DIST_SERVICES_DEFAULT_ADDRESS" ) ) );
            }

            return retVal;
        }
    }
}
