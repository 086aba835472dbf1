/*
 * Typed list of ClassifyFeedbackHint rows; it adds nothing to DataObjectList.
 */
namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifyFeedbackHintList : Meldanix.Data.Legacy.DataObjectList<ClassifyFeedbackHint>
    {
    }
}
