using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords;
using System;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    /// <summary>
    /// class to cache preview document information
    /// new class created so that the list box looks for a "Name" property
    /// </summary>
    public class PreviewFormDocument
    {
        /// <summary>
        /// Name property displayed in preview document list box
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// caches document ID
        /// </summary>
        public Int64 ID { get; private set; }

        /// <summary>
        /// pending set ID this document is in
        /// </summary>
        public Int64 PendingSetID { get; private set; }

        /// <summary>
        /// Document information for given unregistered form
        /// </summary>
        public Document Document { get; private set; }

        /// <summary>
        /// Name is shown in the preview list box and carries the pending set ID in brackets ahead
        /// of the localized document name, so documents from different pending sets can be told
        /// apart: pending set 12 with name "Consent" shows as "(12) Consent".
        /// </summary>
        public PreviewFormDocument(Document document, long pendingSetID)
        {
            Name = String.Format("({0}) {1}", pendingSetID, document.NameLocalized);
            // ID is taken from the document at construction and is never refreshed; the Document
            // property holds the same object.
            ID = document.ID;
            PendingSetID = pendingSetID;
            Document = document;
        }

    }
}
