namespace Meldanix.Common.DataCapture
{
    public class DocumentDiagnostics
    {
    }
}
