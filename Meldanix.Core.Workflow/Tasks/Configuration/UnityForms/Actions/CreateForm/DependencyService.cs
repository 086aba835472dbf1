/*
 * Lists the property names the Create Form action depends on: the property that receives the new
 * document handle, plus each added keyword whose value is read from a property.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm
{
	internal class DependencyService : DependencyServiceBase
	{
		/// <inheritdoc cref="DependencyServiceBase" />
		public DependencyService(ConfigurationModule module) : base(module)
		{
		}

		/// <inheritdoc cref="IDependencyService" />
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			List<string> propertyNames = new List<string>();

			string docHandleProperty;
			// A missing or whitespace-only document handle property name adds nothing.
			if (configuration.TryGetValue(Configuration.DOCHANDLEPROPERTYNAME, out docHandleProperty) &&
				!string.IsNullOrWhiteSpace(docHandleProperty))
			{
				propertyNames.Add(docHandleProperty);
			}

			long addKeywordCount = 0;
			configuration.TryGetValue(CreateFormWithKeywordCollection.PROP_DOC_ADDKEYWORDCOUNT, out addKeywordCount);
			for (int i = 0; i < addKeywordCount; i++)
			{
				// Keys are indexed as in CreateFormWithKeywordCollection.Write. For example, with
				// AddKeywordCount 2 the loop checks KeywordValueSource$0 and KeywordValueSource$1.
				string propertyName = $"KeywordValueSource${i}";
				long keywordValueSource = 0;
				if (configuration.TryGetValue(propertyName, out keywordValueSource))
				{
					if (keywordValueSource == (long)KeywordValueSource.Property)
					{
						propertyName = $"AddKeywordValue${i}";
						string propertyValueToCopyFrom;
						if (configuration.TryGetValue(propertyName, out propertyValueToCopyFrom))
						{
							if (StringUtils.IsNotNullOrEmpty(propertyValueToCopyFrom))
							{
								propertyNames.Add(propertyValueToCopyFrom);
							}
						}
					}
				}
			}

			// Duplicate names are not removed, so one property used twice appears twice.
			return propertyNames;
		}
	}
}
