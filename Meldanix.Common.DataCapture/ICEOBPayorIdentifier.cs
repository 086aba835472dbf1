/*
 * Wraps one rcmcapturepayoridentifiers row with pass-through properties over the inherited
 * dataObject. Each row ties one identifier value, its type, flags and regex number to the payor in
 * its PayorID column.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A value that identifies an EOB payor on a page: one row of the rcmcapturepayoridentifiers table.
    /// </summary>
    public class ICEOBPayorIdentifier : CoreDataObjectContainerDataSourceBased<rcmcapturepayoridentifiers>
    {
        public ICEOBPayorIdentifier() { }

        public long PayorIdentifierID
        {
            get { return base.dataObject.payoridnum; }
            set { base.dataObject.payoridnum = value; }
        }

        public long PayorID
        {
            // payoritemnum, the key that ICEOBPayor.PayorID exposes.
            get { return base.dataObject.payoritemnum; }
            set { base.dataObject.payoritemnum = value; }
        }

        public string IdentifierValue
        {
            get { return base.dataObject.identifiervalue; }
            set { base.dataObject.identifiervalue = value; }
        }

        public IdentifierDataTypes IdentifierType
        {
            // The stored long is cast to IdentifierDataTypes without a check, so an unknown number
            // becomes an unnamed enum value.
            get { return (IdentifierDataTypes)base.dataObject.identifiertype; }
            set { base.dataObject.identifiertype = (long)value; }
        }

        public long Flags
        {
            // A raw long; no flag values are named or tested here.
            get { return base.dataObject.flags; }
            set { base.dataObject.flags = value; }
        }

        public long RegExID
        {
            // Stored in zoneregexnum, and this class only holds the number.
            get { return base.dataObject.zoneregexnum; }
            set { base.dataObject.zoneregexnum = value; }
        }

        public string AggregateGuid
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }
    }
}
