/*
 * Supplies the set-property-value task's default configuration and reports that the task supports
 * property bags. The instance override delegates to a public static method, so the same defaults
 * can be written into any ITaskConfiguration.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue {
    internal class ConfigurationService
        : ConfigurationServiceBase<TaskConfiguration>
    {

        public ConfigurationService(
            ConfigurationModule module, 
            ITaskTypeService taskTypeService ) 
            :   base( module, taskTypeService )
        {
        }

        public override bool SupportsPropertyBags 
        {
            get {
                return true;
            }
        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            SetDefaultConfiguration( args.Configuration );
        }

        /// <summary>
        /// SourceType is stored as a long, not as the enum. The defaults select DocByKeyword with
        /// SystemKeywordTypeID.WorkflowAssignedTo and an empty PropertyName, so a new task reports
        /// through the keyword branch of the report service.
        /// </summary>
        public static void SetDefaultConfiguration(ITaskConfiguration config) {
			config.Set("SourceType", (long)SetPropertySourceType.DocByKeyword);
			config.Set("KeywordTypeID", SystemKeywordTypeID.WorkflowAssignedTo);
			config.Set("PropertyName", string.Empty);
			config.Set("CreateArray", false);
			config.Set("UseRealName", false);
			config.Set("DeleteEmptyValues", true);
			config.Set("UseArrayForAllKeys", false);
			config.Set("IsParseTokens", false);
			config.Set("ConstantValueIsArray", false);
        }
    }
}
