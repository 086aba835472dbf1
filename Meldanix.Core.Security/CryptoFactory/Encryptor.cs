using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Meldanix.Core.Data;
using Meldanix.Logging;

namespace Meldanix.Core.Security.CryptoFactory
{
    // Encryptor class
    /// <summary>
    /// Provides cryptographic services to encrypt a value. If the source no longer requires
    /// decryption, a hash should be used. If decryption is required to recover the source value,
    /// encryption should be used. This class works in concert with the
    /// <c>Decryptor</c> class to do so using the standard DEK cipher key.
    /// </summary>
    public class Encryptor : Crypto
    {
        /// <summary>
        /// Cryptographic output adapter that provides fluent API methods for setting the appropriate properties
        /// for output variables.
        /// </summary>
        protected EncryptionOutputAdapter OutputAdapter { get; } = new EncryptionOutputAdapter();

        /// <summary>
        /// Random number generator used to generate random entropy
        /// </summary>
        /// <param name="numBytes">Number of bytes of entropy to generate</param>
        private byte[] GenerateEntropy(long numBytes)
        {
            // The RNG is created and disposed on every call.
            using (RNGCryptoServiceProvider crypto = new RNGCryptoServiceProvider())
            {
                var ret = new byte[numBytes];
                crypto.GetBytes(ret);
                // When the data store cannot hold 64-bit numeric entropy, eight random bytes are
                // narrowed to a value that fits in Int32. The cast keeps the low 32 bits and
                // sign-extends them back to a long, so the bytes round-trip through a 32-bit
                // column.
                if(numBytes == 8 && !DataAccess.Supports64BitNumericEntropy)
                {
                    // Example: a random long of 0x1_8000_0001 becomes (int)0x8000_0001, which is
                    // -2147483647, and then sign-extends to 0xFFFF_FFFF_8000_0001.
                    ret = BitConverter.GetBytes((long)(int)BitConverter.ToInt64(ret, 0));
                }
                return ret;
            }
        }

        /// <summary>
        /// This ugly little method determines all allowed algorithms, then determines
        /// which algorithms provide the latest supported implementation.
        /// </summary>
        /// <param name="supportedAlgorithms">List of algorithms informaiton supported including the OnBase introduction version</param>
        private List<CryptoObjectType> filterAlgorithms(List<SupportedAlgorithm> supportedAlgorithms)
        {
            // create intermediate list
            var filteredList = new List<SupportedAlgorithm>();

            // the inaugural major version where the algorithm was supported
            var latestVersion = InauguralOnBaseVersion.Undefined;

            // This finds the newest version at or below the configured compatibility version among
            // allowed algorithms. An exact match is always kept, even if a higher version under
            // the target was seen first.
            foreach (var alg in supportedAlgorithms)
            {
                // determine if currently supported algorithms
                if (Environment.AllowedAlgorithms.Contains(alg.Algorithm))
                {
                    filteredList.Add(alg);
                    // Versions newer than the compatibility version are never chosen here; they
                    // only come into play through the fallback below.
                    if (alg.Version == Environment.CryptoConfig.CompatibilityVersion)
                    {
                        // version matches the requested compatibility version
                        latestVersion = alg.Version;
                    }
                    else if (alg.Version < Environment.CryptoConfig.CompatibilityVersion && alg.Version > latestVersion)
                    {
                        // version is derived from older OnBase than the target compatible version
                        // but newer than the previously discovered version
                        latestVersion = alg.Version;
                    }
                }
            }

            // create final internal variable
            var retList = new List<CryptoObjectType>();

            // Several allowed algorithms can share the winning version; all of them are returned
            // in the order they were supplied.
            foreach (var alg in filteredList)
            {
                if (alg.Version == latestVersion)
                {
                    retList.Add(alg.Algorithm);
                }
            }

            // there were no allowed algorithms
            if (retList.Count == 0 && supportedAlgorithms.Count > 0)
            {
                // grab first list member for that has an algorithm that
                // is available for this version of OnBase
                var alg = supportedAlgorithms[0];
                if (alg.Version > Environment.CryptoConfig.CompatibilityVersion)
                {
                    retList.Add(alg.Algorithm);
                }
            }

            return retList;
        }

