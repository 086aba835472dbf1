using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A document classification tag permutation: one row of the aiitemtypetags table.
    /// </summary>
    public class ICDocumentClassificationPermutation : CoreDataObjectContainerDataSourceBased<aiitemtypetags>
    {
        public ICDocumentClassificationPermutation() { }

        public string Guid
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }
    }
}
