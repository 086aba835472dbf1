using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class ShowDocumentListAction : UpopAction, ISupportUriSharing
    {
        public List<long> DocIds { get; set; }

        public override object GetHash()
        {
            // A null list counts as empty. IDs 1 and 2 hash as "1|2" and appear in the link as
            // docIds=1,2.
            return string.Join("|", DocIds ?? new List<long>());
        }

        public string ResolveUri()
        {
            return "onbase://doc/list/?" + "docIds=" + string.Join(",", DocIds ?? new List<long>()) + "&Sig=" + ComputeSignature();
        }
    }
}
