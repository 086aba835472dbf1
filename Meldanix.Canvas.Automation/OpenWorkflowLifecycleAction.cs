using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class OpenWorkflowLifecycleAction : UpopAction, ISupportUriSharing
    {
        public OpenWorkflowLifecycleAction()
        {
        }

        public OpenWorkflowLifecycleAction(long lifeCycleId, long queueId)
        {
            LifeCycleId = lifeCycleId;
            QueueId = queueId;
        }

        public long QueueId { get; set; }

        public long LifeCycleId { get; set; }

        public override object GetHash()
        {
            // The hash puts the queue first, so queue 7 and lifecycle 3 give "7|3". The link lists
            // lifecycleId first, but the signature depends only on this hash.
            return string.Join("|", QueueId, LifeCycleId);
        }

        public string ResolveUri()
        {
            return "onbase://wf/lifecycle/?" + "lifecycleId=" + LifeCycleId + "&queueId=" + QueueId + "&Sig=" + ComputeSignature();
        }
    }
}
