using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Group for collecting actions from OBA actions.
    /// </summary>
    [OBAComponent("acb72e3e-7c2c-4737-a3e2-497b4b1b496d", typeof(OBAActionGroupProperties))]
    public class OBAActionGroup : OBAComponentBase<OBAActionGroupProperties>
    {
        /// <summary>
        /// Filled on the first call to GetAllActionsAsync and reused for the life of this instance,
        /// so action component types registered after that call are not seen by this group.
        /// </summary>
        private List<string> _actionTypeComponentGuids;

        /// <summary>
        /// The child types of the action group.
        /// </summary>
        public override IEnumerable<(Type type, int max)> AllowedChildTypes
        {
            get
            {
                return new List<(Type type, int priority)>
                {
                    (typeof(IOBAAction), (int)InsertionPriority.Child),
                };
            }
        }

        /// <summary>
        /// Create a new OBAActionGroup object with the specified indexing name - this is required by the RepositoryItem factory's CreateItem method
        /// </summary>
        /// <param name="repository">Repository in which to create this object</param>
        /// <param name="itemType">Item Type of this object</param>
        /// <param name="itemData">Item data for the OBAActionGroup object that we're creating</param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAActionGroup(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }

        /// <summary>
        /// Creates an OBAActionGroup.
        /// </summary>
        /// <param name="repository">Repository in which to look for the object.</param>
        /// <param name="parent">The parent of the OBAActionGroup.</param>
        /// <param name="systemName">The system name for the OBAActionGroup.</param>
        /// <param name="cancellation">Used to cancel the operation.</param>
        /// <returns>The new OBAActionGroup.</returns>
        public static async Task<OBAActionGroup> CreateAsync(Repository repository, OBAComponentBase parent, string systemName, CancellationToken cancellation)
        {
            // The group inherits its parent's root component ID, so the parent must be non-null; a
            // null parent throws before anything is created.
            return await CreateBaseComponentAsync<OBAActionGroup>(repository, parent, parent.RootComponentID, Guid.NewGuid(), "acb72e3e-7c2c-4737-a3e2-497b4b1b496d", systemName, cancellation);
        }

        /// <summary>
        /// Gets all of the actions of this action group.
        /// </summary>
        /// <param name="cancellation">Used to cancel the operation.</param>
        /// <returns>The actions of the action group.</returns>
        public async Task<IEnumerable<OBAComponentBase>> GetAllActionsAsync(CancellationToken cancellation)
        {
            if (_actionTypeComponentGuids == null)
            {
                // Each entry is the ComponentType of a type marked with
                // OBAActionComponentAttribute, turned into a string so it can be compared with
                // OBAComponentBase.ComponentType.
                _actionTypeComponentGuids = OBAActionComponentAttribute.GetAttributesWithTypes().Select(o => o.Item2.ComponentType.ToString()).ToList();
            }

            Predicate<OBAComponentBase> pred = delegate (OBAComponentBase o)
            {
                bool res;
                // Both conditions must hold: only direct children of this group whose component
                // type is a registered action type are returned, so nested or foreign actions are
                // skipped.
                res = (_actionTypeComponentGuids.Contains(o.ComponentType) && o.ParentID == this.ID);
                return res;
            };

            // Scans every OBAProperties item in the repository with the predicate, so the cost
            // grows with repository size rather than with the group's size.
            return await this.Repository.GetAllItemsAsync<OBAComponentBase>(RepositoryItemType.OBAProperties, pred, cancellation);
        }
    }
}
