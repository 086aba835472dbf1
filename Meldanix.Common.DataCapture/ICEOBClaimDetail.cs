/*
 * Wraps one rcmcaptureclaimdetail row, and each property reads and writes one column of the
 * inherited dataObject with no checks or arithmetic. A detail line belongs to an ICEOBClaim
 * through EOBClaimID. ICEOBCodeDefinition rows can point back to it through EOBClaimDetailID.
 */
using System;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A service line of a claim captured from an EOB document: one row of the rcmcaptureclaimdetail table.
    /// </summary>
    public class ICEOBClaimDetail : CoreDataObjectContainerDataSourceBased<rcmcaptureclaimdetail>
    {
        public ICEOBClaimDetail() { }

        public long EOBClaimDetailID
        {
            // clmdetailitemnum is also read by ICEOBCodeDefinition.ClaimDetailItemNum, the link
            // from a code row to this line.
            get { return base.dataObject.clmdetailitemnum; }
            set { base.dataObject.clmdetailitemnum = value; }
        }

        public long PageFound
        {
            // Stored in itempagenum, the column that ICEOBClaim and ICEOBRecord expose as PageID.
            get { return base.dataObject.itempagenum; }
            set { base.dataObject.itempagenum = value; }
        }

        public long EOBClaimID
        {
            // claimitemnum, the same column that ICEOBClaim.EOBClaimID reads, tying this line to
            // its claim.
            get { return base.dataObject.claimitemnum; }
            set { base.dataObject.claimitemnum = value; }
        }

        public DateTime DateOfServiceBegin
        {
            // These line-level service dates are separate from the claim's own DateOfServiceBegin
            // and DateOfServiceEnd columns.
            get { return base.dataObject.dateofservicebegin; }
            set { base.dataObject.dateofservicebegin = value; }
        }

        public DateTime DateOfServiceEnd
        {
            get { return base.dataObject.dateofserviceend; }
            set { base.dataObject.dateofserviceend = value; }
        }

        public string ProcedureCode
        {
            get { return base.dataObject.procedurecode; }
            set { base.dataObject.procedurecode = value; }
        }

        public string ProcedureDescription
        {
            get { return base.dataObject.proceduredescription; }
            set { base.dataObject.proceduredescription = value; }
        }

        public long UnitCount
        {
            // A whole-number column, so fractional units cannot be stored through this property.
            get { return base.dataObject.unitcount; }
            set { base.dataObject.unitcount = value; }
        }

        /// <summary>
        /// Explanation and diagnosis codes are plain strings, with no lookup done here.
        /// </summary>
        public string ExplanationCode
        {
            get { return base.dataObject.explanationcode; }
            set { base.dataObject.explanationcode = value; }
        }

        public string DiagnosisCode
        {
            get { return base.dataObject.diagnosiscode; }
            set { base.dataObject.diagnosiscode = value; }
        }

        /// <summary>
        /// Line amounts are independent decimal columns, and AllowedAmount, PaidAmount and the rest
        /// are not derived from BilledAmount here. For instance, billed 120.00 with allowed 80.00
        /// stores both values exactly as set.
        /// </summary>
        public decimal BilledAmount
        {
            get { return base.dataObject.billedamount; }
            set { base.dataObject.billedamount = value; }
        }

        public decimal DiscountAmount
        {
            get { return base.dataObject.discountamount; }
            set { base.dataObject.discountamount = value; }
        }

        public decimal AllowedAmount
        {
            get { return base.dataObject.allowedamount; }
            set { base.dataObject.allowedamount = value; }
        }

        public decimal DeductibleAmount
        {
            get { return base.dataObject.deductibleamount; }
            set { base.dataObject.deductibleamount = value; }
        }

        public decimal PatientAmount
        {
            get { return base.dataObject.patientamount; }
            set { base.dataObject.patientamount = value; }
        }

        /// <summary>
        /// Paid amount per line is not summed into ICEOBClaim.PaidAmountTotal by this class.
        /// </summary>
        public decimal PaidAmount
        {
            get { return base.dataObject.paidamount; }
            set { base.dataObject.paidamount = value; }
        }

        public decimal DeniedAmount
        {
            get { return base.dataObject.deniedamount; }
            set { base.dataObject.deniedamount = value; }
        }

        public decimal CoinsuranceAmount
        {
            get { return base.dataObject.coinsuranceamount; }
            set { base.dataObject.coinsuranceamount = value; }
        }

        public decimal CopayAmount
        {
            get { return base.dataObject.copayamount; }
            set { base.dataObject.copayamount = value; }
        }

        public string ModifierData
        {
            // Held as a single string column rather than a list.
            get { return base.dataObject.modifierdata; }
            set { base.dataObject.modifierdata = value; }
        }
    }
}
