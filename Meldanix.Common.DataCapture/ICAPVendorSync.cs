namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A vendor stored before a vendor import, flagged once the import has brought it in again;
    /// vendors left unflagged are removed after the import.
    /// </summary>
    public class ICAPVendorSync
    {
        public ICAPVendorSync(long vendorID)
        {
            VendorID = vendorID;
        }

        public long VendorID { get; private set; }

        public bool Imported { get; set; }
    }
}
