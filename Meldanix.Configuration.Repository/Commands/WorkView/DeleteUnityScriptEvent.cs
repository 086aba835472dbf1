/*
 * Deletes the Unity script of one type attached to a WorkView item. The source item supplies the
 * command's item type and its dirty set, and deleting that item makes the command removable.
 * Serialization sends the source's ID with the script type as a number.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.WorkView;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Command that deletes a Unity script implementation attached to a WorkView entity.
    /// </summary>
    public class DeleteUnityScriptEvent
        : CommandBase, ICommandInternal, ICommand
    {
        private RepositoryItem _eventSource;
        private UnityScriptType _scriptType;

        /// <summary>
        /// Since the source may be any RepositoryItem, the command's item type follows whatever
        /// item is passed in.
        /// </summary>
        public DeleteUnityScriptEvent(RepositoryItem eventSource, UnityScriptType scriptType)
            : base(eventSource.RepositoryItemType, RepositoryCommandType.WV_DeleteUnityScriptEvent, CommandScope.None)
        {
            _eventSource = eventSource;
            _scriptType = scriptType;
        }

        public override bool AllowMultiple => false;

        /// <summary>
        /// Both source and script type must match, so commands for two different script types on
        /// the same source are not equal.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            if (command is DeleteUnityScriptEvent c &&
                c._eventSource == _eventSource &&
                c._scriptType == _scriptType
            )
                return true;
            return false;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_eventSource, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // The source's ID is the only one checked, as the command holds no other ID.
            if (removeIDList.Contains(_eventSource.ID))
                return true;

            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);
            command.SetProperty("ID", Utility.GetItemIDAsPropertyValue(_eventSource.ID));
            // The enum is cast to long, so the property holds the UnityScriptType's underlying
            // number rather than its name.
            command.SetProperty("ScriptType", (long)_scriptType);
            return Task.FromResult(command);
        }
    }
}
