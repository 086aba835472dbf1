/*
 * Typed DataObjectList of ICEOBCaptureLearnData, adding no members or behavior here.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICEOBCaptureLearnDataList : Meldanix.Data.Legacy.DataObjectList<ICEOBCaptureLearnData>
    {
    }
}
