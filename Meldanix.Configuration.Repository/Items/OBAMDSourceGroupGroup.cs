/*
 * Defines the component that holds a layout's source groups, up to five of them, and gathers the
 * sources found across those groups. CreateAsync places it under a master-detail layout, with the
 * layout's root component ID as its primary component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Enumerations;

namespace Meldanix.Configuration.Repository.Items
{
    [OBAComponent("3849d841-c23c-4a4f-9ad5-f603c216b69a", typeof(OBAMDSourceGroupGroupProperties))]
    public class OBAMDSourceGroupGroup : OBAComponentBase<OBAMDSourceGroupGroupProperties>
    {
        /// <inheritdoc cref="RepositoryItemBase" />
        /// <param name="repository"><inheritdoc cref="RepositoryItemBase" path="/param[@name='repository']" /></param>
        /// <param name="itemType"><inheritdoc cref="RepositoryItemBase" path="/param[@name='itemType']" /></param>
        /// <param name="itemData"><inheritdoc cref="RepositoryItemBase" path="/param[@name='itemData']" /></param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAMDSourceGroupGroup(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
        {
        }

        public override IEnumerable<(Type type, int max)> AllowedChildTypes
        {
            get
            {
                // Only OBAMDSourceGroup children are allowed, with a maximum of 5.
                return new List<(Type, int)>()
                {
                    (typeof(OBAMDSourceGroup), 5)
                };
            }
        }

        public static async Task<OBAMDSourceGroupGroup> CreateAsync(Repository repository, OBAMasterDetailWithSourcesLayout layout, string systemName, CancellationToken cancellation)
        {
            return await CreateBaseComponentAsync<OBAMDSourceGroupGroup>(repository, layout, layout.RootComponentID, Guid.NewGuid(), "3849d841-c23c-4a4f-9ad5-f603c216b69a", systemName, cancellation);
        }

        public async Task<IEnumerable<OBAMDSourceGroup>> GetSourceGroupsAsync(CancellationToken cancellation)
        {
            // Children are selected by the OBAMDSourceGroup type string rather than by class, then
            // cast.
            Predicate<OBAComponentBase> predicate = o => o.ComponentType == "b6967e4d-e0b8-4bc1-9d9a-a170e64206ed" && o.ParentID == ID;
            return (await Repository.GetAllItemsAsync(RepositoryItemType.OBAComponent, predicate)).Cast<OBAMDSourceGroup>();
        }

        public async Task<IEnumerable<OBAComponentBase>> GetSourcesAsync(CancellationToken cancellation)
        {
            IEnumerable<OBAComponentBase> allSources = Enumerable.Empty<OBAComponentBase>();
            // Groups are queried one after another. The result concatenates each group's sources
            // in group order and is empty when there are no groups.
            foreach (OBAMDSourceGroup sourceGroup in (await GetSourceGroupsAsync(cancellation)))
            {
                IEnumerable<OBAComponentBase> sources = await sourceGroup.GetAllSourcesAsync(cancellation);
                allSources = allSources.Concat(sources);
            }

            return allSources;
        }
    }
}
