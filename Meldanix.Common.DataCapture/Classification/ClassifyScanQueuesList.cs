namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifyScanQueuesList
    {
    }
}
