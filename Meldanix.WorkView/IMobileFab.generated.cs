/*
 * Mutable FAB entry on a mobile component, linking an operation ID, with title, flags and sequence
 * number.
 */
namespace Meldanix.WorkView
{
    public interface IMobileFab : ICoreObjectIndexedById
    {
        string FabTitle { get; set; }
        long Flags { get; set; }
        long MobileComponentId { get; set; }
        long RmOperationId { get; set; }
        long SeqNum { get; set; }
    }
}
