/*
 * Typed list of ClassifySuspectDoc rows; it adds nothing to DataObjectList.
 */
namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifySuspectDocList : Meldanix.Data.Legacy.DataObjectList<ClassifySuspectDoc>
    {
    }
}
