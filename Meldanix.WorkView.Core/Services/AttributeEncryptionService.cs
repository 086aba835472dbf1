/*
 * Encrypts and decrypts attribute values, either one at a time or in place across rows of generic
 * data objects. The public entry points look up the attribute by data source and ID when needed.
 * They return values for unencrypted attributes unchanged, map empty input to null, and pass
 * everything else to the private helpers, which build a crypto helper for the attribute's data
 * source on each call. The row-level methods find the encrypted columns, turn each data address
 * into a row key, and overwrite that row entry with its decrypted text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data.Legacy;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
    internal class AttributeEncryptionService : IAttributeEncryptionService
    {
        private readonly IAttributeProvider _attributeProvider;
        private Dictionary<string, Dictionary<long, (AttributeDataEncryptionType encryptionType, string initializationVector)>> _encryptedAttributeInfoDictionary = new Dictionary<string, Dictionary<long, (AttributeDataEncryptionType encryptionType, string initializationVector)>>();

        public AttributeEncryptionService(IAttributeProvider attributeProvider)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider), null, Array.Empty<object>());
            _attributeProvider = attributeProvider;
        }

        /// <summary>
        /// Looks the attribute up through the provider and then calls the IAttribute overload, so
        /// the pass-through and empty-value rules apply in one place.
        /// </summary>
        public string DecryptAttributeValue(string dataSourceName, long attributeID, string encryptedValue)
        {
            //find attribute
            var attr = _attributeProvider.FromID(dataSourceName, attributeID);
            return DecryptAttributeValue(attr, encryptedValue);
        }

        public string DecryptAttributeValue(IAttribute attribute, string encryptedValue)
        {
            // Order matters here: an unencrypted attribute gets its input back unchanged even when
            // that input is null or empty, and only an encrypted attribute maps null or empty to
            // null without calling the crypto helper.
            if (!attribute.IsEncrypted)
            {
                return encryptedValue;  // not encrypted no need to decrypt
            }
            if (string.IsNullOrEmpty(encryptedValue))
            {
                return null;  // empty string is empty string
            }

            return decryptAttributeValue(attribute, encryptedValue);
        }

        public string EncryptAttributeValue(string dataSourceName, long attributeID, string decryptedValue)
        {
            //find attribute
            var attr = _attributeProvider.FromID(dataSourceName, attributeID);
            return EncryptAttributeValue(attr, decryptedValue);
        }

        public string EncryptAttributeValue(IAttribute attribute, string decryptedValue)
        {
            // Follows the same rules as the decrypt overload: unencrypted input is returned as is,
            // and for an encrypted attribute null or empty input becomes null before any
            // encryption.
            if (!attribute.IsEncrypted)
            {
                return decryptedValue;  // not encrypted no need to encrypt
            }
            if (string.IsNullOrEmpty(decryptedValue))
            {
                return null;  // empty string is empty string
            }

            return encryptAttributeValue(attribute, decryptedValue);
        }

        public void DecryptAnyEncryptedAttributes(ISession session,
            ICoreObjectList<IFilterViewAttribute> viewAttributes,
            long filterID,
            GenericDataObjectList gdoList)
        {
            // Skips the row scan entirely when no view column has an encrypted attribute type.
            if (!viewAttributes.Any(x => x.AttributeType.IsEncrypted()))
            {
                return;  // none to decrypt.
            }
            foreach (GenericDataObject gdo in gdoList)
            {
                foreach (IFilterViewAttribute item in viewAttributes)
                {
                    if (item.AttributeType.IsEncrypted())
                    {
                        var attribute = item.GetAttribute();
                        // Each encrypted column's data address becomes the row key, e.g. "12.345"
                        // gives "_12_345"; a row without that key makes decryptGDOAttribute throw.
                        string alias = getAlias(item.DataAddress);
                        decryptGDOAttribute(gdo, attribute, alias);
                    }
                }
            }
        }

        public void DecryptAnyEncryptedAttributes(ISession session,
                                                                        GenericDataObject gdo,
                                                                        List<string> addresses)
        {
            foreach (string address in addresses)
            {
                // An ID of 0 means the address did not end in a parsable number. Such addresses
                // are skipped, as are unknown attributes and unencrypted ones, instead of raising
                // an error.
                long id = getAttributeID(address);
                if (id != 0)
                {
                    var attr = _attributeProvider.FromID(session.DataSourceName, id);
                    if (attr != null)
                    {
                        if (attr.IsEncrypted)
                        {
                            string alias = getAlias(address);
                            decryptGDOAttribute(gdo, attr, alias);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Takes the text after the last dot and parses it as a long, returning 0 when parsing
        /// fails: "12.345" gives 345, "345" with no dot gives 345, and "12.abc" gives 0.
        /// </summary>
        private static long getAttributeID(string address)
        {
            string myAddy = address;
            long attrID = 0;
            int index = myAddy.LastIndexOf('.');
            if (index > 0)
            {
                myAddy = myAddy.Substring(index + 1);
            }
            long.TryParse(myAddy, out attrID);  // we don't care if this fails, we return 0 in that case.
            return attrID;
        }

        private string decryptAttributeValue(IAttribute attribute,
                                                                 string encryptedValue)
        {
            // An encrypted attribute with no initialization vector and an encryption type of None
            // is treated as plain text, and its stored value comes back untouched.
            if (!attribute.IsEncrypted ||
                (string.IsNullOrEmpty(attribute.InitializationVector) &&
                    attribute.EncryptionType == AttributeDataEncryptionType.None))
            {
                return encryptedValue;  // Not encrypted at all, or encrypted with no encryption
            }

            var crypt = CryptoHelper.CreateCryptoHelper(
                (CryptoDataAccessProvider)attribute.DataSourceName,
                CryptoContext.AttributeValue
            );

            // The numeric encryption type selects the algorithm and the initialization vector is
            // passed as entropy, so both must match what was used when the value was encrypted.
            var decryptProps = new CryptoProperties
            {
                AlgorithmID = (long)attribute.EncryptionType,
                Entropy = attribute.InitializationVector,
                EncryptedValue = encryptedValue
            };
            var result = crypt.Decrypt(decryptProps);

            return result;
        }

        private string encryptAttributeValue(IAttribute attribute,
                                                                 string decryptedValue)
        {
            if (!attribute.IsEncrypted ||
                (string.IsNullOrEmpty(attribute.InitializationVector) &&
                    attribute.EncryptionType == AttributeDataEncryptionType.None))
            {
                return decryptedValue;  // Not encrypted at all, or encrypted with no encryption
            }

            var crypt = CryptoHelper.CreateCryptoHelper(
                (CryptoDataAccessProvider)attribute.DataSourceName,
                CryptoContext.AttributeValue
            );

            // Passes the attribute's initialization vector along with the value and returns only
            // the encrypted text from the result.
            var result = crypt.Encrypt(decryptedValue, attribute.InitializationVector);
            return result.EncryptedValue;
        }

        /// <summary>
        /// Builds the row key for a data address by prefixing an underscore and replacing every
        /// dot, e.g. "7.42" becomes "_7_42".
        /// </summary>
        private static string getAlias(string dataAddress)
        {
            return "_" + dataAddress.Replace('.', '_');
        }


        private void decryptGDOAttribute(GenericDataObject gdo, IAttribute attribute, string alias)
        {
            object value = null;

            // A missing key throws, while a null or DBNull value is left as it is. Any other value
            // is converted to a string, decrypted through the public overload and written back
            // into the same row entry.
            if (!gdo.TryGetValue(alias, out value))
            {
                throw new Exception("Could not resolve unique key for related external data value.");
            }
            if ((value != DBNull.Value) && value != null)
            {
                gdo[alias] = DecryptAttributeValue(attribute, Convert.ToString(value));
            }
        }
    }
}
