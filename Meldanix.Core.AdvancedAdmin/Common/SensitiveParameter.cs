/*
 * Holds a secret as bytes protected with Windows DPAPI at LocalMachine scope. Building one from
 * bytes or a string serializes the object to JSON while the plain bytes are still set. That JSON
 * is then encrypted and base64-encoded into Base64EncodedEncryptedValue, and the plain bytes are
 * scrubbed. Reading Value later decrypts and deserializes that text into a temporary instance and
 * caches its bytes; TryCreateFromProtectedValue does the same for text read from elsewhere.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.AdvancedAdmin.Common.Interfaces;
using Microsoft.Extensions.Logging;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Meldanix.Core.AdvancedAdmin.Common.Exceptions;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;

namespace Meldanix.Core.AdvancedAdmin.Common
{
        [Serializable]
        public sealed class SensitiveParameter
        {
            /// <summary>
            /// Returns false, logging only at Trace level, when the text is not base64 or cannot be
            /// decrypted or deserialized. The JSON holds Value but no encrypted text, so the
            /// instance it returns has its bytes set and a null Base64EncodedEncryptedValue.
            /// </summary>
            public static bool TryCreateFromProtectedValue(string base64encodedvalue, out SensitiveParameter parameter)
            {
                bool rv = false;
                parameter = null;
                try
                {
                    byte[] encryptedValue = Convert.FromBase64String(base64encodedvalue);
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream(decrypt(encryptedValue)))
                    {
                        using (System.IO.StreamReader sr = new System.IO.StreamReader(ms, Encoding.UTF8))
                        {
                            JsonSerializer jsonSerializer = JsonSerializer.CreateDefault();
                            parameter = jsonSerializer.Deserialize(sr, typeof(SensitiveParameter)) as SensitiveParameter;
                        }
                    }
                    rv = true;
                }
                catch (FormatException e)
                {
                    Utilities.Log(LogLevel.Trace, $"FormatException: '{e.Message}'");
                }
                catch (Exception e)
                {
                    Utilities.Log(LogLevel.Trace, $"Exception '{e.GetType()}': '{e.Message}'");
                }
                return rv;
            }

            private static byte[] encrypt(byte[] serializedobject)
            {
                Guard.VerifyArgumentNotNull(serializedobject, nameof(serializedobject));

                // LocalMachine scope lets any process on this machine unprotect the data, and the
                // result cannot be unprotected on another machine.
                return ProtectedData.Protect(serializedobject, null, DataProtectionScope.LocalMachine);
            }

            private static byte[] decrypt(byte[] encryptedserializedobject)
            {
                Guard.VerifyArgumentNotNull(encryptedserializedobject, nameof(encryptedserializedobject));

                return ProtectedData.Unprotect(encryptedserializedobject, null, DataProtectionScope.LocalMachine);
            }



            private byte[] _value = null;
            public byte[] Value
            {
                get
                {
                    // Double-checked under the lock so concurrent readers decrypt at most once
                    // until the next Scrub clears the cache.
                    if(_value == null)
                    {
                        lock (_lock)
                        {
                            if(_value == null)
                            {
                                try
                                {
                                    SensitiveParameter param;
                                    if(TryCreateFromProtectedValue(Base64EncodedEncryptedValue, out param))
                                    {
                                        // If decryption fails, _value stays null and the getter
                                        // returns null.
                                        _value = param.Value;
                                    }
                            }
                            catch(Exception e)
                            {
                                Utilities.Log(LogLevel.Error, $"Sensitive Parameter Value Unavailable - {e}");
                            }
                        }
                    }
                    }

                    return _value;
                }

                // The setter bypasses the lock and the encrypted text; JSON deserialization uses
                // it to restore the bytes.
                set
                {
                    _value = value;
                }
            }

            private readonly string _base64EncodedEncryptedValue = null;
            public string Base64EncodedEncryptedValue => _base64EncodedEncryptedValue;

            private readonly object _lock = new object();

            public SensitiveParameter()
            {
            }

            public SensitiveParameter(byte[] value)
            {
                Guard.VerifyArgumentNotNull(value, nameof(value));

                // The caller's array is kept, not copied, so the Scrub below overwrites the
                // caller's own bytes.
                _value = value;

                // Must run while _value is set, because serialize puts Value into the JSON that
                // gets encrypted.
                _base64EncodedEncryptedValue = secure();
                Scrub();
            }

            /// <summary>
            /// The string is encoded as UTF-8 into a fresh array, so only that array is scrubbed.
            /// </summary>
            public SensitiveParameter(string value) :
                this(new UTF8Encoding().GetBytes(value))
            {
            }

            private byte[] serialize()
            {
                byte[] rv = null;

                try
                {
                    string serializedvalue = Newtonsoft.Json.JsonConvert.SerializeObject(this, Formatting.Indented);
                    UTF8Encoding encoding = new UTF8Encoding();
                    rv = encoding.GetBytes(serializedvalue);
                }
                catch (Exception e)
                {
                    // Any serialization failure is rethrown as a DeployerException with the
                    // Parameter code and Create subcode.
                    throw new DeployerException(DeployerMessageCode.Parameter, DeployerMessageSubCode.Create, $"Unable to Serialize Sensitive Parameter",e);
                }
                return rv;
            }

            private string secure()
            {
                return Convert.ToBase64String(encrypt(serialize()));
            }

            /// <summary>
            /// Fills the bytes with random data, then zeros, then drops them; Value can still be
            /// read afterwards by decrypting the stored text.
            /// </summary>
            public void Scrub()
            {
                if (_value != null)
                {
                    using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                    {
                        rng.GetBytes(_value);
                    }
                    System.Array.Clear(_value, 0, _value.Length);
                    _value = null;
                }
            }
        }

}
