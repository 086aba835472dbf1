/*
 * Builds a command that makes one class folder association the default for its WorkView class.
 * ExecuteAsync does no local work. The command carries its effect through SerializeAsync, which
 * writes the association's class ID and the association's own ID. It matches other commands by
 * class, and it refers to deleted items when either the association or its class is removed.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.WorkView;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Represents a command to set the default folder type and association type for a WV class
    /// see <see cref="Meldanix.Configuration.Repository.Items.WVClass.DefaultFolderAssociation" /> for details.
    /// </summary>
    /// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
    /// <seealso cref="ICommandInternal" />
    public class SetDefaultClassFolderAssociationCommand : CommandBase, ICommandInternal
    {
        #region Private Fields
        /// <summary>
        /// This is the association to make default. Its Class property supplies the class used for
        /// matching, the deletion checks and serialization.
        /// </summary>
        private WVClassFolderAssociation _assoc;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SetDefaultClassFolderAssociationCommand" /> class.
        /// </summary>
        /// <param name="assoc">The association to set as default</param>
        public SetDefaultClassFolderAssociationCommand(WVClassFolderAssociation assoc)
            : base(RepositoryCommandType.SetClassDefaultFolderAssociation,
                CommandScope.None)
        {
            _assoc = assoc;
        }
        #endregion

        #region CommandBase Overrides
        /// <inheritdoc />
        public override bool AllowMultiple
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            var c = command as SetDefaultClassFolderAssociationCommand;
            // This compares the associations' classes, not the associations themselves, so two
            // commands naming different associations of the same class are equal. A null argument
            // or a command of another type gives false.
            return c != null && c._assoc.Class == _assoc.Class;
        }

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Only the association goes to the base helper; its class is not added here directly.
            return ReturnItemAndParentsAsync(_assoc, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (removeIDList.Contains(_assoc.ID))
            {
                return true;
            }
            // A deleted class also counts, even when the association's own ID is not in the list.
            if (removeIDList.Contains(_assoc.Class.ID))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region ICommandInternal Implementation
        Task ICommandInternal.ExecuteAsync(Repository connector,
            ExecuteCommandContext context, CancellationToken cancellation)
        {
            // All the relevant work has already been done
            return Task.CompletedTask;
        }
        #endregion

        #region CommandBase Overrides
        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Class is read here at serialization time, so the association must still have a class
            // when this runs.
            command.SetProperty("ClassID",
                                Utility.GetItemIDAsPropertyValue(_assoc.Class.ID));
            command.SetProperty("ID",
                Utility.GetItemIDAsPropertyValue(_assoc.ID));
            return Task.FromResult(command);
        }
        #endregion
    }
}
