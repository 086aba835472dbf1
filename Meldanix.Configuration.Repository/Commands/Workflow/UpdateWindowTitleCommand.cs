using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Updates a <see cref="WFWindowTitle"/> in the repository.
    /// </summary>
    public class UpdateWindowTitleCommand : UpdateCommandBase<WFWindowTitle>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateWindowTitleCommand"/> class.
        /// </summary>
        /// <param name="windowTitle">The <see cref="WFWindowTitle"/> to update.</param>
        public UpdateWindowTitleCommand(WFWindowTitle windowTitle)
            : base(RepositoryCommandType.UpdateWindowTitle, windowTitle, true)
        {
        }
    }
}
