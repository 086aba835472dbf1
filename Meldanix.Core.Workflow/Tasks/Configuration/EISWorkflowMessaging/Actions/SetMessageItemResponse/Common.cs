/*
 * Holds the key names under which the message-item response task stores its settings, plus the
 * status-code key and its default value of 200.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
    public class Common
    {
        public const string MessageText = "messagetext";
        public const string ContainerItemName = "containeritemname";
        public const string MessageItemResponseType = "messageitemresponsetype";
        public const string StatusCode = "StatusCode";
        public const string DefaultStatusCode = "200";
        public const string HeaderCollection = "hdrCollection";
    }
}
