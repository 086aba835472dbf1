/*
 * Typed DataObjectList of ICEOBPayorIdentifier, adding no members or behavior here.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICEOBPayorIdentifierList : Meldanix.Data.Legacy.DataObjectList<ICEOBPayorIdentifier>
    {
    }
}
