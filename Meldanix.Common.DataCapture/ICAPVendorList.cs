/*
 * Typed DataObjectList of ICAPVendor, adding no members of its own.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICAPVendorList : Meldanix.Data.Legacy.DataObjectList<ICAPVendor>
    {
    }
}
