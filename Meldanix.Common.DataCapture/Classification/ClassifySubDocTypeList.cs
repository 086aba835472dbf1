/*
 * Typed list of ClassifySubDocType rows; it adds nothing to DataObjectList.
 */
namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifySubDocTypeList : Meldanix.Data.Legacy.DataObjectList<ClassifySubDocType>
    {
    }
}
