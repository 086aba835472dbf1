/*
 * Declares the contract for repository commands. Each command reports its item type, command type,
 * scope and life cycle ID, lists the items it dirties or deletes, compares itself with another
 * command and serializes itself to client command data. The internal subinterface adds execution
 * against a Repository.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands
{
    public enum CommandScope
    {
        None = 0,
        LifeCycle = 1,
    }

    public interface ICommand
    {
        RepositoryItemType CommandRepositoryItemType { get; }

        RepositoryCommandType CommandType { get; }

        bool AllowMultiple { get; }

        CommandScope Scope { get; }

        ItemID LifeCycleID { get; }

        Task<ItemID> GetItemLockIDAsync();

        Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation);

        IEnumerable<ItemID> GetDeletedItems();

        Task<bool> RemoveDeletedItemsAsync(IEnumerable<ItemID> removeIDList);

        bool IsEqualTo(ICommand command);

        Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation);
    }

    internal interface ICommandInternal : ICommand
    {
        /// <summary>
        /// Only code in this assembly can see this interface, so executing a command against a
        /// Repository stays internal while ICommand stays public.
        /// </summary>
        Task ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation);
    }
}
