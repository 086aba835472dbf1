/*
 * Records that a user group is removed from a component and serializes the component type,
 * component ID and user group number. Execution makes no local change. Dirty items and deletion
 * checks are both based on the component, not the user group.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

using Meldanix.OnBaseApps.Components;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;

#nullable enable

namespace Meldanix.Configuration.Repository.Commands.OnBaseApps
{
    /// <summary>
    /// A command that removes a user group from an OnBase Apps component
    /// </summary>
    public class RemoveUserGroupFromComponentCommand : CommandBase, ICommandInternal
    {
        public IOBAComponent Item { get; private set; }
        public UserGroup UserGroup { get; private set; }

        #region Constructors

        public RemoveUserGroupFromComponentCommand( IOBAComponent app, UserGroup ug ) : 
            base( RepositoryCommandType.RemoveUserGroupFromOBAComponent, CommandScope.None )
        {
            Item = app;
            UserGroup = ug;
        }

        #endregion

        /// <summary>
        /// Marks the component and its parents dirty, using the RepositoryItem view of Item.
        /// </summary>
        public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync( System.Threading.CancellationToken cancellation )
        {
            return ReturnItemAndParentsAsync( Item as RepositoryItem, cancellation );
        }

        public override bool RemoveDeletedItems( System.Collections.Generic.IEnumerable<ItemID> removeIDList )
        {
            // The command is dropped when the component's ID is in the removal list; the ID is
            // read through RepositoryItem here, while serialization reads it through
            // OBAComponentBase.
            if( removeIDList.Contains( ( Item as RepositoryItem ).ID ) )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Completes immediately; the removal is carried only by the serialized command.
        /// </summary>
        async Task ICommandInternal.ExecuteAsync( Repository repository, ExecuteCommandContext? context, System.Threading.CancellationToken cancellation )
        {
            await Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync( System.Threading.CancellationToken cancellation )
        {
            var command = new ClientRepositoryCommandData( CommandType );
            command.SetProperty( "ComponentType", Item.ComponentType );
            // The IDs are written in the item-ID property format, matching
            // AddUserGroupToComponentCommand's keys.
            command.SetProperty( "ComponentId", ( Item as OBAComponentBase ).ID.GetItemIDAsPropertyValue() );
            command.SetProperty( "UserGroupNum", UserGroup.ID.GetItemIDAsPropertyValue() );

            return Task.FromResult( command );
        }
    }
}
