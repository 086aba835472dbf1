/*
 * Wraps a List of ArchiveLinkBapiRequestInfo items behind Count, Add and positional GetObject
 * access. The inner list is held by reference: AddArchiveLinkBapiRequestInfoList swaps in the
 * caller's list rather than appending to it, and GetArchiveLinkBapiRequestInfoList hands that same
 * list back, so edits on either side show through the other.
 */
using System.Collections.Generic;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Summary description for ArchiveLinkBapiRequestInfoList.
    /// </summary>
    public class ArchiveLinkBapiRequestInfoList
    {
        private List<ArchiveLinkBapiRequestInfo> _archLinkBapiRequestInfoList;
        
        public ArchiveLinkBapiRequestInfoList()
        {
            _archLinkBapiRequestInfoList = new List<ArchiveLinkBapiRequestInfo>();
        }

        public int Count
        {
            get
            {
                return _archLinkBapiRequestInfoList.Count;
            }
        }

        /// <summary>
        /// Replaces the current items instead of adding to them; passing null makes later Count and
        /// Add calls throw NullReferenceException.
        /// </summary>
        public void AddArchiveLinkBapiRequestInfoList(List<ArchiveLinkBapiRequestInfo> obj)
        {
            _archLinkBapiRequestInfoList = obj;
        }

        public List<ArchiveLinkBapiRequestInfo> GetArchiveLinkBapiRequestInfoList()
        {
            return _archLinkBapiRequestInfoList;
        }

        public void Add(ArchiveLinkBapiRequestInfo item)
        {
            _archLinkBapiRequestInfoList.Add(item);
        }

        /// <summary>
        /// pos is zero-based; a value below 0 or at or above Count makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ArchiveLinkBapiRequestInfo GetObject(int pos)
        {
            return _archLinkBapiRequestInfoList[pos];
        }
    }
}
