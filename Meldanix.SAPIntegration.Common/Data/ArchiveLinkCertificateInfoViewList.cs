/*
 * Keeps ArchiveLinkCertificateInfoView objects in one List that Add grows and
 * AddCertificateInfoViewList replaces by reference. Count, GetObject and GetConfigInfoItemList all
 * read that same list, so a list swapped in or edited by a caller is what they see.
 */
using System.Collections.Generic;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Summary description for ArchiveLinkCertificateInfoViewList.
    /// </summary>
    public class ArchiveLinkCertificateInfoViewList
    {
        private List<ArchiveLinkCertificateInfoView> ALCertificateInfoViewList;

        /// <summary>
        /// Constructs an ArchiveLinkCertificateInfoViewList object.
        /// </summary>
        public ArchiveLinkCertificateInfoViewList()
        {
            ALCertificateInfoViewList = new List<ArchiveLinkCertificateInfoView>();
        }

        public void AddCertificateInfoViewList(List<ArchiveLinkCertificateInfoView> obj)
        {
            ALCertificateInfoViewList = obj;
        }

        /// <summary>
        /// Returns the live backing list of ArchiveLinkCertificateInfoView items; changes made
        /// through it are seen by Count and GetObject.
        /// </summary>
        public List<ArchiveLinkCertificateInfoView> GetConfigInfoItemList()
        {
            return ALCertificateInfoViewList;
        }

        public void Add(ArchiveLinkCertificateInfoView item)
        {
            ALCertificateInfoViewList.Add(item);
        }

        /// <summary>
        /// pos is zero-based; for example pos 2 on a two-item list is past the end, and the List
        /// indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public ArchiveLinkCertificateInfoView GetObject(int pos)
        {
            return ALCertificateInfoViewList[pos];
        }

        public int Count
        {
            get
            {
                return ALCertificateInfoViewList.Count;
            }
        }
    }
}
