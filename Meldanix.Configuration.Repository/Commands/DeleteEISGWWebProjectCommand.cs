using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command that deletes an EIS Web Project.
    /// </summary>
    public class DeleteEISGWWebProjectCommand : DeleteCommandBase<EISGWWebProject>
    {
        private EISGWWebProject _eisGWWebProject;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteEISGWWebProjectCommand" /> class.
        /// </summary>
        public DeleteEISGWWebProjectCommand(EISGWWebProject webProject)
            : base(RepositoryCommandType.DeleteEISGWWebProjectCommand, string.Empty, webProject)
        {
            _eisGWWebProject = webProject;
        }

        /// <summary>
        /// Gets the web project.
        /// </summary>
        /// <value>
        /// The web project.
        /// </value>
	     public EISGWWebProject WebProject
        {
            get { return _eisGWWebProject; }
        }
        /// <summary>
        /// Gets the ID of the web project.
        /// </summary>
        /// <value>
        /// The ID of the web project.
        /// </value>
        public ItemID WebProjectID
        {
            get { return _eisGWWebProject.ID; }
        }

        /// <summary>
        /// Gets the deleted items for this command.
        /// </summary>
        public override IEnumerable<ItemID> GetDeletedItems()
        {
            // Only the project's own ID is listed as deleted, even though its services may go with
            // it.
            yield return _eisGWWebProject.ID;
        }

        /// <summary>
        /// Gets the dirty items for this command.
        /// </summary>
        public async override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The project itself is passed here; this call runs on the item being deleted rather
            // than on a captured parent.
            return await ReturnItemAndParentsAsync(_eisGWWebProject, cancellation);
        }

        /// <summary>
        /// Processes the delete command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="webProject">The web project.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected override Task ExecuteOverrideAsync(Repository repository, EISGWWebProject webProject, CancellationToken cancellation)
        {
            // Deletion goes through the item type's static DeleteAsync with the item supplied by
            // the base class.
            return EISGWWebProject.DeleteAsync(webProject);
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="webProject">The web project.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>
        /// A <see cref="Task" /> object representing the Task.
        /// </returns>
        protected async override Task SerializeOverrideAsync(RepositoryCommandData command, EISGWWebProject webProject, CancellationToken cancellation)
        {
            // The whole project is serialized so the server can identify what to delete.
            await command.AddDataObjectsAsync(webProject);
        }
    }
}
