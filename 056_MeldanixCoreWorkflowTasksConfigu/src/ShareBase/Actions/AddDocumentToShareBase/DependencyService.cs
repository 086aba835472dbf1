using System.Collections.Generic;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.AddDocumentToShareBase
{
    /// <summary>
    /// Reports document properties this action reads, so they are recorded as dependencies.
    /// </summary>
    class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        #region DependencyServiceBase members

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string pathPropertyName;
            // Only the path property name is reported, and only if it is not blank;
            // FolderNamePropertyName is not reported.
            if (configuration.TryGetValue("PathPropertyName", out pathPropertyName))
            {
                if (!string.IsNullOrWhiteSpace(pathPropertyName))
                {
                    yield return pathPropertyName;
                }
            }
        }
        #endregion
    }
}
