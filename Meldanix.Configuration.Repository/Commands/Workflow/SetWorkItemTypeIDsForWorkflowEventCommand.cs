/*
 * Adds one item to, or removes it from, a workflow event's list of event source items.
 * ExecuteAsync reads the current list, copies it, applies the add or the remove, and writes the
 * whole list back. SerializeAsync reads the list again, so it reports the event's full source list
 * at that time rather than the single change. The command has no life-cycle scope and is tied only
 * to the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items;
using Unity;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class SetWorkItemTypeIDsForWorkflowEventCommand : CommandBase, ICommandInternal
    {
        public SetWorkItemTypeIDsForWorkflowEventCommand(WFEvent wfevent, bool add, RepositoryItem item)
            : base(RepositoryCommandType.SetEventSourceItems, CommandScope.None)
        {
            _wfEvent = wfevent;
            _add = add;
            _item = item;
        }

        public override bool AllowMultiple => false;

        /// <summary>
        /// Equality is by event identity alone, not by item or direction, so an add and a later
        /// remove on the same event compare equal.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            var cmd = command as SetWorkItemTypeIDsForWorkflowEventCommand;
            return cmd != null && ReferenceEquals(cmd._wfEvent, _wfEvent);
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_wfEvent, cancellation);
        }

        /// <summary>
        /// Only deletion of the event voids the command; deleting _item itself is not checked.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_wfEvent.ID);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Copied into a new list so the change is made locally and then written back in one
            // call.
            var list = new List<RepositoryItem>(await _wfEvent.GetEventSourceItemsAsync(cancellation));

            if (_add)
            {
                // This guard keeps duplicates out: with sources [A, B], adding B leaves [A, B]
                // unchanged.
                if (!list.Contains(_item))
                {
                    list.Add(_item);
                }
            }
            else
            {
                // Removing an item that is not in the list changes nothing, because List.Remove
                // just returns false.
                list.Remove(_item);
            }

            await _wfEvent.SetEventSourceItemsAsync(list);
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            command.SetProperty("EventID", Utility.GetItemIDAsPropertyValue(_wfEvent.ID));
            // ContentType and EventSource are converted to Int64 and then to strings, while the
            // source IDs below go out as a long array.
            command.SetProperty("ContentType", Convert.ToInt64(_wfEvent.ContentType).ToString());
            command.SetProperty("EventSource", Convert.ToInt64(_wfEvent.EventSource).ToString());
            // Sources with database IDs 7 and 12 are written as [7, 12], in list order.
            command.SetProperty("EventSourceIDs", (await _wfEvent.GetEventSourceItemsAsync(cancellation)).Select(o => o.ID.DatabaseID).ToArray());

            return command;
        }

        #region Private

        readonly WFEvent _wfEvent;
        readonly bool _add;
        readonly RepositoryItem _item;

        #endregion
    }
}
