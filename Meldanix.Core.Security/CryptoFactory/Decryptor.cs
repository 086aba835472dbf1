using System;
using Meldanix.Core.Data;
using Meldanix.Logging;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// Provides cryptographic services to decrypt encrypted values. If the source was encrypted
    /// by OnBase, these classes works in concert with the <c>Encryptor</c> class to do so using
    /// the standard DEK cipher key. In addition to the primary DEK, dynamically generated keys
    /// can be provided on a per encryption basis.
    /// </summary>
    public class Decryptor : Crypto
    {
        /// <summary>
        /// Cryptographic input adapter that provides fluent API methods for setting the appropriate properties
        /// for input variables
        /// </summary>
        protected DecryptionInputAdapter InputAdapter { get; } = new DecryptionInputAdapter();

        /// <summary>
        /// Sets the encrypted value to decrypt.
        /// </summary>
        /// <param name="val">String containing the current encrypted value</param>
        public Decryptor EncryptedValue(string val)
        {
            InputAdapter.EncryptedValue = val;
            return this;
        }

        /// <summary>
        /// Sets the base64 string encoded entropy or negatively stored entropy from the key record
        /// </summary>
        /// <param name="val">String containing the entropy used for encryption</param>
        public Decryptor Entropy(string val)
        {
            InputAdapter.Entropy = val;
            return this;
        }

        /// <summary>
        /// Sets the numeric entropy
        /// </summary>
        /// <param name="val">Long containing the numeric entropy used during encryption</param>
        public Decryptor Entropy(long val)
        {
            InputAdapter.NumericEntropy = val;
            return this;
        }

        /// <summary>
        /// Sets the comma separated base64 encoded entropy and dynamic key locator string
        /// </summary>
        /// <param name="val">String containing the comma delimited entropy and key locator</param>
        public Decryptor EntropyAndKeyLocator(string val)
        {
            InputAdapter.EntropyAndKeyLocator = val;
            return this;
        }

        /// <summary>
        /// Sets the dynamic key locator
        /// </summary>
        /// <param name="val">String containing the dynamic key locator</param>
        public Decryptor KeyLocator(string val)
        {
            InputAdapter.KeyLocator = val;
            return this;
        }

        /// <summary>
        /// Provides a numeric algorithm ID tag. Use this setter when the algorithm ID was stored as a number.
        /// </summary>
        /// <param name="val">Number representing the algorithm ID</param>
        public Decryptor AlgorithmID(long val)
        {
            InputAdapter.AlgorithmID = val;
            return this;
        }

        /// <summary>
        /// Provides a custome enumerated algorithm ID tag. Use this setter when the algorithm ID was originally
        /// stored with an enumeration translator. The translator's enum type is passed in as the generic type
        /// variable.
        /// </summary>
        /// <typeparam name="ENUM">Enumeration that translates the stored algorithm ID to the true algorithm</typeparam>
        /// <param name="val">Enumeration representing the original algorithm ID</param>
        public Decryptor AlgorithmID<ENUM>(ENUM val) where ENUM : struct, Enum
        {
            // Only the numeric value of the enum member is kept; the translator set on the next
            // line maps it back to an algorithm when decrypting.
            InputAdapter.AlgorithmID = Convert.ToInt64(val);
            InputAdapter.TranslateWith<ENUM>();
            return this;
        }

        /// <summary>
        /// Provides a custome enumerated algorithm ID tag. Use this setter when the algorithm ID was originally
        /// stored with an enumeration translator. The translator's enum type is passed in as the generic type
        /// variable.
        /// </summary>
        /// <typeparam name="ENUM">Enumeration that translates the stored algorithm ID to the true algorithm</typeparam>
        /// <param name="val">Number representing the original algorithm ID</param>
        public Decryptor AlgorithmID<ENUM>(long val) where ENUM : struct, Enum
        {
            InputAdapter.AlgorithmID = val;
            InputAdapter.TranslateWith<ENUM>();
            return this;
        }

        /// <summary>
        /// Instantiates a new instance of the <c>Decryptor</c> class.
        /// </summary>
        /// <param name="cryptoDataAccessProvider">Encapsulates data access for cryptographic object</param>
        public Decryptor(CryptoDataAccessProvider cryptoDataAccessProvider) : base(cryptoDataAccessProvider) { }

        /// <summary>
        /// Attempts decryption using provided values and DEK
        /// </summary>
        /// <returns>Decrypted value or empty string</returns>
        public string Decrypt()
        {
            try
            {
                // The object type is Undefined unless an enum translator was set through one of
                // the generic AlgorithmID setters, so the untyped AlgorithmID(long) alone does not
                // select an algorithm.
                var alg = AlgorithmDictionary.GetAlgorithm(InputAdapter.CryptoObjectType);

                /* Obtain the proper dynamic key if required */
                byte[] dynamicKey = new byte[0];

                // With no dynamic key the algorithm gets a zero-length array, never null, so it
                // can always read the key's length.
                if (alg.RequiresDynamicKey)
                {
                    string locator = InputAdapter.GetKeyLocator();
                    // The locator comes from KeyLocator first, then from the part after the comma
                    // in EntropyAndKeyLocator, then in Entropy; AdaptKey sizes the stored key to
                    // the length this algorithm needs.
                    dynamicKey = GetKey(locator).AdaptKey(alg.DynamicKeyLength);
                }

                // The entropy is fetched after the algorithm is chosen because its required length
                // decides whether NumericEntropy is used and how many bytes it supplies.
                var entropy = InputAdapter.GetEntropy(alg.RequiredEntropyLength);

                return alg.Decrypt(InputAdapter.EncryptedValue, dynamicKey, entropy);
            }
            catch (Exception ex)
            {
                // Any failure, including a missing locator or bad base64 entropy, is logged in
                // full here and then replaced by a generic CryptoException, so callers never see
                // the original exception type.
                ErrorViewerWriter.Write(ex, ex.Message, Microsoft.Extensions.Logging.LogLevel.Error);
                throw new CryptoException(String.Format("Failed to decrypt {0} value with algorithm ID value of {1}",
                    InputAdapter.ContextName,
                    InputAdapter.AlgorithmID.HasValue
                            ? InputAdapter.AlgorithmID.Value.ToString()
                            : "<unspecified>"),
                    "UNABLE_TO_DECRYPT",
                    Common.Constants.ErrorCodes.ENCRYPTION_ERROR_DECRYPTION_FAILED);
            }
        }

        /// <summary>
        /// Attempts decryption using provided values and DEK, comparing the output against supplied value and returning comparison result.
        /// </summary>
        /// <returns>Boolean value representing if the decrypt value provided is the same</returns>
        public bool IsEqual(string val)
        {
            // This check never decrypts: it encrypts the candidate with the same key and entropy
            // and compares ciphertexts. That only works if the algorithm gives the same output for
            // the same inputs.
            try
            {
                // get the algorithm and prepare decryption
                var alg = AlgorithmDictionary.GetAlgorithm(InputAdapter.CryptoObjectType);

                /* Obtain the proper dynamic key if required */
                byte[] dynamicKey = new byte[0];

                if (alg.RequiresDynamicKey)
                {
                    string locator = InputAdapter.GetKeyLocator();
                    dynamicKey = GetKey(locator).AdaptKey(alg.DynamicKeyLength);
                }

                var entropy = InputAdapter.GetEntropy(alg.RequiredEntropyLength);

                // return results of decrypt vs. supplied value to caller

                var retVal = alg.Encrypt(val, dynamicKey, entropy);
                // Ordinal comparison, because the ciphertext text must match exactly, case
                // included.
                return retVal.Equals(InputAdapter.EncryptedValue, StringComparison.Ordinal);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, ex.Message, Microsoft.Extensions.Logging.LogLevel.Error);
                // As in Decrypt, the original cause is logged and then replaced by a generic
                // exception.
                throw new CryptoException("Unable to verify value equality.", "UNABLE_TO_DETERMINE_EQUALITY", Common.Constants.ErrorCodes.ENCRYPTION_ERROR_DETERMINE_EQUALITY_FAILED);
            }
        }

        /// <summary>
        /// Stores cryptographic input values, incorporating cryptographic object type translation when necessary
        /// </summary>
        protected class DecryptionInputAdapter
        {
            /// <summary>
            /// The indicator translator dealing with this object's indicator to cryptographic type conversions
            /// </summary>
            private IndicatorTranslator _translator;

            /// <summary>
            /// Encrypted value to decrypt. 
            /// </summary>
            public string EncryptedValue { get; set; }

            /// <summary>
            /// Indicator representing algorithm. This is specific to the type of algorithm indicator being translated.
            /// </summary>
            public long? AlgorithmID { get; set; }

            /// <summary>
            /// Indicator representing entropy used, specifically when entropy or entropy and key locator contained a decimal only value.
            /// </summary>
            public long? NumericEntropy { get; set; }

            /// <summary>
            /// Comma separated list of informtaion that contains the base64 encoded entropy and the key locator. 
            /// </summary>
            public string EntropyAndKeyLocator { get; set; }

            /// <summary>
            /// Comma separated list of informtaion that contains the base64 encoded entropy and the key locator. 
            /// </summary>
            public string Entropy { get; set; }

            /// <summary>
            /// Dynamic key from the key record.
            /// </summary>
            public string KeyLocator { get; set; }

            /// <summary>
            /// Friendly context name used in logging and error messages
            /// </summary>
            public string ContextName { get; private set; } = "unspecified";

            /// <summary>
            /// Sets the enumerated indicator type for the cryptographic types specified
            /// </summary>
            /// <typeparam name="ENUM">Enumerated indiator type to use for cryptographic type conversions</typeparam>
            internal void TranslateWith<ENUM>() where ENUM : struct, Enum
            {
                _translator = IndicatorTranslator<ENUM>.Instance;
                ContextName = typeof(ENUM).Name;
            }

            /// <summary>
            /// Gets the cryptographic object type corresponding to this object's context.
            /// </summary>
            internal CryptoObjectType CryptoObjectType
            {
                get
                {
                    // Undefined is returned whenever no translator is set, even if AlgorithmID has
                    // a value.
                    var retVal = CryptoObjectType.Undefined;
                    if (_translator != null)
                    {
                        // A translator without an ID is treated as an error rather than falling
                        // back to Undefined.
                        if (!AlgorithmID.HasValue) throw new CryptoException(
                                    $"No {_translator.EnumName} Algorithm ID provided for decryption.",
                                    "UNABLE_TO_DETERMINE_ALGORITHM",
                                    Common.Constants.ErrorCodes.ENCRYPTION_ALGORITHM_ZERO);
                        retVal = _translator.XLatIndicatorToAlg(AlgorithmID.Value);
                    }
                    return retVal;
                }
            }

            /// <summary>
            /// Returns the appropriately sized entropy information based on the required length.
            /// </summary>
            /// <param name="reqEntropyLen">Required entropy length</param>
            public byte[] GetEntropy(long reqEntropyLen)
            {
                // return numeric entropy if the required length is 8 bytes or less and we have a numeric entropy element
                if (reqEntropyLen <= 8 && NumericEntropy.HasValue)
                {
                    // BitConverter uses machine byte order. On a little-endian host a value of 5
                    // gives 05 00 00 00 00 00 00 00.
                    var retVal = BitConverter.GetBytes(NumericEntropy.Value);
                    // A 4-byte requirement takes the low-order half of the long. It is the first
                    // four bytes on little-endian hosts and the last four on big-endian hosts.
                    // This mirrors the Int32 value written by the encryptor.
                    if (reqEntropyLen == 4)
                    {
                        var ary = new byte[4];
                        // flip if 8 byte number of little endian because first 4 bytes are irrelevant filler
                        Array.Copy(retVal, BitConverter.IsLittleEndian ? 0 : 4, ary, 0, 4);
                        return ary;
                    }
                    // Any other required length of 8 or less, including 0, gets all 8 bytes of the
                    // long.
                    return retVal;
                }
                // return decoded entropy that was stored with the key locator if it is present
                if (EntropyAndKeyLocator != null)
                {
                    // Only the text before the first comma is the entropy. Base64 never contains a
                    // comma, so the split is unambiguous.
                    var pieces = EntropyAndKeyLocator.Split(',');
                    // Split always returns at least one element, so an empty string decodes to an
                    // empty array rather than throwing.
                    return Convert.FromBase64String(pieces.Length > 0 ? pieces[0] : String.Empty);
                }
                // return decoded entropy if it is present
                if (Entropy != null)
                {
                    // As with EntropyAndKeyLocator, only the text before the first comma is the
                    // entropy, so a locator joined to the back is not decoded.
                    return Convert.FromBase64String(Entropy.Split(',')[0]);
                }

                // With no entropy source at all, an empty array is returned rather than null.
                return new byte[0];
            }

            /// <summary>
            /// Returns the key locator from one of the three given entropy/key locator values.  NOTE: the order
            /// of the inputs is important since keylocator or entropy could contain a comma.
            /// </summary>
            public string GetKeyLocator()
            {
                string retVal = null;
                // An empty KeyLocator is passed over so that the combined fields can still supply
                // a locator.
                if (this.KeyLocator != null && !string.IsNullOrEmpty(this.KeyLocator))
                {
                    retVal = this.KeyLocator;
                }
                // return key locator if it is present in the entropy as a joined set
                else if (EntropyAndKeyLocator != null)
                {
                    var pieces = EntropyAndKeyLocator.Split(',');
                    // These branches return straight away, so an empty locator comes back as an
                    // empty string and skips the throw below.
                    return pieces.Length > 1 ? pieces[1] : string.Empty;
                }
                // return key locator which might be joined to the back of the entropy string
                else if (Entropy != null)
                {
                    var pieces = Entropy.Split(',');
                    return pieces.Length > 1 ? pieces[1] : string.Empty;
                }
                // This check is only reached when all three inputs are null, or KeyLocator is
                // empty and both others are null.
                if (string.IsNullOrEmpty(retVal)) { throw new CryptoException("No dynamic key locator provided.", "UNABLE_TO_DECRYPT", Common.Constants.ErrorCodes.ENCRYPTION_ERROR_DECRYPTION_FAILED); }
                return retVal;
            }
        }
    }
}
