/*
 * Reports the two property names that the two-property comparison rule depends on.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules;
using Meldanix.Workflow.Tasks.Rules.CompareTwoProperties;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareTwoProperties
{
	internal class DependencyService: DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module): base(module)
		{
		}

		/// <summary>
		/// This is a lazy iterator. Each name is yielded only when present and not blank, first
		/// then second. For example, PropertyName "Status" with a blank PropertyName2 yields only
		/// "Status", while two equal names appear twice.
		/// </summary>
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			string propertyName;
			if (configuration.TryGetValue("PropertyName", out propertyName) && !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}
			if (configuration.TryGetValue("PropertyName2", out propertyName) && !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}
			yield break;
		}
	}
}
