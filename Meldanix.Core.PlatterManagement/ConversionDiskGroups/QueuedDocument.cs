/*
 * Presents a tpcfdocqueue row so conversion code can read and set its disk group number, item
 * number and priority. Each property goes straight to the row's field, and the parameterless
 * constructor starts from a new, empty row.
 */
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class QueuedDocument
    {
        internal tpcfdocqueue DataObject { get; set; }

        internal QueuedDocument(tpcfdocqueue dataObject)
        {
            DataObject = dataObject;
        }

        internal QueuedDocument() : this(new tpcfdocqueue())
        {
        }

        internal long DiskGroupNum
        {
            get
            {
                return DataObject.diskgroupnum;
            }
            set
            {
                DataObject.diskgroupnum = value;
            }
        }

        internal long ItemNum
        {
            get
            {
                return DataObject.itemnum;
            }
            set
            {
                DataObject.itemnum = value;
            }
        }

        internal long Priority
        {
            get
            {
                return DataObject.priority;
            }
            set
            {
                DataObject.priority = value;
            }
        }
    }
}
