/*
 * Records that a user group is added to a component. Execution does nothing locally, so the change
 * exists only in the serialized command, which carries the component type, component ID and user
 * group number. Repeated adds of the same pair collapse into one, because AllowMultiple is false
 * and IsEqualTo compares both the component and the group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Meldanix.OnBaseApps.Components;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;

#nullable enable

namespace Meldanix.Configuration.Repository.Commands.OnBaseApps
{
    /// <summary>
    /// A command that adds a user group to an OnBase Apps component
    /// </summary>
    public class AddUserGroupToComponentCommand : CommandBase, ICommandInternal
    {
        public IOBAComponent Item { get; private set; }
        public UserGroup UserGroup { get; private set; }
        public override bool AllowMultiple => false;

        #region Constructors

        public AddUserGroupToComponentCommand( IOBAComponent wvApp, UserGroup ug )
            : base( RepositoryCommandType.AddUserGroupToOBAComponent, CommandScope.None )
        {
            Item = wvApp;
            UserGroup = ug;
        }

        #endregion

        /// <summary>
        /// Equality requires the same command type and == matches on both the component and the
        /// user group. A different group on the same component is a separate command.
        /// </summary>
        public override bool IsEqualTo( ICommand command )
        {
            var typedCommand = command as AddUserGroupToComponentCommand;
            return typedCommand != null
                && typedCommand.Item == Item
                && typedCommand.UserGroup == UserGroup;
        }

        /// <summary>
        /// Completes immediately; no repository state changes here.
        /// </summary>
        async Task ICommandInternal.ExecuteAsync( Repository repository, ExecuteCommandContext? context, System.Threading.CancellationToken cancellation )
        {
            await Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync( System.Threading.CancellationToken cancellation )
        {
            var command = new ClientRepositoryCommandData( CommandType );
            command.SetProperty( "ComponentType", Item.ComponentType );
            // The component ID is read through the OBAComponentBase view of Item and written in
            // the item-ID property format.
            command.SetProperty( "ComponentId", ( Item as OBAComponentBase ).ID.GetItemIDAsPropertyValue() );
            command.SetProperty( "UserGroupNum", UserGroup.ID.GetItemIDAsPropertyValue() );

            return Task.FromResult( command );
        }

        /// <summary>
        /// The component and its parents are reported as dirty, reached through the RepositoryItem
        /// view of Item.
        /// </summary>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync( System.Threading.CancellationToken cancellation )
        {
            return ReturnItemAndParentsAsync( Item as RepositoryItem, cancellation );
        }

        /// <summary>
        /// Drops the command when the component itself is being deleted. Deleting only the user
        /// group does not drop it.
        /// </summary>
        public override bool RemoveDeletedItems( IEnumerable<ItemID> removeIDList )
        {
            if( removeIDList.Contains( ( Item as OBAComponentBase ).ID ) )
            {
                return true;
            }

            return false;
        }
    }
}
