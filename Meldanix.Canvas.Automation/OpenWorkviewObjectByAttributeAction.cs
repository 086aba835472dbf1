using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class OpenWorkviewObjectByAttributeAction : UpopAction, ISupportUriSharing
    {
        public OpenWorkviewObjectByAttributeAction()
        {
        }

        public OpenWorkviewObjectByAttributeAction(long classId, string attributeName, string attributeValue)
        {
            ClassId = classId;
            AttributeName = attributeName;
            AttributeValue = attributeValue;
        }

        public long ClassId { get; set; }

        public string AttributeName { get; set; }

        public string AttributeValue { get; set; }

        public override object GetHash()
        {
            // A null name or value joins as empty, so null and "" give the same hash and
            // signature.
            return string.Join("|", ClassId, AttributeName, AttributeValue);
        }

        public string ResolveUri()
        {
            // Both strings are escaped so that spaces or & in a value stay inside their own
            // parameter. For example, "A&B" is sent as A%26B.
            return "onbase://wv/objectbyattribute/?" + "classid=" + ClassId + "&attributename=" + Uri.EscapeDataString(AttributeName ?? string.Empty) + "&attributevalue=" + Uri.EscapeDataString(AttributeValue ?? string.Empty) + "&Sig=" + ComputeSignature();
        }
    }
}
