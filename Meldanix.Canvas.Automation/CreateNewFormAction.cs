using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class CreateNewFormAction : UpopAction, ISupportUriSharing
    {
        public long TemplateId { get; set; }

        public string TemplateType { get; set; }

        public override object GetHash()
        {
            return string.Join("|", TemplateId, TemplateType);
        }

        public string ResolveUri()
        {
            // With TemplateId 12 and TemplateType "Loan Form", the query reads
            // templateId=12&templateType=Loan%20Form. A null type is sent as empty.
            return "onbase://form/new/?" + "templateId=" + TemplateId + "&templateType=" + Uri.EscapeDataString(TemplateType ?? string.Empty) + "&Sig=" + ComputeSignature();
        }
    }
}
