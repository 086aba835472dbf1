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
            // The data source and operation default to a localized "not set" text that is not
            // blank, so they pass the blank checks in validation and appear in the dependency list
            // until they are changed.
            args.Configuration.Set( "lobbroker_datasourcename", Strings.GetString( "STR_RC_NOT_SET" ) );
            args.Configuration.Set( "lobbroker_operationname", Strings.GetString( "STR_RC_NOT_SET" ) );
        }
    }
}
