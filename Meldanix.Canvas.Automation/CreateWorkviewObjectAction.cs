using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class CreateWorkviewObjectAction : UpopAction, ISupportUriSharing
    {
        public CreateWorkviewObjectAction()
        {
            Values = new List<UpopAttributeValue>();
        }

        public long ClassId { get; set; }

        public CreationType CreationType { get; set; }

        public List<UpopAttributeValue> Values { get; set; }

        public override object GetHash()
        {
            // The hash joins the class, the creation type by name, and each value as
            // address=value. A null Values list hashes like an empty one.
            return string.Join("|", ClassId, CreationType,
                string.Join("|", (Values ?? new List<UpopAttributeValue>()).Select(v => v.DottedAddress + "=" + v.Value)));
        }

        public string ResolveUri()
        {
            // The link carries CreationType as its number, so NoPersist gives creationtype=1.
            var query = "classid=" + ClassId + "&creationtype=" + (int)CreationType;
            foreach (UpopAttributeValue value in Values ?? new List<UpopAttributeValue>())
            {
                // Each value becomes its own escaped query pair, in list order, so a null address
                // or value is sent as an empty string.
                query += "&" + Uri.EscapeDataString(value.DottedAddress ?? string.Empty) + "=" + Uri.EscapeDataString(value.Value ?? string.Empty);
            }
            return "onbase://wv/createobject/?" + query + "&Sig=" + ComputeSignature();
        }
    }
}
