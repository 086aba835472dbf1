/*
 * Reports which item property a run-Unity-script rule depends on.
 */
#nullable enable

using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunUnityScript
{
    internal class DependencyService
        : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Yields the stored ScriptPropertyName whenever that key exists, without checking
        /// GetScriptFromProperty. With no key it yields nothing, so the result holds at most one
        /// name.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue("ScriptPropertyName",
                                          out string? propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
