namespace Meldanix.Common.DataCapture.Classification
{
    public class DocTypeConfidenceResult
    {
    }
}
