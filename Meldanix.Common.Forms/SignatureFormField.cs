using Meldanix.Common.Core.Signatures;

namespace Meldanix.Common.Forms
{
    public class SignatureFormField : FormFieldBase
    {
        public SignatureDefinition SignatureDefinition { get; set; }

        public bool Required { get; set; }

        /// <summary>The fields the signature covers, in signing order (the ufsigfields rows).</summary>
        public System.Collections.Generic.List<FormFieldBase> SignedFields { get; } = new System.Collections.Generic.List<FormFieldBase>();
    }
}
