using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// An AP vendor known to data capture: one row of the ailayouts table.
    /// </summary>
    public class ICAPVendor : CoreDataObjectContainerDataSourceBased<ailayouts>
    {
        public ICAPVendor() { }

        public long VendorID
        {
            get { return base.dataObject.ailayoutnum; }
            set { base.dataObject.ailayoutnum = value; }
        }

        public string GUID
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }

        /// <summary>
        /// The vendor data (ailayoutname) that identifies the vendor within its company.
        /// </summary>
        public string VendorDataValue
        {
            get { return base.dataObject.ailayoutname; }
            set { base.dataObject.ailayoutname = value; }
        }

        public long VendorDataKeywordTypeID
        {
            get { return base.dataObject.keytypenum; }
            set { base.dataObject.keytypenum = value; }
        }

        public string VendorLabelValue
        {
            get { return base.dataObject.ailayoutlabel; }
            set { base.dataObject.ailayoutlabel = value; }
        }

        public long ERPSystemID
        {
            get { return base.dataObject.aierpnum; }
            set { base.dataObject.aierpnum = value; }
        }

        /// <summary>
        /// The company (ailayoutentity) the vendor belongs to.
        /// </summary>
        public string VendorCompanyID
        {
            get { return base.dataObject.ailayoutentity; }
            set { base.dataObject.ailayoutentity = value; }
        }

        public ICAPVendorStatus VendorStatus
        {
            get { return (ICAPVendorStatus)base.dataObject.status; }
            set { base.dataObject.status = (long)value; }
        }
    }
}
