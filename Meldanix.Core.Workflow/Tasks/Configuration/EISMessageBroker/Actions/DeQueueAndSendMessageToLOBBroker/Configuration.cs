/*
 * Reads this action's stored configuration and adds the server URI key if it is absent, so later
 * lookups of it find a value even in configurations saved without one.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.DeQueueAndSendMessageToLOBBroker
{
    public class Configuration : GenericTaskConfigurationBase
    {
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull<ITaskTypeConfigurationReader>(reader, nameof(reader), null);
            // The base read runs first so the key check below sees what was actually stored.
            base.ReadOverride( ctx, reader );
            if( !base.TaskConfiguration.ContainsKey( "lobbroker_server_uri" ) )
            {
                base.TaskConfiguration.Set( "lobbroker_server_uri", ItemID.None );
            }
        }
    }
}
