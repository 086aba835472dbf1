namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifyNBCounts
    {
    }
}
