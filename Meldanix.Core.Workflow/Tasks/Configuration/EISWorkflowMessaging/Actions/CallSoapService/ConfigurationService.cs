/*
 * Supplies the SOAP call action's configuration service, which declares property bag support and
 * seeds new configurations with defaults: zero retries, response container item left inactive, no
 * request timeout, and processing set to break on both exceptions and service faults.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService;


internal class ConfigurationService : ConfigurationServiceBase<Configuration>
{
    public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
    	: base(module, taskTypeService) { }

    public override bool SupportsPropertyBags => true;

    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
        args.Configuration.Set(PropertyNames.RetryCount, (long)0);
        args.Configuration.Set(PropertyNames.SetContainerActive, false);
        args.Configuration.Set(PropertyNames.UseRequestTimeout, false);
        args.Configuration.Set(PropertyNames.BreakProcessingOnException, true);
        args.Configuration.Set(PropertyNames.BreakProcessingOnServiceFault, true);
    }
}
