using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Represents a command to update a WorkView action in the system.
    /// </summary>
    /// <remarks>This can be used to update existing actions.</remarks>
    /// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
    public class UpdateActionCommand : UpdateCommandBase<WVAction>
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateActionCommand" /> class.
        /// </summary>
        /// <param name="action">The action to be updated.</param>
        public UpdateActionCommand(WVAction action)
            : base(RepositoryCommandType.UpdateWorkViewAction, action, serializeCreatedItemDataObjects: true)
        {
        }
        #endregion
    }
}
