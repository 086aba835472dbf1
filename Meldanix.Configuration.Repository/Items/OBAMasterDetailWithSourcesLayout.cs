/*
 * Defines a master-detail layout component that sits under a screen and allows one source-group
 * group and one action group as children. Both child kinds are found by scanning all component
 * items for the child's type string with this layout as parent, then casting each match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Enumerations;

namespace Meldanix.Configuration.Repository.Items
{
    [OBAComponent("9a30898f-8084-4ac9-adaf-6ddab400ba4b", typeof(OBAMasterDetailWithSourcesProperties))]
    [OBALayoutComponent("9a30898f-8084-4ac9-adaf-6ddab400ba4b", "STR_OBA_MASTER_DETAIL_WITH_SOURCES", "STR_OBA_MASTER_DETAIL_WITH_SOURCES_DESC")]
    public class OBAMasterDetailWithSourcesLayout : OBAComponentBase<OBAMasterDetailWithSourcesProperties>
    {
        /// <inheritdoc cref="RepositoryItemBase" />
        /// <param name="repository"><inheritdoc cref="RepositoryItemBase" path="/param[@name='repository']" /></param>
        /// <param name="itemType"><inheritdoc cref="RepositoryItemBase" path="/param[@name='itemType']" /></param>
        /// <param name="itemData"><inheritdoc cref="RepositoryItemBase" path="/param[@name='itemData']" /></param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAMasterDetailWithSourcesLayout(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
        {
        }

        public override IEnumerable<(Type type, int max)> AllowedChildTypes
        {
            get
            {
                // One child of each kind, at most.
                return new List<(Type, int)>()
                {
                    (typeof(OBAMDSourceGroupGroup), 1),
                    (typeof(OBAActionGroup), 1)
                };
            }
        }

        public static async Task<OBAMasterDetailWithSourcesLayout> CreateAsync(Repository repository, OBAScreen screen, string systemName, CancellationToken cancellation)
        {
            // The screen's root component ID becomes the new layout's primary component.
            return await CreateBaseComponentAsync<OBAMasterDetailWithSourcesLayout>(repository, screen, screen.RootComponentID, Guid.NewGuid(), "9a30898f-8084-4ac9-adaf-6ddab400ba4b", systemName, cancellation);
        }

        public async Task<IEnumerable<OBAActionGroup>> GetActionGroupsAsync(CancellationToken cancellation)
        {
            // Matches items with the action group's type string and this layout as parent.
            Predicate<OBAComponentBase> predicate = o =>
                o.ComponentType == "acb72e3e-7c2c-4737-a3e2-497b4b1b496d" &&
                o.ParentID == ID;
            return (await Repository.GetAllItemsAsync(RepositoryItemType.OBAComponent, predicate)).Cast<OBAActionGroup>();
        }

        public async Task<IEnumerable<OBAMDSourceGroupGroup>> GetSourceGroupGroupsAsync(CancellationToken cancellation)
        {
            Predicate<OBAComponentBase> predicate = o => o.ComponentType == "3849d841-c23c-4a4f-9ad5-f603c216b69a" && o.ParentID == ID;
            // Returns every match as a sequence, even though AllowedChildTypes lists a maximum of
            // one.
            return (await Repository.GetAllItemsAsync(RepositoryItemType.OBAComponent, predicate)).Cast<OBAMDSourceGroupGroup>();
        }
    }
}