        /// <summary>
        /// Returns an instance of the preferred encryption algorithm that should be used
        /// for encryption, learning if the setting has specify the preferred algorithm.
        /// </summary>
        private CryptographicAlgorithm getPreferredAlgorithm()
        {
            var supportedAlgorithms = OutputAdapter.SupportedAlgorithms();

            var algs = filterAlgorithms(supportedAlgorithms);

            // No translator, or no allowed algorithm plus a fallback that did not apply, leaves
            // this list empty.
            if (algs.Count == 0)
            {
                // there were no supported algorithms, killing program
                throw new CryptoException(String.Format("Unable to determine encryption algorithm for '{0}'.", OutputAdapter.ContextName), "UNABLE_TO_DETERMINE_ALGORITHM", Common.Constants.ErrorCodes.ENCRYPTION_ALGORITHM_ZERO);
            }

            // The last match wins, so the order of the translator's list breaks ties between
            // algorithms of the same version.
            return AlgorithmDictionary.GetAlgorithm(algs[algs.Count - 1]);
        }

        /// <summary>
        /// Sets the action to set the encrypted value in the storage element to persist the encrypted value
        /// </summary>
        /// <param name="action">Action to set the encrypted value into the proper storage element</param>
        public Encryptor EncryptedValue(Action<string> action)
        {
            OutputAdapter.EncryptedValue = action;
            return this;
        }

        /// <summary>
        /// Sets the action to set the entropy in the appropriate storage element
        /// </summary>
        /// <param name="action">Action to set the entropy into the proper storage element</param>
        public Encryptor Entropy(Action<string> action)
        {
            OutputAdapter.Entropy = action;
            return this;
        }

        /// <summary>
        /// Sets the action to set numeric entropy in the appropriate storage element
        /// </summary>
        /// <param name="action">Action to set the numeric entropy into the proper storage element</param>
        public Encryptor Entropy(Action<long> action)
        {
            OutputAdapter.NumericEntropy = action;
            return this;
        }

        /// <summary>
        /// Sets the action to set the entropy and key locator use during encryption in the proper storage element.
        /// </summary>
        /// <param name="action">Action to set the entropy and key locator into the proper storage element.</param>
        /// <param name="keytype">Dynamic key type to use for encryption</param>
        /// <param name="keycontext">Context of the crypto operation for a dynamic key type</param>
        public Encryptor EntropyAndKeyLocator(Action<string> action, DynamicKeyType keytype = DynamicKeyType.DEK, DynamicKeyContext keycontext = DynamicKeyContext.GeneralPurpose)
        {
            OutputAdapter.EntropyAndKeyLocator = action;
            OutputAdapter.DynamicKeyContext = keycontext;
            OutputAdapter.DynamicKeyType = keytype;
            return this;
        }

        /// <summary>
        /// Sets the action to set the dynamic key locator in the appropriate storage element
        /// </summary>
        /// <param name="action">Action to set the dynamic key locator into the proper storage element</param>
        /// <param name="keytype">Dynamic key type used during encryption</param>
        /// <param name="keycontext">Context of the crypto operation for a dynamic key type</param>
        public Encryptor KeyLocator(Action<string> action, DynamicKeyType keytype = DynamicKeyType.DEK, DynamicKeyContext keycontext = DynamicKeyContext.GeneralPurpose)
        {
            OutputAdapter.KeyLocator = action;
            OutputAdapter.DynamicKeyContext = keycontext;
            OutputAdapter.DynamicKeyType = keytype;
            return this;
        }

