using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    ///     Repository command that deletes a specified EIS offramp
    /// </summary>
    public class DeleteEisOffRampCommand : DeleteCommandBase<EisOffRamp>
    {
        /// <summary>
        ///     Deletes an EIS offramp
        /// </summary>
        /// <param name="eisOffRamp">
        ///  The EIS offramp to be deleted
        /// </param>
        public DeleteEisOffRampCommand(EisOffRamp eisOffRamp)
            : base(RepositoryCommandType.DeleteEisOffRamp, string.Empty, eisOffRamp)
        {
        }

        /// <inheritdoc/>
        protected override Task ExecuteOverrideAsync(Repository repository, EisOffRamp offramp, CancellationToken cancellation)
        {
            // The repository argument is unused; deletion works from the offramp alone.
            return EisOffRamp.DeleteAsync(offramp);
        }

        /// <inheritdoc/>
        protected override async Task SerializeOverrideAsync(RepositoryCommandData command, EisOffRamp offramp, CancellationToken cancellation)
        {
            // The offramp's data objects go with the delete so the server can identify it.
            await command.AddDataObjectsAsync(offramp);
        }
    }
}
