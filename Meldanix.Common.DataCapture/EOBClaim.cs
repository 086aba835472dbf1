/*
 * Holds one EOB claim's header values and its service lines. The constructor creates an empty
 * detail list so callers can add lines without a null check, though the public setter can still
 * replace the list, even with null.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A claim extracted from an EOB document, with its service lines.
    /// </summary>
    public class EOBClaim
    {
        public EOBClaim()
        {
            ClaimDetailList = new List<EOBClaimDetail>();
        }

        /// <summary>
        /// The stored claim's item number, set once its header row is inserted.
        /// </summary>
        public long ClaimItemNum { get; set; }

        public long EOBRecordID { get; set; }

        public long BatchID { get; set; }

        public long DocumentID { get; set; }

        public long PageFound { get; set; }

        /// <summary>
        /// Null until assigned; the constructor creates only the detail list.
        /// </summary>
        public EOBPageRange PageRange { get; set; }

        public string ClaimNumber { get; set; }

        public string TaxIDNumber { get; set; }

        public EOBName PatientName { get; set; }

        public EOBName InsuredName { get; set; }

        public decimal CheckAmount { get; set; }

        public string CheckNumber { get; set; }

        /// <summary>
        /// CheckDate, BillDate and the service dates are not nullable, so each reads
        /// DateTime.MinValue when never set.
        /// </summary>
        public DateTime CheckDate { get; set; }

        public DateTime BillDate { get; set; }

        public DateTime DateOfServiceBegin { get; set; }

        public DateTime DateOfServiceEnd { get; set; }

        /// <summary>
        /// The Total amounts are separate settable values; nothing here sums them from
        /// ClaimDetailList, so they can differ from the lines.
        /// </summary>
        public decimal BilledAmountTotal { get; set; }

        public decimal DeniedAmountTotal { get; set; }

        public decimal AllowedAmountTotal { get; set; }

        public decimal DeductibleAmountTotal { get; set; }

        public decimal PatientAmountTotal { get; set; }

        public decimal PaidAmountTotal { get; set; }

        public decimal CoinsuranceAmountTotal { get; set; }

        public decimal CopayAmountTotal { get; set; }

        public decimal DiscountAmountTotal { get; set; }

        public List<EOBClaimDetail> ClaimDetailList { get; set; }
    }
}
