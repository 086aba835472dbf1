/*
 * Key strings under which the notification settings are stored in the task property bag, shared by
 * Configuration, the report service and the dependency service.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification
{
    public static class PropertyNames
    {
        /// <summary>
        /// Changing any value changes the stored key, so configurations saved under the old string
        /// would no longer be found on read.
        /// </summary>
        public static readonly string ApplicationID = "ApplicationID";
        public static readonly string ClassID = "ClassID";

        public static readonly string NotificationSource = "NotificationSource";
        public static readonly string DocumentIDsFromProperty = "DocumentIDsFromProperty";

        public static readonly string PropertyName = "PropertyName";
        public static readonly string SendAsUnityPopLinks = "SendAsUnityPopLinks";
        public static readonly string MaxAttachments = "MaxAttachments";
        public static readonly string NotificationID = "NotificationID";
        public static readonly string AttachmentSource = "AttachmentSource";
        public static readonly string DocumentAttributeAddress = "DocumentAttributeAddress";
        public static readonly string FolderID = "FolderID";
        public static readonly string PortfolioID = "PortfolioID";
        public static readonly string PortfolioTypeID = "PortfolioTypeID";
    }
}
