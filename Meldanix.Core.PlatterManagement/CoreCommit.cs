/*
 * Forwards document, page and rendition commits to the platter-management commit implementation
 * taken from the production factory. Each Core object is wrapped in its matching wrapper type
 * first.
 */
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Core;
using Meldanix.Core.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement
{
    class CoreCommit : ICommit
    {
        private Meldanix.PlatterManagement.ICommit _impl;

        internal CoreCommit(Session session)
        {
            _impl = Production.GetFactory(new DependencyFactory(session)).GetCommit();
        }

        #region ICommit Members

        public void CommitDocument(Document document)
        {
            _impl.CommitDocument(new DocumentWrapper(document));
        }

        public void CommitPage(DocumentPage page)
        {
            _impl.CommitPage(new DocumentPageWrapper(page));
        }

        public void CommitRendition(Rendition rendition)
        {
            _impl.CommitRendition(new RenditionWrapper(rendition));
        }

        #endregion
    }
}
