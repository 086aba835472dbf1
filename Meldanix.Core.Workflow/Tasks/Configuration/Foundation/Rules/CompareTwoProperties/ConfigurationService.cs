/*
 * Sets the defaults for the two-property comparison rule and declares that its configuration can
 * use property bags.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CompareTwoProperties;

using DatabaseFlags = Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareTwoProperties
{
	internal class ConfigurationService: ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService): base(module, taskTypeService)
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
			// IgnoreCase starts off and Operator starts at 0 as a long. Flags starts as the
			// PerformRuleForAll value, stored as a long so that Convert.ToInt64 in the report
			// reads it back directly.
			args.Configuration.Set("IgnoreCase", false);
			args.Configuration.Set("Operator", 0L);
			args.Configuration.Set("Flags", (long)DatabaseFlags.RuleTableFlags.PerformRuleForAll);
		}
	}
}
