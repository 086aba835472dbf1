/*
 * Typed DataObjectList of ICEOBClaimDetail, adding no members or behavior here.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICEOBClaimDetailList : Meldanix.Data.Legacy.DataObjectList<ICEOBClaimDetail>
    {
    }
}
