using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class OpenWorkviewFilterAction : UpopAction, ISupportUriSharing
    {
        public long FilterId { get; set; }

        public override object GetHash()
        {
            return string.Join("|", FilterId);
        }

        public string ResolveUri()
        {
            return "onbase://wv/filter/?" + "filterid=" + FilterId + "&Sig=" + ComputeSignature();
        }
    }
}
