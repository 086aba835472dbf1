/*
 * Exposes page retrieval to Core callers. Each page is wrapped in a DocumentPageWrapper and passed
 * to the platter-management retrieval implementation built for the session. URLs and streams come
 * back from that implementation unchanged. A file path is forwarded as given, with no wrapping.
 */
using System;
using System.IO;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Core;
using Meldanix.Core.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement
{
    public class CoreRetrieval : IRetrieval
    {
        private Meldanix.PlatterManagement.IRetrieval _impl;

        internal CoreRetrieval(Session session)
        {
            _impl = Production.GetFactory(new DependencyFactory(session)).GetRetrieval();
        }

        public Url ResolveUrl(DocumentPage page)
        {
            return _impl.ResolveUrl(new DocumentPageWrapper(page));
        }

        public Stream GetDocStream(DocumentPage page)
        {
            // The returned stream comes from the implementation, and this class does not dispose
            // it.
            return _impl.GetDocStream(new DocumentPageWrapper(page));
        }

        public Stream GetFileStream(DocumentPage page)
        {
            return _impl.GetFileStream(new DocumentPageWrapper(page));
        }

        public Stream GetStream(DocumentPage page)
        {
            return _impl.GetFileStream(new DocumentPageWrapper(page));
        }

        public Stream OpenFileReadStream(String filepath)
        {
            return _impl.OpenFileReadStream(filepath);
        }
    }
}
