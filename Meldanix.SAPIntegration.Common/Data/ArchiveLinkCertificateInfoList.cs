/*
 * Holds ArchiveLinkCertificateInfo objects in one List that grows item by item through Add or is
 * swapped wholesale by AddCertificateInfoList; GetCertificateInfoList returns that same list, not
 * a copy.
 */
using System.Collections.Generic;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Summary description for ArchiveLinkCertificateInfoList.
    /// </summary>
    public class ArchiveLinkCertificateInfoList
    {
        private List<ArchiveLinkCertificateInfo> ALCertificateInfoList;

        /// <summary>
        /// Constructs an ArchiveLinkCertificateInfoList object.
        /// </summary>
        public ArchiveLinkCertificateInfoList()
        {
            ALCertificateInfoList = new List<ArchiveLinkCertificateInfo>();
        }

        /// <summary>
        /// After this call Count reports the passed list's size; a null argument makes Count and
        /// Add throw NullReferenceException.
        /// </summary>
        public void AddCertificateInfoList(List<ArchiveLinkCertificateInfo> obj)
        {
            ALCertificateInfoList = obj;
        }

        public List<ArchiveLinkCertificateInfo> GetCertificateInfoList()
        {
            return ALCertificateInfoList;
        }

        public void Add(ArchiveLinkCertificateInfo item)
        {
            ALCertificateInfoList.Add(item);
        }

        public int Count
        {
            get
            {
                return ALCertificateInfoList.Count;
            }
        }
    }
}
