/*
 * Reports the property names the add-document configuration refers to: PathPropertyName first,
 * then FolderNamePropertyName.
 */
using System.Collections.Generic;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.AddDocumentToShareBase
{
    class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        #region DependencyServiceBase members

        /// <summary>
        /// As an iterator, it reads nothing until the result is enumerated. It yields zero, one or
        /// two names, and yields the same name twice if both keys hold it.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string pathPropertyName;
            // The path property name and FolderNamePropertyName are reported,
            // each only if it is not blank.
            if (configuration.TryGetValue("PathPropertyName", out pathPropertyName))
            {
                if (!string.IsNullOrWhiteSpace(pathPropertyName))
                {
                    yield return pathPropertyName;
                }
            }
            string folderNamePropertyName;
            if (configuration.TryGetValue("FolderNamePropertyName", out folderNamePropertyName))
            {
                if (!string.IsNullOrWhiteSpace(folderNamePropertyName))
                {
                    yield return folderNamePropertyName;
                }
            }
        }
        #endregion
    }
}
