/*
 * Adds session-based insert, update and delete of single entries to the public service.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    internal interface IItemListEntryServicePrivate : IItemListEntryService
    {
        /// <summary>
        /// generateId is optional and defaults to true.
        /// </summary>
        void Insert(Meldanix.ISession session, IItemListEntry itemListEntry, bool generateId = true);

        void Update(Meldanix.ISession session, IItemListEntry itemListEntry);

        void Delete(Meldanix.ISession session, long itemId);
    }
}
