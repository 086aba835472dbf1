/*
 * Hands back the stored stream for a document page by first rejecting a null page and then asking
 * the platter retrieval service given at construction for it.
 */
using Meldanix.Common;

namespace Meldanix.Core.Implementation
{
    internal sealed class DiskgroupDataProvider
        : IDiskgroupDataProvider
    {
        public DiskgroupDataProvider( PlatterManagement.IRetrieval retrieval )
        {
            _retrieval = retrieval;
        }

        public System.IO.Stream GetDiskgroupData( DocumentPage page )
        {
            Guard.VerifyArgumentNotNull( page );
            return _retrieval.GetStream( page );
        }

        private readonly PlatterManagement.IRetrieval _retrieval;
    }
}
