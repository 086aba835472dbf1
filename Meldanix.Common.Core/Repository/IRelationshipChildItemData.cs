using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// One child of a parent under a relationship key: the child item and the data the
    /// relationship keeps for it (an element, for example the privileges a user group holds on a
    /// queue). Setting Data changes what the relationship stores for the child.
    /// </summary>
    public interface IRelationshipChildItemData
    {
        IRepositoryItem Item { get; }

        object Data { get; set; }
    }
}
