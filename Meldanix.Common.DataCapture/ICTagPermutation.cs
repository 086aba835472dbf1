/*
 * Wraps an aitags row: the aggregate GUID text, a capture type number, a keyword type ID and a
 * keyword data type, each read and written straight through to its column.
 */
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

        public long CaptureTypeNum
        {
            get { return base.dataObject.capturetypenum; }
            set { base.dataObject.capturetypenum = value; }
        }

        public long KeywordTypeID
        {
            get { return base.dataObject.keytypenum; }
            set { base.dataObject.keytypenum = value; }
        }

        /// <summary>
        /// Returns the keyword data type as the raw number from keyworddatatype; no conversion to
        /// an enum is done here.
        /// </summary>
        public long KeywordICDataType
        {
            get { return base.dataObject.keyworddatatype; }
            set { base.dataObject.keyworddatatype = value; }
        }
    }
}
