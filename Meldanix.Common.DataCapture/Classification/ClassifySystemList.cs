/*
 * Typed list of ClassifySystem rows; it adds nothing to DataObjectList.
 */
namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifySystemList : Meldanix.Data.Legacy.DataObjectList<ClassifySystem>
    {
    }
}
