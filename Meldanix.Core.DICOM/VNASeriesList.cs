using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Summary description for VNASeriesList.
    /// </summary>
    public class VNASeriesList : DataObjectList<VNASeries>
    {
        public VNASeriesList()
        {
        }
    }
}
