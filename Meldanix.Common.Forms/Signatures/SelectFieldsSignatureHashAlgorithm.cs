using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Common.Forms.Signatures
{
    /// <summary>
    /// The hash algorithm of a form signature that covers the fields the signature selects (its
    /// signed fields): the one a signature value is checked with.
    /// </summary>
    public class SelectFieldsSignatureHashAlgorithm
    {
        /// <summary>
        /// The SHA-256 hash (Base64) of the signed fields' IDs and current values in the
        /// instance, in signing order: what a stored signature hash is compared with.
        /// </summary>
        public string CalculateSignatureHash(SignatureFormField signature, FormInstance instance)
        {
            if (signature == null)
            {
                throw new ArgumentNullException(nameof(signature));
            }
            StringBuilder text = new StringBuilder();
            foreach (FormFieldBase field in signature.SignedFields)
            {
                FieldValue value;
                string valueText = string.Empty;
                if (instance != null && instance.TryGetFieldValue(field, out value) && value != null && !value.IsBlank)
                {
                    valueText = value.Value is DateTime
                        ? ((DateTime)value.Value).ToString("o", CultureInfo.InvariantCulture)
                        : Convert.ToString(value.Value, CultureInfo.InvariantCulture);
                }
                text.Append(field.ID).Append('=').Append(valueText).Append('\n');
            }
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text.ToString())));
            }
        }
    }
}
