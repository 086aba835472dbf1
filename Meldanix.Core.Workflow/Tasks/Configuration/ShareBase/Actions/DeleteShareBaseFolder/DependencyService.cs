/*
 * Reports the path property the delete-folder action depends on. It yields the PathPropertyName
 * value only when it is non-blank, so the result holds zero or one name.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.DeleteShareBaseFolder
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService( ConfigurationModule module ) : base( module ) { }

		/// <summary>
		/// The configuration is read lazily, only when the result is enumerated.
		/// </summary>
		public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration)
        {
            string repositoryItemID;
            if (configuration.TryGetValue("PathPropertyName", out repositoryItemID) && !string.IsNullOrWhiteSpace(repositoryItemID))
                yield return (string)repositoryItemID;
        }
    }
}
