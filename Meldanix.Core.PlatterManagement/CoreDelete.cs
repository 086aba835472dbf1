/*
 * Forwards page deletions to the platter-management delete implementation. The DocumentPage
 * overloads first convert the page into DGPageInfo through PMObjectFactory. The DGPageInfo
 * overloads pass their arguments through unchanged.
 */
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Core;
using Meldanix.Core.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement
{
    class CoreDelete : IDelete
    {
        private Meldanix.PlatterManagement.IDelete _impl;

        internal CoreDelete(Session session)
        {
            _impl = Production.GetFactory(new DependencyFactory(session)).GetDelete();
        }

        /// <summary>
        /// bSecure defaults to false. This overload forwards only the page info and the secure
        /// flag, without an entire-file flag.
        /// </summary>
        public void DeletePageFromAllPlatters(DocumentPage page, bool bSecure = false)
        {
            _impl.DeletePageFromAllPlatters(PMObjectFactory.GetDGPageInfo(page), bSecure);
        }

        public void DeletePageFromAllPlatters(DocumentPage page, bool bEntireFile, bool bSecure)
        {
            _impl.DeletePageFromAllPlatters(PMObjectFactory.GetDGPageInfo(page), bEntireFile, bSecure);
        }

        public void DeletePageFromAllPlatters(DGPageInfo pageInfo, bool bSecure = false)
        {
            _impl.DeletePageFromAllPlatters(pageInfo, bSecure);
        }

        public void DeletePageFromAllPlatters(DGPageInfo pageInfo, bool bEntireFile, bool bSecure )
        {
            _impl.DeletePageFromAllPlatters( pageInfo, bEntireFile, bSecure );
        }
    }
}
