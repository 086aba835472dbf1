using System.Configuration;

namespace Meldanix.Common.Core.Configuration
{
    /// <summary>
    /// One data source of the security configuration: its name and the service account that signs
    /// in to it. The account's values pass through <see cref="SecurityConfigurationSettings.ResolveValue"/>.
    /// </summary>
    public class DatasourceInformation : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("username", DefaultValue = "")]
        public string Username
        {
            get { return SecurityConfigurationSettings.ResolveValue((string)this["username"]); }
            set { this["username"] = value; }
        }

        [ConfigurationProperty("password", DefaultValue = "")]
        public string Password
        {
            get { return SecurityConfigurationSettings.ResolveValue((string)this["password"]); }
            set { this["password"] = value; }
        }
    }
}
