using Meldanix.PlatterManagement.Core.StorageImpl;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Part of the platter management retrieval methodology
    /// This interface is for extensions / additions made to the base classes.
    /// </summary>
    internal interface IPMRetrieval : IRetrieval
    {
        /// <summary>
        /// Both overloads produce the same kind of URL; one starts from a document page and the
        /// other from page info in the diskgroup.
        /// </summary>
        PMUrl ResolvePMUrl(IDocumentPagePM page);
        PMUrl ResolvePMUrl(DGPageInfo pageInfo);
    }
}
