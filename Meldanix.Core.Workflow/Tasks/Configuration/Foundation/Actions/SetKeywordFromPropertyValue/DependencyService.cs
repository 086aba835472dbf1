/*
 * Yields the property names this task's configuration refers to. PropertyName comes first, and
 * ExistingProperty follows only when UseExistingFromProperty is true. Names that are blank or only
 * whitespace are never yielded.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetKeywordFromPropertyValue;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordFromPropertyValue
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue("PropertyName", out string propertyName) &&
                !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
            // The style is not checked here, so ExistingProperty is reported under AddAsNew too
            // when the flag is set. If both names are equal, the same name is yielded twice.
            if (configuration.TryGetValue("UseExistingFromProperty", out bool useExistingFromProperty) && useExistingFromProperty && configuration.TryGetValue("ExistingProperty", out propertyName) &&
                !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
