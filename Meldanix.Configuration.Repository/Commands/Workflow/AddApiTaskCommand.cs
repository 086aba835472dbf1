/*
 * Creates a new API task item in the repository from a name, content type, portfolio relation ID,
 * mapping list and property bag type, with no life-cycle scope. ExecuteAsync builds the WFApiTask
 * and stores it. The ApiTask property, GetDirtyItemsAsync, RemoveDeletedItems and SerializeAsync
 * all read that stored item, so they depend on execution having run. Serialization sends the
 * task's own data objects, plus its on-found and on-not-found task lists when they exist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddApiTaskCommand : CommandBase, ICommandInternal
    {
        private readonly string _name;
        private readonly WorkItemType _contentType;
        private readonly ItemID _portfolioRelationID;
        private readonly ApiTaskMappingList _mappings;
        private readonly PropertyBagType _propertyBagType;

        /// <summary>
        /// Null until ExecuteAsync runs, then set once from the result of WFApiTask.CreateAsync.
        /// </summary>
        private WFApiTask _apiTask;

        [ExcludeFromTargetCoverage]
        public AddApiTaskCommand(string name, WorkItemType contentType, ItemID portfolioRelationID, ApiTaskMappingList mappings, PropertyBagType propertyBagType)
            : base(RepositoryCommandType.AddApiTask, CommandScope.None)
        {
            _name = name;
            _contentType = contentType;
            _portfolioRelationID = portfolioRelationID;
            _mappings = mappings;
            _propertyBagType = propertyBagType;
        }

        [ExcludeFromTargetCoverage]
        public WFApiTask ApiTask
        {
            get { return _apiTask; }
        }

        [ExcludeFromTargetCoverage]
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(System.Threading.CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_apiTask, cancellation);
        }

        [ExcludeFromTargetCoverage]
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Only the created task's own ID is checked; the portfolio relation ID is not compared
            // against the list.
            return removeIDList.Contains(_apiTask.ID);
        }

        [ExcludeFromTargetCoverage]
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            // ConfigureAwait(false) lets the field assignment after the await run on any thread
            // instead of the caller's context.
            _apiTask = await WFApiTask.CreateAsync(repository, _name, _contentType, _portfolioRelationID, _mappings, _propertyBagType, cancellation).ConfigureAwait(false);
        }

        [ExcludeFromTargetCoverage]
        public override async Task<ClientRepositoryCommandData> SerializeAsync(System.Threading.CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            await command.AddDataObjectsAsync(_apiTask);

            // Each follow-on task list is optional and a null result leaves that named entry out.
            // The payload can therefore hold none, one or both of OnFoundTaskList and
            // OnNotFoundTaskList.
            var onFoundTaskList = await _apiTask.GetOnFoundTaskListAsync(cancellation);
            if (onFoundTaskList != null)
            {
                command.AddDataObject(onFoundTaskList.dataObject, "OnFoundTaskList");
            }

            var onNotFoundTaskList = await _apiTask.GetOnNotFoundTaskListAsync(cancellation);
            if (onNotFoundTaskList != null)
            {
                command.AddDataObject(onNotFoundTaskList.dataObject, "OnNotFoundTaskList");
            }

            return command;
        }
    }
}
