/*
 * Describes one item list row for a user number, wrapping an rmitemlistentry: it names the
 * application, class, item and item type, the list type, a sequence number and an entry date, and
 * only ID, EntryDate, Name and SequenceID can be set.
 */
using System;
using FenteLor;

namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface IItemListEntry : Meldanix.ICoreObjectIndexedById, IDataObjectContainer<rmitemlistentry>
    {
        long ID { get; set; }
        long ApplicationID { get; }
        long ClassID { get; }
        DateTime EntryDate { get; set; }
        long ItemID { get; }
        long ItemType { get; }
        long ListType { get; }
        string Name { get; set; }
        long SequenceID { get; set; }
        long UserNum { get; }
    }
}
