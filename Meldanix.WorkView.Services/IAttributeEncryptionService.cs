/*
 * Converts attribute values between their encrypted and plain string forms. The attribute is found
 * either from a data source name and attribute ID or from an IAttribute. Two bulk members decrypt
 * the values held in generic data objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data.Legacy;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of AttributeEncryptionService that its callers use.
    /// </summary>
    public interface IAttributeEncryptionService
    {
        /// <summary>
        /// Both overloads take the stored ciphertext string and return the plain string.
        /// </summary>
        string DecryptAttributeValue(string dataSourceName, long attributeID, string encryptedValue);
        string DecryptAttributeValue(IAttribute attribute, string encryptedValue);
        string EncryptAttributeValue(string dataSourceName, long attributeID, string decryptedValue);
        string EncryptAttributeValue(IAttribute attribute, string decryptedValue);
        /// <summary>
        /// This member returns nothing, so any decrypted values can only reach the caller through
        /// the gdoList it passes in.
        /// </summary>
        void DecryptAnyEncryptedAttributes(ISession session, ICoreObjectList<IFilterViewAttribute> viewAttributes, long filterID, GenericDataObjectList gdoList);
        void DecryptAnyEncryptedAttributes(ISession session, GenericDataObject gdo, List<string> addresses);
    }
}
