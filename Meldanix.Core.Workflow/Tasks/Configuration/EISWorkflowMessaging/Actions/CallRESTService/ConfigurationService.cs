/*
 * Provides the call-REST-service action's configuration service, which declares support for
 * property bags and seeds a new configuration with defaults.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The defaults are no retries, an inactive container, request timeout off, break on
            // status code off and break on exception on. 0L stores the retry count as a long, the
            // type ConfigurationReportService reads it back as. Because both break flags are
            // always written, the report lists both for any configuration started from these
            // defaults.
            args.Configuration.Set(PropertyNames.RetryCount, 0L);
            args.Configuration.Set(PropertyNames.SetContainerActive, false);
            args.Configuration.Set(PropertyNames.UseRequestTimeout, false);
            args.Configuration.Set(PropertyNames.BreakProcessingOnException, true);
            args.Configuration.Set(PropertyNames.BreakProcessingOnStatusCode, false);
        }
    }
}
