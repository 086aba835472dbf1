using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Summary description for VNAInstanceList.
    /// </summary>
    public class VNAInstanceList : DataObjectList<VNAInstance>
    {
        public VNAInstanceList()
        {
        }
    }
}
