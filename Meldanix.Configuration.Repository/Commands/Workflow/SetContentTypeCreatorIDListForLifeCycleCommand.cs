/*
 * Replaces the content type creator items of a workflow life cycle and serializes the result in
 * one of two shapes. The constructor copies the given items into an array, which ExecuteAsync
 * hands to the life cycle. Only one such command per life cycle is meant to be kept: AllowMultiple
 * is false and IsEqualTo matches on the same life cycle instance. SerializeAsync reads the life
 * cycle's current state, not the stored array. If the first creator item is a WVClass it writes
 * per-item IDs and flags as an element list; otherwise it writes a plain array of database IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Types;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class SetContentTypeCreatorIDListForLifeCycleCommand : CommandBase, ICommandInternal
    {
        private readonly WFLifeCycle _lifeCycle;
        /// <summary>
        /// ToArray takes a snapshot, so later changes to the caller's sequence do not affect what
        /// ExecuteAsync applies.
        /// </summary>
        private readonly RepositoryItem[] _contentTypeCreatorItemList;

        public SetContentTypeCreatorIDListForLifeCycleCommand(
            WFLifeCycle lifeCycle, IEnumerable<RepositoryItem> contentTypeCreatorItemList)
            : base(RepositoryCommandType.WorkflowSetDocumentTypeIDsForLifeCycle, CommandScope.LifeCycle)
        {
            _lifeCycle = lifeCycle;
            _contentTypeCreatorItemList = contentTypeCreatorItemList.ToArray();
        }

        /// <summary>
        /// Unlike the queue commands, the ID is available before execution because it comes
        /// straight from the life cycle.
        /// </summary>
        public override ItemID LifeCycleID => _lifeCycle.ID;

        public override bool AllowMultiple => false;

        /// <summary>
        /// Equality is by life cycle reference, not by the item list, so two commands for the same
        /// life cycle with different items count as equal.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            return command is SetContentTypeCreatorIDListForLifeCycleCommand typedOtherCommand &&
                   typedOtherCommand._lifeCycle == _lifeCycle;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(
            CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_lifeCycle, cancellation);
        }

        /// <summary>
        /// Only deletion of the life cycle itself matters; removed creator items are not checked.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycle != null && removeIDList.Contains(_lifeCycle.ID))
                return true;
            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context,
            CancellationToken cancellation)
        {
            return _lifeCycle.SetContentTypeCreatorItemsAsync(_contentTypeCreatorItemList, cancellation);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);
            command.SetProperty("LifeCycleID", Utility.GetItemIDAsPropertyValue(this._lifeCycle.ID));
            // The same flag feeds both IsGeneric and the content type: a life cycle with IsUnity
            // false sends 0 as WorkItemContentType.
            command.SetProperty("IsGeneric", this._lifeCycle.IsUnity);
            command.SetProperty("WorkItemContentType", _lifeCycle.IsUnity ? (long)_lifeCycle.ContentType : 0);

            RepositoryItem friend = null;
            // Only the first creator item decides the format; for example, items [WVClass, other]
            // take the flag-list branch for every entry.
            EnumerableUtils.TryGetFirstItem(_lifeCycle.ContentTypeCreatorItems, out friend);
            if (friend is WVClass)
            {
                var list = new ElementList();
                foreach (var contentTypeCreatorItemData in _lifeCycle.ContentTypeCreatorItemsData)
                {
                    var listItem = new Element();
                    // An entry that is not an Element still adds an empty Element, so the list
                    // keeps one entry per data item.
                    if (contentTypeCreatorItemData is Element contentTypeCreatorItemDataElem)
                    {
                        listItem["ID"] =
                            Convert.ToInt64(contentTypeCreatorItemDataElem["ID"]);
                        listItem["IsWVObjectCreationDisabled"] =
                            Convert.ToBoolean(contentTypeCreatorItemDataElem["FLAG"]);
                    }
                    list.Add(listItem);
                }

                var data = new Element() { ["List"] = list };
                command.AddElement("WVContentTypeCreatorIDFlags", data);
            }
            else
            {
                // For non-WVClass items only the database part of each item ID is sent.
                command.SetProperty("ContentTypeCreatorIDs", _lifeCycle.ContentTypeCreatorItems.Select(o => o.ID.DatabaseID).ToArray());
            }


            return Task.FromResult(command);
        }
    }
}
