/*
 * Connects entity events to workflow for routable entity items. The event handler drops events
 * whose item is not an EntityItem or whose type is not routable, then dispatches by event type. A
 * create adds the item to workflow lifecycles only once it reports ready for workflow. A delete
 * purges it from workflow. An update is dispatched but takes no workflow action. Both the create
 * and delete paths convert the EntityItem to a RoutableEntityItem and resolve IWorkflowService
 * from ServiceProvider at call time.
 */
using Meldanix.Common.Core;
using Meldanix.Core;
using static Meldanix.Core.EventManager;
using Meldanix.Entity;
using Meldanix.Logging;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkItemMeta.Entity
{
    internal class EntityListener: IEntityListener
    {
        /// <summary>
        /// The delegate is built once and kept static, so GetEntityEventHandler returns the same
        /// instance on every call.
        /// </summary>
        private static readonly EntityEventHandler _handler = EntityEventHandler;

        public EntityEventHandler GetEntityEventHandler()
        {
            return _handler;
        }

        public static void EntityEventHandler(Meldanix.Core.Session session, EntityEventType entityEventType,
            EntityEventProperties props)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(props);
            // The `as` cast gives null for any other item class, and the null check below then
            // ignores the event.
            EntityItem entityItem = props.EntityItem as EntityItem;

            // Event types other than Create, Update and Delete fall through the switch without
            // effect.
            if (entityItem != null && entityItem.Type.IsRoutable)
            {
                switch (entityEventType)
                {
                    case EntityEventType.Create:
                        onEntityItemCreated(session, entityItem);
                        break;

                    case EntityEventType.Update:
                        onEntityItemUpdated(session, entityItem);
                        break;

                    case EntityEventType.Delete:
                        onEntityItemDeleted(session, entityItem);
                        break;
                }
            }
        }

        private static void onEntityItemCreated(Meldanix.Core.Session session, EntityItem entityItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(entityItem);
            // A created item that is not yet ready for workflow is not added here.
            if (entityItem.IsReadyForWorkflow)
            {
                AddEntityItemToWorkflow(session, entityItem);
            }
        }
        
        private static void AddEntityItemToWorkflow(Meldanix.Core.Session session, EntityItem entityItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(entityItem);
            // The create and delete paths both convert to RoutableEntityItem, because the workflow
            // service calls take that form and not the raw EntityItem.
            RoutableEntityItem item = RoutableEntityItem.FromEntityItem(entityItem);
            addEntityItemToLifecycles(session, item);
        }
        
        private static void addEntityItemToLifecycles(Meldanix.Core.Session session, RoutableEntityItem item)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(item);
            // Any failure while adding to lifecycles is logged with the item's ID and ClassID and
            // then swallowed, so a workflow error does not fail the create event.
            try
            {
                ServiceProvider.GetRequiredService<IWorkflowService>().AddWorkItemToLifeCycles(session, item, null);
            }
            catch (System.Exception e)
            {
                string message = $"Unable to add EntityItem (ID={item.ID}, ClassID={item.ClassID}) to lifecycle.  Exception details follow.";
                ErrorViewerWriter.Write(0, message);
                ErrorViewerWriter.Write(e);
            }
        }
        
        private static void onEntityItemUpdated(Meldanix.Core.Session session, EntityItem entityItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(entityItem);
        }

        private static void onEntityItemDeleted(Meldanix.Core.Session session, EntityItem entityItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(entityItem);
            RoutableEntityItem item = RoutableEntityItem.FromEntityItem(entityItem);
            // This call has no catch, so unlike the create path, an exception from the purge
            // reaches whoever raised the delete event.
            ServiceProvider.GetRequiredService<IWorkflowService>().PurgeFromWorkflow(session, item);
        }
    }
}
