/*
 * Collects ArchiveLinkBarcodeInternalInfo items in a single List exposed through Count, Add and
 * the two list accessors; there is no positional lookup here, so callers index through the list
 * that GetArchiveLinkBarcodeInternalInfoList returns.
 */
using System.Collections.Generic;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Summary description for ArchiveLinkBarcodeInternalInfoList.
    /// </summary>
    public class ArchiveLinkBarcodeInternalInfoList
    {
        private List<ArchiveLinkBarcodeInternalInfo> ALBarcodeInternalInfoList;

        public ArchiveLinkBarcodeInternalInfoList()
        {
            ALBarcodeInternalInfoList = new List<ArchiveLinkBarcodeInternalInfo>();
        }

        public int Count
        {
            get
            {
                return ALBarcodeInternalInfoList.Count;
            }
        }

        /// <summary>
        /// Takes the given list itself as the backing store and drops the earlier items; later Add
        /// calls then go into the caller's list.
        /// </summary>
        public void AddArchiveLinkBarcodeInternalInfoList(List<ArchiveLinkBarcodeInternalInfo> obj)
        {
            ALBarcodeInternalInfoList = obj;
        }

        public List<ArchiveLinkBarcodeInternalInfo> GetArchiveLinkBarcodeInternalInfoList()
        {
            return ALBarcodeInternalInfoList;
        }

        public void Add(ArchiveLinkBarcodeInternalInfo item)
        {
            ALBarcodeInternalInfoList.Add(item);
        }
    }
}
