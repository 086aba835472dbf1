/*
 * Reports the property names that the two-keyword comparison rule depends on, taken from the first
 * and second keyword-type property-name keys.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules;
using Meldanix.Workflow.Tasks.Rules.CompareTwoKeywords;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareTwoKeywords
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// This is a lazy iterator that reuses one variable for both lookups. Missing or blank
		/// names are skipped, and the from-property flags are not checked. Names come out in
		/// first-then-second order, and equal names are yielded twice.
		/// </summary>
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			string propertyName;
			if (configuration.TryGetValue("FirstKwtPropertyName", out propertyName) && !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}
			if (configuration.TryGetValue("SecondKwtPropertyName", out propertyName) && !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}
			yield break;
		}
	}
}
