using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command that deletes EIS OnRamp options.
    /// </summary>
    public class DeleteEISOnRampCommand : DeleteCommandBase<EISGWOnRampOptions>
    {
        private EISGWOnRampOptions _eisOnRamp;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteEISOnRampCommand" /> class.
        /// </summary>
        public DeleteEISOnRampCommand(EISGWOnRampOptions eisOnRamp)
            : base(RepositoryCommandType.DeleteEISOnRampCommand, string.Empty, eisOnRamp)
        {
            _eisOnRamp = eisOnRamp;
        }

		/// <summary>
        /// Gets the deleted items for this command.
        /// </summary>
        public override IEnumerable<ItemID> GetDeletedItems()
        {
            // Only the options item's ID is reported as deleted.
            yield return _eisOnRamp.ID;
        }

        /// <summary>
        /// Gets the dirty items for this command.
        /// </summary>
        public async override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The options item itself is passed here, not a parent.
            return await ReturnItemAndParentsAsync(_eisOnRamp, cancellation);
        }

        /// <summary>
        /// Processes the delete command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="eisOnRamp">The OnRamp Options item.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected override Task ExecuteOverrideAsync(Repository repository, EISGWOnRampOptions eisOnRamp, CancellationToken cancellation)
        {
            // Deletion is delegated to the options type's static DeleteAsync.
            return EISGWOnRampOptions.DeleteAsync(eisOnRamp);
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="eisOnRamp">The eisOnRamp.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>
        /// A <see cref="Task" /> object representing the Task.
        /// </returns>
        protected async override Task SerializeOverrideAsync(RepositoryCommandData command, EISGWOnRampOptions eisOnRamp, CancellationToken cancellation)
        {
            // The options item is serialized whole so the server can match it.
            await command.AddDataObjectsAsync(eisOnRamp);
        }
    }
}
