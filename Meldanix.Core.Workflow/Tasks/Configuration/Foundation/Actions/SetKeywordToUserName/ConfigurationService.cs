/*
 * Configuration service for the set-keyword-to-user-name task, bound to its TaskConfiguration
 * type; it turns on property bag support.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetKeywordToUserName;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordToUserName
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;
         
        /// <summary>
        /// Only UseRealName gets a default; IsKwtFromProp, KeywordTypeID and KwtPropertyName are
        /// left unset by this method.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("UseRealName", false);
        }
    }
}
