/*
 * Collection type for ICAPVendorIdentifier rows; adds nothing to its list base.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICAPVendorIdentifierList : Meldanix.Data.Legacy.DataObjectList<ICAPVendorIdentifier>
    {
    }
}
