using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    /// A collection of <see cref="DocumentAttachmentLockItem" />
    /// </summary>
    internal class DocumentAttachmentLockItemList
        : DataObjectList<DocumentAttachmentLockItem>
    {
        /// <summary>
        /// Gets a <see cref="DocumentAttachmentLockItemList"/>
        /// </summary>
        /// <param name="session">The session of the user attempting the search</param>
        /// <returns>A list of document lock items</returns>
        internal static DocumentAttachmentLockItemList GetDocumentAttachmentLockItemList(Session session)
        {
            // Each call reads the current lock rows afresh; the list is not cached on the session.
            DocumentAttachmentLockItemDataAccess dataAccess = new DocumentAttachmentLockItemDataAccess(session.DataSourceName);
            return dataAccess.GetDocumentAttachmentLockItemList();
        }
    }
}
