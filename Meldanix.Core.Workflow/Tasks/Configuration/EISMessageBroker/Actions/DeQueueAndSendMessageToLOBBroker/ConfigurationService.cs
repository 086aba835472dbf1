using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.DeQueueAndSendMessageToLOBBroker
{
    /// <summary>
    /// Supplies the defaults for the dequeue-and-send action.
    /// </summary>
    internal class ConfigurationService
        : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(
          ConfigurationModule module,
          ITaskTypeService taskTypeService )
          : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags
        {
            get
            {
                return true;
            }
        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            args.Configuration.Set( "eismsgnum_holder", Common.DefaultMessageIDPropertyName );
            args.Configuration.Set( "lobbroker_server_uri", (IItemID)ItemID.None );
            // The data source and operation default to blank, so the blank checks in validation
            // report them and they stay out of the dependency list
            // until they are changed.
            args.Configuration.Set( "lobbroker_datasourcename", string.Empty );
            args.Configuration.Set( "lobbroker_operationname", string.Empty );
        }
    }
}
