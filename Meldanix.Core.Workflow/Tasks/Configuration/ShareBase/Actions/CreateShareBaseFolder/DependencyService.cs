/*
 * Reports which property names the create-folder action reads. It yields the path property and the
 * folder name property, each only when its key holds non-blank text, so the result has zero, one
 * or two names.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.CreateShareBaseFolder
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Because this is an iterator, the configuration is read only when the result is
        /// enumerated.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string repositoryItemID;
            if (configuration.TryGetValue("PathPropertyName", out repositoryItemID) && !string.IsNullOrWhiteSpace(repositoryItemID))
                yield return (string) repositoryItemID;
            string repositoryItemID1;
            if (configuration.TryGetValue("FolderNamePropertyName", out repositoryItemID1) && !string.IsNullOrWhiteSpace(repositoryItemID1))
                yield return (string)repositoryItemID1;
        }
    }
}
