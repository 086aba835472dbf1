/*
 * Typed list of ClassifySystemTool rows; it adds nothing to DataObjectList.
 */
namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifySystemToolsList : Meldanix.Data.Legacy.DataObjectList<ClassifySystemTool>
    {
    }
}
