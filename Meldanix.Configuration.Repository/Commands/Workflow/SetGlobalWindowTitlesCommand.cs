/*
 * Sets the repository-wide workflow window title IDs from a map of window kind to title item ID.
 * ExecuteAsync copies each mapped entry onto the matching WorkflowGlobals property, and
 * SerializeAsync writes one property for each of the four known kinds present in the map. The
 * command touches no repository item, so GetDirtyItemsAsync reports nothing. IsEqualTo treats any
 * two instances of this command as equal. With AllowMultiple false, that means only one global
 * title command is meant to be kept.
 */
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
    public class SetGlobalWindowTitlesCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// Holds the caller's dictionary itself, not a copy, so changes the caller makes later show
        /// up in both execution and serialization.
        /// </summary>
        private Dictionary<WFWindowTitleEnum, ItemID> _window2TitleID;

        public SetGlobalWindowTitlesCommand(Dictionary<WFWindowTitleEnum, ItemID> window2TitleID)
            : base(RepositoryCommandType.WorkflowSetGlobalWindowTitles, CommandScope.None)
        {
            _window2TitleID = window2TitleID;
        }

        public override bool AllowMultiple => false;

        /// <summary>
        /// Ignores the map contents: any two instances match.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            return command is SetGlobalWindowTitlesCommand;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return Task.FromResult(Enumerable.Empty<RepositoryItem>());
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Only kinds present in the map are assigned, so a map with just Inbox leaves the
            // other three titles unchanged.
            foreach (var pair in _window2TitleID)
            {
                var type = pair.Key;
                // Enum values outside the four listed cases fall through the switch and are
                // ignored.
                switch (type)
                {
                    case WFWindowTitleEnum.LifeCycleTree:
                        repository.WorkflowGlobals.LifeCycleTreeWindowTitleID = pair.Value;
                        break;
                    case WFWindowTitleEnum.Inbox:
                        repository.WorkflowGlobals.InboxWindowTitleID = pair.Value;
                        break;
                    case WFWindowTitleEnum.RelatedItems:
                        repository.WorkflowGlobals.RelatedItemsWindowTitleID = pair.Value;
                        break;
                    case WFWindowTitleEnum.UserInteraction:
                        repository.WorkflowGlobals.UserInteractionWindowTitleID = pair.Value;
                        break;
                }
            }
            
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Each title property is written only when its kind is in the map, so the serialized
            // command lists just the titles being changed.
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
