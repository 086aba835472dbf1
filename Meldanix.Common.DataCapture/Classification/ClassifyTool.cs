namespace Meldanix.Common.DataCapture.Classification
{
    public class ClassifyTool
    {
    }
}
