using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeyword;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyKeyword
{
    /// <summary>
    /// Implements an <see cref="ITaskTypeDependencyService"/> for the
    /// Copy Keyword action.
    /// </summary>
	internal class DependencyService : DependencyServiceBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="DependencyService"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public DependencyService(ConfigurationModule module)
			: base(module)
		{
		}


        /// <inheritdoc />
        public override IEnumerable<string> 
            GetPropertyNames(ITaskConfiguration configuration)
        {
            // Only names that are present and not blank are yielded. A configuration with neither
            // name yields an empty sequence. The same name stored in both keys is yielded twice.
            if (configuration.TryGetValue<string>(nameof(TaskConfiguration.TaskConfigurationConstants.SourceKwtPropertyName), out var keyName) && !string.IsNullOrWhiteSpace(keyName))
            {
                yield return keyName;
            }

            // This reuses keyName; TryGetValue resets it, so the first value cannot leak into this
            // check.
            if (configuration.TryGetValue<string>(nameof(TaskConfiguration.TaskConfigurationConstants.DestKwtPropertyName), out keyName) && !string.IsNullOrWhiteSpace(keyName))
            {
                yield return keyName;
            }
        }
    }
}
