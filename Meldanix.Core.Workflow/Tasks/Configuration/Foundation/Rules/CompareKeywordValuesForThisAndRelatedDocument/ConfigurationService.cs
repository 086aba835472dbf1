/*
 * Sets the defaults for the this-and-related-document keyword comparison rule and declares that
 * its configuration can use property bags.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CompareKeywordValuesForThisAndRelatedDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareKeywordValuesForThisAndRelatedDocument
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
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

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// A related-document configuration is created first. Operator then starts at 0, stored
			// as a long, which is how the report service reads it back.
			args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration(args);
			args.Configuration.Set("Operator", 0L);
		}
	}
}
