/*
 * Wraps one rcmcapturecheck row, and every property forwards its get and set directly to a column
 * of the dataObject inherited from CoreDataObjectContainerDataSourceBased. There is no conversion,
 * validation or state of its own. The ID properties hold keys shared with the other capture
 * tables, which tie a check to its payor, batch and document.
 */
using System;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A check captured from an EOB document: one row of the rcmcapturecheck table.
    /// </summary>
    public class ICEOBCheck : CoreDataObjectContainerDataSourceBased<rcmcapturecheck>
    {
        public ICEOBCheck() { }

        public long EOBCheckID
        {
            get { return base.dataObject.rcmcapchecknum; }
            set { base.dataObject.rcmcapchecknum = value; }
        }

        public long PayorID
        {
            // Uses the payoritemnum column that ICEOBPayor.PayorID also exposes.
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

        /// <summary>
        /// Kept in this table's own column. ICEOBRecord and ICEOBClaim carry their own check
        /// amount, date and number, and nothing here keeps them in step.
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

        public string CheckAccountNumber
        {
            get { return base.dataObject.accountnumber; }
            set { base.dataObject.accountnumber = value; }
        }

        public string CheckRoutingNumber
        {
            get { return base.dataObject.eobroutingnumber; }
            set { base.dataObject.eobroutingnumber = value; }
        }

        /// <summary>
        /// Page number and page count are stored as separate columns, and neither is derived from
        /// the other.
        /// </summary>
        public long CheckPageNum
        {
            get { return base.dataObject.checkpagenum; }
            set { base.dataObject.checkpagenum = value; }
        }

        public long CheckPageCount
        {
            get { return base.dataObject.checkpagecount; }
            set { base.dataObject.checkpagecount = value; }
        }

        public long OriginalItemNum
        {
            // Same originalitemnum column that ICEOBRecord exposes as OriginalDocumentID, paired
            // here with OriginalPageNum.
            get { return base.dataObject.originalitemnum; }
            set { base.dataObject.originalitemnum = value; }
        }

        public long OriginalPageNum
        {
            get { return base.dataObject.originalpagenum; }
            set { base.dataObject.originalpagenum = value; }
        }
    }
}
