using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class OpenItemInWorkflowAction : UpopAction, ISupportUriSharing
    {
        public OpenItemInWorkflowAction()
        {
        }

        /// <summary>
        /// Sets all five fields. The parameterless constructor leaves them at zero and null, and
        /// XmlSerializer needs that constructor to read the action back.
        /// </summary>
        public OpenItemInWorkflowAction(long id, string contentType, long classId, long lifecycleId, long queueId)
        {
            ID = id;
            ContentType = contentType;
            ClassID = classId;
            LifecycleID = lifecycleId;
            QueueID = queueId;
        }

        public long ID { get; set; }

        public long LifecycleID { get; set; }

        public long QueueID { get; set; }

        public long ClassID { get; set; }

        public string ContentType { get; set; }

        public override object GetHash()
        {
            return string.Join("|", ID, LifecycleID, QueueID, ClassID, ContentType);
        }

        public string ResolveUri()
        {
            // Only ContentType is escaped, and a null one is sent as empty. The numeric IDs go
            // into the link as written.
            return "onbase://wf/item/?" + "id=" + ID + "&lifecycleId=" + LifecycleID + "&queueId=" + QueueID + "&classId=" + ClassID + "&contentType=" + Uri.EscapeDataString(ContentType ?? string.Empty) + "&Sig=" + ComputeSignature();
        }
    }
}
