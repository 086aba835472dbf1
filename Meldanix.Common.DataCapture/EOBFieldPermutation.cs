using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A field tag permutation used to find EOB fields: one row of the rcmcapturefieldtags table.
    /// </summary>
    public class EOBFieldPermutation : CoreDataObjectContainerDataSourceBased<rcmcapturefieldtags>
    {
        public EOBFieldPermutation() { }

        public string Guid
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }
    }
}
