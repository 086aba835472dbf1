using System;
using System.Collections.Generic;

namespace Meldanix.ShareBaseSdk.Models
{
    /// <summary>
    /// Embedded is only filled when the request asked for embedded folders or documents. Otherwise
    /// it holds no children.
    /// </summary>
    public interface IShareBaseFolder
    {
        /// <summary>
        /// Returns the folder's unique identifier.
        /// </summary>
        long FolderId { get; }

        /// <summary>
        /// Returns the folder's name
        /// </summary>
        string FolderName { get; }

        /// <summary>
        /// Returns the unique identifier of the library containing this folder.
        /// </summary>
        long LibraryId { get; }

        /// <summary>
        /// Gets an object containing links the client may use to get folder info, contents, shares, etc.
        /// To obtain the relevant URL, simply get the value from this object using one of the `link rel` values documented
        /// in the Remarks.
        /// </summary>
        Dictionary<string, string> Links { get; }

        /// <summary>
        /// Gets the embedded folders and documents if requested and used.
        /// </summary>
        IEmbedded Embedded { get; }

        /// <summary>
        /// Link to this folder's child folders.
        /// </summary>
        Uri FoldersUri { get; }

        /// <summary>
        /// Link back to this folder resource.
        /// </summary>
        Uri SelfUri { get; }

        /// <summary>
        /// Link to the documents in this folder.
        /// </summary>
        Uri DocumentsUri { get; }

        /// <summary>
        /// Link to the shares created for this folder.
        /// </summary>
        Uri SharesUri { get; }
    }
}
