/*
 * Base for the create-related-entity action. Execute only checks its four arguments and returns
 * ExecutionResult.None, so it never creates anything itself. CreateItem is the protected helper
 * for subclasses: it copies a field-name/value map into a "Fields" element, finds the named entity
 * type in the repository of the session's data source, creates an item of that type from the
 * element and saves it.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Entity;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Entity.Actions.CreateRelatedEntity
{
    internal abstract class Execution<Tconfig> : EntityExecutionBase<Tconfig, IWorkItem>
       where Tconfig : Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.CreateRelatedEntity.Configuration
    {
        public Execution(ITaskExecutionUtils taskExecutionUtils)
            : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        }

        public override ExecutionResult Execute(
           ISession session, IWorkItem item, IQueue queue, Tconfig configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            return ExecutionResult.None;
        }

        protected void CreateItem(Session session, string entityTypeName, Dictionary<string, object> fieldValues)
        {
            Element createInfo = new Element("Fields");
            // Each dictionary key becomes one entry in the element. Keys are unique in a
            // dictionary, so no entry is overwritten. An empty map still produces an item, built
            // from an empty "Fields" element.
            foreach (KeyValuePair<string, object> pair in fieldValues)
            {
                createInfo[pair.Key] = pair.Value;
            }

            // The repository is chosen by the session's data source name, so the type name is
            // resolved in the same data source the session works against.
            TypeRepository repos = TypeRepository.GetRepository(session.DataSourceName);
            EntityType type = repos.GetType(entityTypeName);
            EntityItem newEntityItem = type.CreateItem(session, createInfo);
            // Save is called right after creation. The new item is not returned, so the caller
            // gets no handle to it.
            newEntityItem.Save();
        }
    }
}
