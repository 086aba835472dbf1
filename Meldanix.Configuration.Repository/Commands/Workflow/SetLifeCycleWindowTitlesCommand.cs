/*
 * Stores title item IDs for chosen windows of one life cycle and applies them when the repository
 * runs the command. Execution hands the stored dictionary to the life cycle's
 * SetWindowTitlesAsync. Serialization writes the life cycle ID and one property per window key
 * that is present. GetDirtyItemsAsync reports the life cycle and its parents as changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Sets window titles for one life cycle; one command is kept per life cycle instance.
    /// </summary>
    public class SetLifeCycleWindowTitlesCommand : CommandBase, ICommandInternal
    {
        private readonly WFLifeCycle _lifeCycle;
        private readonly Dictionary<WFWindowTitleEnum, ItemID> _window2TitleID;

        public SetLifeCycleWindowTitlesCommand(WFLifeCycle lifeCycle, Dictionary<WFWindowTitleEnum, ItemID> window2TitleID)
            : base(RepositoryCommandType.WorkflowSetLifeCycleWindowTitles,
                CommandScope.LifeCycle)
        {
            this._lifeCycle = lifeCycle;
            // The caller's dictionary is kept without copying, so changes made to it after
            // construction reach both execution and serialization.
            this._window2TitleID = window2TitleID;
        }

        /// <summary>
        /// Read from the life cycle on each call, so the ID is known before execution, unlike
        /// commands that resolve it while executing.
        /// </summary>
        public override ItemID LifeCycleID => _lifeCycle.ID;

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            // Compares life cycles with ==, not by ID, so a command built for another life cycle
            // object is kept as a separate command.
            return command is SetLifeCycleWindowTitlesCommand typedOtherCommand &&
                   typedOtherCommand._lifeCycle == this._lifeCycle;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(
            CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(this._lifeCycle, cancellation);
        }

        /// <summary>
        /// Only deleting the life cycle cancels the command.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Deleted title items do not cancel the command; their IDs are still applied and sent.
            if (removeIDList.Contains(_lifeCycle.ID))
                return true;
            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context,
            CancellationToken cancellation)
        {
            // Only the dictionary and the token are passed; any other optional parameters of
            // SetWindowTitlesAsync keep their defaults.
            return this._lifeCycle.SetWindowTitlesAsync(this._window2TitleID, cancellation: cancellation);
        }


        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Unlike the other commands, the life cycle ID is sent as an Int64 value.
            command.SetProperty("LifeCycleID", Utility.GetItemIDAsInt64PropertyValue(_lifeCycle.ID));
            // Only the windows present in the dictionary are sent; absent windows are left out of
            // the payload.
            if (_window2TitleID.TryGetValue(WFWindowTitleEnum.Inbox, out var itemID))
            {
                command.SetProperty("Inbox", Utility.GetItemIDAsPropertyValue(itemID));
            }

            if (_window2TitleID.TryGetValue(WFWindowTitleEnum.LifeCycleTree, out itemID))
            {
                command.SetProperty("LifeCycleTree", Utility.GetItemIDAsPropertyValue(itemID));
            }

            if (_window2TitleID.TryGetValue(WFWindowTitleEnum.UserInteraction, out itemID))
            {
                command.SetProperty("UserInteraction", Utility.GetItemIDAsPropertyValue(itemID));
            }

            if (_window2TitleID.TryGetValue(WFWindowTitleEnum.RelatedItems, out itemID))
            {
                command.SetProperty("RelatedItems", Utility.GetItemIDAsPropertyValue(itemID));
            }

            return Task.FromResult(command);
        }
    }
}
