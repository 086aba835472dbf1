/*
 * Collects PublicKeyHashElement entries, written as keyHash elements and keyed by their hash
 * string.
 */
namespace Meldanix.Authentication.Configuration
{
    using System;
    using System.Configuration;

    [ConfigurationCollection(typeof(PublicKeyHashElement), AddItemName = "keyHash")]
    public class PublicKeyHashElementCollection :
        ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new PublicKeyHashElement();
        }

        /// <summary>
        /// A null element, or one of another type, is rejected with an argument exception instead
        /// of being keyed.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            if (null == element)
                throw new ArgumentNullException("element");

            PublicKeyHashElement key = element as PublicKeyHashElement;
            if (null == key)
                throw new ArgumentException("element is not public key hash element", "element");

            return key.KeyHash;
        } 
    }
}
