using Meldanix.Common.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// A document seen from platter management.
    /// </summary>
    public interface IDocumentPM
    {
        /// <summary>
        /// Current status of the document.
        /// </summary>
        DocumentStatus Status { get; }

        /// <summary>
        /// Lets the caller override document type privilege checks.  Must call
        /// within
        /// a "using" block
        /// </summary>
        /// <returns>A disposable object that must be disposed when done overriding
        /// privileges</returns>
        IDisposable OverrideDocumentTypePrivilegeChecks(List<DocumentPrivilege> privileges);

        /// <summary>
        /// Gets all pages associated with this document based on its latest revision and the default rendition
        /// </summary>
        List<IDocumentPagePM> GetPagesFromDefaultRenditionOfLatestRevision();

        /// <summary>
        /// Gets all pages from all associated Renditions for each Revision of this document ordered by DocumentID, RevisionID, Physical Page
        /// </summary>
        IEnumerable<IDocumentPagePM> GetAllPages();
    }
}
