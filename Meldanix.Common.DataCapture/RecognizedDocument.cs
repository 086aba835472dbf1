namespace Meldanix.Common.DataCapture
{
    public class RecognizedDocument
    {
    }
}
