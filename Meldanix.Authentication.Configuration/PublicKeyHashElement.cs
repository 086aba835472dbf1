/*
 * One approved key hash, read from a required keyHash attribute that also serves as the element's
 * key in its collection.
 */
namespace Meldanix.Authentication.Configuration
{
    using System.Configuration;

    public class PublicKeyHashElement : ConfigurationElement
    {
        private const string keyHash = "keyHash";
        [ConfigurationProperty(keyHash, IsRequired = true, IsKey = true)]
        public string KeyHash
        {
            get
            {
                return (string)this[keyHash];
            }
        }

    }
}
