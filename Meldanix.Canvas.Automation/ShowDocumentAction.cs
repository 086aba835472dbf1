using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class ShowDocumentAction : UpopAction, ISupportUriSharing
    {
        public long DocId { get; set; }

        public override object GetHash()
        {
            // Document 123 hashes as "123", so the signature covers "ShowDocumentAction:123".
            return string.Join("|", DocId);
        }

        public string ResolveUri()
        {
            return "onbase://doc/show/?" + "docId=" + DocId + "&Sig=" + ComputeSignature();
        }
    }
}
