using System;
using System.Collections.Generic;

namespace Meldanix.ShareBaseSdk.Models
{
    /// <summary>
    /// LibraryName is unique, which is what lets a library be looked up by name as well as by id.
    /// </summary>
    public interface IShareBaseLibrary
    {
        /// <summary>
        /// Gets the unique internal library identifier.
        /// </summary>
        long LibraryId { get; }

        /// <summary>
        /// Gets the unique library name.
        /// </summary>
        string LibraryName { get; }

        /// <summary>
        /// Gets an object containing links the client may use to get folder info, contents, shares, etc.
        ///To obtain the relevant URL, simply get the value from this object using one of the `link rel` values documented
        ///in the Remarks.
        /// </summary>
        Dictionary<string, string> Links { get; }

        /// <summary>
        /// Returns the Url to obtain the child folders of this library
        /// </summary>
        Uri FoldersUri { get; }

        /// <summary>
        /// Returns the Url to refer back to this response object (relative from the folder it is contained within)
        /// </summary>
        Uri SelfUri { get; }
    }
}
