namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A vendor identifier stored before a vendor import, flagged once the import has brought it in
    /// again; identifiers left unflagged are removed after the import.
    /// </summary>
    public class ICAPVendorIdentifierSync
    {
        public ICAPVendorIdentifierSync(long vendorID, string identifierValue, long regExID)
        {
            VendorID = vendorID;
            IdentifierValue = identifierValue;
            RegExID = regExID;
        }

        public long VendorID { get; private set; }

        public string IdentifierValue { get; private set; }

        public long RegExID { get; private set; }

        public bool Imported { get; set; }
    }
}
