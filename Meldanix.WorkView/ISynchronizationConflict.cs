/*
 * Pairs an Outlook contact with a WorkView object and a conflict type.
 */
namespace Meldanix.WorkView
{
    public interface ISynchronizationConflict
    {
        IOutlookContactInfo Contact { get; }
        IObject Object { get; }
        OutlookSynchronizationConflictType Type { get; }
    }
}
