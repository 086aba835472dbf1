using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A keyword tag permutation: one row of the aitags table.
    /// </summary>
    public class ICTagPermutation : CoreDataObjectContainerDataSourceBased<aitags>
    {
        public ICTagPermutation() { }

        public string Guid
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }
    }
}
