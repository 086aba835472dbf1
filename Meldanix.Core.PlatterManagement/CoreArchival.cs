/*
 * Adapts archival calls from Core types to the platter-management implementation, which the
 * constructor takes from the production factory built around the session. The page-list copy wraps
 * each DocumentPage in a DocumentPageWrapper before forwarding. The single-page copy wraps the
 * PageData and turns the returned reference into a StorageRef.
 */
using System.Collections.Generic;
using System.Text;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Core;
using Meldanix.Core.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement
{
    class CoreArchival : IArchival
    {
        private Meldanix.PlatterManagement.IArchival _impl;

        internal CoreArchival(Session session)
        {
            _impl = Production.GetFactory(new DependencyFactory(session)).GetArchival();
        }

        public void CopyDocumentPageListToDiskGroup(long overrideDiskgroupId, DocumentPageList pages)
        {
            List<Meldanix.PlatterManagement.Dependencies.IDocumentPagePM> wrappedPages = new List<Meldanix.PlatterManagement.Dependencies.IDocumentPagePM>();
            // An empty page list forwards an empty wrapper list. The wrappers keep the input
            // order.
            foreach (DocumentPage page in pages)
            {
                wrappedPages.Add(new Meldanix.Core.PlatterManagement.Dependencies.DocumentPageWrapper(page));
            }
            _impl.CopyDocumentPageListToDiskGroup(overrideDiskgroupId, wrappedPages);
        }

        public StorageRef CopyPageToDiskgroup(long diskgroupId, PageData pageData, FileType fileType, Encoding explicitEncoding)
        {
            return new StorageRef(_impl.CopyPageToDiskgroup(diskgroupId, new PageDataWrapper(pageData), fileType, explicitEncoding));
        }
    }
}
