/*
 * Read-only mobile component over rmmobilecomponent, placed on a page by page ID and sequence,
 * with a parent ID, type, title, flags and description ID.
 */
namespace Meldanix.WorkView
{
    public interface IMobileComponent : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmmobilecomponent>
    {
        long ComponentType { get; }
        long Flags { get; }
        long MobileAppPageId { get; }
        string MobileCompTitle { get; }
        long ParentId { get; }
        long RmDescriptionId { get; }
        long SeqNum { get; }
    }
}
