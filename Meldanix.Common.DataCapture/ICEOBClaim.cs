/*
 * Wraps one rcmcaptureclaim row, forwarding each property's get and set straight to a column of
 * the inherited dataObject. There is no validation, conversion or stored state beyond that row. A
 * claim links upward through EOBRecordID to its ICEOBRecord header and through PayorID to its
 * payor. It links downward through EOBClaimID to the ICEOBClaimDetail lines and
 * ICEOBCodeDefinition codes that reuse the claimitemnum column. Names are kept both whole and in
 * parts, and totals are stored values, so a caller that changes one must set the related columns
 * itself.
 */
using System;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A claim header captured from an EOB document: one row of the rcmcaptureclaim table.
    /// </summary>
    public class ICEOBClaim : CoreDataObjectContainerDataSourceBased<rcmcaptureclaim>
    {
        /// <summary>
        /// Sets nothing itself; the dataObject that every property touches comes from the base
        /// class.
        /// </summary>
        public ICEOBClaim() { }

        public long EOBClaimID
        {
            // claimitemnum is the key that ICEOBClaimDetail.EOBClaimID and
            // ICEOBCodeDefinition.ClaimItemNum also read. Changing it here does not touch the
            // columns of those rows.
            get { return base.dataObject.claimitemnum; }
            set { base.dataObject.claimitemnum = value; }
        }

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
            // itempagenum, the same column that ICEOBRecord.PageID and ICEOBClaimDetail.PageFound
            // read, here paired with PageCount in its own claimpagecount column.
            get { return base.dataObject.itempagenum; }
            set { base.dataObject.itempagenum = value; }
        }

        public long PageCount
        {
            get { return base.dataObject.claimpagecount; }
            set { base.dataObject.claimpagecount = value; }
        }

        public long ClaimStatusID
        {
            // A raw long with no enum cast, so any number is accepted and returned as stored.
            get { return base.dataObject.claimstatusid; }
            set { base.dataObject.claimstatusid = value; }
        }

        public string ClaimNumber
        {
            get { return base.dataObject.claimnumber; }
            set { base.dataObject.claimnumber = value; }
        }

        public string TaxIDNumber
        {
            get { return base.dataObject.taxidnumber; }
            set { base.dataObject.taxidnumber = value; }
        }

        public string InsuredPolicyNumber
        {
            get { return base.dataObject.insuredpolicynumber; }
            set { base.dataObject.insuredpolicynumber = value; }
        }

        public string InvoiceNumber
        {
            get { return base.dataObject.invoicenumber; }
            set { base.dataObject.invoicenumber = value; }
        }

        public string PatientFullName
        {
            // The full name and the four parsed parts below are independent columns, and setting
            // one leaves the others unchanged. For example, setting this to a new name keeps the
            // old parsed first and last names.
            get { return base.dataObject.rcmclaimpatientname; }
            set { base.dataObject.rcmclaimpatientname = value; }
        }

        public string PatientFirstName
        {
            get { return base.dataObject.parsedpatientfname; }
            set { base.dataObject.parsedpatientfname = value; }
        }

        public string PatientMiddleName
        {
            get { return base.dataObject.parsedpatientmi; }
            set { base.dataObject.parsedpatientmi = value; }
        }

        public string PatientLastName
        {
            get { return base.dataObject.parsedpatientlname; }
            set { base.dataObject.parsedpatientlname = value; }
        }

        public string PatientSuffix
        {
            get { return base.dataObject.parsedpatientsuffix; }
            set { base.dataObject.parsedpatientsuffix = value; }
        }

        /// <summary>
        /// Check amount, date and number repeat on ICEOBRecord and ICEOBCheck, each in its own
        /// table, and this class copies nothing between them.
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

        /// <summary>
        /// A non-nullable DateTime, so a missing date cannot be represented as null here.
        /// </summary>
        public DateTime BillDate
        {
            get { return base.dataObject.billdate; }
            set { base.dataObject.billdate = value; }
        }

        public DateTime DateOfServiceBegin
        {
            get { return base.dataObject.dateofservicebegin; }
            set { base.dataObject.dateofservicebegin = value; }
        }

        public DateTime DateOfServiceEnd
        {
            get { return base.dataObject.dateofserviceend; }
            set { base.dataObject.dateofserviceend = value; }
        }

        /// <summary>
        /// Each total is its own decimal column, not a sum over ICEOBClaimDetail rows. For example,
        /// details with billed amounts 100.00 and 50.00 leave this at whatever was last set until a
        /// caller stores 150.00.
        /// </summary>
        public decimal BilledAmountTotal
        {
            get { return base.dataObject.billedamounttotal; }
            set { base.dataObject.billedamounttotal = value; }
        }

        public decimal DeniedAmountTotal
        {
            get { return base.dataObject.deniedamounttotal; }
            set { base.dataObject.deniedamounttotal = value; }
        }

        public decimal AllowedAmountTotal
        {
            get { return base.dataObject.allowedamounttotal; }
            set { base.dataObject.allowedamounttotal = value; }
        }

        public decimal DeductibleAmountTotal
        {
            get { return base.dataObject.deductibleamounttotal; }
            set { base.dataObject.deductibleamounttotal = value; }
        }

        public decimal PatientAmountTotal
        {
            get { return base.dataObject.patientamounttotal; }
            set { base.dataObject.patientamounttotal = value; }
        }

        public decimal PaidAmountTotal
        {
            get { return base.dataObject.paidamounttotal; }
            set { base.dataObject.paidamounttotal = value; }
        }

        public decimal CoinsuranceAmountTotal
        {
            get { return base.dataObject.coinsurancetotal; }
            set { base.dataObject.coinsurancetotal = value; }
        }

        public decimal CopayAmountTotal
        {
            get { return base.dataObject.copaytotal; }
            set { base.dataObject.copaytotal = value; }
        }

        public decimal DiscountAmountTotal
        {
            get { return base.dataObject.discountamttotal; }
            set { base.dataObject.discountamttotal = value; }
        }

        public long EOBRecordID
        {
            // rcmcaptureeobnum, the key that ICEOBRecord.EOBRecordID exposes, linking this claim
            // to its EOB header.
            get { return base.dataObject.rcmcaptureeobnum; }
            set { base.dataObject.rcmcaptureeobnum = value; }
        }

        public string InsuredFullName
        {
            // Same split as the patient name: the full insured name and its parsed parts are
            // separate columns, and nothing in this class keeps them in step.
            get { return base.dataObject.rcmclaiminsuredname; }
            set { base.dataObject.rcmclaiminsuredname = value; }
        }

        public string InsuredFirstName
        {
            get { return base.dataObject.parsedinsuredfname; }
            set { base.dataObject.parsedinsuredfname = value; }
        }

        public string InsuredMiddleName
        {
            get { return base.dataObject.parsedinsuredmi; }
            set { base.dataObject.parsedinsuredmi = value; }
        }

        public string InsuredLastName
        {
            get { return base.dataObject.parsedinsuredlname; }
            set { base.dataObject.parsedinsuredlname = value; }
        }

        public string InsuredSuffix
        {
            get { return base.dataObject.parsedinsuredsuffix; }
            set { base.dataObject.parsedinsuredsuffix = value; }
        }
    }
}
