using Meldanix.Core.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement
{
    /// <summary>
    /// Builds platter management's value objects from core objects.
    /// </summary>
    internal static class PMObjectFactory
    {
        /// <summary>
        /// The page's file location, offset, size and document data; an external page reads its own
        /// offset and size through the same members.
        /// </summary>
        internal static DGPageInfo GetDGPageInfo(DocumentPage page)
        {
            return new DGPageInfo(new DocumentPageWrapper(page));
        }
    }
}
