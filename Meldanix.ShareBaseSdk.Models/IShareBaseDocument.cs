using System;
using System.Collections.Generic;

namespace Meldanix.ShareBaseSdk.Models
{
    /// <summary>
    /// FolderId identifies the owning folder, which is what a move changes. ContentUri and Self are
    /// URLs taken from the document's links.
    /// </summary>
    public interface IShareBaseDocument
    {
        /// <summary>
        /// Gets the unique document identifier.
        /// </summary>
        long DocumentId { get; }

        /// <summary>
        /// Gets the document name.
        /// </summary>
        string DocumentName { get; }

        /// <summary>
        /// The unique identifier of the folder that owns this document.
        /// </summary>
        /// <value>The folder identifier.</value>
        long FolderId { get; }

        /// <summary>
        /// Gets the date and time when the document was last updated.
        /// </summary>
        DateTime DateModified { get; }

        /// <summary>
        /// Gets an object that contains links to get the Document's Contents.
        /// </summary>
        Dictionary<string, string> Links { get; }

        /// <summary>
        /// Returns the url for clients to get the Document's contents.
        /// </summary>
        Uri ContentUri { get; }

        /// <summary>
        /// Returns the url for clients to get information on the Document itself.
        /// </summary>
        Uri Self { get; }
    }
}
