/*
 * Wraps one rcmcapturepayordata row with properties that pass straight through to the inherited
 * dataObject. Its payoritemnum column is the key that checks, claims, EOB records and payor
 * identifiers also store.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// An EOB payor known to data capture: one row of the rcmcapturepayordata table.
    /// </summary>
    public class ICEOBPayor : CoreDataObjectContainerDataSourceBased<rcmcapturepayordata>
    {
        public ICEOBPayor() { }

        public long PayorID
        {
            get { return base.dataObject.payoritemnum; }
            set { base.dataObject.payoritemnum = value; }
        }

        public long ParentPayorID
        {
            // Refers to another payor by the same kind of key as PayorID.
            get { return base.dataObject.parentpayoritemnum; }
            set { base.dataObject.parentpayoritemnum = value; }
        }

        public long Status
        {
            // Kept as a raw long with no enum, unlike ICAPVendorStatus.
            get { return base.dataObject.status; }
            set { base.dataObject.status = value; }
        }

        public string PayorName
        {
            get { return base.dataObject.payorname; }
            set { base.dataObject.payorname = value; }
        }

        public string PayorNumber
        {
            // A string despite its payornum column name, so leading zeros or letters are kept.
            get { return base.dataObject.payornum; }
            set { base.dataObject.payornum = value; }
        }

        public string FederalTaxID
        {
            get { return base.dataObject.fedtaxid; }
            set { base.dataObject.fedtaxid = value; }
        }

        public string AggregateGuid
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }
    }
}
