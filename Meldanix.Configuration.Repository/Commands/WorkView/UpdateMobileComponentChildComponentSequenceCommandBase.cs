/*
 * Holds the shared behaviour for commands that reorder the child components of a mobile component.
 * Derived classes supply ExecuteAsync to perform the actual reorder. The base handles equality,
 * the dirty set and deletion by the parent component alone. It also serializes the parent ID with
 * the database IDs of the child components in their order at serialization time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public abstract class UpdateMobileComponentChildComponentSequenceCommandBase : CommandBase
    {
        /// <summary>
        /// Set once in the constructor and never reassigned; every override here works from this
        /// parent alone.
        /// </summary>
        protected readonly WVMobileComponent _parentComponent;

        /// <inheritdoc/>
        public override bool AllowMultiple => false;

        /// <inheritdoc/>
        public override bool IsEqualTo(ICommand command)
        {
            // The cast is to this base type, so two commands of different derived classes still
            // compare equal when they share a parent component.
            var other = command as UpdateMobileComponentChildComponentSequenceCommandBase;
            return other != null && other._parentComponent == _parentComponent;
        }

        /// <inheritdoc/>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentComponent, cancellation);
        }

        /// <inheritdoc/>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Deleting a child component does not make this return true; only deleting the parent
            // does.
            return removeIDList.Contains(_parentComponent.ID);
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            // The children are fetched when serialization runs, so the sequence includes whatever
            // reorder the derived ExecuteAsync has already applied.
            var childComponents = await _parentComponent.GetChildComponentsAsync(cancellation);

            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("ParentComponentID",
                Utility.GetItemIDAsPropertyValue(_parentComponent.ID));
            command.SetProperty("Sequence",
                childComponents.Select(o => o.ID.DatabaseID).ToArray());

            return command;
        }

        /// <inheritdoc />
        public abstract Task ExecuteAsync(Repository repository, ExecuteCommandContext context,
            CancellationToken cancellation);

        /// <summary>
        /// Initializes a new <see cref="UpdateMobileComponentChildComponentSequenceCommandBase"/> instance.
        /// </summary>
        /// <param name="parentComponent">The parent <see cref="WVMobileComponent"/> whose child components are being
        /// sequenced.</param>
        public UpdateMobileComponentChildComponentSequenceCommandBase(WVMobileComponent parentComponent)
            : base(RepositoryItemType.ClassViewMobileComponent, RepositoryCommandType.MeldanixWorkViewMobileUpdateComponentChildComponentSequence, CommandScope.None)
        {
            _parentComponent = parentComponent;
        }
    }
}
