/*
 * Replaces the repository-wide workflow options with a given object and sends four of its settings
 * to the client. The command is not tied to a lifecycle and marks no repository items as dirty.
 * ExecuteAsync simply assigns the options to the repository's workflow globals. SerializeAsync
 * reads the values from the held options object at the time it is called.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Updates the one and only <see cref="WorkflowOptions"/> in the repository.
    /// </summary>
    public class UpdateWorkflowOptionsCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// Creates a new instance of <see cref="UpdateWorkflowOptionsCommand"/>.
        /// </summary>
        /// <param name="workflowOptions">Workflow options to update.</param>
        public UpdateWorkflowOptionsCommand(WorkflowOptions workflowOptions)
            : base(RepositoryCommandType.UpdateWorkflowOptions, CommandScope.None)
        {
            // No null check; a null value would make SerializeAsync throw on its first property
            // read.
            this.WorkflowOptions = workflowOptions;
        }

        /// <summary>
        /// Workflow options to update.
        /// </summary>
        public WorkflowOptions WorkflowOptions { get; private set; }

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Returns an empty sequence, since the options are held on the repository's globals
            // and not on a repository item.
            return
                Task.FromResult<IEnumerable<RepositoryItem>>(Enumerable.Empty<RepositoryItem>());
        }

        /// <inheritdoc />
        public Task ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The held object replaces the current options as a whole, with nothing merged.
            repository.WorkflowGlobals.WorkflowOptions = this.WorkflowOptions;

            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            // Each setting is sent under a property name that matches its member name on
            // WorkflowOptions.
            command.SetProperty("AlwaysInitWFOnImport", this.WorkflowOptions.AlwaysInitWFOnImport);
            command.SetProperty("AlwaysInitWFOnReindex", this.WorkflowOptions.AlwaysInitWFOnReindex);
            command.SetProperty("SuppressAutofillInReindex", this.WorkflowOptions.SuppressAutofillInReindex);
            command.SetProperty("UseWFConfigRights", this.WorkflowOptions.UseWFConfigRights);

            // Nothing is awaited, so the finished command is wrapped in an already completed task.
            return Task.FromResult(command);
        }
    }
}
