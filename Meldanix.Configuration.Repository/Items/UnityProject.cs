using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a repository item for a Unity project.
    /// </summary>
    [RepositoryItem(RepositoryItemType.UnityProject)]
    public class UnityProject : RepositoryItem_Element
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnityProject"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="itemType">The type of repository item.</param>
        /// <param name="itemData">The data for the repository item.</param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public UnityProject(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        { }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description => GetPropertyAsString("unityprojectdesc");

        /// <summary>
        /// Gets the type of unityproject.
        /// </summary>
        public long ProjectType => GetPropertyAsInt64("unityprojecttype");

        /// <summary>
        /// Gets the name of the interface.
        /// </summary>
        public string InterfaceName => GetPropertyAsString("interfacename");

        /// <summary>
        /// Gets a value indicating whether this instance is a workflow script.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a workflow script; otherwise, <c>false</c>.
        /// </value>
        public bool IsWorkflowScript => string.Equals(InterfaceName, "Meldanix.Unity.IWorkflowScript", StringComparison.Ordinal);

        /// <summary>
        /// Gets a value indicating whether this instance is a BRE script.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a BRE script; otherwise, <c>false</c>.
        /// </value>
        public bool IsBREScript => string.Equals(InterfaceName, "Meldanix.Unity.Workflow.BusinessRulesEngine.IBusinessRulesEngineScript", StringComparison.Ordinal);

        /// <summary>
        /// Gets a value indicating whether this instance is a WorkView script.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a WorkView script; otherwise, <c>false</c>.
        /// </value>
        public bool IsWorkViewScript
        {
            get
            {
                // The name is read once here so the twelve comparisons below share one property
                // lookup.
                string interfaceName = InterfaceName;
                // Matching is ordinal and exact, so a name differing only in case or carrying
                // extra whitespace is not a WorkView script; a null name matches none of these and
                // yields false.
                return string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewAfterExecuteFilterScript", StringComparison.Ordinal)
                    || string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewBeforeDeleteObjectScript", StringComparison.Ordinal)
                    || string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewBeforeExecuteFilterScript", StringComparison.Ordinal)
                    || string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewBeforeOpenObjectScript", StringComparison.Ordinal)
                    || string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewBeforeSaveObjectScript", StringComparison.Ordinal)
                    || string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewCreateObjectScript", StringComparison.Ordinal)
                    || string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewExecuteActionButtonScript", StringComparison.Ordinal)
                    || string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewLoadApplicationGlobalScript", StringComparison.Ordinal)
                    || string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewLoadApplicationSessionScript", StringComparison.Ordinal)
                    || string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewPopulateDocumentFolderScript", StringComparison.Ordinal)
                    || string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewGetExtendOnCreateClassesScript", StringComparison.Ordinal)
                    || string.Equals(interfaceName, "Meldanix.Unity.WorkView.IWorkViewGetTransformClassesScript", StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Gets all unity projects from the repository.
        /// </summary>
        /// <param name="repository">The repoitory</param>
        /// <param name="cancellation">A cancellation token for the asynchronous call.</param>
        /// <returns>All unity projects;</returns>
        public static Task<RepositoryItemList<UnityProject>> GetUnityProjectsAsync(Repository repository, CancellationToken cancellation)
        {
            // Returns the repository's list of every item of this type; no filtering is applied
            // here.
            return repository.GetAllItemsAsync<UnityProject>(RepositoryItemType.UnityProject, cancellation);
        }

        /// <summary>
        /// Gets a unity project from the given id.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="id">The unity project id.</param>
        /// <returns>A unity project</returns>
        public static UnityProject FromID(Repository repository, ItemID id)
        {
            // Null is returned both when the id is absent and when the stored item is not a
            // UnityProject.
            UnityProject unityProject;
            // Callers must check for null; no exception is raised for an unknown id.
            return repository.TryGetRepositoryItem<UnityProject>(id, out unityProject) ? unityProject : null;
        }
    }
}
