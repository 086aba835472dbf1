/*
 * Configures single sign-on with type and progId strings, a collection of approved public key
 * hashes and a collection of key/value settings. All four are optional and can be written from
 * code.
 */
namespace Meldanix.Authentication.Configuration
{
    using System;
    using System.Configuration;

    public class SsoElement : ConfigurationElement
    {
        private const string type = "type";
        [ConfigurationProperty(type, IsRequired = false)]
        public string Type
        {
            get
            {
                return (string)this[type];
            }
            set
            {
                this[type] = value;
            }
        }

        private const string progId = "progId";
        [ConfigurationProperty(progId, IsRequired = false)]
        public string ProgId
        {
            get
            {
                return (string)this[progId];
            }
            set
            {
                this[progId] = value;
            }
        }

        /// <summary>
        /// The file's keyHashes element is exposed as PublicKeyElementCollection.
        /// </summary>
        private const string keyHashes = "keyHashes";
        [ConfigurationProperty(keyHashes, IsRequired = false)]
        public PublicKeyHashElementCollection PublicKeyElementCollection
        {
            get
            {
                // Returns null instead of throwing if the stored value has another type.
                return this[keyHashes] as PublicKeyHashElementCollection;
            }
            set
            {
                this[keyHashes] = value;
            }
        }

        private const string settings = "settings";
        /// <summary>
        /// KeyValueConfigurationCollection reads add elements that carry key and value attributes.
        /// </summary>
        [ConfigurationProperty(settings, IsRequired = false)]
        public KeyValueConfigurationCollection Settings
        {
            get
            {
                return this[settings] as KeyValueConfigurationCollection;
            }
            set
            {
                this[settings] = value;
            }
        }
    }
}
