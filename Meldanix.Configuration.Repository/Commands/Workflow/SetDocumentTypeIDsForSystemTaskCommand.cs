/*
 * Sets the content type creator items of a workflow task list treated as a system task. The
 * command is not scoped to a life cycle and has no stored life cycle ID. The constructor copies
 * the items into an array that ExecuteAsync passes to the task list. AllowMultiple is false, and
 * IsEqualTo matches commands on the same task list instance. SerializeAsync queries the task list
 * asynchronously for its generic flag, content type and current creator items, rather than using
 * the stored array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class SetDocumentTypeIDsForSystemTaskCommand : CommandBase, ICommandInternal
    {
        private readonly WFTaskList _systemTask;
        private readonly RepositoryItem[] _contentTypeCreatorItemList;

        public SetDocumentTypeIDsForSystemTaskCommand(
            WFTaskList systemTask, IEnumerable<RepositoryItem> contentTypeCreatorItemList)
            : base(RepositoryCommandType.WorkflowSetDocumentTypeIDsForTaskList, CommandScope.None)
        {
            this._systemTask = systemTask;
            _contentTypeCreatorItemList = contentTypeCreatorItemList.ToArray();
        }

        public override bool AllowMultiple => false;

        /// <summary>
        /// Matching is by task list reference only, regardless of the item lists.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            return command is SetDocumentTypeIDsForSystemTaskCommand typedOtherCommand &&
                   typedOtherCommand._systemTask == this._systemTask;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(this._systemTask, cancellation);
        }

        /// <summary>
        /// Only deletion of the task list itself invalidates this command.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(this._systemTask.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context,
            CancellationToken cancellation)
        {
            return _systemTask.SetContentTypeCreatorItemsAsync(_contentTypeCreatorItemList);
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("TaskListID", Utility.GetItemIDAsPropertyValue(_systemTask.ID));
            command.SetProperty("IsGeneric", await _systemTask.IsUnityAsync(cancellation));
            // The content type is converted to Int64 and then sent as a string, unlike the life
            // cycle command, which sends it as a long.
            command.SetProperty("ContentType", System.Convert.ToInt64(await _systemTask.GetContentTypeAsync()).ToString());
            // Sends the database IDs of the creator items the task list reports when serializing.
            command.SetProperty("ContentTypeCreatorIDs", (await _systemTask.GetContentTypeCreatorItemsAsync(cancellation)).Select(o => o.ID.DatabaseID).ToArray());
            return command;
        }
    }
}