        /// <summary>
        /// Sets the number-based algorithm ID to an external storage element. Use this method when the algorithm ID
        /// is stored directlly rather thatn through translation with an indicator translator.
        /// </summary>
        /// <param name="action">Action to set the algorithm in the proper storage element</param>
        public Encryptor AlgorithmID(Action<long> action)
        {
            OutputAdapter.AlgorithmID = action;
            return this;
        }

        /// <summary>
        /// Sets the algorithm ID using an indicator translator to translate the indicator to a known cryptographic
        /// <see cref="CryptoObjectType"/>.
        /// </summary>
        /// <typeparam name="ENUM">Enumeration that translates the stored algorithm ID to the true algorithm</typeparam>
        /// <param name="action">Action receiving the number representing the original algorithm ID</param>
        public Encryptor AlgorithmID<ENUM>(Action<long> action) where ENUM : struct, Enum
        {
            OutputAdapter.AlgorithmID = action;
            OutputAdapter.TranslateWith<ENUM>();
            return this;
        }

        /// <summary>
        /// Sets the algorithm ID using an indicator translator to translate the indicator to a known cryptographic
        /// <see cref="CryptoObjectType"/>.
        /// </summary>
        /// <typeparam name="ENUM">Enumeration that translates the stored algorithm ID to the true algorithm</typeparam>
        /// <param name="action">Action receiving the enumeration representing the original algorithm ID</param>
        public Encryptor AlgorithmID<ENUM>(Action<ENUM> action) where ENUM : struct, Enum
        {
            // The stored long is turned back into the caller's enum type before the callback runs.
            OutputAdapter.AlgorithmID = (v) => action((ENUM)Enum.ToObject(typeof(ENUM), v));
            OutputAdapter.TranslateWith<ENUM>();
            return this;
        }

        /// <summary>
        /// Instantiates a new instance of the <c>Encryptor</c> class.
        /// </summary>
        /// <param name="cryptoDataAccessProvider">Provides data access for cryptographic object</param>
        public Encryptor(CryptoDataAccessProvider cryptoDataAccessProvider) : base(cryptoDataAccessProvider) { }

        /// <summary>
        /// Places an encrypted or hashed version of the plain text into the provider's encrytped value storage element. Also, optionally stores any
        /// data neccessary with the encrypted value to facillitate decryption.  Care must be taken when specifying providedEntropy as this value
        /// cannot be zero length in this function and this entropy must be able to be persisted properly for later decryption.
        /// </summary>
        /// <param name="val">Plain text being encrypted or hashed</param>
        public void Encrypt(string val)
        {
            Encrypt(val, null);
        }

