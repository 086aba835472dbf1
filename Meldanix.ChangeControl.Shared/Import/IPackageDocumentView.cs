using System.Collections.Generic;

namespace Meldanix.ChangeControl.Shared.Import
{
    /// <summary>
    /// Provides access to a package with information about the documents stored in the system.
    /// </summary>
    public interface IPackageDocumentView
    {
        /// <summary>
        /// Documents in the package, read only.
        /// </summary>
        IReadOnlyCollection<PackageDocumentInstance> DocumentInfo { get; }

        /// <summary>
        /// A document ID that is not in the package gives an empty Maybe.
        /// </summary>
        Maybe<PackageDocumentInstance> GetDocumentInfo(long documentId);
    }
}
