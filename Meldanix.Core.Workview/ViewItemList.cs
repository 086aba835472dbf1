/*
 * Holds view items in a list and adds lookups by ID and by item type. It also provides an equality
 * test based on IComparable and a DataAddresses view that exposes the attribute and document items
 * as data addresses. Every query walks the list in order and builds a new result, with no index
 * kept between calls.
 */
using Meldanix.WorkView;
using Meldanix.WorkView.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workview
{
    public class ViewItemList : List<IViewItem>, IDataAddressList
    {
        public ViewItemList() : base()
        {
        }

        /// <summary>
        /// Adds items one at a time in enumeration order; a null sequence throws when it is
        /// enumerated.
        /// </summary>
        public void AddRange(IEnumerable<IViewItem> viewItems)
        {
            foreach (IViewItem viewItem in viewItems)
            {
                this.Add(viewItem);
            }
        }

        public IViewItem Find(long id)
        {
            // Where is lazy, so each Count below re-scans the whole list.
            IEnumerable<IViewItem> matching = this.Where(x => x.ID == id);

            if (matching != null)
            {
                // IDs must be unique: with IDs 3, 5, 3, Find(3) throws, Find(5) returns that item
                // and Find(7) returns null.
                if (matching.Count() > 1)
                {
                    throw new Exception("Item with the same ID found in list.");
                }
                else if (matching.Count() == 1)
                {
                    return matching.First();
                }
            }
            return null;
        }

        public ViewItemList GetViewItems(params ItemType[] types)
        {
            ViewItemList retVal = new ViewItemList();
            // Keeps list order; with no types given, nothing matches and the result is empty.
            foreach (IViewItem workViewItem in this)
            {
                if (types.Contains(workViewItem.Type))
                {
                    retVal.Add(workViewItem);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Hides List.Contains: equality comes from the argument's CompareTo result rather than
        /// Equals, and the scan stops at the first match.
        /// </summary>
        public new bool Contains(IViewItem item)
        {
            // A null item is not IComparable, so it also throws here.
            if (!(item is IComparable))
                throw new InvalidOperationException("The data object does not implement IComparable. The 'Contains' method can only be called on lists of data objects that implement IComparable.");

            bool retVal = false;

            for (int i = 0; i < this.Count; i++)
            {
                IViewItem currObj = this[i];

                if (((IComparable)item).CompareTo(currObj) == 0)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        public IDataAddress[] DataAddresses
        {
            get
            {
                // Only attribute and document items count as data addresses; all other item types
                // are left out.
                IEnumerable<IViewItem> items = this.Where(x => x is IViewItemAttribute || x is IViewItemDocument);

                IDataAddress[] retVal;

                if (items != null)
                {
                    retVal = new IDataAddress[items.Count()];
                    Queue<IViewItem> queue = new Queue<IViewItem>(items);
                    for (int i = 0; i < items.Count(); i++)
                    {
                        // The as cast gives a null entry for a matching item that does not
                        // implement IDataAddress, so the array length still equals the match
                        // count.
                        retVal[i] = queue.Dequeue() as IDataAddress;
                    }
                }
                else
                {
                    retVal = new IDataAddress[0];
                }
                return retVal;
            }
        }
    }

}
