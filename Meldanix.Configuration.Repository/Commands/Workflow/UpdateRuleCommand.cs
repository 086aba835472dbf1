/*
 * Marks a workflow rule as changed and sends the rule's data objects to the client. ExecuteAsync
 * only resolves the rule's lifecycle and stores its ID, which LifeCycleID exposes and
 * RemoveDeletedItems checks. Before ExecuteAsync runs, that ID is null. A rule without a lifecycle
 * leaves the ID null instead of throwing.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Updates a workflow rule in the repository.
    /// </summary>
    public class UpdateRuleCommand : CommandBase, ICommandInternal
    {
        private readonly WFRule _rule;
        /// <summary>
        /// Null until ExecuteAsync runs, and stays null when the rule has no lifecycle.
        /// </summary>
        private ItemID _lifeCycleID;

        public UpdateRuleCommand(WFRule rule)
            : base(RepositoryCommandType.UpdateRule, CommandScope.LifeCycle)
        {
            this._rule = rule;
        }

        /// <summary>
        /// The rule to update.
        /// </summary>
        public WFRule Rule => this._rule;

        /// <inheritdoc />
        public override ItemID LifeCycleID => this._lifeCycleID;

        /// <inheritdoc />
        public override bool AllowMultiple => false;

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            // Any two commands that hold the same rule compare equal.
            return command is UpdateRuleCommand otherCmd && otherCmd._rule == this._rule;
        }

        /// <inheritdoc />
        public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(this._rule, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(System.Collections.Generic.IEnumerable<ItemID> removeIDList)
        {
            if (this._lifeCycleID != null && removeIDList.Contains(this._lifeCycleID))
            {
                return true;
            }

            // With no recorded lifecycle ID, only the rule's own ID decides the result.
            return removeIDList.Contains(this._rule.ID);
        }

        /// <inheritdoc />
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await this._rule.GetLifeCycleAsync(default(CancellationToken));
            // The null-conditional keeps a rule without a lifecycle from throwing; the ID then
            // stays null and the lifecycle check in RemoveDeletedItems is skipped.
            this._lifeCycleID = lifeCycle?.ID;
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);
            // Only the rule's data objects are added, with no extra properties.
            await command.AddDataObjectsAsync(this._rule);
            return command;
        }
    }
}
