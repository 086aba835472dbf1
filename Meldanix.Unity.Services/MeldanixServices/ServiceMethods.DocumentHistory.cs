/*
 * Three strings under two prefixes: the first two start with "Log\", and GetDocumentHistory
 * resolves to "Log\GetHistory" rather than its field name, while GetWorkflowHistory uses the
 * two-level prefix "Workflow\WorkflowLog\".
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class DocumentHistory
        {
            public const string CreateDocumentLogEntry = "Log\\CreateDocumentLogEntry";
            public const string GetDocumentHistory = "Log\\GetHistory";
            public const string GetWorkflowHistory = "Workflow\\WorkflowLog\\GetWorkflowHistory";
        }
    }
}
