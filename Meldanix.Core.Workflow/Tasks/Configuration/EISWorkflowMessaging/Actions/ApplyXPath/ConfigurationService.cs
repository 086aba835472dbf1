/*
 * Supplies the XPath action's configuration behaviour: it reports property bag support and seeds
 * new configurations with empty item IDs for the message item type and XPath keys.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Xml.Serialization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyXPath
{
	internal class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override bool SupportsPropertyBags => true;

		/// <summary>
		/// Only the two ID keys are seeded. The collection, result property and error property keys
		/// stay absent until they are set.
		/// </summary>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set(Common.MessageItemTypeNum, ItemID.None);
			args.Configuration.Set(Common.MessageItemTypeXPathNum, ItemID.None);
		}
	}
}
