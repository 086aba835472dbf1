/*
 * Wraps a folioxitem data row so the folio number, item number and flags read and write straight
 * through to the row's fields, and supplies a list type for collections of these wrappers.
 */
using System;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Briefcase.Folios
{
    /// <summary>
    /// Two items are equal when their item numbers match, and the hash uses the item number alone.
    /// </summary>
    public class FolioItem : DataObjectContainer<folioxitem>, IEquatable<FolioItem>
    {
        public long FolioID
        {
            get { return dataObject.folionum; }
            set { dataObject.folionum = value; }
        }

        public long ItemNum
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        public FolioItemFlags Flags
        {
            // The stored long is cast to and from the flags enum unchanged; the enum declares only
            // None, so any other bits pass through as unnamed values.
            get { return (FolioItemFlags)dataObject.flags; }
            set { dataObject.flags = (long)value; }
        }

        [System.Flags]
        public enum FolioItemFlags : long
        {
            None = 0,
        }

        public bool Equals(FolioItem other)
        {
            return this.ItemNum == other.ItemNum;
        }

        public override bool Equals(object obj)
        {
            return CompareUtils.CompareEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return this.ItemNum.GetHashCode();
        }
    }

    public class FolioItemList : DataObjectList<FolioItem>
    {
    }
}
