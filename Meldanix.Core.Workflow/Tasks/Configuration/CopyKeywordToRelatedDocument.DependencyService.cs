using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordToRelatedItems;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyKeywordToRelatedDocument
{
    /// <summary>
    /// Implements an <see cref="ITaskTypeDependencyService"/> for the
    /// Copy Keyword To Related Document action.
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
            // Blank or missing names are skipped, so the result may be empty. A name used for both
            // source and destination is yielded twice.
            if (configuration.TryGetValue<string>(nameof(TaskConfiguration.TaskConfigurationConstants.SourceKwtPropertyName), out var keyName) && !string.IsNullOrWhiteSpace(keyName))
            {
                yield return keyName;
            }

            // keyName is overwritten by this second TryGetValue before it is tested.
            if (configuration.TryGetValue<string>(nameof(TaskConfiguration.TaskConfigurationConstants.DestKwtPropertyName), out keyName) && !string.IsNullOrWhiteSpace(keyName))
            {
                yield return keyName;
            }
        }
    }
}
