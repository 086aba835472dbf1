/*
 * Typed list of ClassifyTool rows; it adds nothing to DataObjectList.
 */
namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifytoolsList : Meldanix.Data.Legacy.DataObjectList<ClassifyTool>
    {
    }
}
