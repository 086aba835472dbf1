/*
 * Configuration element with a single optional publicKeyHash attribute, which can be read and
 * written from code.
 */
namespace Meldanix.Authentication.Configuration
{
    using System.Configuration;

    public class EntrustElement : ConfigurationElement
    {
        [ConfigurationProperty("publicKeyHash", IsRequired=false)]
        public string PublicKeyHash
        {
            get
            {
                return (string)this["publicKeyHash"];
            }

            set
            {
                this["publicKeyHash"] = value;
            }
        }
    }
}
