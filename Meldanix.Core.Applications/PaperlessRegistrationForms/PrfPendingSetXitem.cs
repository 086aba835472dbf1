using Meldanix.Common;
using Meldanix.Common.Core.HealthcareFormManager;
using Meldanix.Core.Applications.PaperlessRegistrationForms.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.PaperlessRegistrationForms {
    /// <summary>
    /// Wraps one prfpendingsetxitem schema row linking a pending set, a packet and a document,
    /// ordered by SequenceID.
    /// </summary>
    public sealed class PrfPendingSetXitem : DataObjectContainer<FenteLor.prfpendingsetxitem> {
        public PrfPendingSetXitem() : base() { }

        /// <summary>
        /// Gets and sets the Document ID
        /// </summary>
        public long DocumentID { get { return base.dataObject.itemnum; } set { base.dataObject.itemnum = value; } }

        /// <summary>
        /// Gets and sets the Paperless Registration Form ID that is separate from the pending set ID
        /// </summary>
        public long PrfPacketID { get { return base.dataObject.prfpacketnum; } set { base.dataObject.prfpacketnum = value; } }

        /// <summary>
        /// Gets and sets the Paperless Registration Form Pending Set ID
        /// </summary>
        public long PrfPendingSetID { get { return base.dataObject.prfpendingsetnum; } set { base.dataObject.prfpendingsetnum = value; } }

        /// <summary>
        /// Gets and sets the Sequence ID
        /// </summary>
        public long SequenceID { get { return base.dataObject.seqnum; } set { base.dataObject.seqnum = value; } }

        /// <summary>
        /// Gets and sets the status of the PRF Pending Set Xitem
        /// </summary>
        public long Status { get { return base.dataObject.status; } set { base.dataObject.status = value; } }

        /// <summary>
        /// Saves a Paperless Registration Form Pending Set Xitem
        /// </summary>
        public static bool Save(string dataSourceName, PrfPendingSetXitem prfPendingSetXitem) {
            // Returns the result of Insert directly, so the caller sees the data-access layer's
            // success flag and no ID.
            PaperlessRegistrationFormsDataAccess prfda = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            return prfda.Insert(prfPendingSetXitem);
        }

        /// <summary>
        /// Deletes a Paperless Registration Form Pending Set Xitem
        /// </summary>
        public static void Delete(string dataSourceName, PrfPendingSetXitem prfPendingSetXitem) {
            // Deletes the row that matches the given item. No null check is made here before
            // passing it to the data access.
            PaperlessRegistrationFormsDataAccess prfda = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            prfda.Delete(prfPendingSetXitem);
        }
    }
}
