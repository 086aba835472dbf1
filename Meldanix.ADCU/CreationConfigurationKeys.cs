using Meldanix.ADCU.Common;

namespace Meldanix.ADCU
{
    /// <summary>
    /// Constant values for accessing/setting a Creation configuration instance.
    /// Used when reading from configuration files or environment variables.
    /// </summary>
    public sealed class CreationConfigurationKeys : ConfigurationKeys
    {
        internal CreationConfigurationKeys()
        {
        }

        /// <summary>
        /// Provides the config key for getting userpassword information.
        /// </summary>
        /// <param name="userName">Used to get the configuration values for a specific user.</param>
        public string UserPassword(string userName)
        {
            Guard.StringIsNotNullOrEmpty(userName, nameof(userName));
            // The user name is lowercased and "password" is appended with no separator, e.g.
            // "Admin" gives "UserInfo:adminpassword".
            return "UserInfo:" + userName.ToLowerInvariant() + "password";
        }

        /// <summary>
        /// Provides the config key for getting custom tablespace options. 
        /// </summary>
        public string TablespaceOption()
        {
            return "TablespaceOption";
        }

        /// <summary>
        /// Provides the config key for getting custom tablespace info. 
        /// </summary>
        /// <param name="tablespaceName">Used to get the configuration values for a specific tablespace.</param>
        public string TablespaceSize(string tablespaceName)
        {
            Guard.StringIsNotNullOrEmpty(tablespaceName, nameof(tablespaceName));
            // The tablespace name keeps its case, e.g. "Data1" gives
            // "TablespaceOptions:Custom:Definitions:Data1:size".
            return "TablespaceOptions:Custom:Definitions:" + tablespaceName + ":size";
        }

        /// <summary>
        /// Provides the config key for getting custom tablespace info. 
        /// </summary>
        /// <param name="tablespaceName">Used to get the configuration values for a specific tablespace.</param>
        public string TablespaceGrowth(string tablespaceName)
        {
            Guard.StringIsNotNullOrEmpty(tablespaceName, nameof(tablespaceName));
            return "TablespaceOptions:Custom:Definitions:" + tablespaceName + ":growth";
        }

        /// <summary>
        /// Provides the config key for getting custom tablespace info. 
        /// </summary>
        /// <param name="tablespaceName">Used to get the configuration values for a specific tablespace.</param>
        public string TablespacePath(string tablespaceName)
        {
            Guard.StringIsNotNullOrEmpty(tablespaceName, nameof(tablespaceName));
            return "TablespaceOptions:Custom:Definitions:" + tablespaceName + ":path";
        }

        /// <summary>
        /// Provides the config key for getting user creation bypass info. 
        /// </summary>
        public string ByPassUserCreation()
        {
            // Gives the key "UserInfo:bypassusercreation".
            return "UserInfo" + ":bypassusercreation";
        }
    }
}
