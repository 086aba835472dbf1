/*
 * Configuration service for the Burn Redaction Notes action. It is typed on the action's own
 * Configuration class and gives new configurations all four options switched off.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BurnRedactionNotes;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BurnRedactionNotes
{
    /// <summary>
    /// The configuration service for the Burn Redaction Notes action.
    /// </summary>
    class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Writes every key that the report and validation services read. A freshly defaulted
        /// configuration therefore yields four unchecked report rows and no suspended task type.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("DeleteNotes", false);
            args.Configuration.Set("ConvertToBW", false);
            args.Configuration.Set("Display", false);
            args.Configuration.Set("FillDocHandleKW", false);
        }
    }
}
