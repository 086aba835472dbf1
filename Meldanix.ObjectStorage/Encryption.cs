namespace Meldanix.ObjectStorage
{
    /// <summary>
    /// Represents server-side encryption
    /// </summary>
    public class Encryption
    {
        /// <summary>Encryption type</summary>
        public EncryptionType Type { get; set; }
        /// <summary>Key ID to be used with Aws Kms server-side encryption</summary>
        public string KeyManagementServiceKeyId { get; set; }
        /// <summary>
        /// Encryption constructor
        /// </summary>
        public Encryption() : this(EncryptionType.None) { }
        /// <summary>
        /// Encryption constructor
        /// </summary>
        /// <param name="type">Encryption type</param>
        public Encryption(EncryptionType type)
        {
            // KeyManagementServiceKeyId stays null unless the two-argument constructor is used.
            Type = type;
        }
        /// <summary>
        /// Encryption constructor
        /// </summary>
        /// <param name="type">Encryption type</param>
        /// <param name="keyId">ID of key to use for Aws Kms server-side encryption</param>
        public Encryption(EncryptionType type, string keyId) : this(type)
        {
            // The key ID is stored whatever the type; nothing here checks that it matches the
            // encryption type.
            KeyManagementServiceKeyId = keyId;
        }
    }
}
