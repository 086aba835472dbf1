using Meldanix.Common.Core.Signatures;

namespace Meldanix.Common.Forms
{
    public class SignatureFormField : FormFieldBase
    {
        public SignatureDefinition SignatureDefinition { get; set; }

        public bool Required { get; set; }
    }
}
