/*
 * Typed list of ClassifyEquation rows; it adds nothing to DataObjectList.
 */
namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifyEquationList : Meldanix.Data.Legacy.DataObjectList<ClassifyEquation>
    {
    }
}
