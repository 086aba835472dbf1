namespace Meldanix.Common.Core.Routing
{
    public class BatchDocumentStepSettings
    {
    }
}
