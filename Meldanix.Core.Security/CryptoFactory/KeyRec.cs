using System;


namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// Holds a copy of the key bytes; neither the constructor argument nor the Key result shares
    /// the stored array.
    /// </summary>
    internal class KeyRec
    {
        //  The key is stored in a byte array
        private byte[] _key;

        //  Public accessor for the key data returns a copy, so the caller can't access our key

        public byte[] Key 
        { 
            get 
            {
                byte[] ret = new byte[_key.Length];

                _key.CopyTo(ret, 0);

                return ret;
            }
        }

        //  The identifier represents whatever information the provider needs in order to get a specific key from the same source
        public KeyProviderType ProviderType { get; }

        public string Identifier { get; }
                
        public bool Expired { get; }       

        /// <summary>
        /// Matches the "&lt;provider&gt;:&lt;identifier&gt;" form that KeyLocator parses, so a
        /// provider type of 3 and id "abc" give "3:abc".
        /// </summary>
        public string Locator { get { return ((int)this.ProviderType).ToString() + ":" + this.Identifier; } }

        //  Used when it is OK to have a zero-length identifier (default, or settings-provided keys)
        public KeyRec(byte[] keyval, KeyProviderType providerType, string id)
        {
            _key = new byte[keyval.Length];
            keyval.CopyTo(_key, 0);

            this.ProviderType = providerType;
            this.Identifier = id;
            this.Expired = false;
        }

        /// <summary>
        /// Shapes the key to the cipher's key length by truncating or padding at the end.
        /// </summary>
        public byte[] AdaptKey(int reqkeylen)
        {
            byte[] newkey = null;

            if (reqkeylen == _key.Length)
            {
                //  No concatenation needed
                newkey = this.Key;
            }
            else if (reqkeylen < _key.Length) 
            {
                //  Just truncate it so it's smaller
                newkey = this.Key;
                // Example: a 40-byte key asked for 32 bytes keeps its first 32.
                Array.Resize(ref newkey, reqkeylen);
            }
            else if (reqkeylen > _key.Length)
            {
                //  Copy the key and pad it until it's big enough
                newkey = new byte[reqkeylen];
                Array.Copy(_key, 0, newkey, 0, _key.Length);

                // Example: a 20-byte key asked for 32 bytes gets 12 'Z' bytes (0x5A) appended; a
                // negative length never reaches here, as it fails at the truncation branch.
                for (long keypos = _key.Length; keypos < reqkeylen; keypos++)
                {
                    //  Fill in all the additional bytes with a key padding character (Z)
                    newkey[keypos] = Convert.ToByte('Z');
                }
            }

            return newkey;
        }
    }
}
