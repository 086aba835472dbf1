/*
 * Base for services that return the application's configuration items; each subclass decides where
 * the items come from and builds the returned collection.
 */
using System.Collections.Generic;
using static Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess;

namespace Meldanix.Unity.Scripts.Engine
{
    using ConfigurationItem = Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConfigurationItem;

    internal abstract class ConfigurationItemService
    {
        #region CONSTRUCTORS
        protected ConfigurationItemService()
        {
        }
        #endregion

        public abstract ICollection<ConfigurationItem> GetConfigurationItems();
    }
}
