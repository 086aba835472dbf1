/*
 * Typed DataObjectList of ICEOBCheck, adding no members or behavior here.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICEOBCheckList : Meldanix.Data.Legacy.DataObjectList<ICEOBCheck>
    {
    }
}
