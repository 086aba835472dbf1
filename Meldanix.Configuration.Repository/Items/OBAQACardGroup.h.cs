/*
 * Models the card group that sits under a quick access layout and holds that layout's QA cards.
 * CreateAsync builds the group through the shared base creation helper with a fresh GUID, the
 * layout as parent and the layout's root component ID. Cards are read back in two ways:
 * GetCardsAsync uses the base child lookup, and GetAllCardsAsync filters every OBA component in
 * the repository by type and parent.
 */
using Meldanix.OnBaseApps;
using System.Linq;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents OBA screen's QA Layout to group a collection of QA Cards
    /// </summary>
    [OBAComponentAttribute("d1a02864-2b3e-4a0f-85c4-b630f3f48275", typeof(OBAQACardGroupProperties))]
    public class OBAQACardGroup : OBAComponentBase<OBAQACardGroupProperties>
    {
        /// <summary>
        /// Marked obsolete with the error flag, so writing new OBAQACardGroup(...) does not
        /// compile; the message points to the factory instead.
        /// </summary>
        [System.Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAQACardGroup(Repository repository, Meldanix.Common.Core.Repository.RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData) { }

        /// <summary>
        /// Declares at most five OBAQACard children and no other child type; a new list is built on
        /// each read of the property.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<(System.Type type, int max)> AllowedChildTypes => new System.Collections.Generic.List<(System.Type type, int upperLimit)>()
        {
            (type : typeof(OBAQACard), upperLimit : 5)
        };

        public static async System.Threading.Tasks.Task<OBAQACardGroup> CreateAsync(Repository repository,
            OBAQuickAccessLayout layout,
            string systemName,
            System.Threading.CancellationToken cancellation)
        {
            var cardGroupGuid = System.Guid.NewGuid();
            return await CreateBaseComponentAsync<OBAQACardGroup>(repository, layout, layout.RootComponentID, cardGroupGuid, "d1a02864-2b3e-4a0f-85c4-b630f3f48275", systemName, cancellation);
        }
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<OBAQACard>> GetCardsAsync(System.Threading.CancellationToken cancellation)
        {
            return await GetChildComponentsAsync<OBAQACard>(cancellation);
        }
        /// <summary>
        /// Gets all the OBAQACards whose parent is this card group
        /// </summary>
        /// <param name="cancellation">Cancellation token for this async method</param>
        /// <returns>Every OBAQACard assigned to this card group</returns>
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<OBAQACard>> GetAllCardsAsync(System.Threading.CancellationToken cancellation)
        {
            // The type string is the one in OBAQACard's component attribute, and ParentID must
            // equal this group's ID, so only cards placed directly under this group match.
            System.Predicate<OBAComponentBase> fnFilter = o => o.ComponentType == "b1fa714f-d45b-463d-8928-d87508cd351b" && o.ParentID == this.ID;
            return (await Repository.GetAllItemsAsync<OBAComponentBase>(Meldanix.Common.Core.Repository.RepositoryItemType.OBAComponent, fnFilter, cancellation))
                .Cast<OBAQACard>();
        }
    }
}
