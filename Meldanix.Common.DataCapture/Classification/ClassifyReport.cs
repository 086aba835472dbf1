namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifyReport
    {
    }
}
