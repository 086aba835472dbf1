/*
 * Models the group under a QA card that holds the card's source link tiles. CreateAsync creates it
 * with a fresh GUID under the card, reusing the card's root component ID, and GetSourceLinksAsync
 * returns its direct OBAQASourceLink children through the base child lookup.
 * OBAQASourceLink.CreateAsync also calls CreateAsync here when it is given no group.
 */
using Meldanix.OnBaseApps;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents an OBA QA Source collection.  This collection holds multiple OBA Tiles
    /// </summary>
    [OBAComponentAttribute("fdc8771b-9de7-4321-892e-811f87b837d5", typeof(OBAQATileGroupProperties))]
    public class OBAQATileGroup : OBAComponentBase<OBAQATileGroupProperties>
    {
        /// <summary>
        /// Obsolete with the error flag, so direct construction does not compile.
        /// </summary>
        [System.Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAQATileGroup(Repository repository, Meldanix.Common.Core.Repository.RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData) { }

        /// <summary>
        /// Declares up to twelve OBAQASourceLink children, the only child type listed.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<(System.Type type, int max)> AllowedChildTypes => new System.Collections.Generic.List<(System.Type type, int upperLimit)>()
        {
            (type : typeof(OBAQASourceLink), upperLimit : 12)
        };
        public static async System.Threading.Tasks.Task<OBAQATileGroup> CreateAsync(Repository repository,
            OBAQACard card,
            string systemName,
            System.Threading.CancellationToken cancellation)
        {
            var groupGuid = System.Guid.NewGuid();
            // systemName is passed through unchanged; OBAQASourceLink.CreateAsync supplies a
            // localized text for it when it creates a group itself.
            return await CreateBaseComponentAsync<OBAQATileGroup>(repository, card, card.RootComponentID, groupGuid, "fdc8771b-9de7-4321-892e-811f87b837d5", systemName, cancellation);
        }
        /// <summary>
        /// Gets an enumerable list of Source Links under this QA Tile Group
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<OBAQASourceLink>> GetSourceLinksAsync(System.Threading.CancellationToken cancellation)
        {
            return await GetChildComponentsAsync<OBAQASourceLink>(cancellation);
        }
    }
}
