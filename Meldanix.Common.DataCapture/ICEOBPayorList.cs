/*
 * Typed DataObjectList of ICEOBPayor, adding no members or behavior here.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICEOBPayorList : Meldanix.Data.Legacy.DataObjectList<ICEOBPayor>
    {
    }
}
