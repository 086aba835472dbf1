/*
 * Immutable result holding two IDs, a new item's and a new section's, both set only through the
 * constructor.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public class AddItemResult
    {
        public long NewItemId { get; }
        public long NewSectionId { get; }

        public AddItemResult(long newItemId, long newSectionId)
        {
            NewItemId = newItemId;
            NewSectionId = newSectionId;
        }
    }
}
