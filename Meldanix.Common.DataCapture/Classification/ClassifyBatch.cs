namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifyBatch
    {
    }
}
