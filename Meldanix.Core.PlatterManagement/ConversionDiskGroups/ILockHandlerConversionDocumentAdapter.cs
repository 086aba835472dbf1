using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// An <see cref="ILockHandlerConversionDocumentAdapter"/> represents an object
    /// that deals
    /// with locking a document for the conversion process.
    /// </summary>
    internal interface ILockHandlerConversionDocumentAdapter
    {
        /// <summary>
        /// Gets a value indicating whether this object only requires the document's files
        /// or if it also requires the attributes.
        /// </summary>
        bool OnlyNeedsFiles { get; }

        /// <summary>
        /// Gets the ID of the document.
        /// </summary>
        long DocumentId { get; }

        /// <summary>
        /// Attempts to acquire an <see cref="ITPCFDocumentLock"/> for
        /// the given document ID, and whether or not attributes or files
        /// or both are actually needed.
        /// </summary>
        /// <returns>True if the document was locked, otherwise false.</returns>
        bool TryLock();

        /// <summary>
        /// Releases a lock on this document.
        /// </summary>
        void Unlock();
    }
}
