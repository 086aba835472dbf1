using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The line item table learned for a document type and vendor: one row of the aitablestats
    /// table.
    /// </summary>
    public class ICLearnedTableDefiniton : CoreDataObjectContainerDataSourceBased<aitablestats>
    {
        public ICLearnedTableDefiniton() { }

        public long DocumentTypeID
        {
            get { return base.dataObject.itemtypenum; }
            set { base.dataObject.itemtypenum = value; }
        }

        public long VendorID
        {
            get { return base.dataObject.ailayoutnum; }
            set { base.dataObject.ailayoutnum = value; }
        }
    }
}
