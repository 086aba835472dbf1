/*
 * Supplies a username and password from configuration through ISpecifiedCredentials. Both are
 * optional, default to empty strings and cannot be set from code.
 */
using System.Configuration;
namespace Meldanix.Authentication.Configuration
{
    public class SpecifiedCredentialsElement : ConfigurationElement, ISpecifiedCredentials
    {
        private const string username = "username";
        [ConfigurationProperty(username, DefaultValue = "", IsRequired = false)]
        public string Username
        {
            get
            {
                return (string)this[username];
            }
        }

        private const string password = "password";
        [ConfigurationProperty(password, DefaultValue = "", IsRequired = false)]
        public string Password
        {
            get
            {
                return (string)this[password];
            }
        }
    }
}
