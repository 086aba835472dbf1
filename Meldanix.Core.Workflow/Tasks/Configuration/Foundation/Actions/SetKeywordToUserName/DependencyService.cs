/*
 * Yields KwtPropertyName as the property this configuration depends on, when it is set and not
 * blank. IsKwtFromProp is not consulted, so a leftover name is reported even when the keyword type
 * comes from KeywordTypeID.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetKeywordToUserName;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordToUserName
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {

        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue("KwtPropertyName", out string propertyName) &&
                !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
