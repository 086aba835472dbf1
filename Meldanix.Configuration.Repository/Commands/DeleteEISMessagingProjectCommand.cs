/*
 * Deletes an EIS messaging project through the repository's delete-command pipeline.
 * ExecuteOverrideAsync calls EISMessagingProject.DeleteAsync on the item the base class received,
 * and SerializeOverrideAsync adds that item to the outgoing command as a data object.
 * GetDeletedItems and GetDirtyItemsAsync both work from the project kept in the field.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Repository command that deletes a EISMessagingProject.
    /// </summary>
    public class DeleteEISMessagingProjectCommand : DeleteCommandBase<EISMessagingProject>
    {
        /// <summary>
        /// Read by GetDeletedItems and GetDirtyItemsAsync, which receive no item parameter.
        /// </summary>
        private EISMessagingProject _eisMessagingProject;

        /// <summary>
        /// Deletes a EISMessagingProject.
        /// </summary>
        /// <param name="eisMessagingProject">
        /// The EIS messaging project.
        /// </param>
        public DeleteEISMessagingProjectCommand(EISMessagingProject eisMessagingProject)
            : base(RepositoryCommandType.DeleteEIProject, string.Empty, eisMessagingProject)
        {
            _eisMessagingProject = eisMessagingProject;
        }

        /// <inheritdoc/>
        public override IEnumerable<ItemID> GetDeletedItems()
        {
            // This is an iterator, so the ID is read only when the caller enumerates, and exactly
            // one ID is reported.
            yield return _eisMessagingProject.ID;
        }

        /// <inheritdoc/>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The project itself is passed here, whereas the type deletion passes the owning
            // project instead.
            return ReturnItemAndParentsAsync(_eisMessagingProject, cancellation);
        }

        /// <inheritdoc/>
        protected override Task ExecuteOverrideAsync(Repository repository, EISMessagingProject eisMessagingProject, CancellationToken cancellation)
        {
            return EISMessagingProject.DeleteAsync(eisMessagingProject);
        }

        /// <inheritdoc/>
        protected override async Task SerializeOverrideAsync(RepositoryCommandData command, EISMessagingProject eisMessagingProject, CancellationToken cancellation)
        {
            await command.AddDataObjectsAsync(eisMessagingProject);
        }
    }
}