        /// <summary>
        /// Places an encrypted or hashed version of the plain text into the provider's encrytped value storage element. Also, optionally stores any
        /// data neccessary with the encrypted value to facillitate decryption.  Care must be taken when specifying providedEntropy as this value
        /// cannot be zero length in this function and this entropy must be able to be persisted properly for later decryption.
        /// </summary>
        /// <param name="val">Plain text being encrypted or hashed</param>
        /// <param name="providedEntropy">Base64 encoded entropy supplied by the caller</param>
        public void Encrypt(string val, string providedEntropy)
        {
            try
            {
                var alg = getPreferredAlgorithm();

                var dynamicKey = new byte[0];
                string locator = null;

                // A locator storage destination must be registered before a new key is fetched;
                // otherwise the key could never be found again for decryption.
                if (alg.RequiresDynamicKey)
                {
                    if (!OutputAdapter.KeyLocatorStorageProvided)
                    {
                        throw new CryptoException("The selected algorithm requires storage to hold the dynamic key locator string.", "UNABLE_TO_ENCRYPT", Common.Constants.ErrorCodes.ENCRYPTION_ERROR_ENCRYPTION_FAILED);
                    }

                    // The key type and context default to DEK and GeneralPurpose unless a
                    // KeyLocator or EntropyAndKeyLocator setter supplied others.
                    var rec = GetKey(OutputAdapter.DynamicKeyType, OutputAdapter.DynamicKeyContext);

                    dynamicKey = rec.AdaptKey(alg.DynamicKeyLength);
                    locator = rec.Locator;
                }

                var entropy = new byte[0];

                // Caller-supplied entropy takes priority over random entropy. Its length is not
                // checked against the algorithm's required length.
                if (!String.IsNullOrEmpty(providedEntropy))
                {
                    entropy = Convert.FromBase64String(providedEntropy);
                }
                else if (alg.RequiredEntropyLength > 0)
                {
                    // When neither branch runs, the algorithm gets empty entropy, which is
                    // reported to storage as an empty base64 string.
                    entropy = GenerateEntropy(alg.RequiredEntropyLength);
                }

                string encrypted = alg.Encrypt(val, dynamicKey, entropy);

                // Storage callbacks run only after encryption succeeds, so a failure here leaves
                // nothing written. A callback that throws part-way through Update can still leave
                // earlier fields written.
                OutputAdapter.Update(encrypted, entropy, locator, alg.CryptoObjectType);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, ex.Message, Microsoft.Extensions.Logging.LogLevel.Error);
                // Every failure, including a missing storage action, becomes this generic
                // exception after the original is logged.
                throw new CryptoException(String.Format("Failed to encrypt or hash specified value for encryption type {0}", OutputAdapter.ContextName), "INVALID_ENCRYPTION", Common.Constants.ErrorCodes.ENCRYPTION_ERROR_ENCRYPTION_FAILED);
            }
        }

        /// <summary>
        /// Stores cryptographic output values, incorporating cryptographic object type translation when necessary
        /// </summary>
        protected class EncryptionOutputAdapter
        {
            /// <summary>
            /// The indicator translator dealing with this object's indicator to cryptographic type conversions
            /// </summary>
            private IndicatorTranslator _translator;

            /// <summary>
            /// Indicator representing algorithm. This is specific to the type of algorithm indicator being translated.
            /// </summary>
            public Action<long> AlgorithmID { private get; set; }

            /// <summary>
            /// Action for the storage of the encrypted value
            /// </summary>
            public Action<string> EncryptedValue { get; set; }

            /// <summary>
            /// Action for the storage of entropy
            /// </summary>
            public Action<string> Entropy { get; set; }

            /// <summary>
            /// Action for the storage of numeric entropy
            /// </summary>
            public Action<long> NumericEntropy { get; set; }

            /// <summary>
            /// Action for bundled entropy and key storage
            /// </summary>
            public Action<string> EntropyAndKeyLocator { get; set; }

            /// <summary>
            /// Action for separate storage of key locator
            /// </summary>
            public Action<string> KeyLocator { get; set; }

            /// <summary>
            /// Sets the cryptographic key type to use during encryption for the specified context
            /// </summary>
            public DynamicKeyType DynamicKeyType { get; set; }

            /// <summary>
            /// Sets the context in which the cryptographic dynamic key should be used
            /// </summary>
            public DynamicKeyContext DynamicKeyContext { get; set; }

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
            /// Translate and store the cryptographic object type based on this object's configured translator
            /// </summary>
            private CryptoObjectType CryptoObjectType
            {
                set
                {
                    // Every encryption requires a translator. Without one, getPreferredAlgorithm
                    // has already failed because the supported list is empty.
                    if (_translator == null)
                    {
                        throw new CryptoException("No algorithm ID translator was specified during encryption.", "UNABLE_TO_DETERMINE_ALGORITHM", Common.Constants.ErrorCodes.ENCRYPTION_ALGORITHM_ZERO_INTERNAL);
                    }

                    if (AlgorithmID == null)
                    {
                        throw new CryptoException($"No {_translator.EnumName} Algorithm ID provided for encryption.", "UNABLE_TO_DETERMINE_ALGORITHM", Common.Constants.ErrorCodes.ENCRYPTION_ALGORITHM_ZERO);
                    }

                    // The algorithm is stored as the translator's indicator, not as the raw
                    // CryptoObjectType value.
                    AlgorithmID(_translator.XLatAlgToIndicator(value));
                }
            }

