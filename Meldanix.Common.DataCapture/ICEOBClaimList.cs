/*
 * Typed DataObjectList of ICEOBClaim, adding no members or behavior here.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICEOBClaimList : Meldanix.Data.Legacy.DataObjectList<ICEOBClaim>
    {
    }
}
