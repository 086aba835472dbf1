/*
 * Typed list of ClassifyNBKeyword rows; it adds nothing to DataObjectList.
 */
namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifyNBKeywordsList : Meldanix.Data.Legacy.DataObjectList<ClassifyNBKeyword>
    {
    }
}
