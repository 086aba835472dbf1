/*
 * A typed list of ICEOBSuspectKey rows that adds nothing to its base.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICEOBSuspectKeyList : Meldanix.Data.Legacy.DataObjectList<ICEOBSuspectKey>
    {
    }
}
