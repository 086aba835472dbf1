/*
 * Holds an EOB document's header values and its claims; the constructor starts ClaimList empty,
 * while PageRange and Payor stay null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The header data extracted from an EOB document, with its claims.
    /// </summary>
    public class EOBRecord
    {
        public EOBRecord()
        {
            ClaimList = new List<EOBClaim>();
        }

        public long EOBRecordID { get; set; }

        public long BatchID { get; set; }

        public long DocumentID { get; set; }

        public long OriginalDocID { get; set; }

        public EOBPageRange PageRange { get; set; }

        public EOBPayor Payor { get; set; }

        public decimal CheckAmount { get; set; }

        public string CheckNumber { get; set; }

        /// <summary>
        /// CheckDate, BillDate and EOBCreatedDate are not nullable and read DateTime.MinValue when
        /// never set.
        /// </summary>
        public DateTime CheckDate { get; set; }

        public DateTime BillDate { get; set; }

        public DateTime EOBCreatedDate { get; set; }

        public List<EOBClaim> ClaimList { get; set; }
    }
}
