using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class OpenWorkviewObjectByIdAction : UpopAction, ISupportUriSharing
    {
        public OpenWorkviewObjectByIdAction()
        {
        }

        public OpenWorkviewObjectByIdAction(long classId, long objectId)
        {
            ClassId = classId;
            ObjectId = objectId;
        }

        public long ClassId { get; set; }

        public long ObjectId { get; set; }

        public override object GetHash()
        {
            // Class 5 and object 900 hash as "5|900", and this text, prefixed with the type name,
            // is what the signature covers.
            return string.Join("|", ClassId, ObjectId);
        }

        public string ResolveUri()
        {
            return "onbase://wv/object/?" + "classid=" + ClassId + "&objectid=" + ObjectId + "&Sig=" + ComputeSignature();
        }
    }
}
