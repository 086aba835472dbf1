using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A document tag permutation used to classify EOB documents: one row of the rcmcaptureclasstags table.
    /// </summary>
    public class EOBDocumentClassificationPermutation : CoreDataObjectContainerDataSourceBased<rcmcaptureclasstags>
    {
        public EOBDocumentClassificationPermutation() { }

        public string Guid
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }
    }
}
