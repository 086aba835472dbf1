/*
 * Wraps one rcmcaptureeob row, and each property reads and writes one column of the inherited
 * dataObject with no state or checks of its own. Claims point to this header through EOBRecordID.
 * The payor, batch and document IDs use the same columns as ICEOBCheck and ICEOBClaim.
 */
using System;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// An EOB header record of a captured document: one row of the rcmcaptureeob table.
    /// </summary>
    public class ICEOBRecord : CoreDataObjectContainerDataSourceBased<rcmcaptureeob>
    {
        public ICEOBRecord() { }

        public long EOBRecordID
        {
            // rcmcaptureeobnum, the column that ICEOBClaim.EOBRecordID also reads.
            get { return base.dataObject.rcmcaptureeobnum; }
            set { base.dataObject.rcmcaptureeobnum = value; }
        }

        /// <summary>
        /// payoritemnum, matching ICEOBPayor.PayorID.
        /// </summary>
        public long PayorID
        {
            get { return base.dataObject.payoritemnum; }
            set { base.dataObject.payoritemnum = value; }
        }

        public long BatchID
        {
            get { return base.dataObject.batchnum; }
            set { base.dataObject.batchnum = value; }
        }

        public long DocumentID
        {
            get { return base.dataObject.itemnum; }
            set { base.dataObject.itemnum = value; }
        }

        public long PageID
        {
            get { return base.dataObject.itempagenum; }
            set { base.dataObject.itempagenum = value; }
        }

        public long PageCount
        {
            // Held in eobpagecount, separate from the claim's claimpagecount.
            get { return base.dataObject.eobpagecount; }
            set { base.dataObject.eobpagecount = value; }
        }

        public long OriginalDocumentID
        {
            // Same originalitemnum column that ICEOBCheck exposes as OriginalItemNum; only the
            // name differs.
            get { return base.dataObject.originalitemnum; }
            set { base.dataObject.originalitemnum = value; }
        }

        public long OriginalPageNum
        {
            get { return base.dataObject.originalpagenum; }
            set { base.dataObject.originalpagenum = value; }
        }

        /// <summary>
        /// Check amount, date and number are this row's own copies, not read from ICEOBCheck.
        /// </summary>
        public decimal CheckAmount
        {
            get { return base.dataObject.checkamount; }
            set { base.dataObject.checkamount = value; }
        }

        public DateTime CheckDate
        {
            get { return base.dataObject.checkdate; }
            set { base.dataObject.checkdate = value; }
        }

        public string CheckNumber
        {
            get { return base.dataObject.checknumber; }
            set { base.dataObject.checknumber = value; }
        }

        public DateTime BillDate
        {
            get { return base.dataObject.billdate; }
            set { base.dataObject.billdate = value; }
        }

        /// <summary>
        /// Like BillDate, a non-nullable DateTime column, so it cannot hold null.
        /// </summary>
        public DateTime EOBCreatedDate
        {
            get { return base.dataObject.eobcreateddate; }
            set { base.dataObject.eobcreateddate = value; }
        }
    }
}
