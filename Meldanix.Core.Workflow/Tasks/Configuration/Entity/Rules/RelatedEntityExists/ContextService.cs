/*
 * Adjusts the configuration context when a related-entity-exists rule is launched. The context is
 * narrowed only when four conditions hold together. The update must be a task launch, running
 * against results must be on, and the related entity type ID must be present and saved. In that
 * case the content types become Entity and the content type items become that type ID. In every
 * other case the context is left unchanged.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists
{
    internal class ContextService : ContextServiceBase
    {
        public ContextService( ConfigurationModule module )
            : base( module )
        {
        }

        /// <summary>
        /// The work is synchronous. The repository and the cancellation token are not used.
        /// </summary>
        public override Task UpdateConfigurationContextAsync( IRepository repository, ITaskConfiguration configuration, IConfigurationContext context, UpdateConfigurationContextType updateContextType, CancellationToken cancellation )
        {
            bool shouldExecuteAgainstResults;
            // only update the configuration context for the results if we're launching the task, and not if we're getting information displayed
            if( configuration.TryGetValue( "ShouldExecuteAgainstResults", out shouldExecuteAgainstResults )
                && shouldExecuteAgainstResults
                && updateContextType == UpdateConfigurationContextType.TaskLaunch
                && configuration.TryGetValue( "RelatedEntityTypeId", out Meldanix.Common.Core.Configuration.ItemID relatedEntityTypeID )
                && relatedEntityTypeID.IsSaved )
            {
                // Both context lists are set together, so the Entity content type and its single
                // type ID are always assigned as a pair.
                context.ContentTypes = Meldanix.Workflow.WorkItemType.Entity.AsEnumerable();
                context.ContentTypeItems = relatedEntityTypeID.AsEnumerable();
            }

            return Task.CompletedTask;
        }
    }
}
