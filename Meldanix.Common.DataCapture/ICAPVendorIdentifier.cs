/*
 * Maps each property straight to one column of the wrapped data object, casting IdentifierType
 * between its enum and the stored long; the properties do no validation of their own.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A value (phone number, address, ...) that identifies an AP vendor on a page: one row of
    /// the ailayoutidentifiers table.
    /// </summary>
    public class ICAPVendorIdentifier : CoreDataObjectContainerDataSourceBased<ailayoutidentifiers>
    {
        public ICAPVendorIdentifier() { }

        /// <summary>
        /// Uses the ailayoutnum column, the same column that ICAPVendor.VendorID maps.
        /// </summary>
        public long VendorID
        {
            get { return base.dataObject.ailayoutnum; }
            set { base.dataObject.ailayoutnum = value; }
        }

        public string GUID
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }

        public long PageID
        {
            get { return base.dataObject.pagenum; }
            set { base.dataObject.pagenum = value; }
        }

        public long IdentifierPriority
        {
            get { return base.dataObject.sequencenum; }
            set { base.dataObject.sequencenum = value; }
        }

        public string IdentifierValue
        {
            get { return base.dataObject.identifiervalue; }
            set { base.dataObject.identifiervalue = value; }
        }

        /// <summary>
        /// The cast is unchecked, so a stored number outside IdentifierDataTypes comes back as an
        /// unnamed enum value rather than an error.
        /// </summary>
        public IdentifierDataTypes IdentifierType
        {
            get { return (IdentifierDataTypes)base.dataObject.identifiertype; }
            set { base.dataObject.identifiertype = (long)value; }
        }

        public long RegExID
        {
            get { return base.dataObject.zoneregexnum; }
            set { base.dataObject.zoneregexnum = value; }
        }
    }
}
