/*
 * Wraps a tpcfdocrelation row that links an item number to a child item number with a ChildOrder
 * value. Properties read and write the row directly.
 */
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class DocRelation
    {
        internal tpcfdocrelation DataObject { get; set; }

        internal DocRelation(tpcfdocrelation dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// Starts from a new, empty tpcfdocrelation row.
        /// </summary>
        internal DocRelation()
            : this(new tpcfdocrelation())
        {
        }

        internal long ItemNum
        {
            get { return DataObject.itemnum; }
            set { DataObject.itemnum = value; }
        }

        internal long ChildItemNum
        {
            get { return DataObject.childitemnum; }
            set { DataObject.childitemnum = value; }
        }

        internal long ChildOrder
        {
            get { return DataObject.childorder; }
            set { DataObject.childorder = value; }
        }


    }
}
