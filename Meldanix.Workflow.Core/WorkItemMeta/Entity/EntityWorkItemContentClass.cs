/*
 * Presents an EntityType as a work item class of kind EntityWithContent. The ID, Name and
 * localized name come straight from the wrapped type, and the icon ID is always 0.
 */
using Meldanix.Entity;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkItemMeta.Entity
{
    internal class EntityWorkItemContentClass : IWorkItemTypeClass
    {
        private readonly EntityType _entityType;

        public EntityWorkItemContentClass(EntityType entityType)
        {
            Guard.DoNotVerify(entityType);
            _entityType = entityType;
        }

        public Meldanix.Workflow.WorkItemType WorkItemType => Meldanix.Workflow.WorkItemType.EntityWithContent;

        public long ID => _entityType.ID;

        public string Name => _entityType.Name;

        public string NameLocalized => _entityType.DisplayName;

        public long IconID => 0;
    }
    
}
