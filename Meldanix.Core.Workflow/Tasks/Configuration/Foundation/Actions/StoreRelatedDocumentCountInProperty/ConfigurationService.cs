/*
 * Configuration service for the store-related-document-count-in-property action. It exposes task
 * settings to property bags and writes the defaults a new task starts with.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCountInProperty;


using XSharpModel = Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StoreRelatedDocumentCountInProperty
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		public override bool SupportsPropertyBags
		{
			// Changing to true will allow task configuration to be used in replacement
			// phrases and condition rules
			get { return true; }
		}

		/// <summary>
		/// Defaults are written in this order: an empty destination property, ItemID.None as the
		/// keyword type, then the related configuration from CreateRelatedTaskConfiguration.
		/// </summary>
		override public void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set(TaskConfiguration.DestProperty_FieldName, string.Empty);
			args.Configuration.Set(TaskConfiguration.KeywordTypeID_FieldName, ItemID.None);
			args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration(args);
		}
	}
}
