namespace Meldanix.Common.DataCapture
{
    public class ExtractedDocument
    {
    }
}
