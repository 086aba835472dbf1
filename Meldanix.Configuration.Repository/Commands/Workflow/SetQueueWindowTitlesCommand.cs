/*
 * Records a change to the titles shown in a workflow queue's windows as a repository command
 * scoped to the queue's life cycle. The constructor keeps the queue and a map from window kind to
 * title item. ExecuteAsync first resolves the queue's life cycle and stores its ID, which
 * LifeCycleID and RemoveDeletedItems then use, and after that applies the whole map to the queue.
 * SerializeAsync writes the queue ID plus one property for each of four window kinds found in the
 * map, so LifeCycleID is unset until ExecuteAsync has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Workflow;
using Unity;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    class SetQueueWindowTitlesCommand : CommandBase, ICommandInternal
    {
        public SetQueueWindowTitlesCommand(WFQueue queue, Dictionary<WFWindowTitleEnum, ItemID> window2TitleID)
            : base(RepositoryCommandType.SetQueueWindowTitles, CommandScope.LifeCycle)
        {
            _queue = queue;
            _window2TitleID = window2TitleID;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        public override bool AllowMultiple => false;

        /// <summary>
        /// Equality is by queue object identity, not by queue ID or by the titles being set, so two
        /// title changes for the same queue instance compare equal whatever maps they carry.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            var cmd = command as SetQueueWindowTitlesCommand;
            return cmd != null && ReferenceEquals(cmd._queue, _queue);
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_queue, cancellation);
        }

        /// <summary>
        /// The command becomes void when its queue or the life cycle it ran against is in the
        /// deleted list; the life cycle ID is only known once ExecuteAsync has stored it.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (removeIDList.Contains(_lifeCycleID)
                || removeIDList.Contains(_queue.ID))
            {
                return true;
            }
            return false;
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The life cycle is resolved before the titles are set, so its ID is kept even if
            // SetWindowTitlesAsync then fails; this lookup uses CancellationToken.None rather than
            // the caller's token.
            _lifeCycleID = (await _queue.GetLifeCycleAsync(CancellationToken.None)).ID;

            await _queue.SetWindowTitlesAsync(_window2TitleID, cancellation);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            // The queue ID goes through the Int64 conversion helper, while the title IDs below are
            // written as their raw DatabaseID values.
            command.SetProperty("QueueID", Utility.GetItemIDAsInt64PropertyValue(_queue.ID));

            ItemID idObject;
            bool windowTitle;

            // Each window kind is optional: a kind missing from the map produces no property at
            // all rather than an empty one, and only Inbox, LifeCycle, CurrentDocuments and
            // Documents are read from the map.
            windowTitle = _window2TitleID.TryGetValue(WFWindowTitleEnum.Inbox, out idObject);
            if (windowTitle)
            {
                command.SetProperty("Inbox", idObject.DatabaseID);
            }

            windowTitle = _window2TitleID.TryGetValue(WFWindowTitleEnum.LifeCycle, out idObject);
            if (windowTitle)
            {
                // The LifeCycle window kind is written under the key "LifeCycleTree".
                command.SetProperty("LifeCycleTree", idObject.DatabaseID);
            }

            windowTitle = _window2TitleID.TryGetValue(WFWindowTitleEnum.CurrentDocuments, out idObject);
            if (windowTitle)
            {
                // CurrentDocuments is written under "UserInteraction" and, below, Documents under
                // "RelatedItems", so the keys differ from the enum names.
                command.SetProperty("UserInteraction", idObject.DatabaseID);
            }

            windowTitle = _window2TitleID.TryGetValue(WFWindowTitleEnum.Documents, out idObject);
            if (windowTitle)
            {
                command.SetProperty("RelatedItems", idObject.DatabaseID);
            }

            return Task.FromResult<ClientRepositoryCommandData>(command);
        }

        #region Private

        readonly WFQueue _queue;
        /// <summary>
        /// Window kind to title item; the dictionary is stored as passed, not copied, so later
        /// changes the caller makes to it show up in execution and serialization.
        /// </summary>
        readonly Dictionary<WFWindowTitleEnum, ItemID> _window2TitleID;
        /// <summary>
        /// Set by ExecuteAsync and returned by LifeCycleID; unset before execution.
        /// </summary>
        ItemID _lifeCycleID;

        #endregion
    }
}
