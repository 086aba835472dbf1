/*
 * Collects every workflow property name a create-form action's configuration refers to: the
 * document handle property, the form-type property, and each added keyword whose value comes from
 * a property. Names are gathered eagerly into a list rather than yielded.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.CreateEForm
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        { }

        /// <summary>
        /// Inspect and return a enumerable collection of property names
        /// </summary>
        /// <param name="configuration">The configuration containing the property names</param>
        /// <returns>Enumerable collection of property names</returns>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            var propertyNames = new List<string>();

            string propName;
            if (configuration.TryGetValue("DocHandleProperty", out propName)
                && !string.IsNullOrWhiteSpace(propName))
            {
                propertyNames.Add(propName);
            }

            if (configuration.TryGetValue("FormTypePropertyName", out propName)
                && !string.IsNullOrWhiteSpace(propName))
            {
                propertyNames.Add(propName);
            }

            long keywordCount = 0;
            configuration.TryGetValue("AddKeywordCount", out keywordCount);

            // A count of zero or less skips the loop; each index from 0 to count minus 1 is one
            // added keyword row.
            for (var i = 0; i < keywordCount; i++)
            {
                // The key contains a literal dollar sign before the index, so i = 1 reads
                // "KeywordValueSource$1" and, for a property source, "AddKeywordValue$1".
                var sourceKey = $"KeywordValueSource${i}";
                long sourceType = 0;
                if ((configuration.TryGetValue(sourceKey, out sourceType))
                    && (sourceType == (long)KeywordValueSource.Property))
                {
                    var addKeywordValueKey = $"AddKeywordValue${i}";
                    string value;
                    if (configuration.TryGetValue(addKeywordValueKey, out value) && StringUtils.IsNotNullOrEmpty(value))
                    {
                        propertyNames.Add(value);
                    }
                }
            }

            return propertyNames;
        }
    }
}
