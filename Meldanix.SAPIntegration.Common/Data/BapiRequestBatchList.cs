/*
 * Stores BapiRequestBatch objects in a List with Count, Add and zero-based GetObject access.
 * AddBapiRequestBatchList installs the caller's list itself, and GetBapiRequestBatchList returns
 * the live list.
 */
using System.Collections.Generic;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Summary description for BapiRequestBatchList.
    /// </summary>
    public class BapiRequestBatchList
    {
        private List<BapiRequestBatch> BapiRequestList;

        public BapiRequestBatchList()
        {
            BapiRequestList = new List<BapiRequestBatch>();
        }

        public int Count
        {
            get
            {
                return BapiRequestList.Count;
            }
        }

        public void AddBapiRequestBatchList(List<BapiRequestBatch> obj)
        {
            BapiRequestList = obj;
        }

        public List<BapiRequestBatch> GetBapiRequestBatchList()
        {
            return BapiRequestList;
        }

        public void Add(BapiRequestBatch item)
        {
            BapiRequestList.Add(item);
        }

        /// <summary>
        /// Valid positions run from 0 to Count minus 1; anything else makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public BapiRequestBatch GetObject(int pos)
        {
            return BapiRequestList[pos];
        }
    }
}
