/*
 * Holds the ConfigurationRight list from a RequiredConfigurationRightAttribute or from the caller.
 * Privilege returns that same list instance, so changes to it show through both.
 */
using System.Collections.Generic;

namespace Meldanix.Services
{
    public class RequiredConfigurationRight
    {
        private List<ConfigurationRight> _priv;

        internal RequiredConfigurationRight(RequiredConfigurationRightAttribute Attribute)
        {
            _priv = Attribute.Privilege;
        }

        internal RequiredConfigurationRight(List<ConfigurationRight> Privileges)
        {
            _priv = Privileges;
        }

        public List<ConfigurationRight> Privilege { get { return _priv; } }
    }
}