            /// <summary>
            /// Supported algorithms known based on configured indicator translator
            /// </summary>
            internal List<SupportedAlgorithm> SupportedAlgorithms()
            {
                if (_translator == null)
                    return new List<SupportedAlgorithm>();

                return _translator.GetAlgorithms();
            }

            /// <summary>
            /// Indicates if any key locator storage destination was provided.
            /// </summary>
            internal bool KeyLocatorStorageProvided
            {
                get
                {
                    // A plain Entropy action counts as locator storage because the locator can be
                    // appended to it after a comma.
                    return Entropy != null || EntropyAndKeyLocator != null || KeyLocator != null;
                }
            }

            /// <summary>
            /// Updates all result destinations with appropriate encrypted and cryptographic related data
            /// </summary>
            /// <param name="encryptedValue">Encrypted value resulting from cryptographic operation</param>
            /// <param name="entropy">Entropy value used/generated during cryptographic operation</param>
            /// <param name="keyLocator">Key locator value used/generated during cryptographic operation</param>
            /// <param name="alg">Cryptographic object type resulting from operation.</param>
            internal void Update(string encryptedValue, byte[] entropy, string keyLocator, CryptoObjectType alg)
            {
                if (EncryptedValue == null)
                {
                    throw new CryptoException($"No storage specified for encrypted value for {ContextName} Algorithm ID.", "UNABLE_TO_DETERMINE_ALGORITHM", Common.Constants.ErrorCodes.ENCRYPTION_ERROR_ENCRYPTION_FAILED);
                }
                // The ciphertext is written before the algorithm ID is checked, so a missing
                // AlgorithmID action throws after the value has already been stored.
                EncryptedValue(encryptedValue);
                CryptoObjectType = alg;

                // Numeric entropy is only written when the byte array is 4 or 8 bytes long
                if (entropy.Length <= 8 && NumericEntropy != null)
                {
                    // Inflate to 8 bytes on 4 byte databases
                    if (entropy.Length == 4)
                    {
                        // Four-byte entropy is written as an Int32 widened to a long; the
                        // decryptor takes it back from the low-order bytes.
                        NumericEntropy(BitConverter.ToInt32(entropy, 0));
                    }
                    else if (entropy.Length == 8)
                    {
                        NumericEntropy(BitConverter.ToInt64(entropy, 0));
                    }
                }

                // special handling - force the key-locator into the entropy column because it might be too long for extended
                // data (eg RSAComMac with 86 locator) but writes enough data to the EXD column to cause the 50 char validation
                // to fail when saving the entropy, even though it didn't exceed 50 chars.
                if (Entropy != null)
                {
                    // When a separate KeyLocator action exists, Entropy gets only the base64 text,
                    // matching how the decryptor decodes Entropy whole.
                    if (KeyLocator != null)
                    {
                        Entropy(Convert.ToBase64String(entropy));
                    }
                    else
                    {
                        // Without a KeyLocator action the locator is appended after a comma, which
                        // the decryptor splits on. The format is "base64" or "base64,locator".
                        Entropy(Convert.ToBase64String(entropy) + (string.IsNullOrEmpty(keyLocator) ? String.Empty : ("," + keyLocator)));
                    }
                }
                if (EntropyAndKeyLocator != null)
                {
                    EntropyAndKeyLocator(Convert.ToBase64String(entropy) + (string.IsNullOrEmpty(keyLocator) ? String.Empty : ("," + keyLocator)));
                }
                if (KeyLocator != null)
                {
                    // This is called even when there is no dynamic key, in which case it receives
                    // null.
                    KeyLocator(keyLocator);
                }
            }
        }
    }
}
