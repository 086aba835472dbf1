/*
 * Maps the service-side WFContentType values one to one onto the public WorkflowContentTypeFlags,
 * for content type properties such as LifeCycle.ContentType.
 */
using Meldanix.Unity.Services;

namespace Meldanix.Unity.Workflow
{
    internal static class Utilities
    {
        internal static WorkflowContentTypeFlags ToWorkflowContentTypeFlags(WFContentType contentType)
        {
            switch (contentType)
            {
                case WFContentType.Document:
                    return WorkflowContentTypeFlags.Document;
                case WFContentType.Folder:
                    return WorkflowContentTypeFlags.Folder;
                case WFContentType.WorkViewObject:
                    return WorkflowContentTypeFlags.WorkViewObject;
                case WFContentType.EISMessageItem:
                    return WorkflowContentTypeFlags.EISMessageItem;
                case WFContentType.UnKnown:
                    return WorkflowContentTypeFlags.Unknown;
                default:
                    // Any value outside the five handled cases throws an argument exception naming
                    // contentType rather than returning a default flag.
                    throw ArgumentExceptions.Custom("contentType", "Invalid content type");
            }
        }
    }
}
