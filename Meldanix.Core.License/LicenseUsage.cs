/*
 * Property wrappers that read and write the log date, workstation number, product type and usage
 * count of a licusage data object, plus a list type that holds those wrappers.
 */
using System;

using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.License
{
    public class LicenseUsage : DataObjectContainer<licusage>
    {
        public DateTime Logdate
        {
            get { return dataObject.logdate; }
            set { dataObject.logdate = value; }
        }

        public long Workstationnum
        {
            get { return dataObject.workstationnum; }
            set { dataObject.workstationnum = value; }
        }

        public long Producttype
        {
            get { return dataObject.producttype; }
            set { dataObject.producttype = value; }
        }

        public long Usagecount
        {
            get { return dataObject.usagecount; }
            set { dataObject.usagecount = value; }
        }
    }

    /// <summary>
    /// Collection of LicenseUsage wrappers; all behavior comes from DataObjectList.
    /// </summary>
    public class LicenseUsageList : DataObjectList<LicenseUsage>
    {
    }
}
