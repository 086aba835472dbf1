/*
 * Typed list of ClassifyScanQueue rows; it adds nothing to DataObjectList.
 */
namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifyScanQueuesList : Meldanix.Data.Legacy.DataObjectList<ClassifyScanQueue>
    {
    }
}
