using System;
using System.Collections.Generic;
using System.IO;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Forms
{
    public abstract class SignatureFieldValue
    {
        public virtual Stream ImageStream { get; set; }

        /// <summary>The hash of the signed fields' values taken when the form was signed (signatureinstance.sighash).</summary>
        public string Hash { get; set; }

        /// <summary>The algorithm the hash was taken with.</summary>
        public Signatures.SelectFieldsSignatureHashAlgorithm HashAlgorithm { get; set; }

        /// <summary>The ID of the document that holds the signature's image.</summary>
        public long SignatureImageDocumentID { get; set; }
    }
}
