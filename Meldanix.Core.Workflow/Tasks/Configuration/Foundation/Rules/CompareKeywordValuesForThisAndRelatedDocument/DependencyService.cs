/*
 * Reports the property names that the this-and-related-document comparison rule depends on. They
 * are read from the keys holding the primary and related keyword-type property names.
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
using Meldanix.Workflow.Tasks.Rules.CompareKeywordValuesForThisAndRelatedDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareKeywordValuesForThisAndRelatedDocument
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// This is a lazy iterator, so the configuration is read only when the result is
		/// enumerated. A name is returned only when its key is present and the value is not blank.
		/// The from-property flags are not consulted, so a stored name is listed even when that
		/// side uses a keyword type ID. If both names are "Amount", "Amount" is yielded twice.
		/// </summary>
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			string primaryPropName;
			if (configuration.TryGetValue("PrimaryKwtPropertyName", out primaryPropName) && !string.IsNullOrWhiteSpace(primaryPropName))
			{
				yield return primaryPropName;
			}
			string relatedPropName;
			if (configuration.TryGetValue("RelatedKwtPropertyName", out relatedPropName) && !string.IsNullOrWhiteSpace(relatedPropName))
			{
				yield return relatedPropName;
			}
			yield break;
		}
	}
}
