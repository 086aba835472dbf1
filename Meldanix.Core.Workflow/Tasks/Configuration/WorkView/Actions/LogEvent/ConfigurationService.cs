/*
 * Configures the log event action on the WorkView base typed to Configuration and reports that it
 * supports property bags. When the configuration XML is null or empty, it is set to the default
 * attribute XML.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent;
using Meldanix.Localization;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent {
    class ConfigurationService : WorkviewConfigurationServiceBase<Configuration> {

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) {}

       	public override bool SupportsPropertyBags { get { return true ; } }

		/// <summary>
		/// Only fills in empty XML; existing settings are kept.
		/// </summary>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// Null and empty strings are both treated as missing.
			if (Meldanix.StringUtils.IsNullOrEmpty(args.Configuration.Xml))
				args.Configuration.Xml = XMLAttributeConfig.DEFAULT_XML;
		}
	}
}
